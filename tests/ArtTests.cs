/*
 * Tests DgArtManager's art set (its title, scene count, menu material and per-scene materials),
 * the image sharing of ArtLoader and StreamingMaterialLoader, the two background loaders, and the
 * ArtSetDefinitionFile parser. DgArtManager keeps its materials in a static cache, so every test
 * starts by emptying that cache through reflection. One test swaps the static definition file and
 * restores it in a finally block. The scene-based tests build objects with Make, then step Frames
 * so that the components' start and update code runs before the assertions.
 */
using System;
using System.Collections;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// The art set, cached art and backgrounds (J5-J7) and the rules they rest on.
/// </summary>
public class ArtTests : SceneTest
{
	/// <summary>
	/// Reflection handle on DgArtManager's private static definitionFile. A test can read it,
	/// replace it with a parsed text of its own, and put the kept value back.
	/// </summary>
	static readonly FieldInfo Definition = typeof(DgArtManager).GetField("definitionFile", BindingFlags.NonPublic | BindingFlags.Static);

	// DgArtManager caches materials for the program's life; each test starts without them
	public ArtTests()
	{
		// xUnit builds a new instance for every test, so this runs before each one. Without it, a
		// material cached by an earlier test, possibly already destroyed, would come back from
		// GetSceneMaterial and break the Same and NotSame checks.
		ClearCache();
	}

	/// <summary>
	/// The field is read with GetValue(null) because it is static. It is cast to the non-generic
	/// IDictionary so Clear works whatever its key and value types are.
	/// </summary>
	static void ClearCache()
	{
		((IDictionary)typeof(DgArtManager).GetField("materialCache", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null)).Clear();
	}

	/// <summary>
	/// Returns the first active camera found. The tests create no camera of their own, so a
	/// non-null result means DgArtManager built a live rig.
	/// </summary>
	static Camera LiveCamera()
	{
		return UnityEngine.Object.FindObjectOfType<Camera>();
	}

	[Fact]
	public void J5_ArtSet_ReadsDefinitionMenuAndLiveScene()
	{
		Assert.Equal(("Placeholder Pictures", 20, true), (DgArtManager.ArtSetTitle, DgArtManager.SceneCount, DgArtManager.HasDisplacement));
		DgMaterial menu = DgArtManager.GetMenuMaterial();
		Assert.Equal("Custom/Unlit", menu.shader.name);
		Assert.Same(DgArtManager.MenuTexture, menu.mainTexture);
		Assert.NotNull(menu.mainTexture);
		// Scene 0 names a live effect: a camera renders it into the parallax material's texture
		DgMaterial live = DgArtManager.GetSceneMaterial(0, MaterialType.Live);
		// Asking for the Live type of scene 0 is what creates the rig camera that LiveCamera then
		// finds.
		Camera camera = LiveCamera();
		Assert.Equal(("Live Camera (Scene 0)", "Custom/Parallax", 2), (camera.name, live.shader.name, camera.transform.childCount));
		// The live material draws exactly the texture the camera renders into. Anything the rig
		// renders therefore shows on the picture.
		Assert.Same(camera.targetTexture, live.mainTexture);
		Assert.Same(DgArtManager.GetDisplacementSceneTexture(0), live.GetTexture("_ParallaxMap"));
	}

	/// <summary>
	/// The loader's path and unlit flag are set in Make's setup callback. The image path doubles as
	/// the object's name.
	/// </summary>
	static MeshRenderer Loaded(string path, bool unlit)
	{
		return Make<MeshRenderer>(path, r =>
		{
			StreamingMaterialLoader loader = r.gameObject.AddComponent<StreamingMaterialLoader>();
			loader.TexturePath = path;
			loader.Unlit = unlit;
		});
	}

