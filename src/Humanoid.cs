using UnityEngine;

/// <summary>
/// A skater: AI gives it a task and Controller moves the plyable one. It faces where it skates and
/// carries the puck on its stick while washer_stick is set.
/// </summary>
public class Humanoid : MonoBehaviour
{
    public int team;
    public int myPointIndex = -1;
    public HumanTask task;
    public Transform transCache;
    public Transform target;
    public Vector3 walkingTarget;
    public float speed = 3;
    public bool washer_stick;
    public Transform circlePos;
    public bool isUnderAttak;

    public float strikeSpeed = 20;
    public float passSpeed = 12;
    /// <summary>
    /// An attacker strikes once it is this near the goal it attacks.
    /// </summary>
    public float strikeDistance = 6;
    /// <summary>
    /// How far from its support point a walking skater picks its next spot.
    /// </summary>
    public float walkRadius = 1.5f;

    float stunEnd;

    public bool isStunned
    {
        get { return Time.time < stunEnd; }
    }

    void Awake()
    {
        transCache = transform;
    }

    void Update()
    {
        if (isStunned)
            return;
        if (task == HumanTask.walkAround)
        {
            if (Vector2.Distance(transCache.position, walkingTarget) < 0.3f)
            {
                walkingTarget = target.position + new Vector3(Random.RandomRange(-walkRadius, walkRadius), Random.RandomRange(-walkRadius, walkRadius), 0);
            }
            SkateTo(walkingTarget);
        }
        else if (task == HumanTask.gotoWasher)
        {
            SkateTo(WasherControl.washer.position);
        }
        else if (task == HumanTask.attack)
        {
            if (!washer_stick)
            {
                task = HumanTask.gotoWasher;
                return;
            }
            SkateTo(target.position);
            if (Vector2.Distance(transCache.position, target.position) < strikeDistance)
            {
                Strike();
                task = HumanTask.gotoWasher;
            }
        }
    }

    void SkateTo(Vector3 point)
    {
        transCache.up = point - transCache.position;
        GetComponent<Rigidbody2D>().velocity = transCache.up * speed;
    }

    public void SetColor(Color color)
    {
        GetComponent<SpriteRenderer>().color = color;
    }

    /// <summary>
    /// Stunned and still for t seconds from now; a later call sets the time anew.
    /// </summary>
    public void Stun(float t)
    {
        stunEnd = Time.time + t;
        StopMoving();
    }

    public void StopMoving()
    {
        GetComponent<Rigidbody2D>().velocity = Vector2.zero;
    }

    /// <summary>
    /// Takes support point index and skates around it.
    /// </summary>
    public void GotoPoint(Transform point, int index)
    {
        myPointIndex = index;
        target = point;
        walkingTarget = point.position;
        task = HumanTask.walkAround;
    }

    public void Strike()
    {
        WasherControl.UnStick();
        WasherControl.washer.GetComponent<Rigidbody2D>().velocity = transCache.up * strikeSpeed;
    }

    public void Pass()
    {
        WasherControl.UnStick();
        WasherControl.PassTo(AI.inst.GetNearestHumant(transCache, team), passSpeed);
    }
}
