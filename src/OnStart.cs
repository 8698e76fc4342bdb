/*
 * Invokes onStart from Start, so inspector-wired actions run at scene start.
 */
using UnityEngine;
using UnityEngine.Events;

public class OnStart : MonoBehaviour
{
    public UnityEvent onStart;

    void Start()
    {
        onStart.Invoke();
    }
}
