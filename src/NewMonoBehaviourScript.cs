/*
 * Hides the mouse cursor when the scene starts.
 */
using UnityEngine;

public class NewMonoBehaviourScript : MonoBehaviour
{
    void Start()
    {
        Cursor.visible = false;
    }

    void Update()
    {
        
    }
}
