/*
 * Tests the builders that cut a picture into pieces: the jigsaw and hidden-scenes boards, the
 * seeded shards cut, the level picture that shows earlier pieces and cages the current one, and
 * the debug drawing helpers. It also covers the building blocks underneath: JigsawGrid sides and
 * plugs, the shape factory flags, MeshFactory winding, LevelArtSplitDecider's level-to-piece
 * mapping, and SeededRandom. Local helpers compute signed polygon areas and read a mesh's
 * triangles, so coverage and winding can be checked numerically.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// The boards and their cut (J1-J4, J24) and the rules they rest on.
/// </summary>
public class BoardTests : SceneTest
{
	/// <summary>
	/// Each call gives n fresh unlit materials, so boards never share material objects between
	/// tests.
	/// </summary>
	static Material[] Mats(int n)
	{
		return Enumerable.Range(0, n).Select(i => new Material(Resources.Load<Shader>("Shaders/Unlit"))).ToArray();
	}

	/// <summary>
	/// Returns the children in sibling order, which is the order the boards create their pieces.
	/// </summary>
	static Transform[] Children(Transform t)
	{
		return Enumerable.Range(0, t.childCount).Select(t.GetChild).ToArray();
	}

	// Signed area, positive counter-clockwise
	static float Area(IList<Vector2> p)
	{
		float a = 0;
		// Shoelace sum over each edge, with the modulo closing the polygon back to its first
		// point. The square (0,0),(1,0),(1,1),(0,1) sums to 2, so its area is 1. The same points
		// in clockwise order give -1.
		for (int i = 0; i < p.Count; i++)
			a += p[i].x * p[(i + 1) % p.Count].y - p[(i + 1) % p.Count].x * p[i].y;
		return a / 2;
	}

	static IEnumerable<Triangle> Faces(Mesh m, int submesh)
	{
		// Every consecutive three indices of the submesh form one triangle.
		int[] t = m.GetTriangles(submesh);
		for (int i = 0; i < t.Length; i += 3)
			yield return new Triangle(m.vertices[t[i]], m.vertices[t[i + 1]], m.vertices[t[i + 2]]);
	}

	static float FaceArea(Mesh m, int submesh)
	{
		// The signed areas are summed without taking absolute values. A submesh wound clockwise in
		// x,y therefore totals a negative number.
		return Faces(m, submesh).Sum(t => Area(new[] { t.p0, t.p1, t.p2 }));
	}

	[Fact]
	public void J1_JigsawBoard_NamedPiecesWithMeshColliderAndPlace_SameSeedSameCut()
	{
		Transform border = new GameObject("Border").transform;
		// Both boards get the same settings: 4 by 3 pieces over an 8 by 6 image, sharing one
		// border.
		JigsawGameLogic[] boards = Enumerable.Range(0, 2).Select(b => Make<JigsawGameLogic>("Board", l =>
		{
			l.BackgroundBorder = border;
			l.PieceMaterials = Mats(3);
			l.PiecesH = 4;
			l.PiecesV = 3;
			l.ImageWidth = 8;
			l.ImageHeight = 6;
		})).ToArray();
		Frames(1);
		// The border is scaled to the image size, with z left at 1.
		Assert.Equal(new Vector3(8, 6, 1), border.localScale);
		Transform[] pieces = Children(boards[0].transform);
		Assert.Equal(12, pieces.Length);
		// Pieces are indexed x + y*4. Index 0 and index 11 are corners, so they carry both tags.
		// Index 1 is on the top row and index 4 is in the left column. Index 5 is inside and has
		// no tag.
		Assert.Equal(new[] { "Piece 0 (Corner) (Edge)", "Piece 1 (Edge)", "Piece 4 (Edge)", "Piece 5", "Piece 11 (Corner) (Edge)" },
			new[] { 0, 1, 4, 5, 11 }.Select(i => pieces[i].name));
		foreach (Transform p in pieces)
		{
			Mesh mesh = p.GetComponent<MeshFilter>().mesh;
			// Three materials are given, but jigsaw pieces use only two submeshes and two
			// materials.
			Assert.Equal((2, 2), (mesh.subMeshCount, p.GetComponent<MeshRenderer>().sharedMaterials.Length));
			Assert.Equal(mesh.bounds.size, p.GetComponent<BoxCollider>().size);
			// Each piece is spawned at its solved place: its local position equals its final
			// position offset.
			Assert.Equal(p.localPosition, p.GetComponent<GenericGamePiece>().FinalPositionOffset);
		}
		// The image is centred on the board: the corner pieces reach its corners
		Bounds first = pieces[0].GetComponent<MeshRenderer>().bounds, last = pieces[11].GetComponent<MeshRenderer>().bounds;
		// Piece 0's bounds start at (-4,-3) and piece 11's end at (4,3). The 8 by 6 image is
		// therefore centred on the board's origin.
		Assert.True(Vector2.Distance(first.min, new Vector2(-4, -3)) < 1e-4f && Vector2.Distance(last.max, new Vector2(4, 3)) < 1e-4f);
		// The second board, built with the same default settings, produces identical vertices, so
		// the cut is deterministic.
		Assert.Equal(pieces[6].GetComponent<MeshFilter>().mesh.vertices, boards[1].transform.GetChild(6).GetComponent<MeshFilter>().mesh.vertices);
	}

	[Fact]
	public void J2_HiddenScenesBoard_FrameWithOpenHoleAndConvexDiamondsWithBackfaces()
	{
		// Three pieces per row gives 3 × 3 = 9 diamonds. Together with the frame, that makes the
		// 10 children checked below.
		HiddenScenesGameLogic board = Make<HiddenScenesGameLogic>("Board", l =>
		{
			l.PieceMaterials = Mats(3);
			l.PiecesPerRow = 3;
		});
		Frames(1);
		Transform[] pieces = Children(board.transform);
		Assert.Equal(10, pieces.Length);
		MeshCollider frame = pieces[0].GetComponent<MeshCollider>();
		// A convex collider would be the hull of the frame and fill its hole. A non-convex
		// collider on the frame's own mesh leaves the middle open.
		Assert.False(frame.convex);
		Assert.Same(pieces[0].GetComponent<MeshFilter>().mesh, frame.sharedMesh);
		// The board's centre falls in the hole, so no front triangle contains it. A point near the
		// corner at (-4.9,-4.9) lies on the frame.
		Vector2 centre = pieces[0].InverseTransformPoint(Vector3.zero), corner = pieces[0].InverseTransformPoint(new Vector3(-4.9f, -4.9f, 0));
		Assert.DoesNotContain(Faces(frame.sharedMesh, 0), t => t.contains(centre));
		Assert.Contains(Faces(frame.sharedMesh, 0), t => t.contains(corner));
		foreach (Transform p in pieces.Skip(1))
			Assert.Equal((true, 3, 3), (p.GetComponent<MeshCollider>().convex, p.GetComponent<MeshFilter>().mesh.subMeshCount, p.GetComponent<MeshRenderer>().sharedMaterials.Length));
	}

	[Fact]
	public void J3_ShardsCut_SeededQuadsShareCornersAndCoverTheImage()
	{
		// 7 × 9 = 63 pieces. Changing the third argument alone gives a different cut.
		ShardsShapeFactory shards = new ShardsShapeFactory(7, 9, 9);
		PieceFactory factory = new BubbleShooterPieceFactory();
		factory.Initialize(shards, 0.1f, 8, 6, Mats(3), new GameObject("Shards").transform);
		GameObject[] pieces = factory.CreatePieces(new Vector2(8, 6));
		Assert.Equal(63, pieces.Length);
		Assert.All(pieces, p => Assert.Equal(3, p.GetComponent<MeshFilter>().mesh.subMeshCount));
		Vector2[][] outlines = Enumerable.Range(0, 63).Select(shards.CreateBoundary).ToArray();
		// Every corner is shared exactly, border corners stay on the border, and the quads fill the image
		Vector2[] corners = outlines.SelectMany(o => o).Distinct().ToArray();
		// A grid of 7 × 9 cells has 8 × 10 = 80 corners, and 2·8 + 2·10 - 4 = 32 of them lie on
		// the unit square's border. Both counts hold only if neighbouring outlines reuse the exact
		// same points.
		Assert.Equal(80, corners.Length);
		Assert.Equal(32, corners.Count(c => c.x == 0 || c.x == 1 || c.y == 0 || c.y == 1));
		// The absolute areas add up to the unit square's area of 1. With shared corners, that
		// rules out both gaps and overlaps.
		Assert.Equal(1f, outlines.Sum(o => Math.Abs(Area(o))), 5);
		// (0, 4/9) is where the corner would sit on an even grid, so this corner has been moved.
		Assert.NotEqual(new Vector2(0, 4 / 9f), outlines[4][0]);
		Assert.Equal(outlines[4], new ShardsShapeFactory(7, 9, 9).CreateBoundary(4));
		Assert.NotEqual(outlines[4], new ShardsShapeFactory(7, 9, 10).CreateBoundary(4));
	}

	// The level picture's parts: a root holding the cage, the background holder and the setup
	static BubbleLevelSceneSetup Picture()
	{
		// The cage and the background holder are siblings under the root. The setup itself is made
		// as a third child of the same root.
		Transform root = new GameObject("Picture").transform;
		Transform cage = new GameObject("Cage").transform, holder = new GameObject("Background").transform;
		cage.parent = holder.parent = root;
		return Make<BubbleLevelSceneSetup>("Setup", s =>
		{
			s.SideMaterial = Mats(1)[0];
			s.Cage = cage;
			s.BackgroundPieceHolder = holder;
		}, root);
	}

	[Fact]
	public void J4_LevelPicture_EarlierPiecesInBackgroundThisOneCagedLaterHidden()
	{
		// Level 6 is the second of artwork 1's six pieces (2x3)
		Make<SelectLevel>("Level", s => s.ID = 5).Select();
		// SelectLevel turns ID 5 into current level 6, and that level's artwork is picture 1.
		Assert.Equal((6, 1), (GlobalData.GetCurrentLevel(), GlobalData.GetCurrentPicture()));
		BubbleLevelSceneSetup setup = Picture();
		Frames(1);
		// Piece 0 goes to the background holder and piece 1, the current one, goes to the cage.
		Transform earlier = setup.BackgroundPieceHolder.GetChild(0), caged = setup.Cage.GetChild(0);
		Assert.Equal(("Piece 0", 1, "Piece 1", 1), (earlier.name, setup.BackgroundPieceHolder.childCount, caged.name, setup.Cage.childCount));
		Assert.Equal(earlier.GetComponent<GenericGamePiece>().FinalPositionOffset, earlier.localPosition);
		// The caged piece sits at the cage's origin rather than at its place in the picture.
		Assert.Equal(Vector3.zero, caged.localPosition);
		Vector3 size = caged.GetComponent<MeshRenderer>().bounds.size;
		// The caged piece is scaled so that its largest dimension is 0.8.
		Assert.Equal(0.8f, Mathf.Max(size.x, size.y, size.z), 4);
		// Artwork 1 has six pieces. After one in the background and one in the cage, the remaining
		// four stay under the setup, all inactive.
		Assert.Equal(new[] { false, false, false, false }, Children(setup.transform).Select(p => p.gameObject.activeSelf));
		Assert.Same(DgArtManager.GetSceneMaterial(1, MaterialType.Live), caged.GetComponent<MeshRenderer>().sharedMaterials[0]);
		// The caged piece is moved to layer 7, unlike the background pieces.
		Assert.Equal(7, caged.gameObject.layer);
		Assert.False(BubbleLevelSceneSetup.LastIndex);
	}

	[Theory]
	[InlineData(3, -1, 3, 1, true)] // the last piece of artwork 0, nothing stored
	[InlineData(1, 3, 4, 0, false)] // a stored reveal past this piece: all shown, nothing caged
	[InlineData(2, 1, 2, 1, false)] // a stored reveal before this piece is ignored
	public void BubbleLevelSceneSetup_StoredRevealAndLastPiece(int id, int stored, int inBackground, int caged, bool last)
	{
		// The stored reveal index applies to artwork 0, whose four pieces (2 × 2) are what the
		// expected counts add up to.
		if (stored >= 0)
			PlayerPrefs.SetInt("artUnlockState0", stored);
		Make<SelectLevel>("Level", s => s.ID = id).Select();
		BubbleLevelSceneSetup setup = Picture();
		Frames(1);
		// Any piece neither in the background nor in the cage stays hidden under the setup, hence
		// 4 - inBackground - caged.
		Assert.Equal((inBackground, caged, 4 - inBackground - caged, last),
			(setup.BackgroundPieceHolder.childCount, setup.Cage.childCount, setup.transform.childCount, BubbleLevelSceneSetup.LastIndex));
	}

	[Fact]
	public void BubbleLevelSceneSetup_EndlessModeHidesThePicture()
	{
		// In endless mode the setup destroys itself and scales the root to zero, leaving the cage
		// and holder empty.
		GlobalData.gameMode = GlobalData.GameMode.ENDLESS_MODE;
		BubbleLevelSceneSetup setup = Picture();
		Transform root = setup.transform.root;
		Frames(1);
		Assert.True(setup == null);
		Assert.Equal(Vector3.zero, root.localScale);
		Assert.Equal(new[] { 0, 0, 0 }, Children(root).Select(c => c.childCount));
	}

	[Fact]
	public void J24_DebugDrawing_OutlineIntoTexture()
	{
		// A 2 by 2 grid over a 1 by 1 image. Piece 0 is used, and its four sides are listed in
		// drawing order.
		JigsawPiece piece = new JigsawGrid(2, 2, 1, 1, 0.4f, 0.1f, 3).Pieces[0];
		JigsawSide[] sides = { piece.bottom, piece.right, piece.top, piece.left };
		// Reads the red channel at a piece point scaled into the 110 by 130 texture. White reads
		// 1, so any value below 1 means a line was drawn there.
		Func<Texture2D, Vector2, float> at = (t, p) => t.GetPixel((int)(p.x * 102.25f), (int)(p.y * 127.9f)).r;
		Texture2D[] drawn = new Texture2D[2];
		for (int d = 0; d < 2; d++)
		{
			Texture2D tex = drawn[d] = new Texture2D(110, 130);
			for (int x = 0; x < 110; x++)
				for (int y = 0; y < 130; y++)
					tex.SetPixel(x, y, Color.white);
			// Texture 0 gets the clipped drawing and texture 1 the plain one. Both are checked
			// against the same points.
			if (d == 0)
				JigsawDrawing.DrawClippedPiece(tex, piece, 0.5f);
			else
				JigsawDrawing.DrawPiece(tex, piece, 0.5f);
			// A point inside the piece stays white: only the outline is drawn, never a fill.
			Assert.Equal(1f, at(tex, new Vector2(0.25f, 0.25f)));
			Assert.All(sides, s => Assert.True(at(tex, s.side.lerp(0)) < 1 && at(tex, s.side.lerp(1)) < 1));
		}
		// The clipped outline runs through the side at 0.25/0.75 and every plug sample
		foreach (JigsawSide s in sides.Where(s => s.plug != null))
		{
			// In the clipped drawing, the sides with plugs are also inked at a quarter and three
			// quarters of the way along, and at 15 even samples along the plug.
			Assert.True(at(drawn[0], s.side.lerp(0.25f)) < 1 && at(drawn[0], s.side.lerp(0.75f)) < 1);
			Assert.All(Enumerable.Range(0, 15), i => Assert.True(at(drawn[0], s.plug.lerp(i / 14f)) < 1));
		}
	}

	[Fact]
	public void J24_DebugDrawing_OutlinesAndOffsetsAsDebugLines()
	{
		// The output Out returns for the call is split into its DrawLine lines.
		string[] pieceLines = Out(() => JigsawDebugHelpers.DrawPiece(new JigsawGrid(2, 2, 1, 1, 0.4f, 0.1f, 3).Pieces[0], Color.clear))
			.Split('\n', StringSplitOptions.RemoveEmptyEntries);
		string[] factoryLines = Out(() => ShapeFactoryDebugger.DebugDrawShapeFactory(new ShardsShapeFactory(1, 1, 0), 2, 2))
			.Split('\n', StringSplitOptions.RemoveEmptyEntries);
		// Color.clear picks one light colour for the whole piece, starting at its top-left corner
		Color c = JigsawDebugHelpers.color;
		Assert.True(c.r >= 0.5f && c.g >= 0.5f && c.b >= 0.5f);
		// Piece lines last 20 seconds.
		Assert.All(pieceLines, l => Assert.EndsWith(c + " 20s", l.TrimEnd()));
		Assert.StartsWith("DrawLine (0.00, 0.00, 0.00) ->", pieceLines[0]);
		// The unit square scaled by 2: closed outline (5 red lines), then a copy 0.03 inside
		Assert.Equal(5, factoryLines.Count(l => l.Contains(Color.red.ToString())));
		// Scaling by 2 turns the square into 0..2, so the inset copy runs from 0.03 to 1.97. Cyan
		// lines rise along z to 0.5, and blue lines trace the inset outline, both lasting 10
		// seconds.
		Assert.Contains("DrawLine (0.03, 0.03, 0.00) -> (0.03, 0.03, 0.50) " + Color.cyan + " 10s", factoryLines.Select(l => l.TrimEnd()));
		Assert.Contains("DrawLine (1.97, 0.03, 0.00) -> (0.03, 0.03, 0.00) " + Color.blue + " 10s", factoryLines.Select(l => l.TrimEnd()));
		// Every line is counted, so any extra or missing line fails the test.
		Assert.Equal(13, factoryLines.Length);
	}

	[Fact]
	public void J24_Triangle_ContainsInsideEitherWindingButNotOnEdge()
	{
		Triangle ccw = new Triangle(new Vector2(0, 0), new Vector2(3, 0), new Vector2(0, 3));
		// The same triangle with two vertices swapped, which reverses its winding.
		Triangle cw = new Triangle(ccw.p0, ccw.p2, ccw.p1);
		Assert.Equal(new Vector2(1, 1), ccw.getCenter());
		// The centre (1,1) is the vertex average and lies inside under either winding. (1.5,0)
		// lies on the bottom edge and does not count as inside. (2,2) lies beyond the hypotenuse x
		// + y = 3.
		Assert.Equal((true, true, false, false), (ccw.contains(new Vector2(1, 1)), cw.contains(new Vector2(1, 1)), ccw.contains(new Vector2(1.5f, 0)), cw.contains(new Vector2(2, 2))));
	}

	[Fact]
	public void JigsawGrid_NeighboursShareOneSideWithItsPlugOnlyInside()
	{
		// A 4 by 3 grid over an 8 by 6 image, cut with seed 5.
		JigsawGrid grid = new JigsawGrid(4, 3, 8, 6, 0.4f, 0.1f, 5);
		JigsawShapeFactory shape = new JigsawShapeFactory(grid, 4, 14, 0.01f);
		for (int y = 0; y < 3; y++)
			for (int x = 0; x < 4; x++)
			{
				JigsawPiece p = grid.Pieces[x + y * 4];
				// Inner sides carry a plug. Right and bottom plugs appear only away from the last
				// column and row, and sides on the left or top border never have one.
				Assert.Equal((x < 3, y < 2, false, false), (p.right.plug != null, p.bottom.plug != null, x == 0 && p.left.plug != null, y == 0 && p.top.plug != null));
				if (x < 3)
					Assert.Same(p.right, grid.Pieces[x + 1 + y * 4].left);
				if (y < 2)
					Assert.Same(p.bottom, grid.Pieces[x + (y + 1) * 4].top);
			}
		// Both outlines run through the shared knob's tip
		Vector2 tip = Vector2.Scale(grid.Pieces[5].right.plug.lerp(0.5f), new Vector2(1 / 8f, 1 / 6f));
		// The grid works in image units (8 by 6) and CreateBoundary in unit coordinates, hence the
		// scaling by 1/8 and 1/6 before comparing the tip.
		Assert.All(new[] { 5, 6 }, i => Assert.Contains(shape.CreateBoundary(i), v => Vector2.Distance(v, tip) < 1e-5f));
	}

	[Fact]
	public void JigsawGrid_OuterSidesRunStraightAlongTheBorder()
	{
		JigsawGrid grid = new JigsawGrid(4, 3, 8, 6, 0.4f, 0.1f, 5);
		for (float t = 0; t <= 1; t += 0.125f)
			for (int i = 0; i < 4; i++)
			{
				// Samples each border side at t = 0, 1/8, …, 1. Top sides stay at y = 0, bottom
				// sides at y = 6, left sides at x = 0 and right sides at x = 8.
				Assert.Equal(0, grid.Pieces[i].top.side.lerp(t).y, 4);
				Assert.Equal(6, grid.Pieces[8 + i].bottom.side.lerp(t).y, 4);
				if (i < 3)
				{
					Assert.Equal(0, grid.Pieces[i * 4].left.side.lerp(t).x, 4);
					Assert.Equal(8, grid.Pieces[i * 4 + 3].right.side.lerp(t).x, 4);
				}
			}
	}

	[Fact]
	public void JigsawGrid_SameSeedSameCut_OtherSeedOtherCut()
	{
		// The fingerprint is each piece's top-left corner position and rotation, plus the y of its
		// right plug's midpoint (0 when it has no plug).
		Func<uint, float[]> cut = seed => new JigsawGrid(4, 3, 8, 6, 0.4f, 0.1f, seed).Pieces
			.SelectMany(p => new[] { p.topLeft.x, p.topLeft.y, p.topLeft.rotation, p.right.plug == null ? 0 : p.right.plug.lerp(0.5f).y }).ToArray();
		Assert.Equal(cut(5), cut(5));
		Assert.NotEqual(cut(5), cut(6));
	}

	[Theory]
	[InlineData(0, 3)] // top-left corner keeps the Edge bit
	[InlineData(1, 1)] // top row
	[InlineData(4, 1)] // left column
	[InlineData(5, 0)] // inside
	[InlineData(9, 1)] // bottom row
	[InlineData(11, 3)] // bottom-right corner
	public void JigsawShapeFactory_CornerAndEdgeFlags(int pieceId, int flags)
	{
		// The expected values imply bit 1 marks an edge and bit 2 a corner: corners read 3, border
		// pieces 1 and inner pieces 0.
		Assert.Equal((uint)flags, new JigsawShapeFactory(new JigsawGrid(4, 3, 8, 6, 0.4f, 0.1f, 5), 4, 14, 0.01f).GetFlags(pieceId));
	}

	[Theory]
	[InlineData(0, 2)] // the frame: no bevel, no back face, its hole left open
	[InlineData(1, 3)] // a diamond: bevelled face and a back face
	public void MeshFactory_FrontFaceCoversTheOutlineFacingTheCamera(int pieceId, int submeshes)
	{
		DiamondShapeFactory shape = new DiamondShapeFactory(3);
		MeshFactory factory = new MeshFactory { depth = 0.5f };
		// A 10 by 10 scale multiplies areas by 100, which is why the outline area is scaled the
		// same way.
		factory.SetMeshScale(10, 10);
		Vector2 centre;
		Mesh mesh = factory.CreateMeshFromShapeFactory(shape, pieceId, out centre);
		Assert.Equal(submeshes, mesh.subMeshCount);
		// The outline's area (for the frame: the square less its hole), the bevel insetting the diamond's sides
		float outline = Math.Abs(Area(shape.CreateBoundary(pieceId))) * 100, bevel = shape.GetBevelDistance(pieceId);
		// The front face is the outline inset by the bevel on both sides: a square of side √area
		// loses 2·bevel. For example, an area of 4 with bevel 0.1 gives (2 - 0.2)² = 3.24. The
		// frame has no bevel, so its face equals its outline.
		float face = (float)Math.Pow(Math.Sqrt(outline) - 2 * bevel, 2);
		// Clockwise as the camera (looking along +z) sees it, so its signed area is negative
		Assert.Equal(-face, FaceArea(mesh, 0), 3);
		// The back face, submesh 2, covers the full outline with positive signed area, so it is
		// wound to face away from the camera.
		if (submeshes == 3)
			Assert.Equal(outline, FaceArea(mesh, 2), 3);
	}

	[Fact]
	public void LevelArtSplitDecider_SplitsArtworksAndMapsLevelsToPieces()
	{
		// Artwork 0 is split 2 by 2 and artwork 1 2 by 3.
		LevelArtSplitDecider.IntDimensions[] splits = LevelArtSplitDecider.getLevelSplits(20, 120);
		Assert.Equal((2, 2, 2, 3), (splits[0].Width, splits[0].Height, splits[1].Width, splits[1].Height));
		LevelArtSplitDecider.LevelData d3 = LevelArtSplitDecider.getLevelData(20, 120, 3), d5 = LevelArtSplitDecider.getLevelData(20, 120, 5);
		// Levels are numbered across artworks in order. Level 3 is the fourth cell of artwork 0's
		// four, so its index is 3. Level 5 comes after those four, making it index 1 of artwork 1.
		Assert.Equal((2, 2, 3, 0), (d3.Width, d3.Height, d3.Index, d3.Artwork));
		Assert.Equal((2, 3, 1, 1), (d5.Width, d5.Height, d5.Index, d5.Artwork));
	}

	[Fact]
	public void LevelArtSplitDecider_LevelsPastTheLastSplitFallBackToOneCell()
	{
		LevelArtSplitDecider.IntDimensions[] splits = LevelArtSplitDecider.getLevelSplits(20, 120);
		// total is the number of cells over all splits, which makes total - 1 the last level that
		// has a real cell.
		int total = splits.Sum(s => s.Width * s.Height), lastCells = splits[19].Width * splits[19].Height;
		LevelArtSplitDecider.LevelData last = LevelArtSplitDecider.getLevelData(20, 120, total - 1), past = LevelArtSplitDecider.getLevelData(20, 120, total);
		Assert.Equal((lastCells - 1, 19), (last.Index, last.Artwork));
		// A level past the last cell comes back as a single 1 by 1 cell with index 0, still in the
		// last artwork.
		Assert.Equal((1, 1, 0, 19), (past.Width, past.Height, past.Index, past.Artwork));
	}

	static float[] Draw(uint seed, int sequence)
	{
		// Each SeededRandom is fresh, so the same seed and sequence must reproduce the same eight
		// floats.
		SeededRandom r = new SeededRandom(seed, sequence);
		return Enumerable.Range(0, 8).Select(i => r.nextFloat()).ToArray();
	}

	[Fact]
	public void SeededRandom_SameArgumentsSameNumbers_OtherSequenceOtherStream()
	{
		Assert.Equal(Draw(42, 0), Draw(42, 0));
		Assert.NotEqual(Draw(42, 0), Draw(42, 1));
		Assert.NotEqual(Draw(42, 0), Draw(43, 0));
	}

	[Fact]
	public void SeededRandom_StaysInItsRanges()
	{
		SeededRandom r = new SeededRandom(7, 3);
		float[] unit = Enumerable.Range(0, 10000).Select(i => r.nextFloat()).ToArray();
		float[] range = Enumerable.Range(0, 10000).Select(i => r.nextFloatRange(-0.5f, 0.25f)).ToArray();
		// Over 10000 draws, the values stay within [0,1) and [-0.5,0.25), and come close to both
		// ends of each range.
		Assert.True(unit.Min() >= 0 && unit.Max() < 1 && unit.Min() < 0.01f && unit.Max() > 0.99f);
		Assert.True(range.Min() >= -0.5f && range.Max() < 0.25f && range.Min() < -0.49f && range.Max() > 0.24f);
	}
}
