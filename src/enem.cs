using UnityEngine;

public class enem : MonoBehaviour {
public Transform Target;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		// Moves toward Target at 1 unit per second regardless of frame rate. Target must be
		// assigned.
		transform.position=Vector3.MoveTowards(transform.position,Target.position,1*Time.deltaTime);
	}
}
