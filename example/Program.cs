// Does the engine's part for each scene: creates the scene's objects with their inspector values
// and references, runs the stand-in's frame loop, presses buttons by calling their handlers, and
// prints what a player would see.
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// Each command builds its own objects from nothing within one process. PlayerPrefs values carry
/// over to the next run, because the stub writes them to a JSON file when the process exits, so a
/// level unlocked once is reported as already unlocked the next time.
/// </summary>
static class Program
{
	/// <summary>
	/// This text goes to standard error, with exit code 2, whenever the arguments match none of
	/// these forms.
	/// </summary>
	const string Usage = "usage: Example menu\n"
		+ "       Example shop buy-life|buy-all-lives|email|wheel|spin|buy SKU|unlock N\n"
		+ "       Example level N [reveal|buy-bubble]\n"
		+ "       Example endless\n"
		+ "       Example jigsaw [COLUMNS ROWS SEED]\n"
		+ "       Example hidden [PER_ROW]";

	/// <summary>
	/// One switch expression both validates and parses the arguments. The Number and TryParse calls
	/// fill n, h, v, perRow and seed through out parameters, but only on the arm that matches, and
	/// &amp;&amp; stops at the first failure, so anything not parsed keeps its default. For
	/// example, "jigsaw" alone runs 5 columns, 5 rows and seed 12, while "level 3 reveal" sets n to
	/// 3.
	/// </summary>
	static int Main(string[] args)
	{
		int n = 0, h = 5, v = 5, perRow = 5;
		uint seed = 12;
		string[] shopActions = { "buy-life", "buy-all-lives", "email", "wheel", "spin" };
		// Because && binds tighter than ||, "shop buy X" accepts any SKU text, while "shop unlock
		// N" also needs N to pass Number. With no arguments the empty string falls to the default
		// arm and gives false.
		bool ok = (args.Length > 0 ? args[0] : "") switch
		{
			"menu" or "endless" => args.Length == 1,
			"shop" => args.Length == 2 && shopActions.Contains(args[1])
				|| args.Length == 3 && (args[1] == "buy" || args[1] == "unlock" && Number(args[2], out n)),
			"level" => (args.Length == 2 || args.Length == 3 && (args[2] == "reveal" || args[2] == "buy-bubble")) && Number(args[1], out n),
			"jigsaw" => args.Length == 1 || args.Length == 4 && Number(args[1], out h) && Number(args[2], out v)
				&& uint.TryParse(args[3], NumberStyles.None, CultureInfo.InvariantCulture, out seed),
			"hidden" => args.Length == 1 || args.Length == 2 && Number(args[1], out perRow),
			_ => false
		};
		if (!ok)
		{
			Console.Error.WriteLine(Usage);
			return 2;
		}
		// This switch is reached only when ok is true, so args[0] is one of the known commands and
		// every args index read below exists.
		switch (args[0])
		{
			case "menu": Menu(); break;
			// n is still 0 here for every shop action except unlock, and only Shop's unlock branch
			// reads it.
			case "shop": Shop(args[1], args.Length > 2 ? args[2] : null, n); break;
			case "level": Level(n, args.Length > 2 ? args[2] : null); break;
			// Level treats 0 as the endless game, so endless reuses the whole level setup.
			case "endless": Level(0, null); break;
			case "jigsaw": Jigsaw(h, v, seed); break;
			case "hidden": Hidden(perRow); break;
		}
		return 0;
	}

	/// <summary>
	/// NumberStyles.None allows digits only, so "+3", " 3", "3,000" and "-1" all fail. "0" fails
	/// the value &gt; 0 test, and a number past int.MaxValue fails in TryParse. "07" gives 7.
	/// </summary>
	static bool Number(string s, out int value)
	{
		return int.TryParse(s, NumberStyles.None, CultureInfo.InvariantCulture, out value) && value > 0;
	}

	static void P(string line)
	{
		Console.WriteLine(line);
	}

	/// <summary>
	/// The invariant culture keeps the decimal point a dot whatever the machine's locale; for
	/// example, 0.8f with "F2" prints 0.80.
	/// </summary>
	static string F(float value, string format = "F2")
	{
		return value.ToString(format, CultureInfo.InvariantCulture);
	}

