/*
 * Freezes this object's Rigidbody2D position while it touches another collider and Space is held.
 */
using UnityEngine;

public class FreezePosition : MonoBehaviour
{
    public Rigidbody2D rb;
    public bool isColiding = false;
    public GameObject Box;
    public GameObject Collider2;
    public GameObject Collider3;

    private void Start()
    {
        rb = GetComponent<Rigidbody2D>();
    }
    public void OnCollisionStay2D(Collision2D collision)
    {
        // The check runs on every physics contact frame. The freeze persists afterwards, because
        // this component never resets the constraints or isColiding.
        if (Input.GetKey(KeyCode.Space))
            {
                isColiding = true;
                rb.constraints = RigidbodyConstraints2D.FreezePosition;
            }

    }
}
