/*
 * Tests the game's economy: point balances with timed refills, the daily bonus, the timed prize
 * wheel, the refill and unlock dialogs, the bought special bubble, ad events, and store purchases.
 * Helpers assemble the menu's pieces: point setups, the PaymentsManager and MonetizationController
 * pair, and the wheel with its icon and panel. They also write timestamps the way PointController
 * and TimerController store them, so a test can move a refill or timer into the past. Balances
 * live in PlayerPrefs keys, so the tests check both the returned values and the stored keys.
 */
using System;
using System.IO;
using OnePF;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Currencies, bonus, wheel, shop dialogs, ads and purchases (J8-J14, J16, J17) and their rules.
/// </summary>
public class EconomyTests : SceneTest
{
	/// <summary>
	/// The live balance, read fresh from the "lives" controller each time.
	/// </summary>
	static int Lives
	{
		get { return PointController.GetInstance("lives").GetBalance(); }
	}

	static GameObject Go(string name, bool active = true)
	{
		GameObject go = new GameObject(name);
		go.SetActive(active);
		return go;
	}

	static Text Txt(string name) { return new GameObject(name).AddComponent<Text>(); }

	static Button Btn(string name) { return new GameObject(name).AddComponent<Button>(); }

	/// <summary>
	/// Store SKUs are the bundle identifier, a dot and the suffix, as PaymentsManager matches them.
	/// </summary>
	static string Sku(string suffix) { return Application.bundleIdentifier + "." + suffix; }

	static void SetupRubies(int balance)
	{
		// The default balance applies only the first time a point type is set up.
		Make<PointsSetup>("Rubies", p => { p.PointType = "rubies"; p.DefaultBalance = balance; });
	}

	// Lives as the menu holds them: 5 at most, one back every 5 minutes
	static void SetupLives()
	{
		// Starting at the maximum means nothing is due to refill until a life is spent.
		Make<PointsSetup>("Lives", p => { p.PointType = "lives"; p.DefaultBalance = 5; p.MaximumBalance = 5; p.SecondsBetweenRefills = 300; });
	}

	// The menu's services, with the inspector's defaults
	static PaymentsManager Menu(int rubies = 0)
	{
		// A zero default skips the ruby setup entirely.
		if (rubies > 0)
			SetupRubies(rubies);
		PaymentsManager payments = Make<PaymentsManager>("Payments");
		Make<MonetizationController>("Monetization", m => m.IapManager = payments);
		return payments;
	}

	// Written as PointController and TimerController store their dates
	static void Stamp(string key, double seconds)
	{
		// Stored as DateTime ticks in text. A negative offset puts the date in the past:
		// Stamp(key, -700) means 700 seconds ago.
		PlayerPrefs.SetString(key, DateTime.Now.AddSeconds(seconds).Ticks.ToString());
	}

	static (Pinwheel wheel, WheelTimerController icon, WheelPanelController panel) Wheel()
	{
		AnimationCurve linear = AnimationCurve.Linear(0, 0, 1, 1);
		WheelIconAnimation anim = Make<WheelIconAnimation>("WheelIcon", a => a.SpinAnimation = linear);
		// The icon and the panel both show the shared "wheel_of_fortune" timer. The wheel and the
		// panel share the same spin button object.
		WheelTimerController icon = Make<WheelTimerController>("WheelButton", t => { t.CountdownText = Txt("IconCountdown"); t.WheelIconAnimation = anim; t.Dragon = Go("Dragon"); });
		WheelPanelController panel = Make<WheelPanelController>("WheelPanel", p => { p.CountdownText = Txt("PanelCountdown"); p.DisabledOverlay = Go("Overlay"); p.SpinButton = Go("Spin"); });
		Pinwheel wheel = Make<Pinwheel>("Wheel", p =>
		{
			p.Pin = new GameObject("Pin").transform;
			p.SpinCurve = linear;
			p.SpinTime = 0.5f;
			// The jackpot panel and the must-watch-ad popup start hidden, so asserting they are
			// active shows the wheel opened them.
			p.JackpotPrizePanel = Go("Jackpot", false);
			p.CancelButton = Go("Cancel");
			p.MustWatchAdPopup = Go("MustWatchAd", false);
			p.SpinButton = panel.SpinButton;
		});
		return (wheel, icon, panel);
	}

