/*
 * Holds a Transform reference named location, set in the inspector.
 */
using UnityEngine;

public class Door : MonoBehaviour
{
    public Transform location;
}