	/// <summary>
	/// The parent is set before SetActive, so an object made active under an inactive parent still
	/// reads inactive in the hierarchy.
	/// </summary>
	static GameObject Obj(string name, Transform parent = null, bool active = true)
	{
		var go = new GameObject(name);
		if (parent != null)
			go.transform.parent = parent;
		go.SetActive(active);
		return go;
	}

	// A scene object: its components are added and set while it is inactive, so Awake and OnEnable
	// run after the inspector values are in, as in a loaded scene.
	static T Make<T>(string name, Action<T> set = null, Transform parent = null, bool active = true) where T : Component
	{
		GameObject go = Obj(name, parent, false);
		T c = go.AddComponent<T>();
		if (set != null)
			set(c);
		// When active is false the object stays inactive, and the caller turns it on later, as
		// happens with the Ruby Popup.
		go.SetActive(active);
		return c;
	}

	/// <summary>
	/// The Text is added to an object that is already active, unlike in Make, so callers fill in
	/// the text afterwards.
	/// </summary>
	static Text Label(string name, Transform parent = null)
	{
		return Obj(name, parent).AddComponent<Text>();
	}

	/// <summary>
	/// FrameLoop.Step is called count times with the same dt. For example, Frames(30) at the
	/// default 0.1 is thirty steps totalling 3 seconds of dt.
	/// </summary>
	static void Frames(int count, float dt = 0.1f)
	{
		for (int i = 0; i < count; i++)
			FrameLoop.Step(dt);
	}

	/// <summary>
	/// This curve goes from (0,0) to (1,1) with zero tangents. By the stub's Hermite Evaluate it
	/// gives 3t² − 2t³, so 0.25 maps to 0.15625 and 0.5 maps to 0.5.
	/// </summary>
	static AnimationCurve Ease()
	{
		return AnimationCurve.EaseInOut(0, 0, 1, 1);
	}

	/// <summary>
	/// activeInHierarchy also counts the parents, so a child of an inactive panel prints as hidden
	/// even when its own flag is on.
	/// </summary>
	static string Shown(GameObject go)
	{
		return go.activeInHierarchy ? "shown" : "hidden";
	}

	static string Enabled(Button b)
	{
		return b.interactable ? "enabled" : "disabled";
	}

	// Payments, monetization and the payment log, as the menu and shop hold them.
	static Text Store()
	{
		// The payments object is made first and handed to the monetization controller in its set
		// callback, so the reference is in place before that controller is activated. The
		// DebugText gets a Text on its own object before activation, and that Text is returned so
		// callers can print the payment log.
		var payments = Make<PaymentsManager>("Payments Manager");
		Make<MonetizationController>("Monetization Controller", m => m.IapManager = payments);
		return Make<DebugText>("Debug Text", d => d.TextField = d.gameObject.AddComponent<Text>()).TextField;
	}

	// The currencies and their text fields: rubies, and lives capped at 5 with a timed refill.
	static Text[] Wallet()
	{
		Make<PointsSetup>("Rubies Setup", p => { p.PointType = "rubies"; p.DefaultBalance = 10; });
		Make<PointsSetup>("Lives Setup", p => { p.PointType = "lives"; p.DefaultBalance = 5; p.MaximumBalance = 5; p.SecondsBetweenRefills = 1800; });
		// Index 0 is rubies and index 1 is lives; Menu and Shop read the texts by these positions.
		// Each Text is added inside the set callback, so it exists before its controller is
		// activated.
		return new[]
		{
			Make<PointTextController>("Rubies Text", p => { p.gameObject.AddComponent<Text>(); p.PointType = "rubies"; }).GetComponent<Text>(),
			Make<PointTextController>("Lives Text", p =>
			{
				p.gameObject.AddComponent<Text>();
				p.PointType = "lives";
				p.DisplayMax = true;
				p.Max = 5;
			}).GetComponent<Text>()
		};
	}

