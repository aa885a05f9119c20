// Stand-in for the CNJoystick touch joystick asset: a finger that lands on the joystick's collider
// raises FingerTouchedEvent; while it stays, JoystickMovedEvent gets the vector from the joystick's
// centre to the finger every frame; when it lifts, FingerLiftedEvent.
using UnityEngine;

public class CNJoystick : MonoBehaviour
{
    public event System.Action FingerTouchedEvent;
    public event System.Action FingerLiftedEvent;
    public event System.Action<Vector3> JoystickMovedEvent;

    int finger = -1;

    void Update()
    {
        if (finger >= Input.touchCount)
        {
            finger = -1;
            FingerLiftedEvent?.Invoke();
        }
        for (int i = 0; finger < 0 && i < Input.touchCount; i++)
        {
            if (GetComponent<Collider2D>().OverlapPoint(Finger(i)))
            {
                finger = i;
                FingerTouchedEvent?.Invoke();
            }
        }
        if (finger >= 0)
            JoystickMovedEvent?.Invoke(Finger(finger) - transform.position);
    }

    Vector3 Finger(int i) => Camera.main.ScreenToWorldPoint(Input.GetTouch(i).position);
}
