/*
 * Turns joystick, arrow-key and touch input into movement and actions for the current
 * playableHuman, which AI reassigns as roles change. Joystick events arrive through the handlers
 * wired in Awake. Update reads the keyboard when Keybord is set and checks touches on the shoot
 * and pass colliders.
 */
using UnityEngine;

public class Controller : MonoBehaviour
{
    public CNJoystick movementJoystick;
    public bool Keybord;
    public Collider2D pass;
    public Collider2D shoot;
   
 
    public Humanoid playableHuman {get;set;}

    private void Awake()
    {
        // Without a joystick, Awake throws before subscribing, so no joystick events reach this
        // component.
        if (movementJoystick == null)
        {
            throw new UnassignedReferenceException("Please specify movement Joystick object");
        }
      
      
        movementJoystick.FingerTouchedEvent += StartMoving;
        movementJoystick.FingerLiftedEvent += StopMoving;
        movementJoystick.JoystickMovedEvent += Move;
    }


    protected virtual void Move(Vector3 relativeVector)
    {
        // Input only moves a human that exists, is not stunned and has the plyable task.
        if (playableHuman != null && !playableHuman.isStunned && playableHuman.task==HumanTask.plyable)
        {
            
            MSound r = GameObject.Find("Riding_loop").GetComponent<MSound>();
            if(!r.GetComponent<AudioSource>().isPlaying)
            {
                r.play();
            }
            FaceMovementDirection(relativeVector);
            // Speed is always 8 along the facing, so a direction too short to turn the human still
            // moves it along its old heading.
            playableHuman.GetComponent<Rigidbody2D>().velocity = playableHuman.transCache.up.normalized * 8;
        }
    }

    void FaceMovementDirection(Vector3 direction)
    {
        // Example: (0.2, 0.2) has a square magnitude of 0.08, so the facing is kept.
        if (direction.sqrMagnitude > 0.1)
            playableHuman.transCache.up = direction;
    }

    protected virtual void StopMoving()
    {
        // Only a human still under control is stopped, so AI-driven humans are not halted when a
        // finger lifts.
        if (playableHuman != null && playableHuman.task == HumanTask.plyable)
        {
            playableHuman.StopMoving();
        }
    }

    protected virtual void StartMoving()
    {
    }

    private void Start()
    {
        
    }


    private void Update()
    {
        if (Keybord)
        {
            Vector3 dir = Vector3.zero;
            bool moving = false;
            if (Input.GetKey(KeyCode.DownArrow))
            {
                dir += Vector3.down;
                moving = true;
            }
            if (Input.GetKey(KeyCode.UpArrow))
            {
                dir += Vector3.up;
                moving = true;
            }
            if (Input.GetKey(KeyCode.LeftArrow))
            {
                dir += Vector3.left;
                moving = true;
            }
            if (Input.GetKey(KeyCode.RightArrow))
            {
                dir += Vector3.right;
                moving = true;
            }

            // Opposite keys cancel to a zero vector but still count as moving, so the human keeps
            // gliding along its current facing.
            if (moving)
            {
                print(dir);
                Move(dir);
            }
            else
                StopMoving();



        }

        // Strike and Pass are only possible while the controlled human has washer_stick and is not
        // stunned.
        if (playableHuman != null && playableHuman.washer_stick && !playableHuman.isStunned)
        {
            int touchCount = Input.touchCount;
            bool passtouch = false;
            bool shoottouch = false;
            // Every active touch is tested each frame whatever its phase, so a held touch on shoot
            // calls Strike every frame, while keys D and S fire once per press.
            for (int i = 0; i < touchCount; i++)
            {
                Touch touch = Input.GetTouch(i);
                if (shoot.OverlapPoint(Camera.main.ScreenToWorldPoint(touch.position)))
                {
                    shoottouch = true;
                }
                if (pass.OverlapPoint(Camera.main.ScreenToWorldPoint(touch.position)))
                {
                    passtouch = true;
                }
            }

            // Pause blocks only Strike and Pass; movement above is not checked against it.
            if (!MApplication.instance.pause)
            {
                if (Input.GetKeyDown(KeyCode.D) || shoottouch)
                {
                    playableHuman.Strike();
                }
                if (Input.GetKeyDown(KeyCode.S) || passtouch)
                {
                    playableHuman.Pass();
                }
            }


        }
    }
}
