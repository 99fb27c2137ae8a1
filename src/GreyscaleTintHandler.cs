/*
 * Eases the greyness and tint of this object's matching materials toward the public Greyscale and
 * Tint settings a little each frame.
 */
using UnityEngine;
using System.Collections.Generic;

public class GreyscaleTintHandler : MonoBehaviour
{
	public bool Greyscale = true;
	public Color Tint = Color.white;

	private float CurrentGreyness = 1.0f;
	private Color CurrentTint = Color.white;

	private List<Material> materials = new List<Material>();

	// Use this for initialization
	void Start() {
		// These are sharedMaterials, so the colour changes reach every renderer using these
		// materials. Only the two custom greyscale shaders are collected.
		Material[] mats = GetComponent<MeshRenderer>().sharedMaterials;
		for (int i = 0; i < mats.Length; ++i)
		{
			if (mats[i].shader.name == "Custom/UnlitTextureGreyscale" || mats[i].shader.name == "Custom/TintedGreyscale")
			{
				materials.Add(mats[i]);
			}
		}
	}
	
	// Update is called once per frame
	void Update()
	{
		if (Greyscale)
		{
			// Each frame moves 2% of the remaining gap. Going from 1 toward 0 gives 0.98 after one
			// frame, so the fade speed depends on frame rate.
			CurrentGreyness = Mathf.Lerp(CurrentGreyness, 1.0f, 0.02f);
		}
		else
		{
			CurrentGreyness = Mathf.Lerp(CurrentGreyness, 0.0f, 0.02f);
		}
		CurrentTint = Color.Lerp(CurrentTint, Tint, 0.02f);

		foreach (Material mat in materials)
		{
			// The alpha channel carries the greyness into _Color.
			CurrentTint.a = CurrentGreyness;
			mat.SetColor("_Color", CurrentTint);
		}
	}
}
