/*
 * Runs an excavator that loads a dumper. A click on the joystick sprite plays the dig animation,
 * counts a pick and starts a swing: the body turns out with a growing step each frame, then turns
 * back with a shrinking one. Once the animation's length has passed, SwitchVehicle resets the
 * joystick. It then either asks VehicleController to change car, when the level's pick count is
 * reached, or shows the fill-again text for another pick.
 */
using UnityEngine;
using System.Collections;


public class excavatormovement : MonoBehaviour {


	public GameObject dumperArrow;
	bool isSwingingOut;
	bool isjoystickup;
	float yamount;
	private RaycastHit hit;
	private RaycastHit hit2;
	public Camera hcamera;
	private Ray ray;
	public GameObject excavatorinsand;
	public GameObject sandindumper;
	public GameObject excavatorbody;
	public GameObject joystick;
	public GameObject sandpar;
	public Sprite joyForward;
	public Sprite joyReverse;

	public GameObject fillAgainTextMesh;
	private Vector3 fillAgainTextMeshPos;
	public int howManyTimesPick; 
	int Counter;
	bool dumped;
	bool isJoyStickPressed;
	/// <summary>
	/// Indexed by Application.loadedLevel, so it covers scenes 0 to 17. Each value is the number of
	/// picks needed before the vehicle switches.
	/// </summary>
	private int[] picksPerLevel = {	0, // 0->start
								0, // 1 
								0, // 2 
								1, // 3 			
								1, // 4
								1, // 5
								1, // 6
								1, // 7 
								1, // 8
								1, // 9
								1, // 10
								1, // 11
								1, // 12
								1, // 13
								1, // 14
								1, // 15
								1, // 16
								1}; // 17
	
	void Start ()
	{

		if (sandpar) {

			sandpar.SetActive (false);
		}
		howManyTimesPick = picksPerLevel [Application.loadedLevel];
		fillAgainTextMeshPos = fillAgainTextMesh.transform.localPosition;
		yamount = 0.0f;
	
		isjoystickup = true;
		dumped = false;
		
	}
	
	
	void Update ()
	{
				// yamount grows by 0.005 per frame up to about 0.7 and is the number of degrees
				// turned that frame, so the swing speeds up. The block below unwinds it with
				// nearly the same steps in reverse.
				if (isSwingingOut && yamount <= 0.7f) {
						excavatorinsand.SetActive (true);
						yamount = yamount + 0.005f;
						if (yamount > 0.69) {
							// From the second pick on, each swing adds 0.5 to the y scale of the
							// dumper's sand once. dumped blocks repeats until SwitchVehicle clears
							// it.
							if (Counter>1 && !dumped) {
								sandindumper.transform.localScale = new Vector3 (sandindumper.transform.localScale.x, sandindumper.transform.localScale.y + 0.5f, sandindumper.transform.localScale.z);
								dumped=true;
							}
								Debug.Log (yamount);
								isSwingingOut = false;
								excavatorinsand.SetActive (false);
								sandindumper.SetActive (true);

						}
						 excavatorbody.transform.Rotate (0, yamount, 0);
						 

				}

				if (!isSwingingOut && yamount >= 0.0f) {
						yamount = yamount - 0.005f;
						 excavatorbody.transform.Rotate (0, -yamount, 0);
				}
		
				ray = hcamera.ScreenPointToRay (Input.mousePosition);
				if (Physics.Raycast (ray, out hit)) {
						// isJoyStickPressed blocks further clicks until SwitchVehicle runs after
						// the animation ends.
						if (Input.GetMouseButtonDown (0) && hit.collider.gameObject == joystick && !isJoyStickPressed) {
								fillAgainTextMesh.transform.localPosition = fillAgainTextMeshPos;
								fillAgainTextMesh.SetActive (false);
				
								Debug.Log ("new " + hit.collider.gameObject.name);
								isSwingingOut = !isSwingingOut;
								hit.collider.gameObject.GetComponent<SpriteRenderer> ().sprite = joyReverse;
								isjoystickup = !isjoystickup;
								isJoyStickPressed = true;
								GetComponent<Animation>().Play("Take 001");
								Counter++;
								StartCoroutine("SwitchVehicle",GetComponent<Animation>()["Take 001"].length);
						}
				}
		 		
				
		
		
	}
	IEnumerator SwitchVehicle(float t){
		yield return new WaitForSeconds(t);
		isJoyStickPressed=false;
		joystick.GetComponent<SpriteRenderer> ().sprite = joyForward;
		if(Counter==howManyTimesPick)
		{ 
			dumperArrow.SetActive(true);
			joystick.SetActive (false);	
			GameObject.FindWithTag("MainCamera").GetComponent<VehicleController>().ChangeCar();
			Debug.Log ("Car Change");
			dumped=true;
		}	
		else
		{
			fillAgainTextMesh.SetActive(true);
			dumped=false;
		}
		
	}
}
