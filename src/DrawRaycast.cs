/*
 * Probes ahead of a moving actor for obstacles. CheckCollition box-casts a short distance in this
 * probe's Direction. It records in Hit and hitObj the first result tagged brick, stone, border,
 * water or enemy. FixedUpdate draws the probe line in the editor, red when the last check hit and
 * blue otherwise.
 */
using UnityEngine;

public class DrawRaycast : MonoBehaviour {
    [Header("Direction")]
    public MoveDirection Direction;
    public MoveDirection DirectionPredict;
    [Header("UI")]
    public bool Hit;
    public RaycastHit2D HitObj;
    public BasicPlayerMove Actor;
    public Vector2 BoxSize;

    /// <summary>
    /// The box travels only this far, 0.04 units, so only obstacles right next to the actor count.
    /// </summary>
    private float _distance = 0.04f;
    public RaycastHit2D[] raycastHit2DArray;

    public GameObject hitObj;

	void Start () {
	}

    private void FixedUpdate() {
        Debug.DrawLine(transform.position, transform.position + GetDircetionVector(Direction) * _distance , Hit?Color.red:Color.blue);
    }

    public void CheckCollition(){
        // A probe facing a direction other than the actor's skips the check and keeps its previous
        // Hit and hitObj.
        if (Actor.CurrentDirection != Direction)
            return;
        
        Hit = false;
        hitObj = null;
         raycastHit2DArray = Physics2D.BoxCastAll(transform.position, BoxSize, 0, GetDircetionVector(Direction), _distance);

        foreach(RaycastHit2D obj in raycastHit2DArray){
            // Results are scanned in order, and the loop stops at the first blocking tag. Bullets,
            // players and gifts never block.
            if (obj.collider.tag == "Brick" || obj.collider.tag == "Stone" || obj.collider.tag == "Border" || obj.collider.tag == "Water" || obj.collider.tag == "Enemy") {
                hitObj = obj.collider.gameObject;
                Hit = true;
                break;
            }
        }
    }

    Vector3 GetDircetionVector(MoveDirection direction){
        switch (direction) {
                case MoveDirection.Right:
                    return Vector3.right;
                case MoveDirection.Left:
                    return Vector3.left;
                case MoveDirection.Down:
                    return Vector3.down;
                case MoveDirection.Up:
                    return Vector3.up;
                // An unknown direction gives a zero vector, so the line and the cast have no
                // length.
                default:
                    return Vector3.zero;
        }
    }
}
