using UnityEngine;

/// <summary>
/// On the main camera. Holds the level's shared progress and drives Car while the left mouse button
/// is held on one of the on-screen controls: upCube moves it forward, leftCube and rightCube turn
/// it. A kinematic Car is held in place (a load being dropped, a finished level).
/// </summary>
public class TimeController : MonoBehaviour {
	
	public static float Percentage;
	public static bool isfirsttime=true;
	public GameObject Car;
	public GameObject leftCube;
	public GameObject rightCube;
	public GameObject upCube;
	public Transform zone2View;
	public Transform zone3View;
	private float speed=10.0f;
	private float turnSpeed=90.0f;
	private RaycastHit hit;
	
	// Use this for initialization
	void Start () {
		isfirsttime=true;
	}
	
	// Update is called once per frame
	void Update () {
		if(!Input.GetMouseButton(0) || Car.GetComponent<Rigidbody>().isKinematic)
			return;
		if(Physics.Raycast(Camera.main.ScreenPointToRay(Input.mousePosition),out hit))
		{
			if(hit.collider.gameObject==upCube)
				Car.transform.position=Car.transform.position+Car.transform.TransformDirection(Vector3.forward*speed*Time.deltaTime);
			else if(hit.collider.gameObject==leftCube)
				Car.transform.Rotate(0,-turnSpeed*Time.deltaTime,0);
			else if(hit.collider.gameObject==rightCube)
				Car.transform.Rotate(0,turnSpeed*Time.deltaTime,0);
		}
	}
	
	// Sent up from the main camera when rods reach drop zone 2 and 3: the camera moves to that zone's view.
	void SetTar () {
		transform.position=zone2View.position;
		transform.rotation=zone2View.rotation;
	}
	
	void SetTar2 () {
		transform.position=zone3View.position;
		transform.rotation=zone3View.rotation;
	}
}
