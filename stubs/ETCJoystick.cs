// Stand-in for Easy Touch's ETCJoystick: a plain replacement with only the members that src/ and host/ call,
// written from those callers. The host moves the stick with Move.
using UnityEngine;
using UnityEngine.Events;

public class ETCAxis
{
    public float axisValue;
}

public class ETCJoystick : MonoBehaviour
{
    public UnityEvent onMoveStart = new UnityEvent();
    public UnityEvent onMoveEnd = new UnityEvent();
    public float tmSpeed;
    public ETCAxis axisX = new ETCAxis();
    public ETCAxis axisY = new ETCAxis();

    /// <summary>Sets both axes; a move begins when they leave zero and ends when they come back to it.</summary>
    public void Move(float x, float y)
    {
        var was = axisX.axisValue != 0 || axisY.axisValue != 0;
        axisX.axisValue = x;
        axisY.axisValue = y;
        var now = x != 0 || y != 0;
        if (now && !was) onMoveStart.Invoke();
        if (was && !now) onMoveEnd.Invoke();
    }
}
