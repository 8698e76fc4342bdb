/*
 * Moves this object to a target's x and y while keeping its own z.
 */
using UnityEngine;

public class Teleport : MonoBehaviour
{
    
    public void TeleportToObj(Transform targetObj)
    {
        transform.position = new Vector3(targetObj.position.x, targetObj.position.y, transform.position.z) ;
    }
}
