using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// A static manager that loads the active art set from the resources, and provides simple management utilities.
/// <para>
/// This manager is used by Bubble Shooter Deluxe to actually load and apply textures, while caching the materials so they
/// don't consume resources unnecessarily.
/// </para>
/// </summary>
public static class DgArtManager
{

    /// <summary>
    /// The art set definition file, which holds information on the art set.
    /// </summary>
    private static ArtSetDefinitionFile definitionFile;

    /// <summary>
    /// A cache that holds loaded <see cref="DgMaterial"/> objects for each of the levels in this art set.
    /// </summary>
    private static Dictionary<String, DgMaterial> materialCache;

    /// <summary>
    /// Static initializer - load the art set definition file from the resources.
    /// </summary>
    static DgArtManager()
    {
        // Load the definition file from the resources
        String definitionData = Resources.Load<TextAsset>("set/definition").text;
        // Runs on first use of the class. If set/definition is missing, .text throws and every
        // later use fails with TypeInitializationException.
        definitionFile = new ArtSetDefinitionFile(definitionData);
        materialCache = new Dictionary<String, DgMaterial>();
    }

    /// <summary>
    /// Returns TRUE if this art set contains displacement textures (and therefore supports
    /// a display shader).
    /// </summary>
    public static bool HasDisplacement
    {
        get
        {
            // Only scene 0 is probed. Throws IndexOutOfRangeException when SceneCount is 0.
            return (GetDisplacementSceneTexture(0) != null);
        }
    }

    /// <summary>
    /// Returns a displacement texture for the specified scene index, or NULL if this art set
    /// does not specify a displacement texture. 
    /// </summary>
    /// <param name="sceneId">The displacement scene ID to fetch</param>
    /// <returns>A loaded <see cref="Texture2D"/> containing the displacement texture, or NULL if this art set does not contain one</returns>
    public static Texture2D GetDisplacementSceneTexture(int sceneId)
    {
        if (sceneId < 0 || sceneId >= SceneCount)
        {
            throw new IndexOutOfRangeException("The scene id must be between 0 and " + (SceneCount - 1) + " for this art set");
        }

        // For example scene 3 loads set/3map. Resources.Load returns null when it is absent.
        return Resources.Load<Texture2D>("set/" + sceneId + "map");
    }

    /// <summary>
    /// Returns the number of scenes in this art set.
    /// </summary>
    public static int SceneCount
    {
        get
        {
            // Re-parsed on every access. Throws FormatException when "Scene Count" is missing or
            // not an integer.
            return int.Parse(definitionFile.GetValue("Scene Count"));
        }
    }

    public static String ArtSetTitle
    {
        get
        {
            return definitionFile.GetValue("Title");
        }
    }

    public static Texture2D MenuTexture
    {
        get
        {
            return Resources.Load<Texture2D>("set/menu");
        }
    }

    public static Texture2D GetTexture(int sceneId)
    {
        if (sceneId < 0 || sceneId >= SceneCount)
        {
            throw new IndexOutOfRangeException("The scene id must be between 0 and " + (SceneCount - 1) + " for this art set");
        }

        return Resources.Load<Texture2D>("set/" + sceneId.ToString());
    }

    /// <summary>
    /// Returns a <see cref="DgMaterial"/> for the menu, from the active art set.
    /// </summary>
    /// <param name="preferredType"></param>
    /// <returns></returns>
    public static DgMaterial GetMenuMaterial(MaterialType preferredType = MaterialType.Unlit)
    {
        // Built once and cached; the controller is relinked if it was destroyed with a scene.
        if (!materialCache.ContainsKey("menu"))
        {
            materialCache["menu"] = GetUnlitMaterial(MenuTexture);
        }

        materialCache["menu"].LinkToAccelerometer();
        return materialCache["menu"];
    }



