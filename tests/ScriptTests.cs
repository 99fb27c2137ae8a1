/*
 * Tests for the level scene's animations and helpers: each test builds a few objects through
 * Make's setup callback, advances the scene with Frames, then asserts on transforms, the Rubies
 * counter, material colours or the objects' lifetime. The assertions assume every frame advances
 * time by 0.1 s, so five frames reach the middle of a one-second curve.
 */
using UnityEngine;
using UnityEngine.Events;
using Xunit;

/// <summary>
/// The level scene's animations and helpers (J15, J18-J23).
/// </summary>
public class ScriptTests : SceneTest
{
	/// <summary>
	/// The linear curve returns its input unchanged, so each curve's value equals the normalized
	/// time and the expected values can be worked out by hand.
	/// </summary>
	static readonly AnimationCurve Linear = AnimationCurve.Linear(0, 0, 1, 1);

	[Fact]
	public void J15_PieceReveal_RubyOnceThenPieceEasesIntoPicture()
	{
		Transform picture = new GameObject("FullJigsaw").transform;
		Transform ruby = new GameObject("Ruby").transform;
		GameObject popup = new GameObject("RubyPopup");
		popup.SetActive(false);
		GenericGamePiece piece = null;
		CellAnimation cell = Make<CellAnimation>("Cell", c =>
		{
			c.FullJigsawContainer = picture;
			c.BackgroundContainer = new GameObject("Background").transform;
			c.FinalBackgroundContainerPosition = new Vector3(0, 1, 0);
			c.CellDoor = new GameObject("Door").transform;
			c.CellDoor.parent = c.transform;
			c.PiecePositioner = Make<RotationWander>("PiecePositioner", null, c.transform);
			piece = Make<GenericGamePiece>("Piece", p => p.FinalPositionOffset = new Vector3(1, 2, 0), c.PiecePositioner.transform);
			c.CellRotater = c.gameObject.AddComponent<RotationWander>();
			c.RubyTransform = ruby;
			c.RubyAddPopup = popup;
			c.OpenOffset = new Vector3(0, 90, 0);
			c.CellFocusAnimation = c.DoorOpenAnimation = Linear;
			c.FocusPosition = new Vector3(0, 0, -2);
		});
		// One frame passes before Animating is set, so the cell has started up before its
		// animation begins.
		Frames(1);
		cell.Animating = true;
		Frames(15);
		// After 15 frames the ruby has been collected once and destroyed, and its popup has been
		// shown.
		Assert.Equal((1, true, true), (Rubies, ruby == null, popup.activeSelf));
		Assert.True(cell.transform.position == new Vector3(0, 0, -2) && cell.BackgroundContainer.position == new Vector3(0, 1, 0));
		Assert.True(cell.CellDoor.localRotation != Quaternion.identity);
		Frames(11);
		Assert.Same(picture, piece.transform.parent);
		// This is the piece's distance from its target just after it is parented to the picture;
		// the final check measures the easing against it.
		float gap = Vector3.Distance(piece.transform.localPosition, piece.FinalPositionOffset);
		Frames(20);
		// Twenty frames later Rubies is still 1, so the ruby is counted only once, and the piece
		// has moved to layer 8.
		Assert.Equal((1, 8), (Rubies, piece.gameObject.layer));
		Assert.True(cell.transform.position.x < -4);
		// The remaining distance must lie between 1% and 50% of the earlier gap, so the piece has
		// moved closer but has not yet snapped onto its target.
		Assert.InRange(Vector3.Distance(piece.transform.localPosition, piece.FinalPositionOffset), 0.01f * gap, 0.5f * gap);
	}

	[Fact]
	public void J18_BonusText_SetAttachScaleThenDestroyed()
	{
		BonusTextAnimation bonus = Make<BonusTextAnimation>("Bonus", b =>
		{
			b.PopupAnimation = Linear;
			new GameObject("Text").AddComponent<TextMesh>().transform.parent = b.transform;
		});
		Transform bubble = new GameObject("Bubble").transform;
		bubble.localPosition = new Vector3(3, 0, 0);
		bonus.SetText("+1");
		bonus.AttachTo(bubble);
		Assert.Equal("+1", bonus.GetComponentInChildren<TextMesh>().text);
		Assert.Same(bubble, bonus.transform.parent);
		Assert.True(bonus.transform.localPosition == new Vector3(0, -.4f, -1));
		Frames(10);
		// After ten frames the popup curve is at t = 1, and the text shows a scale of 0.175.
		Assert.Equal(0.175f, bonus.transform.localScale.x, 3);
		Frames(11);
		// Eleven more frames run past the end of the popup, and by then the bonus object has been
		// destroyed.
		Assert.True(bonus == null);
	}