	// Checks the prize of the segment the wheel stopped on, picked as Pinwheel picks it; true on the jackpot
	static bool AssertGranted(Pinwheel wheel, int rubies, int lives)
	{
		// Rounded: the second branch stops on whole degrees, some exactly on a segment's edge
		float z = Mathf.Round(wheel.transform.localRotation.eulerAngles.z * 100f) / 100f;
		// Eight 45° segments start 5° round the wheel, and adding 360 keeps the modulo from going
		// negative. For example, z = 3 gives 358/45 → segment 7, and z = 50 gives 45/45 → segment
		// 1.
		Pinwheel.PrizeOffer won = wheel.Prizes[(int)Mathf.Floor((z - 5f + 360f) % 360f / 45f)];
		bool jackpot = won.pointType == "jackpot";
		if (jackpot)
			Assert.True(wheel.JackpotPrizePanel.activeSelf);
		// The jackpot grants 10 rubies and 3 lives. Any other prize adds its count to its own
		// point type only.
		Assert.Equal(rubies + (jackpot ? 10 : won.pointType == "rubies" ? won.count : 0), Rubies);
		Assert.Equal(lives + (jackpot ? 3 : won.pointType == "lives" ? won.count : 0), Lives);
		// The cancel button, hidden while the wheel spins, is back once the prize is granted.
		Assert.True(wheel.CancelButton.activeSelf);
		return jackpot;
	}

	static RefillRubiesDialogController RubyDialog(GameObject wheelPanel)
	{
		return Make<RefillRubiesDialogController>("RefillRubies", d =>
		{
			// Each way of getting rubies has its own list of parts, so a test can see which of
			// them the dialog shows.
			d.EmailUsButton = Btn("EmailUs");
			d.WheelOfFortunePanel = wheelPanel;
			d.IapParts = new[] { Go("IapPart") };
			d.WheelOfFortuneParts = new[] { Go("WheelPart") };
			d.EmailParts = new[] { Go("EmailPart") };
		});
	}

	static SelectLevel Level(int id)
	{
		// The child Text is the level button's label, which the unlock relabels.
		return Make<SelectLevel>("Level", s => { s.ID = id; new GameObject("Label").AddComponent<Text>().transform.parent = s.transform; });
	}

	static UnlockDialogController Unlock(SelectLevel level)
	{
		return Make<UnlockDialogController>("Unlock", u => { u.UnlockButton = Btn("UnlockButton"); u.UnlockButtonText = Txt("UnlockText"); u.LevelToUnlock = level; });
	}

	[Fact]
	public void J8_Currencies_DefaultCountUpCountdownAndToggle()
	{
		SetupLives();
		Text text = Make<PointTextController>("LivesText", t => { t.gameObject.AddComponent<Text>(); t.PointType = "lives"; t.DisplayMax = true; t.Max = 5; }).GetComponent<Text>();
		Text countdown = Txt("Countdown");
		Make<TimedPointsController>("Timed", t => t.CountdownText = countdown);
		GameObject play = Go("Play");
		Make<PointActiveToggle>("PlayToggle", t => { t.PointType = "lives"; t.PointsNeeded = 5; t.TargetObject = play; });
		// Before any frame has run, the label already shows a balance of 0.
		Assert.Equal("0/5", text.text);
		Frames(20);
		// After the setup runs, lives are 5/5. The countdown is blank at the maximum, and Play
		// shows because 5 lives are needed.
		Assert.Equal(("5/5", "", true), (text.text, countdown.text, play.activeSelf));
		Assert.True(PointController.GetInstance("lives").Spend(1));
		Frames(20);
		Assert.Equal(("4/5", false), (text.text, play.activeSelf));
		// One spent life starts a 5-minute refill, so the countdown reads just under 5:00 and Play
		// hides.
		Assert.StartsWith("4:5", countdown.text);
	}

