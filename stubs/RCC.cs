// Plain stand-ins for the Realistic Car Controller camera scripts: only the members that wheat sets
// when the bull cart takes over. They hold them and move no camera.
using UnityEngine;

public class RCCCameraOrbit : MonoBehaviour {
	public Transform target;
}

public class RCCCarCamera : MonoBehaviour {
	public float height;
	public Transform playerCar;
	public Rigidbody playerRigid;
}