	[Fact]
	public void J19_Animations_FollowCurvesAndSines()
	{
		ScaleAnimation scale = Make<ScaleAnimation>("Scale", s => { s.Animation = Linear; s.MinScale = 1; s.MaxScale = 2; s.DisableOnComplete = true; });
		RotationWander wander = Make<RotationWander>("Wander");
		WaveMove wave = Make<WaveMove>("Wave", w => { w.speedX = 1; w.speedY = 2; w.xAmount = 3; w.yAmount = 4; });
		WheelIconAnimation icon = Make<WheelIconAnimation>("Icon", a => a.SpinAnimation = Linear);
		Frames(5);
		// At t = 0.5 the linear curve gives 1 + 0.5 × (2 − 1) = 1.5.
		Assert.Equal(1.5f, scale.transform.localScale.x, 3);
		Assert.True(wander.transform.localRotation == Quaternion.Euler(Mathf.Sin(.5f), Mathf.Sin(.5f * .94f + .45291f), Mathf.Sin(.5f * 1.03f + .15992f)));
		// At t = 0.5, x is 3·sin(0.5·1) and z is 4·sin(0.5·2); y stays 0.
		Assert.True(wave.transform.localPosition == new Vector3(3 * Mathf.Sin(.5f), 0, 4 * Mathf.Sin(1f)));
		Assert.True(icon.transform.localRotation == Quaternion.Euler(0, 0, 180f + 22.5f));
		Frames(6);
		// After eleven frames t = 1.1 is past the curve's end, and DisableOnComplete has turned
		// the object off.
		Assert.False(scale.gameObject.activeSelf);
	}

	[Fact]
	public void J20_GreyscaleTint_FadesGreynessAndTintsGreyscaleMaterials()
	{
		Material grey = new Material(Resources.Load<Shader>("Shaders/UnlitTextureGreyscale"));
		Material plain = new Material(Resources.Load<Shader>("Shaders/Unlit"));
		Make<GreyscaleTintHandler>("Piece", g =>
		{
			g.gameObject.AddComponent<MeshRenderer>().sharedMaterials = new[] { grey, plain };
			g.Greyscale = false;
			g.Tint = Color.red;
		});
		Frames(50);
		Color c = grey.GetColor("_Color");
		// Greyness drops by a factor of 0.98 each frame, so 0.98^50 ≈ 0.364 remains after 50
		// frames.
		float left = Mathf.Pow(0.98f, 50);
		Assert.Equal(1f, c.r, 3);
		Assert.Equal(left, c.g, 3);
		Assert.Equal(left, c.a, 3);
		// Only the greyscale material gets the tint; the plain Unlit material stays white.
		Assert.True(plain.GetColor("_Color") == Color.white);
	}

	[Fact]
	public void J21_Particles_DestroyedWhenDoneOrChildless_EmissionReplayed()
	{
		CFX_AutoDestructShuriken done = Make<CFX_AutoDestructShuriken>("Burst");
		CFX_AutoDestructShuriken pooled = Make<CFX_AutoDestructShuriken>("Pooled", p => p.OnlyDeactivate = true);
		GameObject holder = new GameObject("Holder");
		GameObject spark = new GameObject("Spark");
		spark.transform.parent = holder.transform;
		holder.AddComponent<CFX_AutodestructWhenNoChildren>();
		Frames(5);
		// After five frames nothing has finished yet, and the holder still has its child.
		Assert.True(done != null && pooled.gameObject.activeSelf && holder != null);
		Object.Destroy(spark);
		Frames(15);
		// With its only child destroyed, the holder is destroyed too; the pooled burst is only
		// deactivated, not destroyed.
		Assert.True(done == null && pooled != null && !pooled.gameObject.activeSelf && holder == null);
		ParticleSystem smoke = new GameObject("Smoke").AddComponent<ParticleSystem>();
		Frames(15);
		smoke.gameObject.AddComponent<CFX_ShurikenThreadFix>();
		Assert.False(smoke.emission.enabled || smoke.isPlaying);
		Frames(1);
		// One frame after the fix is added, emission is enabled again and the system is playing.
		Assert.True(smoke.emission.enabled && smoke.isPlaying);
	}

	[Fact]
	public void J22_TapToContinue_CallbackOnTap()
	{
		int taps = 0;
		Make<TapToContinue>("Tap", t => { t.Callback = new UnityEvent(); t.Callback.AddListener(() => taps++); });
		Frames(2);
		Assert.Equal(0, taps);
		Input.mouseButtonDown[0] = true;
		// A mouse press counts as the first tap.
		Frames(1);
		Input.mouseButtonDown[0] = false;
		Input.touches = new[] { new Touch { phase = TouchPhase.Began } };
		Frames(1);
		// The finger stays down: still one tap
		Input.touches = new[] { new Touch { phase = TouchPhase.Stationary } };
		Frames(2);
		Assert.Equal(2, taps);
	}

	[Fact]
	public void J23_Volume_SetsListenerVolume()
	{
		GameSetting.SetVolume(0.25f);
		Assert.Equal(0.25f, AudioListener.volume);
		// AudioListener.volume is shared global state, so it is set back to full volume for the
		// other tests.
		GameSetting.SetVolume(1f);
	}

}