	[Fact]
	public void J9_DailyBonus_EightRubiesOncePerDay()
	{
		DailyBonusDialogController first = Make<DailyBonusDialogController>("DailyBonus");
		Frames(1);
		// The first dialog of the day grants 8 rubies and stays shown. A second one grants nothing
		// and hides itself.
		Assert.Equal((8, true), (Rubies, first.gameObject.activeSelf));
		DailyBonusDialogController second = Make<DailyBonusDialogController>("DailyBonus");
		Frames(1);
		Assert.Equal((8, false), (Rubies, second.gameObject.activeSelf));
	}

	[Fact]
	public void J10_Wheel_AvailableThenSpinGrantsPrizeAndCountsDown()
	{
		var (wheel, icon, panel) = Wheel();
		Frames(1);
		// An untouched wheel is available: the dragon and spin animation run, and neither
		// countdown nor overlay shows.
		Assert.True(icon.Dragon.activeSelf && icon.WheelIconAnimation.enabled && panel.SpinButton.activeSelf);
		Assert.False(icon.CountdownText.gameObject.activeSelf || panel.DisabledOverlay.activeSelf);
		wheel.Spin();
		Assert.False(wheel.CancelButton.activeSelf);
		Frames(10);
		AssertGranted(wheel, 0, 0);
		Assert.False(icon.Dragon.activeSelf || panel.SpinButton.activeSelf);
		Assert.True(panel.DisabledOverlay.activeSelf);
		// After a spin the shared timer runs for 10 minutes, so both countdowns read just under
		// 10:00.
		Assert.StartsWith("9:5", icon.CountdownText.text);
		Assert.StartsWith("9:5", panel.CountdownText.text);
	}

	[Fact]
	public void J11_RefillLives_BuyOneAndAllForRubies_HelperAdWhenShort()
	{
		Menu(21);
		SetupLives();
		RefillLivesDialogController d = Make<RefillLivesDialogController>("RefillLives", c =>
		{
			c.RefillOneButton = Btn("One");
			c.RefillAllButton = Btn("All");
			c.RefillOneButtonText = Txt("OnePrice");
			c.RefillAllButtonText = Txt("AllPrice");
		});
		Frames(1);
		// One life costs 5 and a full refill 16, and both are affordable with 21 rubies.
		Assert.Equal(("5", "16", true, true), (d.RefillOneButtonText.text, d.RefillAllButtonText.text, d.RefillOneButton.interactable, d.RefillAllButton.interactable));
		// Lives full: nothing to refill, nothing spent
		d.BuyAllLives();
		Assert.Equal((21, 5), (Rubies, Lives));
		PointController.GetInstance("lives").Spend(3);
		d.BuyOneLife();
		// From 2 lives, one life for 5 leaves 16 rubies and 3 lives, then the full refill takes
		// the remaining 16 for 5 lives.
		d.BuyAllLives();
		Frames(1);
		Assert.Equal((0, 5), (Rubies, Lives));
		// At 0 rubies both buttons turn off. Reopening the dialog while short asks for a helper
		// ad, which this setup reports through onHelperAdFailed exactly once.
		Assert.False(d.RefillOneButton.interactable || d.RefillAllButton.interactable);
		int asked = 0;
		MonetizationController.onHelperAdFailed = () => asked++;
		d.gameObject.SetActive(false);
		d.gameObject.SetActive(true);
		Assert.Equal(1, asked);
	}

	[Fact]
	public void J12_RefillRubies_EmailOnceForFifty_WheelButtonOpensPanel()
	{
		Menu();
		GameObject wheelPanel = Go("WheelPanel", false);
		RefillRubiesDialogController d = RubyDialog(wheelPanel);
		GameObject rubyPanel = Go("RubyPanel");
		Make<RubyPanelAvailabilityToggle>("RubyPanelToggle", t => t.ToggleObjects = new[] { rubyPanel });
		Frames(1);
		Assert.True(d.IapParts[0].activeSelf && d.WheelOfFortuneParts[0].activeSelf && d.EmailParts[0].activeSelf && rubyPanel.activeSelf);
		// The email reward is 50 rubies and is remembered. The button hides here, and also on a
		// dialog created afterwards.
		d.Email();
		Assert.Equal((50, false), (Rubies, d.EmailUsButton.gameObject.activeSelf));
		Assert.False(RubyDialog(wheelPanel).EmailUsButton.gameObject.activeSelf);
		d.WheelOfFortune();
		// The wheel button closes this dialog and opens the wheel panel.
		Assert.Equal((false, true), (d.gameObject.activeSelf, wheelPanel.activeSelf));
	}

