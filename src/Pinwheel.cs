/*
 * Runs a prize wheel of eight 45-degree slots, gated by the wheel_of_fortune timer and, when one
 * is available, by a neutral rewarded ad. Spin either shows the ad, wiring
 * MonetizationController's neutral delegates to this object, or spins at once. A granted reward
 * leads to AllowSpin, which restarts the ten-minute timer and starts PerformSpin. PerformSpin
 * picks the final angle up front, derives the winning slot from it, animates the wheel and pin,
 * then credits the prize through PointController.
 */
using UnityEngine;
using System.Collections;
using System;

public class Pinwheel : MonoBehaviour {
    public Transform Pin;
    public AnimationCurve SpinCurve;
    public PrizeOffer[] JackpotPrizes = {
        new PrizeOffer("rubies", 10),
        new PrizeOffer("lives", 3)
    };

    public GameObject JackpotPrizePanel;
    public GameObject CancelButton;
    public GameObject MustWatchAdPopup;
    public GameObject SpinButton;
    public float SpinTime = 5.0f;

    public PrizeOffer[] Prizes = {
        new PrizeOffer("jackpot", 1), new PrizeOffer("rubies", 2), new PrizeOffer("lives", 2), new PrizeOffer("rubies", 5), new PrizeOffer("lives", 3), new PrizeOffer("rubies", 10), new PrizeOffer("lives", 2), new PrizeOffer("rubies", 2)
	};

    [Serializable]
    public struct PrizeOffer {
        public string pointType;
        public int count;

        public PrizeOffer(string pointType, int count) {
            this.pointType = pointType;
            this.count = count;
        }
    }

    [ContextMenu("Spin")]
    public void Spin() {
        //  No spin, and so no ad, while the wheel is counting down
        if (!TimerController.GetInstance("wheel_of_fortune").timerTriggered()) return;

        //  See if a neutral ad is available
        if (MonetizationController.NeutralAdAvailable) {
            // Assignment replaces any other listener. MonetizationController invokes the failed
            // delegate for dismissal as well as failure, so closing the ad early shows the
            // must-watch popup.
            MonetizationController.onNeutralAdFailed = OnAdFailed;
            MonetizationController.onNeutralAdSuccess = OnAdGranted;
            MonetizationController.ShowNeutralAd("wheelOfFortune", null);
        }
        else {
            AllowSpin();
        }
    }

    private void ClearListeners() {
        MonetizationController.onNeutralAdFailed = null;
        MonetizationController.onNeutralAdSuccess = null;
    }

    void OnAdFailed() {
        //  Show a warning pop up that you must watch an ad
        ClearListeners();

        MustWatchAdPopup.SetActive(true);
        SpinButton.SetActive(true);
    }

    void OnAdGranted() {
        //  Perform the spin
        ClearListeners();
        AllowSpin();
    }

    private void AllowSpin() {
        TimerController wheelTimer = TimerController.GetInstance("wheel_of_fortune");
        // Checked again because the ad callback arrives later; resetting the timer before the
        // coroutine starts blocks a second spin while this one runs.
        if (!wheelTimer.timerTriggered()) return;

        wheelTimer.SetTimer(new TimeSpan(0, 10, 0));
        StartCoroutine(PerformSpin());
    }

    private IEnumerator PerformSpin() {
        //  Turn off cancel button to prevent skipping the spin / premature completion
        CancelButton.SetActive(false);

        //  Preselect where the wheel is going to stop
        float targetRotation = 0;

        // Roughly a third of spins take this branch, which always lands on slot 0, the jackpot.
        // For 1446 to 1466 degrees, (angle - 5) / 360 has a fractional part of 0.003 to 0.058, and
        // times 8 this floors to 0.
        if (UnityEngine.Random.Range(0f, 3f) <= 1) {
            targetRotation = UnityEngine.Random.Range(1440.0f, 1460.0f);
            targetRotation += 6.0f; // ensure a prize is landed on
        }
        else {
            // This integer range spans about one full turn, so any slot can win. For 1000, (995 /
            // 360) % 1 is 0.764, and times 8 that gives slot 6, lives 2.
            targetRotation = UnityEngine.Random.Range(920, 1280);
        }

        int winner = (int)Mathf.Floor(((targetRotation - 5.0f) / 360.0f % 1.0f) * 8.0f);

        //  Prepare waiting stage
        float spinTime = SpinTime;
        float currentTime = 0.0f;

        while (currentTime < spinTime) {
            currentTime += Time.deltaTime;

            //  Spin the wheel
            transform.localRotation = Quaternion.Euler(0.0f, 0.0f, targetRotation * SpinCurve.Evaluate(currentTime / spinTime));

            //  Move the pin
            var move = Mathf.Pow(Mathf.Abs((targetRotation * SpinCurve.Evaluate(currentTime / spinTime)) % 45.0f - 22.5f), 2) - 250.0f;
            // Measured from the middle of the current 45-degree slot, the squared distance exceeds
            // 250 only beyond about 15.8 degrees. So the pin tilts only near slot edges, up to
            // 25.6 degrees at an edge (22.5 squared is 506.25, minus 250, times 0.1).
            move *= 0.1f;
            if (move < 0f) move = 0.0f;
            Pin.transform.localRotation = Quaternion.Euler(0.0f, 0.0f, -move);

            yield return new WaitForEndOfFrame();
        }

        //  Set rotation
        transform.localRotation = Quaternion.Euler(0.0f, 0.0f, targetRotation);
        Debug.Log(Prizes[winner].pointType);

        // A jackpot grants every JackpotPrizes entry instead of using the slot's own count.
        if (Prizes[winner].pointType == "jackpot") {
            //  Grant jackpot prizes
            JackpotPrizePanel.SetActive(true);
            foreach (PrizeOffer p in JackpotPrizes) {
                PointController.GetInstance(p.pointType).Add(p.count);
            }
        }
        else {
            //  Grant prize
            PointController.GetInstance(Prizes[winner].pointType).Add(Prizes[winner].count);
        }

        // Enable cancel button
        CancelButton.SetActive(true);
    }
}
