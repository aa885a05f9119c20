using System.Collections;
using UnityEngine;

/// <summary>
/// The goalkeeper of a team: catches a free puck that comes within its reach, holds it a moment and
/// passes it to its nearest teammate. It does not catch the puck again until the puck has left its
/// reach.
/// </summary>
public class Vratar : MonoBehaviour
{
    public int team;
    public float reach = 1;
    public float tHold = 1;
    public float passSpeed = 12;

    bool holding;
    bool caught;

    void Update()
    {
        Transform washer = WasherControl.washer;
        if (holding)
        {
            washer.position = transform.position;
            washer.GetComponent<Rigidbody2D>().velocity = Vector2.zero;
        }
        else if (Vector2.Distance(transform.position, washer.position) > reach)
        {
            caught = false;
        }
        else if (!caught && WasherControl.inst.keeper == null && AI.inst.InGame)
        {
            StartCoroutine(Hold());
        }
    }

    IEnumerator Hold()
    {
        holding = true;
        caught = true;
        AI.inst.VratarTakedWasher(team);
        yield return new WaitForSeconds(tHold);
        holding = false;
        WasherControl.PassTo(AI.inst.GetNearestHumant(transform, team), passSpeed);
        AI.inst.isVratarHoldingWasher = false;
    }
}
