/*
 * Destroys listed objects when they enter this trigger, plays a sound and fires onAllErased once
 * the list is empty.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

public class ObjectEraser : MonoBehaviour
{
    public List<Transform> objectsToErase;
    public UnityEvent onAllErased;

    private AudioSource audioSource;
    public void OnTriggerEnter2D(Collider2D other)
    {
        audioSource = GetComponent<AudioSource>();
        if (objectsToErase.Contains(other.transform))
        {
            // Any box the player holds is released first, because a held box is parented to the
            // player.
            FindFirstObjectByType<PlayerMovement>().ClearConstraints();
            objectsToErase.Remove(other.transform);
            audioSource.Play();
            Destroy(other.gameObject);

            // Only listed objects are removed, so the event fires once, when the last one goes.
            if(objectsToErase.Count == 0)
            {
                onAllErased.Invoke();
            }
        }
    }
}
