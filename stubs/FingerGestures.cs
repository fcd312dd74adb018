// Stand-in for FingerGestures: the swipe event, raised by the start program instead of a touch screen.
using UnityEngine;

public class FingerGestures
{
    public enum SwipeDirection { None, Right, Left, Up, Down }

    public delegate void SwipeEventHandler(int fingerIndex, Vector2 startPos, SwipeDirection direction, float velocity);

    public static event SwipeEventHandler OnFingerSwipe;

    public static void Swipe(SwipeDirection direction)
    {
        if (OnFingerSwipe != null) OnFingerSwipe(0, new Vector2(0, 0), direction, 1);
    }
}