	[Fact]
	public void J6_CachedArt_OneTextureAndMaterialPerImageShared()
	{
		// Only the first ArtLoader is given shaders. The second one is made so the test can check
		// that a duplicate does not survive.
		ArtLoader art = Make<ArtLoader>("Art", a =>
		{
			a.UnlitShader = Resources.Load<Shader>("Shaders/Unlit");
			a.DiffuseShader = Resources.Load<Shader>("Shaders/Diffuse");
		});
		ArtLoader copy = Make<ArtLoader>("Art copy");
		// There are two identical unlit requests for 3.jpg, one diffuse request for the same
		// image, and one unlit request for 4.jpg. After a frame, the identical requests share a
		// material, the diffuse one shares only the texture, and 4.jpg gets a texture of its own.
		MeshRenderer[] r = { Loaded("set/3.jpg", true), Loaded("set/3.jpg", true), Loaded("set/3.jpg", false), Loaded("set/4.jpg", true) };
		Frames(1);
		// Unity's overloaded == reports a destroyed object as null. This proves the duplicate
		// ArtLoader was removed while instance kept the first one.
		Assert.True(copy == null);
		Assert.Same(art, ArtLoader.instance);
		Assert.Same(r[0].sharedMaterial, r[1].sharedMaterial);
		Assert.Equal(("Custom/Unlit", "Custom/Diffuse", "3"), (r[0].sharedMaterial.shader.name, r[2].sharedMaterial.shader.name, r[0].sharedMaterial.mainTexture.name));
		Assert.Same(r[0].sharedMaterial.mainTexture, r[2].sharedMaterial.mainTexture);
		Assert.NotSame(r[0].sharedMaterial.mainTexture, r[3].sharedMaterial.mainTexture);
	}

	static RawImage Background(Texture fallback)
	{
		// A RawImage whose BackgroundImageLoader falls back to the given texture.
		return Make<RawImage>("Background", i => i.gameObject.AddComponent<BackgroundImageLoader>().DefaultTexture = fallback);
	}

	[Fact]
	public void J7_Backgrounds_CurrentPictureOrDefaultAndTheMenuImage()
	{
		Texture2D fallback = new Texture2D(1, 1);
		// This one is created before any current picture is set, so it must show the fallback. The
		// second is created after SetCurrentPicture(3), so it loads that picture instead.
		RawImage none = Background(fallback);
		RawImage menu = Make<RawImage>("Menu", i => i.gameObject.AddComponent<MenuBackgroundLoader>());
		Frames(1);
		GlobalData.SetCurrentPicture(3);
		RawImage picture = Background(fallback);
		Frames(1);
		Assert.Same(fallback, none.texture);
		Texture2D loaded = Assert.IsType<Texture2D>(picture.texture);
		// The loaded picture is 48 by 64 and its first pixel is opaque.
		Assert.Equal((48, 64, 1f), (loaded.width, loaded.height, loaded.GetPixel(0, 0).a));
		Assert.NotNull(menu.texture);
		Assert.Same(Resources.Load("menu"), menu.texture);
	}

	[Fact]
	public void ArtSetDefinitionFile_NestedKeysCommentsAndTheFirstColon()
	{
		// The input mixes a comment line that has no colon, a value holding more colons, a \r\n
		// ending, children indented with spaces or a tab, and a blank line inside the indented
		// block.
		ArtSetDefinitionFile file = new ArtSetDefinitionFile("# a comment without colon\nTitle: Time: 10:30\r\nLive Effects:\n    0: Sparkles\n\n\t1: Rain\nScene Count: 3\n");
		Assert.Equal("Time: 10:30", file.GetValue("title"));
		// Lookups ignore case, and a child is reached as parent.child. A key that has only
		// children reads as an empty string.
		Assert.Equal(("", "Sparkles", "Rain"), (file.GetValue("Live Effects"), file.GetValue("Live Effects.0"), file.GetValue("LIVE EFFECTS.1")));
		// An unindented line ends the block
		Assert.Equal(("3", ""), (file.GetValue("Scene Count"), file.GetValue("Live Effects.Scene Count")));
	}

	[Fact]
	public void ArtSetDefinitionFile_MissingColonNamesItsLine_DuplicateKeysThrow()
	{
		ArtSetDefinitionFile.ParsingException e = Assert.Throws<ArtSetDefinitionFile.ParsingException>(() => new ArtSetDefinitionFile("a: 1\n\n# note\nno colon here\n"));
		Assert.Contains("line 4 ", e.Message);
		// Keys that differ only in case collide. That raises ArgumentException rather than
		// ParsingException.
		Assert.Throws<ArgumentException>(() => new ArtSetDefinitionFile("Key: 1\nkey: 2"));
	}

