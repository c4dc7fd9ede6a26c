/*
 * Handles dropping loads of track rods at three destinations. A trigger tagged des1Cube, des2Cube
 * or des3Cube hides child 8 and the cube, switches from the car camera to the main camera, freezes
 * the lifter and this body, and tweens to that destination's spot. iTween then calls the matching
 * placeSalps coroutine. Each coroutine swaps the eight carried rods for that destination's placed
 * rods while raising TimeController.Percentage. The first two coroutines hand the car camera back
 * and clear fixRods.isPicked so another load can be picked up, and Update shows the success dialog
 * once progress reaches 100.
 */
using UnityEngine;
using System.Collections;

public class detectGreenLight : MonoBehaviour {
	public GameObject waitLifter;
	public GameObject [] trackRodsBundle1;
	public GameObject [] trackRodsBundle2;
	public GameObject [] trackRodsBundle3;
	public GameObject carCam;
	public GameObject mainCam;
	private bool isPicked;
	private bool isFirstTime=true;
	private bool isSecondTime=true;
	private bool isThirdTime=true;
	private bool isComplete;

	
	// Use this for initialization
	void Start () {
			TimeController.Percentage=0.0f;
			isPicked=false;
			isFirstTime=true;
			isSecondTime=true;
			isThirdTime=true;
		}
	
	// Update is called once per frame
	void Update () {
		if(TimeController.Percentage>=100.0f && !isComplete)
		{
			isComplete=true;
			StartCoroutine("levelComplete");	
		}
		
	}
	
	void OnTriggerEnter(Collider other)
	{
			// The three branches differ only in the target z, the SetTar or SetTar2 message sent
			// for the second and third, and the coroutine called at the end.
			if(other.tag=="des1Cube")
			{    
				transform.GetChild(8).gameObject.SetActive(false);
				print("can drop ....");	
				other.gameObject.SetActive(false);
				carCam.SetActive(false);
				mainCam.GetComponent<Camera>().enabled=true;
				waitLifter.GetComponent<Rigidbody>().isKinematic=true;
				// Detaching makes the local move target a world position, and a kinematic body is
				// not moved by physics during the tween.
				transform.parent=null;
				transform.GetComponent<Rigidbody>().isKinematic=true;
				iTween.MoveTo(gameObject, 
				            iTween.Hash(
				            "time", 0.3f, "x", -1071.6f, "y", 1198.2f, "z", -913.0172f, "islocal", true,
										"easeType", iTween.EaseType.linear, "oncomplete","placeSalps1", "oncompletetarget",this.gameObject));
			}
			else if(other.tag=="des2Cube")
			{    
				print("can drop ....");	
				transform.GetChild(8).gameObject.SetActive(false);
				other.gameObject.SetActive(false);
				carCam.SetActive(false);
				mainCam.GetComponent<Camera>().enabled=true;
				GameObject.FindWithTag("MainCamera").SendMessageUpwards("SetTar");
				waitLifter.GetComponent<Rigidbody>().isKinematic=true;
				transform.parent=null;
				transform.GetComponent<Rigidbody>().isKinematic=true;
				iTween.MoveTo(gameObject, 
						            iTween.Hash(
						            "time", 0.3f, "x", -1071.6f, "y", 1198.2f, "z", -735.1f, "islocal", true,
												"easeType", iTween.EaseType.linear, "oncomplete","placeSalps2", "oncompletetarget",this.gameObject));
			}
			else if(other.tag=="des3Cube")
			{    
				print("can drop ....");
				transform.GetChild(8).gameObject.SetActive(false);
				other.gameObject.SetActive(false);
				carCam.SetActive(false);
				mainCam.GetComponent<Camera>().enabled=true;
				GameObject.FindWithTag("MainCamera").SendMessageUpwards("SetTar2");
				waitLifter.GetComponent<Rigidbody>().isKinematic=true;
				transform.parent=null;
				transform.GetComponent<Rigidbody>().isKinematic=true;
				iTween.MoveTo(gameObject, 
						            iTween.Hash(
						            "time", 0.3f, "x", -1071.6f, "y", 1198.2f, "z", -595.8f, "islocal", true,
												"easeType", iTween.EaseType.linear, "oncomplete","placeSalps3", "oncompletetarget",this.gameObject));
			}
	}
	
