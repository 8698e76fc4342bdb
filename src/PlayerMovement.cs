/*
 * Moves the player from axis input, drives its walk animation, and lets it grab and push boxes.
 * The trigger callbacks remember the box side last entered. Pressing Interact snaps the player to
 * that side's snap point, applies the side's constraints and parents the box to the player so they
 * move together. Pressing it again, or calling ClearConstraints, releases the box. DisableMovement
 * stops only the physics move, while input and the animator keep updating.
 */
using UnityEngine;
using UnityEngine.Rendering;
using UnityEngine.UI;

public class PlayerMovement : MonoBehaviour
{
    public float moveSpeed = 5f;

    public Rigidbody2D rb;

    Vector2 movement;
    Animator animator;
    private BoxSideCollider closestBoxSide;
    private BoxSideCollider holdingClosestBoxSide;
    bool disabledMovement;

    void Start()
    {
        animator = GetComponent<Animator>();
    }

    void Update()
    {
        movement.x = Input.GetAxisRaw("Horizontal");
        movement.y = Input.GetAxisRaw("Vertical");

        animator.SetFloat("X", movement.x);
        animator.SetFloat("Y", movement.y);

        animator.SetBool("Walking", movement.magnitude > 0.2f);

        if(Input.GetButtonDown("Interact"))
        {
            if(holdingClosestBoxSide == null)
            {
                if(closestBoxSide != null)
                {
                    holdingClosestBoxSide = closestBoxSide;
                    transform.position = holdingClosestBoxSide.snapPoint.position;
                    // FreezeRotation is always kept. For example, a side storing FreezePositionY
                    // lets the player move only along x while holding.
                    rb.constraints = holdingClosestBoxSide.constraints2D | RigidbodyConstraints2D.FreezeRotation;
                    holdingClosestBoxSide.myBox.parent = transform;
                }
            }
            else
            {
                ClearConstraints();
            }
        }
    }

    public void ClearConstraints()
    {
        // Rotation stays frozen even when no box is held, so calling this without a box is
        // harmless.
        rb.constraints = RigidbodyConstraints2D.FreezeRotation;
        if (holdingClosestBoxSide == null)
        {
            return;
        }
        holdingClosestBoxSide.myBox.parent = null;
        holdingClosestBoxSide = null;
    }

    private void FixedUpdate()
    {
        if (disabledMovement)
        {
            return;
        }
        // At moveSpeed 5 and a fixedDeltaTime of 0.02, a full axis press moves 0.1 units per
        // physics step.
        rb.MovePosition(rb.position + movement * moveSpeed * Time.fixedDeltaTime);
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        Debug.Log(collision.name);
        BoxSideCollider bsc = collision.GetComponent<BoxSideCollider>();
        if (bsc != null)
        {
            closestBoxSide = bsc;
        }
    }

    private void OnTriggerExit2D(Collider2D collision)
    {
        // Only leaving the remembered side clears it; leaving any other trigger keeps the current
        // one.
        if (collision.GetComponent<BoxSideCollider>() == closestBoxSide)
        {
            closestBoxSide = null;
        }
    }

    public void DisableMovement(bool disable)
    {
        disabledMovement = disable;
    }
}
