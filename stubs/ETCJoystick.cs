// Stand-in for the EasyTouch joystick asset: its two axes (-1..1), and an onMove event it invokes each
// frame while the stick is off centre.
using UnityEngine;
using UnityEngine.Events;

public class ETCJoystick : MonoBehaviour {
    public class Axis {
        public float axisValue;
    }

    public Axis axisX = new Axis();
    public Axis axisY = new Axis();
    public UnityEvent<Vector2> onMove;

    void Update() {
        if (axisX.axisValue != 0 || axisY.axisValue != 0) onMove.Invoke(new Vector2(axisX.axisValue, axisY.axisValue));
    }
}
