/*
 * Local position a piece takes once placed into the finished picture.
 */
using UnityEngine;

public class GenericGamePiece : MonoBehaviour
{
    public Vector3 FinalPositionOffset;
}