	static void Menu()
	{
		Text log = Store();
		Text[] wallet = Wallet();
		// The countdown Text sits on the controller's own object; an empty countdown is printed as
		// lives being full.
		Text refill = Make<TimedPointsController>("Lives Countdown", t => t.CountdownText = t.gameObject.AddComponent<Text>()).CountdownText;
		GameObject bonus = Make<DailyBonusDialogController>("Daily Bonus Dialog").gameObject;
		var icon = Make<WheelIconAnimation>("Wheel Icon", w => w.SpinAnimation = Ease());
		Text wheelText = Label("Wheel Countdown");
		GameObject dragon = Obj("Dragon");
		Make<WheelTimerController>("Wheel Button", w => { w.CountdownText = wheelText; w.WheelIconAnimation = icon; w.Dragon = dragon; });
		var background = Make<MenuBackgroundLoader>("Menu Background", m => m.gameObject.AddComponent<RawImage>()).GetComponent<RawImage>();
		// The Play button starts inactive, so it prints as shown only if something during the
		// frames turned it on.
		GameObject rubyPanel = Obj("Ruby Panel"), freeRubies = Obj("Free Rubies Button"), play = Obj("Play Button", null, false);
		Make<RubyPanelAvailabilityToggle>("Ruby Panel Toggle", r => r.ToggleObjects = new[] { rubyPanel });
		Make<RewardedAdAvailabilityObjectToggle>("Free Rubies Toggle", r => r.ToggleObject = freeRubies);
		Make<PointActiveToggle>("Play Button Toggle", p => { p.PointType = "lives"; p.PointsNeeded = 1; p.TargetObject = play; });
		// the settings' volume slider
		GameSetting.SetVolume(0.8f);
		// Thirty steps of 0.1 give the scene three seconds of frames before anything is read.
		Frames(30);

		P("== menu ==");
		P("rubies: " + wallet[0].text);
		P("lives: " + wallet[1].text + ", next life in: " + (refill.text == "" ? "(lives full)" : refill.text));
		P("daily bonus dialog: " + (bonus.activeSelf ? "shown (+8 rubies)" : "not shown (already taken today)"));
		P("wheel of fortune: " + (wheelText.gameObject.activeSelf ? "next spin in " + wheelText.text : "ready to spin, dragon " + Shown(dragon)));
		P("volume: " + F(AudioListener.volume));
		P("ruby panel: " + Shown(rubyPanel) + ", free rubies (ad) button: " + Shown(freeRubies) + ", play button: " + Shown(play));
		P("background: " + (background.texture == null ? "none" : background.texture.name + " " + background.texture.width + "x" + background.texture.height));
		Console.Write("payment log:\n" + log.text);
	}