	[Fact]
	public void J13_UnlockLevel_ForRubiesRecordsPaidAndPlays()
	{
		Menu(15);
		SelectLevel level = Level(5);
		UnlockDialogController d = Unlock(level);
		Frames(1);
		// Unlocking costs 10, and the button text keeps its trailing spaces.
		Assert.Equal(("Unlock for 10   ", true), (d.UnlockButtonText.text, d.UnlockButton.interactable));
		d.DoUnlock();
		Frames(1);
		// 15 - 10 leaves 5. The paid flag is stored under the level's ID, the unlock selects level
		// 6 with its artwork, and the label shows 6.
		Assert.Equal((5, 1, false), (Rubies, PlayerPrefs.GetInt("LevelPaidFor-5"), d.UnlockButton.interactable));
		Assert.Equal((6, LevelArtSplitDecider.getLevelData(20, 120, 5).Artwork), (GlobalData.GetCurrentLevel(), GlobalData.GetCurrentPicture()));
		Assert.Equal("6", level.GetComponentInChildren<Text>().text);
		Unlock(Level(6)).DoUnlock();
		// With 5 rubies the next unlock fails: nothing is spent, no paid flag is stored, and the
		// current level stays 6.
		Assert.Equal((5, false, 6), (Rubies, PlayerPrefs.HasKey("LevelPaidFor-6"), GlobalData.GetCurrentLevel()));
	}

	[Fact]
	public void J14_SpecialBubble_FiveRubiesForType12_NothingWhenShort()
	{
		SetupRubies(7);
		GameplayController gameplay = Make<GameplayController>("Gameplay");
		BuyBubbleButtonController button = Make<BuyBubbleButtonController>("BuyBubble", b => b.GameplayController = gameplay);
		button.Buy();
		// A special bubble costs 5 and loads type 12. With 2 rubies left, buying again changes
		// neither the balance nor the type 3 just set.
		Assert.Equal((2, 12), (Rubies, gameplay.LoadedBubbleType));
		gameplay.ChangeLoadedBubbleColor(3);
		button.Buy();
		Assert.Equal((2, 3), (Rubies, gameplay.LoadedBubbleType));
	}

	[Fact]
	public void J16_Monetization_AdEventsWired_CurrencyCredited_ObjectsFollowAds()
	{
		Menu();
		GameObject watchAd = Go("WatchAd");
		Make<RewardedAdAvailabilityObjectToggle>("AdToggle", t => { t.ToggleObject = watchAd; t.RewardedAdRequired = RewardedAdAvailabilityObjectToggle.AdType.Helper; });
		Frames(1);
		Assert.False(watchAd.activeSelf);
		// Ad events arrive as the static AdsorbEvents delegates. The helper ready and unavailable
		// events toggle the object on the next frame, and granted virtual currency is credited as
		// rubies straight away.
		AdsorbEvents.adsorbOnHelperRewardedAdReady("helper");
		Frames(1);
		Assert.True(watchAd.activeSelf);
		AdsorbEvents.adsorbOnHelperRewardedAdUnavailable("helper");
		Frames(1);
		Assert.False(watchAd.activeSelf);
		AdsorbEvents.adsorbOnVirtualCurrencyGranted(25);
		Assert.Equal(25, Rubies);
	}

