using UnityEngine;

// On the Player object, the parent of the plane and the ball: answers the swipes
// the controllers report (swipe zones, walls at the sides) with their swipe moves.
public class SwipeController : MonoBehaviour
{
    public enum Direction
    {
        LEFT,
        RIGHT,
        UP,
        DOWN
    }

    // whether the side detectors touch something: the ball then swipes off that side
    public static bool leftDetectorHit;
    public static bool rightDetectorHit;

    public float lerpSpeed = 10.0f;

    private PlaneController _planeController;
    private BallController _ballController;

    void Awake()
    {
        _planeController = GetComponentsInChildren<PlaneController>(true)[0];
        _ballController = GetComponentsInChildren<BallController>(true)[0];

        _planeController.CollisionDetected += PlaneSwipe;
        _ballController.CollisionDetected += BallSwipe;
        _ballController.CollisionDetectLeftRight += BallAutoSwipe;
    }

    void PlaneSwipe(Direction direction)
    {
        if (!_planeController.canSwipe || _planeController.isSwipping)
        {
            return;
        }

        if (direction == Direction.LEFT || direction == Direction.RIGHT)
        {
            StartCoroutine(_planeController.ApplyManualSwipeHorizontal(direction));
        }
        else
        {
            StartCoroutine(_planeController.ApplyManualSwipeVertical(direction));
        }
    }

    void BallSwipe(Direction direction)
    {
        if (_ballController.isSwipping)
        {
            return;
        }
        StartCoroutine(_ballController.ApplyManualSwipe(direction));
    }

    void BallAutoSwipe(Direction direction)
    {
        StartCoroutine(_ballController.ApplyAutoSwipe(direction));
    }
}
