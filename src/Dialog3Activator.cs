/*
 * Each frame, once no object tagged "To Erase" remains, switches one object on and another off.
 */
using UnityEngine;

public class Dialog3Activator : MonoBehaviour
{
    public GameObject ObjectToActivate;
    public GameObject ObjectToDeActivate;

    
    void Start()
    {
        
    }

    void Update()
    {
        // This runs every frame, so once the condition holds the two objects are set again each
        // frame.
        if (GameObject.FindWithTag("To Erase") == null)
        {
            ObjectToActivate.SetActive(true);
            ObjectToDeActivate.SetActive(false);
        }
    }
}