	[Fact]
	public void J17_InAppPurchases_PriceUnpaidStoreThenStoreSuccess()
	{
		Menu();
		IAPButton button = Make<IAPButton>("Buy20", b => { b.PriceText = Txt("Price"); b.SkuSuffix = "rubies1"; });
		DebugText debug = Make<DebugText>("Debug", t => t.TextField = Txt("Log"));
		Frames(1);
		// Before any inventory arrives, the button shows its built-in price. The queried store
		// price then replaces it.
		Assert.Equal("$0.99", button.PriceText.text);
		Inventory inventory = new Inventory();
		inventory.GetAllAvailableSkus().Add(new SkuDetails { Sku = Sku("rubies1"), Price = "$1.99", PriceValue = "1.99", CurrencyCode = "USD" });
		OpenIABEventManager.queryInventorySucceededEvent(inventory);
		Frames(1);
		Assert.Equal("$1.99", button.PriceText.text);
		// Purchase alone credits nothing and only logs a failure. The success event credits the
		// SKU's 20 rubies and logs the consume.
		button.Purchase();
		Assert.Equal(0, Rubies);
		Assert.Contains("Purchase failed", debug.TextField.text);
		OpenIABEventManager.purchaseSucceededEvent(new Purchase { Sku = Sku("rubies1") });
		Assert.Equal(20, Rubies);
		Assert.Contains("Consume purchase success of " + Sku("rubies1"), debug.TextField.text);
	}

	[Fact]
	public void PointController_DefaultOnlyOnce_NeverBelowZero()
	{
		SetupRubies(10);
		PointController rubies = PointController.GetInstance("rubies");
		Assert.True(rubies.Spend(4));
		// A second setup with the same default does not reset the 6 left after spending 4.
		SetupRubies(10);
		Assert.Equal(6, Rubies);
		// A spend larger than the balance returns false and leaves it unchanged.
		Assert.False(rubies.Spend(7));
		Assert.Equal(6, Rubies);
		// Adding a negative amount stops at 0, in memory and in the stored key alike.
		rubies.Add(-20);
		Assert.Equal(0, Rubies);
		Assert.Equal(0, PlayerPrefs.GetInt("__pointBalance.rubies"));
	}

	[Fact]
	public void PointController_RefillsDueKeepRemainder_CappedAtMaximum()
	{
		// No refill date yet: the clock starts now, nothing is credited since year one
		Make<PointsSetup>("Stars", p => { p.PointType = "stars"; p.SecondsBetweenRefills = 300; });
		Assert.Equal(0, PointController.GetInstance("stars").GetBalance());
		SetupLives();
		PointController lives = PointController.GetInstance("lives");
		lives.Spend(3);
		// Spending 3 leaves 2 lives. 700 seconds at 300 each is two refills, giving 4 lives. The
		// leftover 100 seconds is kept by moving the refill date to 100 seconds ago, which the
		// next assertions measure.
		Stamp("__pointRefillDate.lives", -700);
		SetupLives();
		Assert.Equal(4, Lives);
		double since = (DateTime.Now - new DateTime(long.Parse(PlayerPrefs.GetString("__pointRefillDate.lives")))).TotalSeconds;
		Assert.InRange(since, 99, 102);
		lives.Spend(3);
		// From 1 life, 1600 seconds would give five refills, but the balance stops at the maximum
		// of 5. The countdown is then blank.
		Stamp("__pointRefillDate.lives", -1600);
		SetupLives();
		Assert.Equal(5, Lives);
		Assert.Equal("", lives.getRefillCountdownText());
	}

	[Fact]
	public void Timer_UntouchedTriggered_CountdownThenAvailableAgain()
	{
		var (_, icon, panel) = Wheel();
		// A timer that was never set counts as triggered.
		Assert.True(TimerController.GetInstance("wheel_of_fortune").timerTriggered());
		TimerController.GetInstance("wheel_of_fortune").SetTimer(TimeSpan.FromSeconds(65.5));
		Frames(1);
		// 65.5 seconds is shown as 1:05, with the half second dropped. While the timer runs, the
		// dragon and spin button hide.
		Assert.Equal(("1:05", false, false), (icon.CountdownText.text, icon.Dragon.activeSelf, panel.SpinButton.activeSelf));
		// A timer date 1 second in the past makes the wheel available again on the next frame.
		Stamp("__timerDate.wheel_of_fortune", -1);
		Frames(1);
		Assert.True(icon.Dragon.activeSelf && icon.WheelIconAnimation.enabled && panel.SpinButton.activeSelf);
		Assert.False(icon.CountdownText.gameObject.activeSelf || panel.CountdownText.gameObject.activeSelf || panel.DisabledOverlay.activeSelf);
	}

