/*
 * Holds a PlayPopup reference and a static setter for global audio volume.
 */
using UnityEngine;

public class GameSetting {

    public GameObject PlayPopup;

	public static void SetVolume(float f) {
        AudioListener.volume = f;
    }
}
