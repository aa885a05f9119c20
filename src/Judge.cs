using System.Collections;
using UnityEngine;

/// <summary>
/// The referee of a face-off: after the wait it drops the puck and leaves.
/// </summary>
public class Judge : MonoBehaviour
{
    public float wait = 3;

    IEnumerator Start()
    {
        yield return new WaitForSeconds(wait);
        AI.inst.WasherRes();
        Destroy(gameObject);
    }
}