	[Fact]
	public void Pinwheel_PrizeOrJackpotGranted_SecondSpinBlockedByTimer()
	{
		var (wheel, _, _) = Wheel();
		bool jackpot = false, prize = false;
		// Thirty rounds. In each, the first spin must grant a prize, and a second spin must be
		// blocked by the timer, leaving the balances unchanged. The timer is then pushed into the
		// past for the next round. Across the rounds both a jackpot and an ordinary prize must
		// occur.
		for (int i = 0; i < 30; i++)
		{
			int rubies = Rubies, lives = Lives;
			wheel.Spin();
			Frames(10);
			if (AssertGranted(wheel, rubies, lives))
				jackpot = true;
			else
				prize = true;
			(rubies, lives) = (Rubies, Lives);
			wheel.Spin();
			Frames(10);
			Assert.Equal((rubies, lives), (Rubies, Lives));
			Stamp("__timerDate.wheel_of_fortune", -1);
		}
		Assert.True(jackpot && prize);
	}

	[Fact]
	public void Pinwheel_AdGatedOnlyWhenNeutralAdReady()
	{
		Menu();
		var (wheel, _, _) = Wheel();
		// With a neutral ad ready, a spin opens the must-watch-ad popup instead. The timer stays
		// triggered and nothing is granted.
		AdsorbEvents.adsorbOnNeutralRewardedAdReady("wheel");
		wheel.Spin();
		Frames(10);
		Assert.True(wheel.MustWatchAdPopup.activeSelf);
		Assert.True(TimerController.GetInstance("wheel_of_fortune").timerTriggered());
		Assert.Equal((0, 0), (Rubies, Lives));
		// The ad plays: the stand-in's at-once failure is held back while it starts
		Action<string> fail = AdsorbEvents.adsorbOnNeutralRewardedAdFailed;
		// The failure handler is cleared only for the duration of Spin, so the ad counts as
		// started, then put back.
		AdsorbEvents.adsorbOnNeutralRewardedAdFailed = null;
		wheel.Spin();
		AdsorbEvents.adsorbOnNeutralRewardedAdFailed = fail;
		Assert.True(TimerController.GetInstance("wheel_of_fortune").timerTriggered());
		// The reward event finishes the gated spin and grants its prize.
		AdsorbEvents.adsorbOnNeutralRewardGranted("wheel");
		Frames(10);
		AssertGranted(wheel, 0, 0);
	}

	[Fact]
	public void Monetization_FlagsFromSettings_HideAndBlockDisabledParts()
	{
		PaymentsManager payments = Make<PaymentsManager>("Payments");
		Make<MonetizationController>("Monetization", m =>
		{
			m.IapManager = payments;
			// The flags are turned off in the setup callback, before the controller's own start
			// code reads them.
			m.EnableInterstitials = m.EnableRewardedHelper = m.EnableRewardedNeutral = m.EnableEmailNewsletter = false;
		});
		Assert.True(MonetizationController.IapEnabled && MonetizationController.SuccessEnabled && payments.Enabled);
		Assert.False(MonetizationController.InterstitialsEnabled || MonetizationController.HelperEnabled || MonetizationController.NeutralEnabled || MonetizationController.NewsletterEnabled);
		// The neutral ready handler is left unset, while the success one, still enabled, is wired.
		Assert.Null(AdsorbEvents.adsorbOnNeutralRewardedAdReady);
		Assert.NotNull(AdsorbEvents.adsorbOnSuccessRewardedAdReady);
		GameObject wheelPanel = Go("WheelPanel", false);
		RefillRubiesDialogController d = RubyDialog(wheelPanel);
		GameObject rubyPanel = Go("RubyPanel");
		Make<RubyPanelAvailabilityToggle>("RubyPanelToggle", t => t.ToggleObjects = new[] { rubyPanel });
		Frames(1);
		// With rewarded ads and the newsletter off, the wheel and email parts hide. The IAP part
		// and ruby panel remain.
		Assert.Equal((true, false, false, true), (d.IapParts[0].activeSelf, d.WheelOfFortuneParts[0].activeSelf, d.EmailParts[0].activeSelf, rubyPanel.activeSelf));
		d.Email();
		d.WheelOfFortune();
		// The disabled paths do nothing: no rubies are credited, the dialog stays open and the
		// wheel panel stays closed.
		Assert.Equal((0, true, false), (Rubies, d.gameObject.activeSelf, wheelPanel.activeSelf));
	}

