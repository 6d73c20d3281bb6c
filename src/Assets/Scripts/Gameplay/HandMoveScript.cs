/*
 * Moves this object in a straight line from pointA to pointB over speed seconds, snaps it back to
 * pointA and repeats, reading both points' current positions each frame.
 */
using System.Collections;
using UnityEngine;

public class HandMoveScript : MonoBehaviour
{
    public float speed;
    public GameObject pointA;
    public GameObject pointB;

    // Use this for initialization
    void Start()
    {
        StartCoroutine(MoveToPosition());
    }

    IEnumerator MoveToPosition()
    {
        float elapsedTime = 0f;
        while (elapsedTime < speed)
        {

            // speed acts as a duration: with speed 2, one second in puts the object halfway.
            transform.position = Vector3.Lerp(pointA.transform.position, pointB.transform.position, elapsedTime / speed);
            elapsedTime += Time.deltaTime;
            yield return null;
        }
        transform.position = pointA.transform.position;
        StartCoroutine(MoveToPosition());
    }


}
