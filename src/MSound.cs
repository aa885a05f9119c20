using UnityEngine;

/// <summary>
/// A sound on an object with an AudioSource.
/// </summary>
public class MSound : MonoBehaviour
{
    public void play()
    {
        GetComponent<AudioSource>().Play();
    }
}
