using UnityEngine;

//Destroys this object when it has no children left
public class CFX_AutodestructWhenNoChildren : MonoBehaviour 
{
    void Update()
    {
        // Checked every frame, so an object that starts without children is destroyed on its first
        // Update.
        if (this.transform.childCount == 0)
            Destroy(this.gameObject);
    }
}
