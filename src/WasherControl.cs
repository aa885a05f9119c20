using UnityEngine;

/// <summary>
/// The puck: sits on its keeper's stick, goes to a skater whose stick touches it and scores when it
/// is inside a goal.
/// </summary>
public class WasherControl : MonoBehaviour
{
    public static Transform washer;
    public static WasherControl inst;

    public Humanoid keeper;
    public Transform startPoint;

    /// <summary>
    /// How far in front of a skater its stick is, and how near the puck must come to the stick.
    /// </summary>
    public float stickLength = 0.6f;
    public float stickReach = 0.7f;
    /// <summary>
    /// A skater that let go or was robbed cannot take the puck back for this long.
    /// </summary>
    public float tFree = 0.3f;

    Humanoid lastKeeper;
    float freeTime;

    void Awake()
    {
        inst = this;
        washer = transform;
    }

    public static void UnStick()
    {
        if (inst.keeper == null)
            return;
        inst.keeper.washer_stick = false;
        inst.lastKeeper = inst.keeper;
        inst.freeTime = Time.time + inst.tFree;
        inst.keeper = null;
    }

    /// <summary>
    /// Sends the free puck to a teammate, who stands still to take it.
    /// </summary>
    public static void PassTo(Humanoid mate, float speed)
    {
        mate.task = HumanTask.waiting;
        mate.StopMoving();
        washer.GetComponent<Rigidbody2D>().velocity = (mate.transCache.position - washer.position).normalized * speed;
    }

    void Update()
    {
        AI ai = AI.inst;
        if (keeper != null)
        {
            washer.position = Stick(keeper);
            GetComponent<Rigidbody2D>().velocity = Vector2.zero;
        }
        if (ai.InGame)
        {
            foreach (Transform goal in ai.goals)
            {
                if (goal.GetComponent<Collider2D>().OverlapPoint(washer.position))
                {
                    ai.Goal(goal);
                    return;
                }
            }
        }
        if (ai.isVratarHoldingWasher)
            return;
        foreach (Humanoid[] team in ai.teams.Values)
        {
            foreach (Humanoid h in team)
            {
                if (h.isStunned || (keeper != null && keeper.team == h.team) || (h == lastKeeper && Time.time < freeTime))
                    continue;
                if (Vector2.Distance(Stick(h), washer.position) < stickReach)
                {
                    UnStick();
                    keeper = h;
                    h.washer_stick = true;
                    ai.IveTakenWasher(h);
                    return;
                }
            }
        }
    }

    Vector3 Stick(Humanoid h)
    {
        return h.transCache.position + h.transCache.up * stickLength;
    }
}