	[Fact]
	public void DgArtManager_CachesOneMaterialPerSceneAndType()
	{
		DgMaterial unlit = DgArtManager.GetSceneMaterial(1, MaterialType.Unlit), diffuse = DgArtManager.GetSceneMaterial(1, MaterialType.Diffuse);
		Assert.Same(unlit, DgArtManager.GetSceneMaterial(1, MaterialType.Unlit));
		Assert.Same(diffuse, DgArtManager.GetSceneMaterial(1, MaterialType.Diffuse));
		// The cache is keyed by scene as well as by type, so scene 2 gets its own unlit material.
		Assert.NotSame(unlit, DgArtManager.GetSceneMaterial(2, MaterialType.Unlit));
		Assert.Equal(("Custom/Unlit", "Custom/Diffuse"), (unlit.shader.name, diffuse.shader.name));
		Assert.Same(DgArtManager.GetTexture(1), diffuse.mainTexture);
		// Displaced is the default type; scene 0 has a displacement map
		DgMaterial displaced = DgArtManager.GetSceneMaterial(0);
		// Calling without a type returns the same cached object as asking for Displaced.
		Assert.Same(displaced, DgArtManager.GetSceneMaterial(0, MaterialType.Displaced));
		Assert.Equal("Custom/Parallax", displaced.shader.name);
		Assert.Same(DgArtManager.GetDisplacementSceneTexture(0), displaced.GetTexture("_ParallaxMap"));
	}

	[Fact]
	public void DgArtManager_FallsBackWhenTheMapOrTheEffectIsMissing()
	{
		// Scene 1 has neither a map nor an effect: both types fall back to unlit
		Assert.Equal(("Custom/Unlit", "Custom/Unlit"), (DgArtManager.GetSceneMaterial(1, MaterialType.Displaced).shader.name, DgArtManager.GetSceneMaterial(1, MaterialType.Live).shader.name));
		// Falling back to unlit for Live must not build a camera rig.
		Assert.Null(LiveCamera());
		// An effect named but not in Resources: displaced parallax of the picture itself
		object kept = Definition.GetValue(null);
		// The replacement definition names an effect for scene 0 that is not in Resources.
		Definition.SetValue(null, new ArtSetDefinitionFile("Scene Count: 20\nLive Effects:\n    0: Missing"));
		try
		{
			DgMaterial live = DgArtManager.GetSceneMaterial(0, MaterialType.Live);
			Assert.Equal("Custom/Parallax", live.shader.name);
			Assert.Same(DgArtManager.GetTexture(0), live.mainTexture);
			Assert.Null(LiveCamera());
		}
		finally
		{
			// Putting the definition back is not enough on its own. Materials built from the
			// swapped file are still cached and would leak into later tests, so the cache is
			// cleared as well.
			Definition.SetValue(null, kept);
			ClearCache();
		}
	}

	[Fact]
	public void DgArtManager_RebuildsTheLiveRigAfterItsCameraIsDestroyed()
	{
		DgMaterial first = DgArtManager.GetSceneMaterial(0, MaterialType.Live);
		Assert.Same(first, DgArtManager.GetSceneMaterial(0, MaterialType.Live));
		// Unity destroys objects at the end of the frame, so one frame is stepped before the
		// material is checked.
		UnityEngine.Object.Destroy(LiveCamera().gameObject);
		Frames(1);
		// Destroying the camera marks the cached live material as destroyed. The next request then
		// builds a new rig instead of returning the stale material.
		Assert.True(first.IsDestroyed);
		Texture firstTarget = first.mainTexture;
		DgMaterial second = DgArtManager.GetSceneMaterial(0, MaterialType.Live);
		Assert.NotSame(first, second);
		Assert.Same(LiveCamera().targetTexture, second.mainTexture);
		// The old material and its render texture are released
		Frames(1);
		// The old material and its render target now compare equal to null under Unity's
		// overloaded ==.
		Assert.True(first == null && firstTarget == null);
	}

	[Fact]
	public void DgArtManager_TiltMovesTheDisplacementWithinBounds()
	{
		DgMaterial material = DgArtManager.GetSceneMaterial(0);
		// The tilt pushes x to 0.2 and y to -1.
		Input.acceleration = new Vector3(0.2f, -1f, 0);
		Frames(1);
		// The displacement eases toward its target rather than jumping. After one frame X is at
		// 0.15, half of the 0.3 it settles at within the next 30 frames, while Y settles at -0.75.
		Assert.Equal(0.15f, material.DisplacementX, 4);
		Frames(30);
		Assert.Equal(0.3f, material.DisplacementX, 3);
		Assert.Equal(-0.75f, material.DisplacementY, 4);
	}
}
