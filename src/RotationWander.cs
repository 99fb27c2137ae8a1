/*
 * Rocks the object around its starting local rotation, each axis following its own sine with
 * different rates and phases so the axes drift out of step; force scales all three, and zero holds
 * the start pose.
 */
using UnityEngine;

public class RotationWander : MonoBehaviour {
    public float Speed = 1f;
    public float xWander = 1f;
    public float yWander = 1f;
    public float zWander = 1f;

    public float force = 1f;

    private float currentAnimationTime;
    private Quaternion initialRotation;

    void Start() {
        initialRotation = transform.localRotation;
    }

    void Update() {
        currentAnimationTime += Speed * Time.deltaTime;
        transform.localRotation = initialRotation * Quaternion.Euler(
            xWander * Mathf.Sin(currentAnimationTime) * force,
            yWander * Mathf.Sin(currentAnimationTime * 0.94f + 0.45291f) * force,
            zWander * Mathf.Sin(currentAnimationTime * 1.03f + 0.15992f) * force
        );
    }
}
