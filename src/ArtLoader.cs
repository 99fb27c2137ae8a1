/*
 * Caches one texture plus a diffuse and an unlit material per path string, so repeated requests
 * share the same objects. GetDiffuseTexture and GetUnlitTexture both go through GetArt, which
 * creates or reuses the cache entry, loads the texture when it is missing and builds each material
 * from the assigned shaders on first need. The instance property searches the scene if Awake has
 * not yet registered one. Awake keeps the first instance across scene loads and destroys later
 * duplicates.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// A resource, singleton class that retains references to loaded art, so that multiple copies
/// don't appear in memory.
/// </summary>
public class ArtLoader : MonoBehaviour 
{

    private class Art
    {
        public string Filename;
        public Texture Image;


        public Material DiffuseMaterial;
        public Material UnlitMaterial;
    }

#region Properties

	public Shader UnlitShader, DiffuseShader;

    /// <summary>
    /// Keyed by the exact string passed in, so "sky.jpg" and "sky" are separate entries even though
    /// both load the same resource.
    /// </summary>
    Dictionary<string, Art> LoadedTextures = new Dictionary<string, Art>();

	static ArtLoader _instance = null;

    public static ArtLoader instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = FindObjectOfType(typeof(ArtLoader)) as ArtLoader;
                // With no ArtLoader in the scene this returns null and caches nothing, so the
                // search repeats on the next access.
                if (_instance == null)
                    return null;
                DontDestroyOnLoad(_instance.gameObject);
            }
            return _instance;
        }
    }

#endregion

#region Engine hooks

    void Awake() 
	{
        if ( _instance == null )
        {
            _instance = this;
            DontDestroyOnLoad(this);
        }
        else if ( this != _instance )
            Destroy(gameObject);
    }

#endregion

    Art GetArt(string image, bool highQuality)
    {
        Art art;

        if (!LoadedTextures.ContainsKey(image))
        {
            art = new Art();
            LoadedTextures.Add(image, art);
        }
        else
        {
            art = LoadedTextures[image];
        }

        // A new entry, or one whose earlier load returned null, tries loading again on every
        // request.
        if (art.Image == null)
        {
            art.Filename = image;
            LoadImage(art, highQuality);
        }

        // Each material takes the texture present when it is created and is not rebuilt
        // afterwards.
        if (art.DiffuseMaterial == null)
        {
            art.DiffuseMaterial = new Material(DiffuseShader);
            art.DiffuseMaterial.mainTexture = art.Image;
        }
        if (art.UnlitMaterial == null)
        {
            art.UnlitMaterial = new Material(UnlitShader);
            art.UnlitMaterial.mainTexture = art.Image;
        }

        return art;
    }

	public Material GetDiffuseTexture (string image, bool highQuality = false) 
	{
        Art art = GetArt(image, highQuality);
        return art.DiffuseMaterial;
	}
	public Material GetUnlitTexture (string image, bool highQuality = false) 
	{
        Art art = GetArt(image, highQuality);
        return art.UnlitMaterial;
	}

    private void LoadImage(Art art, bool highQuality)
    {
        Debug.Log(art.Filename.Replace(".jpg", string.Empty).Replace("\\", "/"));
        // Every ".jpg" is removed and backslashes become slashes, e.g. "Art\\sky.jpg" becomes
        // "Art/sky".
        art.Image = Resources.Load(art.Filename.Replace(".jpg", string.Empty).Replace("\\", "/")) as Texture;

    }
}
