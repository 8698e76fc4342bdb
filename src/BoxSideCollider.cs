/*
 * Stores the box a side trigger belongs to, its snap point and the constraints applied while the
 * player holds it.
 */
using UnityEngine;

public class BoxSideCollider : MonoBehaviour
{
    public Transform snapPoint;
    public RigidbodyConstraints2D constraints2D;
    public Transform myBox;

    void Start()
    {
        myBox = transform.parent;
    }
}
