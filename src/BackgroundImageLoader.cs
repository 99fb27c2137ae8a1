/*
 * Sets the attached RawImage's texture at start: DefaultTexture when GlobalData reports picture
 * -1, otherwise a numbered JPEG under streaming assets, loaded in a coroutine.
 */
using System.Collections;
using System.IO;
using UnityEngine;
using UnityEngine.UI;

public class BackgroundImageLoader : MonoBehaviour {
	public Texture DefaultTexture;

	void Start () {
		if (GlobalData.GetCurrentPicture () == -1) {
			GetComponent<RawImage>().texture = DefaultTexture;
		} else {
			StartCoroutine (LoadTexture (string.Concat("images/", GlobalData.GetCurrentPicture(), ".jpg")));
		}
	}

	IEnumerator LoadTexture(string texture) {
		string filePath = Path.Combine(Application.streamingAssetsPath, texture);

		// A path containing "://" is a URL-style location, so WWW fetches it across frames; any
		// other path is read straight from disk.
		if(filePath.Contains("://"))
		{
			WWW www = new WWW(filePath);
			yield return www;

			GetComponent<RawImage>().texture = www.texture;
		}
		else
		{
			byte[] imageBytes = File.ReadAllBytes(filePath);

			Texture2D newTex = new Texture2D(1024, 1024);
			newTex.LoadImage(imageBytes);
			imageBytes = null;

			GetComponent<RawImage>().texture = newTex;
		}
	}
}
