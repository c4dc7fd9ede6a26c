using UnityEngine;

/// <summary>
/// On the main camera. ChangeCar hands control to the next of the scene's vehicles (the
/// excavator's dumper once the digging is done).
/// </summary>
public class VehicleController : MonoBehaviour {
	
	public GameObject [] vehicles;
	private int current;
	
	public void ChangeCar () {
		current=(current+1)%vehicles.Length;
		GetComponent<TimeController>().Car=vehicles[current];
		GetComponent<GameDialogs>().car=vehicles[current];
	}
}
