/*
 * Each frame while the flag is set, this eases the camera toward the tracked transform. It follows
 * the target's x, and it raises y and the orthographic size as the target climbs. x and y are
 * clamped at zero and the size is kept at 3 or more.
 */
using UnityEngine;

public class CameraHandler : MonoBehaviour
{
    public float _Speed;
    public Transform _BallManagerTransform;
    float orthoGraphicSize, posY;

    Vector3 camPos;

    public bool isStartCameraMovement = true;

    // Start is called before the first frame update
    private void Start()
    {
        camPos = transform.position;
    }

    // Update is called once per frame
    private void Update()
    {
        if(isStartCameraMovement)
        {
            camPos.x = _BallManagerTransform.position.x;
            // Example: a target y of 5.4 gives a size of 3 + 3 = 6 and a posY of 3. A negative
            // target y is clamped back to size 3.
            orthoGraphicSize = 3 + _BallManagerTransform.position.y / 1.8f;
            posY = _BallManagerTransform.position.y / 1.8f;
            if (_BallManagerTransform.position.y > 0)
            {
                camPos.y = posY;
            }
            else
            {
                camPos.y = 0;
            }
            if (camPos.y < 0)
                camPos.y = 0;
            if (camPos.x < 0)
                camPos.x = 0;
            if (orthoGraphicSize < 3)
                orthoGraphicSize = 3;
            camPos.z = -10;
            GetComponent<Camera>().orthographicSize = orthoGraphicSize;
            // Lerping by deltaTime * _Speed closes part of the gap each frame, so the camera
            // trails the target instead of snapping to it.
            transform.position = Vector3.Lerp(transform.position, camPos, Time.deltaTime * _Speed);
        }
    }
}
