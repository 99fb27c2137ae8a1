using UnityEngine;
using System.Collections;

/// <summary>
/// Destroys a Shuriken <see cref="ParticleSystem"/> when it finished emitting and all particles are gone.
/// </summary>
[RequireComponent(typeof(ParticleSystem))]
public class CFX_AutoDestructShuriken:MonoBehaviour 

{
    public bool OnlyDeactivate;
	void OnEnable()
    {
        StartCoroutine("CheckIfAlive");
     }
 
    IEnumerator CheckIfAlive ()
	{
        ParticleSystem ps = GetComponent<ParticleSystem>();
		while(ps != null)
		{
			// Polls every half second, so removal can trail the last particle by up to 0.5 s.
			yield return new WaitForSeconds(0.5f);
			if(!ps.IsAlive(true))
			{
                // Deactivating keeps the object for reuse, and re-enabling it starts this check
                // again through OnEnable.
                if (OnlyDeactivate)
                {
                    this.gameObject.SetActive(false);
                }
                else
                    GameObject.Destroy(this.gameObject);
				break;
			}
		}
	}
}
