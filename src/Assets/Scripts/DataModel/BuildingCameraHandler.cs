/*
 * Makes a camera trail the ball with parallax: while isStartCameraMovement is true, each frame
 * targets a tenth of the ball's x and an eighth of its y, and sets the orthographic size to 6 plus
 * that eighth. The targets are floored at 0, 0 and size 6; position eases by deltaTime times
 * _Speed, but size changes at once.
 */
using UnityEngine;

public class BuildingCameraHandler : MonoBehaviour
{

    public float _Speed;
    public Transform _BallManagerTransform;
    float orthoGraphicSize;
    float posY;
    Vector3 camPos;
    public bool isStartCameraMovement = true;

    // Use this for initialization
    void Start()
    {
        camPos = transform.position;

    }

    // Update is called once per frame
    void Update()
    {

        if (isStartCameraMovement == true)
        {
            // For a ball at (40, 16), this gives a target of (4, 2) and a size of 8.
            camPos.x = _BallManagerTransform.position.x * 0.1f;
            orthoGraphicSize = 6f + (_BallManagerTransform.position.y / 8f);
            posY = _BallManagerTransform.position.y / 8f;

            if (_BallManagerTransform.position.y > 0)
            {
                camPos.y = posY;
            }
            else
            {
                camPos.y = 0f;
            }

            if (camPos.y < 0)
            {
                camPos.y = 0f;
            }

            if (camPos.x < 0)
            {
                camPos.x = 0f;
            }

            if (orthoGraphicSize < 6)
            {
                orthoGraphicSize = 6f;
            }
            camPos.z = -10;
            GetComponent<Camera>().orthographicSize = orthoGraphicSize;
            transform.position = Vector3.Lerp(transform.position, camPos, Time.deltaTime * _Speed);
        }
    }
}
