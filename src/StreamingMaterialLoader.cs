/*
 * On Start, assigns the renderer the ArtLoader's cached unlit or diffuse material for TexturePath,
 * so renderers with the same path share one material.
 */
using UnityEngine;

public class StreamingMaterialLoader : MonoBehaviour 
{
	public string TexturePath;

	public bool Unlit;

	public bool HighQuality = true;

	// Use this for initialization
	void Start () 
	{
		if(Unlit)
			GetComponent<Renderer>().sharedMaterial = ArtLoader.instance.GetUnlitTexture(TexturePath, HighQuality);
		else
			GetComponent<Renderer>().sharedMaterial = ArtLoader.instance.GetDiffuseTexture(TexturePath, HighQuality);
	}
}