	IEnumerator placeSalps1()
	{
		// Progress per load is 10 + 8 × 3 = 34 here, 8 + 24 = 32 in placeSalps2 and 10 + 24 = 34
		// in placeSalps3, so all three loads sum to exactly 100 in any order.
		TimeController.Percentage+=10.0f;
		// Children 0 to 7 are the carried rods. Each one moves to the local position of its placed
		// counterpart and is hidden after 0.25 s, and the counterpart appears 0.1 s later.
		for(int i=0;i<=7;i++)
		{
			iTween.MoveTo(transform.GetChild(i).gameObject, 
						            iTween.Hash(
						             "time", 0.3f, "x", trackRodsBundle1[i].transform.localPosition.x, "y",trackRodsBundle1[i].transform.localPosition.y , "z", trackRodsBundle1[i].transform.localPosition.z, "islocal", true,
												"easeType", iTween.EaseType.linear, "oncomplete","placeSalps", "oncompletetarget",this.gameObject));
			yield return new WaitForSeconds(0.25f);
			transform.GetChild(i).gameObject.SetActive(false);
			yield return new WaitForSeconds(0.1f);
			trackRodsBundle1[i].SetActive(true);
			TimeController.Percentage+=3.0f;
		}
		// Returns the view to the car camera and lets the lifter move again. Clearing
		// fixRods.isPicked turns its pickup raycast back on.
		carCam.SetActive(true);
		mainCam.GetComponent<Camera>().enabled=false;
		waitLifter.GetComponent<Rigidbody>().isKinematic=false;
		fixRods.isPicked=false;
		
	}
	
	IEnumerator placeSalps2()
	{
		TimeController.Percentage+=8.0f;
		for(int i=0;i<=7;i++)
		{
			iTween.MoveTo(transform.GetChild(i).gameObject, 
						            iTween.Hash(
						             "time", 0.3f, "x", trackRodsBundle2[i].transform.localPosition.x, "y",trackRodsBundle2[i].transform.localPosition.y , "z", trackRodsBundle2[i].transform.localPosition.z, "islocal", true,
												"easeType", iTween.EaseType.linear, "oncomplete","placeSalps", "oncompletetarget",this.gameObject));
			yield return new WaitForSeconds(0.25f);
			transform.GetChild(i).gameObject.SetActive(false);
			yield return new WaitForSeconds(0.1f);
			trackRodsBundle2[i].SetActive(true);
			TimeController.Percentage+=3.0f;
			
		}
		carCam.SetActive(true);
		mainCam.GetComponent<Camera>().enabled=false;
		waitLifter.GetComponent<Rigidbody>().isKinematic=false;
		fixRods.isPicked=false;
	}
	
	
	/// <summary>
	/// trackRodsBundle3 needs ten entries. The first two are shown at once, and entries 2 to 9 pair
	/// with carried rods 0 to 7, hence the i+2 offset.
	/// </summary>
	IEnumerator placeSalps3()
	{
		trackRodsBundle3[0].SetActive(true);
		trackRodsBundle3[1].SetActive(true);
		// Unlike the other two, this coroutine leaves the main camera on and the lifter frozen,
		// and does not clear fixRods.isPicked.
		TimeController.Percentage+=10.0f;
		for(int i=0;i<=7;i++)
		{
			iTween.MoveTo(transform.GetChild(i).gameObject, 
						            iTween.Hash(
						             "time", 0.3f, "x", trackRodsBundle3[i+2].transform.localPosition.x, "y",trackRodsBundle3[i+2].transform.localPosition.y , "z", trackRodsBundle3[i+2].transform.localPosition.z, "islocal", true,
												"easeType", iTween.EaseType.linear, "oncomplete","placeSalps", "oncompletetarget",this.gameObject));
			yield return new WaitForSeconds(0.25f);
			transform.GetChild(i).gameObject.SetActive(false);
			yield return new WaitForSeconds(0.1f);
			trackRodsBundle3[i+2].SetActive(true);
			TimeController.Percentage+=3.0f;
			
		}
	}
	IEnumerator levelComplete()
	{
	   yield return new WaitForSeconds(1.0f);
	   GameObject.FindWithTag("MainCamera").GetComponent<GameDialogs>().Dia_Success ();
	}
}
