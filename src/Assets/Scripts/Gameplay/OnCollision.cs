/*
 * On touching an object named exactly "Ground", marks this object grounded and switches its
 * Rigidbody2D to Static so it stops moving.
 */
using UnityEngine;

public class OnCollision : MonoBehaviour
{
    public bool _IsGrounded;
    void Start()
    {

    }

    void OnCollisionEnter2D(Collision2D collision)
    {
        if (collision.transform.name == "Ground")
        {
            _IsGrounded = true;
            this.gameObject.GetComponent<Rigidbody2D>().bodyType = RigidbodyType2D.Static;
        }
    }

}
