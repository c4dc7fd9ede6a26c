using UnityEngine;

/// <summary>
/// On the main camera. Dia_Success shows the level's success dialog, hides the current on-screen
/// control and stops the car. The level scripts call it once a level is done.
/// </summary>
public class GameDialogs : MonoBehaviour {
	
	public GameObject successDialog;
	public GameObject joyStick1;
	public GameObject car;
	
	public void Dia_Success () {
		successDialog.SetActive(true);
		joyStick1.SetActive(false);
		car.GetComponent<Rigidbody>().isKinematic=true;
	}
}