	/// <summary>
	/// Every action starts from the same store and wallet and prints the balances before and after.
	/// The last branch can only be unlock, since Main admits no other action, and there n is the
	/// one-based level number.
	/// </summary>
	static void Shop(string action, string arg, int n)
	{
		Text log = Store();
		Text[] wallet = Wallet();
		Frames(20);
		// Trim drops the trailing space left when arg is null: "shop " + "email" + " " + null
		// gives "shop email ", which prints as "== shop email ==".
		P("== " + ("shop " + action + " " + arg).Trim() + " ==");
		P("before: rubies " + wallet[0].text + ", lives " + wallet[1].text);
		if (action == "buy-life" || action == "buy-all-lives")
		{
			Button one = Obj("Buy One Life").AddComponent<Button>(), all = Obj("Buy All Lives").AddComponent<Button>();
			var dialog = Make<RefillLivesDialogController>("Refill Lives Dialog", d => { d.RefillOneButton = one; d.RefillAllButton = all;
				d.RefillOneButtonText = Label("One Life Price"); d.RefillAllButtonText = Label("All Lives Price"); });
			// One frame runs before the price texts and interactable flags are read, so whatever
			// the dialog sets when it starts is already in them.
			Frames(1);
			P("dialog: one life for " + dialog.RefillOneButtonText.text + " rubies (" + Enabled(one) + "), all lives for " + dialog.RefillAllButtonText.text + " rubies (" + Enabled(all) + ")");
			// A disabled button is never pressed: its handler is called only when the chosen
			// button is interactable, just as a player's tap would be ignored.
			if (!(action == "buy-life" ? one : all).interactable)
				P("the button is disabled: not enough rubies");
			else if (action == "buy-life")
				dialog.BuyOneLife();
			else
				dialog.BuyAllLives();
		}
		else if (action == "email" || action == "wheel")
		{
			Button email = Obj("Email Us Button").AddComponent<Button>();
			// The wheel panel starts inactive, and the closing line shows whether the wheel
			// handler turned it on.
			GameObject panel = Obj("Wheel Of Fortune Panel", null, false), iap = Obj("Buy Rubies Buttons"), wheel = Obj("Wheel Button"), news = Obj("Newsletter Text");
			var dialog = Make<RefillRubiesDialogController>("Refill Rubies Dialog", d => { d.EmailUsButton = email; d.WheelOfFortunePanel = panel;
				d.IapParts = new[] { iap }; d.WheelOfFortuneParts = new[] { wheel }; d.EmailParts = new[] { news }; });
			Frames(1);
			P("dialog: email button " + Shown(email.gameObject) + ", buy rubies " + Shown(iap) + ", wheel " + Shown(wheel) + ", newsletter " + Shown(news));
			// Handlers run only when their part is visible; "wheel" with the wheel part hidden
			// does nothing and prints no reason.
			if (action == "wheel" && wheel.activeInHierarchy)
				dialog.WheelOfFortune();
			else if (action == "email" && email.gameObject.activeInHierarchy)
				dialog.Email();
			else if (action == "email")
				P("the email button is hidden: already emailed");
			P("now: dialog " + Shown(dialog.gameObject) + ", email button " + Shown(email.gameObject) + ", wheel panel " + Shown(panel));
		}
		else if (action == "spin")
		{
			Text countdown = Label("Wheel Countdown");
			GameObject overlay = Obj("Disabled Overlay"), spin = Obj("Spin Button"), cancel = Obj("Cancel Button");
			GameObject jackpot = Obj("Jackpot Panel", null, false), mustWatch = Obj("Must Watch Ad Popup", null, false);
			// The Pin is a child of the panel, and the wheel is also placed under the panel.
			var panel = Make<WheelPanelController>("Wheel Panel", w => { w.CountdownText = countdown; w.DisabledOverlay = overlay; w.SpinButton = spin; });
			Transform pin = Obj("Pin", panel.transform).transform;
			var wheel = Make<Pinwheel>("Wheel", p => { p.Pin = pin; p.SpinCurve = Ease(); p.SpinButton = spin; p.CancelButton = cancel;
				p.JackpotPrizePanel = jackpot; p.MustWatchAdPopup = mustWatch; }, panel.transform);
			Frames(1);
			// The countdown is printed only while the spin button is hidden.
			P("wheel panel: spin button " + Shown(spin) + ", overlay " + Shown(overlay) + (spin.activeSelf ? "" : ", next spin in " + countdown.text));
			if (spin.activeSelf)
			{
				// Balances are read from the point controllers before and after the spin, and the
				// printed prize is the difference. For example, 10 rubies before and 15 after
				// prints rubies +5.
				Func<string, int> balance = type => PointController.GetInstance(type).GetBalance();
				int rubies = balance("rubies"), lives = balance("lives");
				wheel.Spin();
				// Steps of 0.05 run until the cancel button is shown. The 1000-step cap ends the
				// loop after 50 seconds of frames even if it never appears.
				for (int i = 0; !cancel.activeSelf && i < 1000; i++)
					FrameLoop.Step(0.05f);
				// One more frame at the default step runs before the result is printed.
				Frames(1);
				P("wheel stopped at " + F(wheel.transform.localRotation.eulerAngles.z, "F1") + " degrees" + (mustWatch.activeSelf ? ", must watch an ad" : "")
					+ "; prize: rubies +" + (balance("rubies") - rubies) + ", lives +" + (balance("lives") - lives) + (jackpot.activeSelf ? " (JACKPOT)" : ""));
				P("wheel panel: spin button " + Shown(spin) + ", next spin in " + countdown.text);
			}
		}
		else if (action == "buy")
		{
			// The SKU from the command line goes in unchecked as the button's suffix, and the
			// price label is read after one frame.
			var button = Make<IAPButton>("Buy " + arg, b => { b.PriceText = Label("Price"); b.SkuSuffix = arg; });
			Frames(1);
			P("button " + arg + " shows price: " + button.PriceText.text);
			// The payment log is printed after the closing frames, at the end of Shop.
			button.Purchase();
		}
		else if (PlayerPrefs.HasKey("LevelPaidFor-" + (n - 1)))
			P("level " + n + " is already unlocked");
		else
		{
			var level = Make<SelectLevel>("Level Button", s => s.ID = n - 1);
			// The label is a child of the level button. The line that prints its new text finds it
			// again with GetComponentInChildren<Text>, which takes the first Text under the
			// button.
			Label("Level Label", level.transform).text = "locked";
			Button unlock = Obj("Unlock Button").AddComponent<Button>();
			var dialog = Make<UnlockDialogController>("Unlock Dialog", d =>
			{
				d.UnlockButton = unlock;
				d.UnlockButtonText = Label("Unlock Label");
				d.LevelToUnlock = level;
			});
			Frames(1);
			P("dialog: \"" + dialog.UnlockButtonText.text + "\" (" + Enabled(unlock) + ")");
			if (unlock.interactable)
				dialog.DoUnlock();
			P("level button shows: " + level.GetComponentInChildren<Text>().text);
			P("now playing: level " + GlobalData.GetCurrentLevel() + ", picture " + GlobalData.GetCurrentPicture() + ", " + GlobalData.gameMode);
		}
		// Twenty more frames pass before the after line, so the wallet texts have had frames in
		// which to show the new balances.
		Frames(20);
		P("after: rubies " + wallet[0].text + ", lives " + wallet[1].text);
		if (action == "buy")
			Console.Write("payment log:\n" + log.text);
	}

