/// <summary>
/// Where the ball is in a throw: idle, ready for a swipe, or flying.
/// </summary>
public enum BallState
{
    eNONE,
    eFLICKABLE,
    eFLYING
}