    /// <summary>
    /// Returns a <see cref="DgMaterial"/> for the specified scene, from the active art set.
    /// </summary>
    /// <param name="sceneNumber"></param>
    /// <returns></returns>
    public static DgMaterial GetSceneMaterial(int sceneNumber, MaterialType preferredType = MaterialType.Displaced)
    {
        DgMaterial material = GetSceneMaterialFromCache(sceneNumber, preferredType);

        // Scrub the cache for destroyed materials
        if (material != null && material.IsDestroyed)
        {
            // Only Live materials get a null watcher, so only they are dropped here, once their
            // camera object is gone: with their controller and their render texture, which is
            // always the main texture.
            material.UnlinkFromAccelerometer();
            GameObject.Destroy(material.mainTexture);
            GameObject.Destroy(material);
            RemoveSceneMaterialFromCache(sceneNumber, preferredType);
            material = null;
        }

        if (material != null)
        {
            // Keeps an existing controller, or creates one if the material was unlinked.
            material.LinkToAccelerometer();
            return material;
        }

        // When we load, set the wrap mode and initial offset
        Texture2D scene = GetTexture(sceneNumber);

        // Each result is cached under the requested type, even when Live or Displaced falls back
        // to a simpler material. Later calls return that fallback without retrying.
        switch (preferredType)
        {
            case MaterialType.Unlit:
            default:
                return CacheSceneMaterial(GetUnlitMaterial(scene), sceneNumber, preferredType);
            case MaterialType.Diffuse:
                return CacheSceneMaterial(GetDiffuseMaterial(scene), sceneNumber, preferredType);
            case MaterialType.Displaced:
                // GetDisplacedMaterial returns unlit when the scene has no map.
                return CacheSceneMaterial(GetDisplacedMaterial(scene, GetDisplacementSceneTexture(sceneNumber)), sceneNumber, preferredType);
            case MaterialType.Live:
                // Reads a nested key. For example an indented "2: name" line under "Live Effects:"
                // names the effect for scene 2.
                String effectName = definitionFile.GetValue("Live Effects." + sceneNumber);

                if (effectName.Length == 0)
                {
                    // No mapped live effects, use displaced parallax instead
                    return CacheSceneMaterial(GetDisplacedMaterial(scene, GetDisplacementSceneTexture(sceneNumber)), sceneNumber, preferredType);
                }
                else
                {
                    GameObject liveEffect = Resources.Load<GameObject>("Live/" + effectName);

                    if (liveEffect == null)
                    {
                        // No such live effect asset, use displaced parallax instead
                        return CacheSceneMaterial(GetDisplacedMaterial(scene, GetDisplacementSceneTexture(sceneNumber)), sceneNumber, preferredType);
                    }
                    else
                    {
                        // Create a special set of cameras and targets that will be used to generate render textures
                        RenderTexture targetTexture = new RenderTexture(scene.width, scene.height, 16);

                        // The camera, effect and quad form one hierarchy, so destroying this
                        // object removes the whole rig.
                        GameObject liveEffectCamera = new GameObject("Live Camera (Scene " + sceneNumber + ")");
                        var camera = liveEffectCamera.AddComponent<Camera>();

                        // hack - adjust camera FOV slightly so the objects don't clip
                        // in the render targets
                        camera.fieldOfView = 44.75f;


                        // Draws into the render texture instead of the screen, and that texture
                        // becomes the parallax main texture.
                        camera.targetTexture = targetTexture;
                        camera.clearFlags = CameraClearFlags.SolidColor;
                        // The effect and quad are put on layer 26 so this camera draws only them.
                        camera.cullingMask = (1 << 26); // hopefully unused layer

                        // The instance is parented to the camera, so it moves with the rig and is
                        // destroyed with it.
                        GameObject effectTarget = (GameObject)GameObject.Instantiate(liveEffect);
                        effectTarget.transform.parent = liveEffectCamera.transform;
                        effectTarget.layer = 26;

                        // Then create a "render target" that projects out the results onto a plane
                        GameObject renderTarget = GameObject.CreatePrimitive(PrimitiveType.Quad);
                        renderTarget.name = "Live Render Target (Scene " + sceneNumber + ")";
                        renderTarget.transform.parent = liveEffectCamera.transform;
                        renderTarget.layer = 26;

                        // 10 units in front of the camera.
                        renderTarget.transform.localPosition = new Vector3(0, 0, 10);
                        // 100 scene pixels per world unit. For example a 1024x768 scene gives a
                        // 10.24 x 7.68 quad.
                        renderTarget.transform.localScale = new Vector3(scene.width / 100.0f, scene.height / 100.0f, 1);

                        // The render target uses an unlit shader that just renders out whatever is drawn by our mapped
                        // camera
                        renderTarget.GetComponent<MeshRenderer>().sharedMaterial = GetUnlitMaterial(scene);

                        // Raised 50 units per scene so rigs for different scenes do not overlap.
                        // For example scene 3 sits at y = 250.
                        liveEffectCamera.transform.position = new Vector3(-400, 100 + 50 * sceneNumber, -400);

                        // Samples the render texture, so the material shows whatever the live
                        // camera draws.
                        var output = CacheSceneMaterial(GetDisplacedMaterial(targetTexture, GetDisplacementSceneTexture(sceneNumber)), sceneNumber, preferredType);
                        // Once the camera object is destroyed, IsDestroyed turns true and the next
                        // GetSceneMaterial call rebuilds the rig.
                        output.SetNullWatcher(liveEffectCamera);
                        return output;
                    }
                }
        }
    }