	// The level scene; n = 0 is the endless game.
	static void Level(int n, string mode)
	{
		// The whole level scene is built in one go, one second of frames is run, and the state of
		// every piece is printed; then the reveal is played or a bubble is bought if the mode asks
		// for it.
		Text[] wallet = Wallet();
		// A real level is chosen through its level button with the zero-based id n - 1, so level 3
		// selects id 2. The endless game sets the mode directly instead.
		if (n > 0)
			Make<SelectLevel>("Level " + n + " Button", s => s.ID = n - 1).Select();
		else
			GlobalData.gameMode = GlobalData.GameMode.ENDLESS_MODE;

		// The root holds the jigsaw, whose Background Pieces child is the holder passed to the
		// picture setup; the background image is a separate child of the root.
		Transform root = Obj("Level Scene").transform;
		Transform jigsaw = Obj("Jigsaw", root).transform;
		Transform holder = Obj("Background Pieces", jigsaw).transform;
		var background = Make<BackgroundImageLoader>("Background", b =>
		{
			b.gameObject.AddComponent<RawImage>();
			b.DefaultTexture = new Texture2D(8, 8) { name = "default background" };
		}, root).GetComponent<RawImage>();

		// the cell: its body wobbles, the door opens, the positioner holds the cage with the piece
		GameObject cell = Obj("Cell", root, false);
		var body = Make<RotationWander>("Cell Body", null, cell.transform);
		var positioner = Make<RotationWander>("Piece Positioner", null, body.transform);
		Transform cage = Obj("Cage", positioner.transform).transform;
		Transform ruby = Make<WaveMove>("Ruby", w => { w.speedX = 1; w.speedY = 2; w.xAmount = 0.1f; w.yAmount = 0.05f; }, cell.transform).transform;
		// The cell stays inactive while the CellAnimation is added and filled, and is turned on
		// only at the end, the same order Make keeps.
		var a = cell.AddComponent<CellAnimation>();
		a.FullJigsawContainer = jigsaw;
		a.BackgroundContainer = background.transform;
		a.FinalBackgroundContainerPosition = new Vector3(0, 0, 1);
		a.CellDoor = Obj("Cell Door", body.transform).transform;
		a.PiecePositioner = positioner;
		a.CellRotater = body;
		a.RubyTransform = ruby;
		// The popup is made inactive and is set to disable itself when its animation completes.
		a.RubyAddPopup = Make<ScaleAnimation>("Ruby Popup", s => { s.Animation = Ease(); s.DisableOnComplete = true; }, cell.transform, false).gameObject;
		a.OpenOffset = new Vector3(0, -120, 0);
		// One curve object serves as both the focus animation and the door animation.
		a.CellFocusAnimation = a.DoorOpenAnimation = Ease();
		a.FocusPosition = new Vector3(0, 0, -2);
		cell.SetActive(true);

		Make<BubbleLevelSceneSetup>("Picture", s =>
		{
			s.SideMaterial = new Material(Resources.Load<Shader>("Shaders/Diffuse"));
			s.Cage = cage;
			s.BackgroundPieceHolder = holder;
		}, jigsaw);
		var shooter = Make<GameplayController>("Shooter", null, root);
		var buy = Make<BuyBubbleButtonController>("Buy Bubble Button", b => b.GameplayController = shooter, root);
		Make<ArtLoader>("Art Loader", l => { l.UnlitShader = Resources.Load<Shader>("Shaders/Unlit"); l.DiffuseShader = Resources.Load<Shader>("Shaders/Diffuse"); });
		var frame = Make<StreamingMaterialLoader>("Picture Frame", s =>
		{
			s.gameObject.AddComponent<MeshRenderer>();
			// Math.Max maps a negative current picture to 0, so -1 gives set/0.jpg.
			s.TexturePath = "set/" + Math.Max(GlobalData.GetCurrentPicture(), 0) + ".jpg";
		}, root).GetComponent<MeshRenderer>();
		// The TextMesh sits on a child named Text, and the bonus line later reads it back with
		// GetComponentInChildren.
		var bonus = Make<BonusTextAnimation>("Bonus Text", b => { b.PopupAnimation = Ease(); Obj("Text", b.transform).AddComponent<TextMesh>(); });
		bonus.SetText(n > 0 ? "Level " + n : "Endless");
		bonus.AttachTo(shooter.transform);
		// This material is kept so its _Color alpha can be printed. With the stub's GetColor an
		// unset color reads as white, so 1.00 is printed if nothing set it.
		var preview = new Material(Resources.Load<Shader>("Shaders/UnlitTextureGreyscale"));
		Make<GreyscaleTintHandler>("Next Picture Preview", g => { g.gameObject.AddComponent<MeshRenderer>().sharedMaterial = preview; g.Greyscale = false; }, root);
		// Effects stays inactive while its particle child is added and given a 1.5 second
		// duration, then the whole group is activated.
		GameObject effects = Obj("Effects", root, false);
		effects.AddComponent<CFX_AutodestructWhenNoChildren>();
		Make<CFX_AutoDestructShuriken>("Sparkles", c =>
		{
			c.gameObject.AddComponent<CFX_ShurikenThreadFix>();
			c.GetComponent<ParticleSystem>().duration = 1.5f;
		}, effects.transform);
		effects.SetActive(true);
		Make<TapToContinue>("Tap To Continue", t => { t.Callback = new UnityEvent(); t.Callback.AddListener(() => P("tapped: back to the level map")); }, root);
		// Thirty steps of 1/30 give one second of frames.
		Frames(30, 1 / 30f);

		// This is also called for the endless game, with index -1, but its fields are printed only
		// when n > 0.
		var data = LevelArtSplitDecider.getLevelData(20, 120, n - 1);
		P(n > 0 ? "== " + ("level " + n + " " + mode).Trim() + " ==" : "== endless ==");
		P(n > 0 ? "artwork " + data.Artwork + ", split " + data.Width + "x" + data.Height + ", index " + data.Index + ", last piece: " + BubbleLevelSceneSetup.LastIndex
			: "picture hidden: scene root scale " + root.localScale);
		GenericGamePiece caged = null;
		// Pieces, inactive ones included, are sorted by the integer in the second word of their
		// name, so "Piece 10" comes after "Piece 9" rather than in string order. Every piece name
		// needs an integer there, or int.Parse throws.
		foreach (var piece in root.GetComponentsInChildren<GenericGamePiece>(true).OrderBy(p => int.Parse(p.name.Split(' ')[1])))
		{
			Transform t = piece.transform;
			// If several pieces sit in the cage, the last one in this order is kept.
			if (t.parent == cage)
				caged = piece;
			P(piece.name + ": " + (!piece.gameObject.activeSelf ? "hidden" : t.parent == cage ? "in the cage, scale " + F(t.localScale.x)
				: "in the background " + (t.localPosition == piece.FinalPositionOffset ? "at its place " : "off its place ") + t.localPosition));
		}
		P(("background picture: " + background.texture.width + "x" + background.texture.height + " " + background.texture.name).Trim());
		P("picture frame: " + frame.sharedMaterial.shader.name + " with texture " + frame.sharedMaterial.mainTexture.name);
		P("bonus text: \"" + bonus.GetComponentInChildren<TextMesh>().text + "\" on " + bonus.transform.parent.name);
		// effects is tested with the Unity Object truth check, which reads false once the object
		// has been destroyed.
		P("preview greyness: " + F(preview.GetColor("_Color").a) + ", sparkles: " + (effects ? "playing" : "gone"));
		P("rubies: " + wallet[0].text);

		if (mode == "reveal")
		{
			// The reveal is run by setting Animating and then stepping 240 frames of 1/60, four
			// seconds in all.
			a.Animating = true;
			Frames(240, 1 / 60f);
			P("after the reveal: rubies " + wallet[0].text + ", ruby " + (ruby ? "still there" : "collected") + ", bonus text " + (bonus ? "shown" : "gone")
				+ ", sparkles " + (effects ? "playing" : "gone"));
			// The distance shows how far the caged piece ended from its place after the reveal,
			// printed to four decimals.
			if (caged != null)
				P(caged.name + " ended in " + caged.transform.parent.name + " at " + caged.transform.localPosition + ", its place " + caged.FinalPositionOffset
					+ " (off by " + F(Vector3.Distance(caged.transform.localPosition, caged.FinalPositionOffset), "F4") + ")");
			// The press is held for exactly one frame. The stub's GetMouseButtonDown returns the
			// field as it stands, so leaving it set would read as a press in every later frame.
			Input.mouseButtonDown[0] = true;
			Frames(1);
			Input.mouseButtonDown[0] = false;
		}
		else if (mode == "buy-bubble")
		{
			// Buy is called directly, as the button's handler would be, and 20 steps of 1/30
			// follow before the balance and the loaded bubble type are read.
			buy.Buy();
			Frames(20, 1 / 30f);
			P("after buying a bubble: rubies " + wallet[0].text + ", loaded bubble type " + shooter.LoadedBubbleType);
		}
	}

