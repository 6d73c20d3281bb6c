/*
 * Turns a press and release on the shoot area into the ball's throw. OnPointerDown stores the
 * press position, and OnPointerUp measures the release against it. The throw goes ahead only when
 * this gesture is armed, the ball is flickable and the swipe is long enough. Then the ball becomes
 * a dynamic flying body and this collider is switched off, so no second swipe lands, and the
 * swipe's direction sets the velocity.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class SwipeGesture : MonoBehaviour, IPointerDownHandler, IPointerUpHandler
{
    public bool mIsFlickable;
    public float _MinimumSwipeLength = 50f;
    Vector2 mStartPos;

    public void OnPointerDown(PointerEventData eventData)
    {
        mStartPos = eventData.position;
    }

    // Kicks the tossed ball in the swipe's direction: Power drives it forward, Strength upward
    public void OnPointerUp(PointerEventData eventData)
    {
        BallManager ball = BallManager.Instance;
        Vector2 swipe = eventData.position - mStartPos;
        // The length is measured in screen pixels. A swipe of (30, 40) has length exactly 50,
        // which is not under the minimum, so it is thrown.
        if (!mIsFlickable || ball._BallState != BallState.eFLICKABLE || swipe.magnitude < _MinimumSwipeLength)
            return;

        mIsFlickable = false;
        GetComponent<BoxCollider2D>().enabled = false;
        ball._rigidBody.bodyType = RigidbodyType2D.Dynamic;
        ball.GetComponent<CircleCollider2D>().isTrigger = true;
        ball._BallState = BallState.eFLYING;
        ball._BorderLineObject.SetActive(true);
        ball.OnEnableTrail();
        ball.StartOrStop(true);
        PlayerPrefs.SetInt("ShowInstruction", 1);
        PlayerPrefs.Save();
        GameplayManager.Instance._GameplayHUD.CloseInstructionPage();

        Vector2 direction = swipe.normalized;
        // Swiping (300, 400) gives the direction (0.6, 0.8). At PowerLevel 0 and StrengthLevel 10
        // the velocity is (0.6 × 15, 0.8 × 22), which is (9, 17.6). A missing level key reads as
        // 0.
        ball._rigidBody.velocity = new Vector2(direction.x * (15f + 0.7f * PlayerPrefs.GetInt("PowerLevel")), direction.y * (15f + 0.7f * PlayerPrefs.GetInt("StrengthLevel")));
    }
}
