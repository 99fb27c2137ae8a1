/*
 * Shows or hides TargetObject every frame, according to whether the PointType counter can spend
 * PointsNeeded.
 */
using UnityEngine;

/// <summary>
/// Toggles activity of a GameObject on the current amount of a specified point type.
/// </summary>
public class PointActiveToggle:MonoBehaviour {
    /// <summary>
    /// The type of point that should be referenced.
    /// </summary>
    public string PointType;

    /// <summary>
    /// How many points are required to enable this object.
    /// </summary>
    public int PointsNeeded;

    /// <summary>
    /// The object that should be toggled on or off.
    /// </summary>
    public GameObject TargetObject;

    private void Update() {
        //  Check if the current object state should be changed
        bool currentState = PointController.GetInstance(PointType).CanSpend(PointsNeeded);
        // SetActive is called only when the state actually differs, so an unchanged result leaves
        // the object alone.
        if (TargetObject.activeSelf && !currentState) TargetObject.SetActive(false);
        else if (!TargetObject.activeSelf && currentState) TargetObject.SetActive(true);
    }
}