    /// <summary>
    /// Keys join type and scene, for example Live scene 4 gives "live4". CacheSceneMaterial builds
    /// the same strings, so both must change together.
    /// </summary>
    private static String GetCacheKey(int sceneNumber, MaterialType preferredType)
    {
        switch (preferredType)
        {
            case MaterialType.Unlit:
            default:
                return "unlit" + sceneNumber;
            case MaterialType.Diffuse:
                return "diffuse" + sceneNumber;
            case MaterialType.Displaced:
                return "displaced" + sceneNumber;
            case MaterialType.Live:
                return "live" + sceneNumber;
        }
    }

    private static void RemoveSceneMaterialFromCache(int sceneNumber, MaterialType preferredType = MaterialType.Displaced)
    {
        String key = GetCacheKey(sceneNumber, preferredType);

        if (materialCache.ContainsKey(key))
        {
            materialCache.Remove(key);
        }
    }

    private static DgMaterial GetSceneMaterialFromCache(int sceneNumber, MaterialType preferredType = MaterialType.Displaced)
    {
        String key = GetCacheKey(sceneNumber, preferredType);

        if (materialCache.ContainsKey(key))
        {
            return materialCache[key];
        }
        else
        {
            return null;
        }
    }

    private static DgMaterial CacheSceneMaterial(DgMaterial material, int sceneNumber, MaterialType preferredType = MaterialType.Displaced)
    {
        String key;
        switch (preferredType)
        {
            case MaterialType.Unlit:
            default:
                key = "unlit" + sceneNumber;
                break;
            case MaterialType.Diffuse:
                key = "diffuse" + sceneNumber;
                break;
            case MaterialType.Displaced:
                key = "displaced" + sceneNumber;
                break;
            case MaterialType.Live:
                key = "live" + sceneNumber;
                break;
        }

        // The indexer replaces an existing entry instead of throwing.
        materialCache[key] = material; //  still works even if existing item

        return material;
    }

    private static DgMaterial GetUnlitMaterial(Texture texture)
    {
        // Each call creates a new material instance.
        DgMaterial material = new DgMaterial(Resources.Load<Shader>("Shaders/Unlit"));
        material.SetTexture("_MainTex", texture);
        return material;
    }

    private static DgMaterial GetDiffuseMaterial(Texture texture)
    {
        DgMaterial material = new DgMaterial(Resources.Load<Shader>("Shaders/Diffuse"));
        material.SetTexture("_MainTex", texture);
        return material;
    }

    private static DgMaterial GetDisplacedMaterial(Texture texture, Texture displacement)
    {
        // A null displacement gives an unlit material instead of parallax.
        if (displacement == null)
        {
            // Unable to load the dispacement scene for this level, so just fallback on unlit
            return GetUnlitMaterial(texture);
        }

        DgMaterial material = new DgMaterial(Resources.Load<Shader>("Shaders/Parallax"));
        material.SetTexture("_MainTex", texture);
        material.SetTexture("_ParallaxMap", displacement);
        return material;
    }
}

