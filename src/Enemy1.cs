/*
 * Turns to a random direction, with Random.Range(0, 4) giving 0 to 3 cast to MoveDirection.
 */
using UnityEngine;

public class Enemy1 : Enemy {
    public override void ChangeDirect() {
        Direct = (MoveDirection)Random.Range(0, 4);
        base.ChangeDirect();
    }
}