	[Fact]
	public void Payments_StoreSuccessCreditsPerSku_UnpaidStoreNothing()
	{
		PaymentsManager payments = Menu();
		Frames(1);
		// Starting a purchase without a store success credits nothing.
		payments.StartPurchase(Sku("rubies3"));
		Assert.Equal(0, Rubies);
		int total = 0;
		foreach (var (sku, rubies) in new[] { ("rubies1", 20), ("rubies2", 100), ("rubies3", 1000), ("gems", 1000) })
		{
			OpenIABEventManager.purchaseSucceededEvent(new Purchase { Sku = Sku(sku) });
			// Each success adds that SKU's amount. The running total checks each credit on its
			// own, and "gems" also credits 1000.
			Assert.Equal(total += rubies, Rubies);
		}
	}

	[Fact]
	public void Payments_LogsQueuedUntilDebugTextAttaches()
	{
		Menu();
		Frames(1);
		DebugText debug = Make<DebugText>("Debug", t => t.TextField = Txt("Log"));
		Frames(1);
		string log = debug.TextField.text;
		// Messages logged before the DebugText existed are shown once it attaches, in the order
		// they were logged: the billing check, the initialization, the log method and then the
		// version line.
		int billing = log.LastIndexOf("Billing not supported"), init = log.LastIndexOf("Initialize OpenIAB"), set = log.LastIndexOf("Log method set");
		Assert.True(0 <= billing && billing < init && init < set && set < log.LastIndexOf("Version 1.0"));
	}

	[Fact]
	public void Unlock_AnalyticsOncePerLevel()
	{
		Menu();
		SelectLevel level = Level(5);
		UnlockDialogController d = null;
		// The unlock panel reports itself once per level, labelled with the level number (ID 5 is
		// Level 6). Reopening it for the same level logs nothing.
		Assert.Contains("showUnlockPanel level=Level 6", Out(() => d = Unlock(level)));
		d.gameObject.SetActive(false);
		Assert.DoesNotContain("showUnlockPanel", Out(() => d.gameObject.SetActive(true)));
		Assert.Contains("showUnlockPanel level=Level 7", Out(() => Unlock(Level(6))));
	}

	[Fact]
	public void Unlock_HelperAdGrantUnlocks_FailedAdDoesNot()
	{
		Menu();
		AdsorbEvents.adsorbOnHelperRewardedAdReady("helper");
		UnlockDialogController d = Unlock(Level(5));
		// A reward that arrives before this dialog has started an ad unlocks nothing and leaves
		// the dialog open.
		AdsorbEvents.adsorbOnHelperRewardGranted("helper");
		Assert.Equal((false, true), (PlayerPrefs.HasKey("LevelPaidFor-5"), d.gameObject.activeSelf));
		d.gameObject.SetActive(false);
		// The ad plays: the stand-in's at-once failure is held back while it starts
		Action<string> fail = AdsorbEvents.adsorbOnHelperRewardedAdFailed;
		// The failure handler is cleared while the reopened dialog starts the helper ad, then put
		// back.
		AdsorbEvents.adsorbOnHelperRewardedAdFailed = null;
		d.gameObject.SetActive(true);
		AdsorbEvents.adsorbOnHelperRewardedAdFailed = fail;
		// The grant now unlocks level 6 for free: the paid flag is set, the level is selected, the
		// dialog closes, and no rubies are spent.
		AdsorbEvents.adsorbOnHelperRewardGranted("helper");
		Assert.Equal((1, 6, false, 0), (PlayerPrefs.GetInt("LevelPaidFor-5"), GlobalData.GetCurrentLevel(), d.gameObject.activeSelf, Rubies));
	}
}
