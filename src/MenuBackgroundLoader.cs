/*
 * At start, shows the "menu" texture from Resources in the attached RawImage.
 */
using UnityEngine;
using UnityEngine.UI;

public class MenuBackgroundLoader : MonoBehaviour {
	void Start () {
            GetComponent<RawImage>().texture = Resources.Load("menu") as Texture;
	}
}
