using UnityEngine;

/// <summary>
/// Spins the vehicle's tyres about their axles every frame while enabled.
/// </summary>
public class tyrerotate2 : MonoBehaviour {
	
	public GameObject [] tyres;
	private float speed=360.0f;
	
	// Update is called once per frame
	void Update () {
		foreach(GameObject tyre in tyres)
			tyre.transform.Rotate(speed*Time.deltaTime,0,0);
	}
}
