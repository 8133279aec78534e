/*
 * A tank variant whose turns are weighted. OnEnable restores the cumulative thresholds 10, 35, 60
 * and 100 on every activation.
 */
using UnityEngine;

public class Enemy2 : Enemy {
    void OnEnable() {
        PercentUp = 10;
        PercentRight = 35;
        PercentLeft = 60;
        PercentDown = 100;
    }

    public override void ChangeDirect() {
        // percent runs from 0 to 99: 0–10 is up (11 values), 11–35 right (25), 36–60 left (25) and
        // 61–99 down (39). For example, 42 picks left.
        int percent = Random.Range(0, 100);

        if (percent >= 0 && percent <= PercentUp) {
            Direct = MoveDirection.Up;
        } else if (percent > PercentUp && percent <= PercentRight) {
            Direct = MoveDirection.Right;
        } else if (percent > PercentRight && percent <= PercentLeft) {
            Direct = MoveDirection.Left;
        } else if (percent > PercentLeft && percent <= PercentDown) {
            Direct = MoveDirection.Down;
        }
        base.ChangeDirect();
    }
}