/// <summary>
/// A Material that owns a helper GameObject driving _XOffset/_YOffset from device tilt. It can also
/// watch an object whose destruction marks it destroyed.
/// </summary>
public class DgMaterial : Material
{
    GameObject accelerometerLinkController;
    GameObject nullWatcher;
    bool isWatchingForNull = false;

    public DgMaterial(Material source)
        : base(source)
    {
        // Every new material spawns a controller object, including unlit and diffuse ones.
        LinkToAccelerometer();
    }

    public DgMaterial(Shader shader)
        : base(shader)
    {
        LinkToAccelerometer();
    }

    public bool IsDestroyed
    {
        get
        {
            // Without a watcher the material never reports destroyed.
            if (!isWatchingForNull)
            {
                return false;
            }

            // Unity's overloaded == makes a destroyed GameObject compare equal to null.
            return (nullWatcher == null);
        }
    }

    public void SetNullWatcher(GameObject target)
    {
        nullWatcher = target;
        isWatchingForNull = true;

    }

    public void LinkToAccelerometer()
    {
        // Links this displacement shader to the accelerometer, so it'll change
        // whenever the device tilts
        if (accelerometerLinkController != null)
        {
            // Keeps at most one controller per material.
            return;
        }

        accelerometerLinkController = new GameObject("_dgMaterialAccelerometerController");
        DgMaterialAccelerometerController controller = accelerometerLinkController.AddComponent<DgMaterialAccelerometerController>();
        controller.Material = this;
    }

    public void UnlinkFromAccelerometer()
    {
        if (accelerometerLinkController == null)
        {
            return;
        }

        // Destroy is deferred to the end of the frame, so the field is cleared now and a relink
        // creates a fresh controller.
        GameObject.Destroy(accelerometerLinkController);
        accelerometerLinkController = null;
    }

    public float DisplacementX
    {
        get
        {
            return GetFloat("_XOffset");
        }
        set
        {
            SetFloat("_XOffset", value);
        }
    }

    public float DisplacementY
    {
        get
        {
            return GetFloat("_YOffset");
        }
        set
        {
            SetFloat("_YOffset", value);
        }
    }

    public Vector2 Displacement
    {
        get
        {
            return new Vector2(DisplacementX, DisplacementY);
        }
        set
        {
            DisplacementX = value.x;
            DisplacementY = value.y;
        }
    }

    /// <summary>
    /// Feeds the smoothed device tilt into the displacement of the linked material.
    /// </summary>
    private class DgMaterialAccelerometerController : MonoBehaviour
    {
        /// <summary>
        /// Must be set right after AddComponent, because Update dereferences it.
        /// </summary>
        public DgMaterial Material;

        private Vector2 accelerometerTracker;
        private Vector2 lastAccelerometerValues;
        /// <summary>
        /// Keeps the offset within ±0.75 on each axis.
        /// </summary>
        private float maxAccelDist = 0.75f;
        private float accelerationMultiplier = 3f;
        private float smoothing = 0.75f;

        void Update()
        {
            // Tilt is scaled by 3. For example a sudden 0.2 tilt on x gives current = 0.6, and the
            // first frame adds 0.6 × 0.25 = 0.15.
            Vector2 current = new Vector2(Input.acceleration.x * accelerationMultiplier, Input.acceleration.y * accelerationMultiplier);
            Vector2 delta = current - lastAccelerometerValues;
            // The average moves only halfway each frame, so each delta halves. A held 0.2 tilt
            // adds 2 × 0.6 × 0.25 = 0.3 in total.
            lastAccelerometerValues = Vector2.Lerp(lastAccelerometerValues, current, 0.5f);

            // Move towards the new tilt and keep the offset within bounds
            accelerometerTracker += delta * (1f - smoothing);
            accelerometerTracker.x = Mathf.Clamp(accelerometerTracker.x, -maxAccelDist, maxAccelDist);
            accelerometerTracker.y = Mathf.Clamp(accelerometerTracker.y, -maxAccelDist, maxAccelDist);

            Material.Displacement = accelerometerTracker;
        }
    }
}
