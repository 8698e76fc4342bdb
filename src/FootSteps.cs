/*
 * Plays the AudioSource on the same GameObject whenever PlayFootstepSound is called; Start caches
 * the component first.
 */
using UnityEngine;

public class FootSteps : MonoBehaviour
{
    private AudioSource audioSource;
    void Start()
    {
        audioSource = GetComponent<AudioSource>();
    }
    public void PlayFootstepSound()
    {
        audioSource.Play();
    }
}
