using UnityEngine;

public class CameraFollow : MonoBehaviour {

    public float offset;
    public Transform target;
	
	// LateUpdate is called on the end of the frame
	void LateUpdate () {
        // The camera only moves downward, following the ball once it drops below the camera.
        if(target.position.y < transform.position.y) {
            transform.position = new Vector3(transform.position.x, target.position.y + offset, transform.position.z);
        }
    }
}