	/// <summary>
	/// Three materials are made: the unlit face with the first picture, a diffuse side, and a copy
	/// of the face. The stub's copy constructor gives the copy its own property tables, so changing
	/// one face material leaves the other as it was.
	/// </summary>
	static Material[] PieceMaterials()
	{
		var face = new Material(Resources.Load<Shader>("Shaders/Unlit"));
		face.mainTexture = Resources.Load<Texture2D>("set/0");
		return new[] { face, new Material(Resources.Load<Shader>("Shaders/Diffuse")), new Material(face) };
	}

	static void Jigsaw(int columns, int rows, uint seed)
	{
		Transform border = Obj("Background Border").transform;
		var board = Make<JigsawGameLogic>("Jigsaw Board", j =>
		{
			j.BackgroundBorder = border;
			j.PieceMaterials = PieceMaterials();
			j.PiecesH = columns;
			j.PiecesV = rows;
			j.JigsawSeed = seed;
			// enough points per side that the plugs are sampled
			j.SideSmoothness = 10;
		});
		// One frame runs before the board's meshes are listed.
		Frames(1);
		P("== jigsaw " + columns + "x" + rows + ", seed " + seed + " ==");
		// Triangles per submesh are index counts divided by 3, so 36 indices print as 12; the
		// counts are joined with slashes in submesh order.
		foreach (var f in board.GetComponentsInChildren<MeshFilter>())
			P(f.name + " at " + f.transform.localPosition + ": " + f.mesh.vertices.Length + " vertices, triangles per submesh "
				+ string.Join("/", Enumerable.Range(0, f.mesh.subMeshCount).Select(s => f.mesh.GetTriangles(s).Length / 3)));
		P("border scale: " + border.localScale);
	}

	static void Hidden(int perRow)
	{
		// The materials and the pieces per row are set before activation, as in every Make.
		var board = Make<HiddenScenesGameLogic>("Hidden Scenes Board", b => { b.PieceMaterials = PieceMaterials(); b.PiecesPerRow = perRow; });
		Frames(1);
		P("== hidden scenes, " + perRow + " per row ==");
		foreach (var c in board.GetComponentsInChildren<MeshCollider>())
			P(c.name + " at " + c.transform.localPosition + ": collider " + (c.convex ? "convex" : "not convex") + ", " + c.GetComponent<MeshFilter>().mesh.subMeshCount + " submeshes");
	}
}
