/*
 * Once _movementStart is set, the plane moves along its own right axis at _Speed units a second.
 */
using UnityEngine;

public class AeroplaneController : MonoBehaviour
{
    public float _Speed = 2f;
    public bool _movementStart;

    void Update()
    {
        if (_movementStart)
        {
            transform.position = transform.position + transform.right * _Speed * Time.deltaTime;
        }
    }
}
