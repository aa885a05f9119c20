using UnityEngine;

public class CameraControl : MonoBehaviour {
    public Transform washer;

    private int distance =-10;
    private float lift =1.5f;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
        // Follows the puck 1.5 units above it with the camera 10 units back on z.
        transform.position = new Vector3(0, lift, distance) + washer.position;
	}
}
