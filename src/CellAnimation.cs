/*
 * Plays a staged cell-opening sequence driven by a clock that advances by frame time while
 * Animating is true. Update picks the stage from the clock: before 1 the cell and background ease
 * toward their focus positions as the wobble of two RotationWander components dies down; from 1 to
 * 2 one ruby is awarded, the door opens and the piece slides forward; until 2.5 the piece moves
 * into the jigsaw container and the cell slides away; until 3.5 the piece eases to its final
 * offset. Start records the rest poses each stage lerps from.
 */
using UnityEngine;
using UnityEngine.UI;

public class CellAnimation : MonoBehaviour {
    public Transform FullJigsawContainer;
    public Transform BackgroundContainer;
    public Vector3 FinalBackgroundContainerPosition;
    public Transform CellDoor;
    public RotationWander PiecePositioner;
    private Vector3 FocusPiecePosition;
    private Vector3 InitialPiecePosition;

    public Transform RubyTransform;
    public GameObject RubyAddPopup;

    public RotationWander CellRotater;
    public Vector3 OpenOffset;

    public AnimationCurve CellFocusAnimation;
    public AnimationCurve DoorOpenAnimation;

    public Vector3 FocusPosition;
    private Vector3 InitialPosition;
    private Quaternion ClosedQuaternion;

    public bool Animating = false;
    private float AnimationPosition;

    private GenericGamePiece gamePiece;

    private bool TintedYellow = false;


	void Start () {
        ClosedQuaternion = CellDoor.localRotation;
        InitialPosition = transform.position;
        InitialPiecePosition = PiecePositioner.transform.localPosition;
        FocusPiecePosition = PiecePositioner.transform.localPosition + new Vector3(0f, 0f, 0.6f);
	}
	
	void Update () {
        if (Animating) {
            AnimationPosition += Time.deltaTime;
        }

        // With the clock still at 0 this branch runs every frame, holding the cell at
        // InitialPosition and the wobble force at the curve value at 1.
        if (AnimationPosition < 1) {
            PiecePositioner.force = CellRotater.force = CellFocusAnimation.Evaluate(1f - AnimationPosition);
            transform.position = Vector3.Lerp(InitialPosition, FocusPosition, CellFocusAnimation.Evaluate(AnimationPosition));
            BackgroundContainer.transform.position = Vector3.Lerp(Vector3.zero, FinalBackgroundContainerPosition, CellFocusAnimation.Evaluate(AnimationPosition));
        } else if (AnimationPosition < 2) {
            // Nulling RubyTransform after destroying it makes the reward and popup happen once,
            // not on every frame of this stage.
            if (RubyTransform != null) {
                PointController.GetInstance("rubies").Add(1);
                Destroy(RubyTransform.gameObject);
                RubyTransform = null;
                RubyAddPopup.SetActive(true);
            }

            transform.position = FocusPosition;
            BackgroundContainer.transform.position = FinalBackgroundContainerPosition;
            CellRotater.force = 0f;
            CellDoor.transform.localRotation = ClosedQuaternion * Quaternion.Euler(OpenOffset * DoorOpenAnimation.Evaluate(AnimationPosition - 1f));
            PiecePositioner.transform.localPosition = Vector3.Lerp(InitialPiecePosition, FocusPiecePosition, DoorOpenAnimation.Evaluate(AnimationPosition - 1f));
        } else if (AnimationPosition < 2.5f) {
            PiecePositioner.enabled = false;
            // The piece is found once; reparenting it to FullJigsawContainer detaches it from
            // PiecePositioner, whose wobble is disabled above.
            if (gamePiece == null) {
                gamePiece = PiecePositioner.GetComponentInChildren<GenericGamePiece>();

                if (gamePiece != null) {
                    gamePiece.transform.parent = FullJigsawContainer;
                    if (BubbleLevelSceneSetup.LastIndex) {
                    }
                }
            }

            transform.position = Vector3.Lerp(FocusPosition, FocusPosition + new Vector3(-12f, 0f, 0f), CellFocusAnimation.Evaluate(AnimationPosition - 2f));
        } else if (AnimationPosition < 3.5f) {
            if (gamePiece != null) {
                gamePiece.gameObject.layer = 8;
                // Moving 10% of the remaining distance each frame eases toward the target at a
                // frame-rate-dependent speed; past 3.5 nothing is updated.
                gamePiece.transform.localPosition = Vector3.Lerp(gamePiece.transform.localPosition, gamePiece.FinalPositionOffset, .1f);
                gamePiece.transform.localScale = Vector3.Lerp(gamePiece.transform.localScale, Vector3.one, .1f);
            }
        }
    }
}
