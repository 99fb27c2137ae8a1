using UnityEngine;
using System.Collections;

//A patch for Shuriken particle system: fixes incorrect simulation when starting a ps that was emitting before (when using threads)
public class CFX_ShurikenThreadFix:MonoBehaviour 
{
    /// <summary>
    /// Cached on each enable, so child systems added after enabling are not covered.
    /// </summary>
    private ParticleSystem[] systems;
	void OnEnable()
    {
        systems = GetComponentsInChildren<ParticleSystem>();
        //Disabling all particles
        foreach (ParticleSystem system in systems)
        {
            var emmissionModule = system.emission;
            emmissionModule.enabled = false;
        }
        // Emission stays off for one frame. The coroutine then turns it back on and restarts every
        // system.
        StartCoroutine("WaitFrame");        
    }


    private IEnumerator WaitFrame()
    {
		yield return null;
        foreach (ParticleSystem ps in systems)
        {
            var emmissionModule = ps.emission;
            emmissionModule.enabled = true;
			// Play(true) restarts child systems as well.
			ps.Play(true);
        }
    }
}
