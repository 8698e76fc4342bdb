/*
 * Invokes onClick whenever OnButtonDown is called on this component.
 */
using UnityEngine;
using UnityEngine.Events;

public class RalvatixButton : MonoBehaviour
{
    public UnityEvent onClick;

    void OnButtonDown()
    {
        onClick.Invoke();
    }
}
