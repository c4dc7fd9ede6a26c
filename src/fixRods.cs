/*
 * Picks up a rod bundle by raycast. Each frame, a ray up to 8 units long runs forward from the
 * position plus frontoffSets. The first collider tagged pizza3 it hits while the static isPicked
 * is false is attached under obj, with gravity off and kinematic on, and its child 8 is hidden.
 * isPicked stays true until detectGreenLight or detectCraftMachine clears it after a drop.
 */
using UnityEngine;

public class fixRods : MonoBehaviour {
	
	private RaycastHit hit;
	private RaycastHit lefthit;
	private RaycastHit ritehit;
	private RaycastHit backhit;
	
	private Ray ray;
	
	public Vector3 frontoffSets;
	public Vector3 leftoffSets;
	public Vector3 riteoffSets;
	public Vector3 backoffSets;
	public static bool isPicked =false;
	public GameObject slap;
	public GameObject obj;
	public GameObject [] trackRodsBundle1;
	public GameObject [] trackRodsBundle2;
	public GameObject [] trackRodsBundle3;
	public GameObject carCam;
	public GameObject mainCam;
	private bool isFirstTime=true;
	private bool isSecondTime=true;
	private bool isThirdTime=true;
	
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
		var fwd = transform.TransformDirection (Vector3.forward*8);
		Debug.DrawRay(transform.position+frontoffSets,fwd,Color.red);
		if (Physics.Raycast (transform.position+frontoffSets, fwd,out hit,8) && hit.collider.tag == "pizza3" && !isPicked) {
			
			print ("it is working....");
			isPicked=true;
			slap=hit.collider.gameObject;
			slap.transform.GetChild(8).gameObject.SetActive(false);
			hit.collider.transform.parent =obj.transform ;
			hit.collider.GetComponent<Rigidbody>().useGravity=false;
			hit.collider.GetComponent<Rigidbody>().isKinematic=true;
		}
	}
}
