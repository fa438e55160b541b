using UnityEngine;

// On a scroll view: the scroll buttons (their UIButtonMessage target is set here by
// scrolltargets) start a move, which ScrollMoveOnButton runs and then removes itself.
public class ScrollMovementAttachment : MonoBehaviour
{
    public bool movement = true;   // true while no move runs
    public int moveScroll = 0;     // 1: the content moves left, 2: right, 0: none

    void ScrollLeftPressed()
    {
        StartMove(2);
    }

    void ScrollRightPressed()
    {
        StartMove(1);
    }

    void StartMove(int direction)
    {
        if (!movement)
        {
            return;
        }
        movement = false;
        moveScroll = direction;
        gameObject.AddComponent<ScrollMoveOnButton>();
    }
}
