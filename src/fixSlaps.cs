/*
 * Lays slabs by raycast. Each frame, a ray up to 2 units long runs down from the position plus
 * frontoffSets. A collider tagged slap that it hits is counted once, since its BoxCollider is then
 * turned off; it is also made visible and set to local y 0, and the stock in slapsBundle shrinks.
 * Update ends the level through the shared TimeController.Percentage.
 */
using UnityEngine;
using System.Collections;

public class fixSlaps : MonoBehaviour {
	
	private RaycastHit hit;
	private RaycastHit lefthit;
	private RaycastHit ritehit;
	private RaycastHit backhit;
	
	private Ray ray;
	
	public Vector3 frontoffSets;
	public Vector3 leftoffSets;
	public Vector3 riteoffSets;
	public Vector3 backoffSets;
	
	public GameObject craftMachine;
	public GameObject slapsBundle;
	private bool isComplete;
	
	// Use this for initialization
	void Start () {
		TimeController.Percentage=0.0f;	
	}
	
	// Update is called once per frame
	void Update () {
		// Each slab adds 1. Once 92 are placed, progress snaps to 100 and the crane is frozen, once.
		if(TimeController.Percentage>=92.0f && !isComplete)
		{
		   isComplete=true;
		   TimeController.Percentage=100.0f;
		   craftMachine.GetComponent<Rigidbody>().isKinematic=true;
		   StartCoroutine("levelComplete");	
		}
		var fwd = transform.TransformDirection (Vector3.down*2);
		Debug.DrawRay(transform.position+frontoffSets,fwd,Color.red);
		if (Physics.Raycast (transform.position+frontoffSets, fwd,out hit,2) && hit.collider.tag == "slap") {
			
			print ("it is working....");
			hit.collider.gameObject.GetComponent<BoxCollider>().enabled=false;
			hit.collider.gameObject.GetComponent<MeshRenderer>().enabled=true;
			
			hit.collider.transform.localPosition=new Vector3(hit.collider.transform.localPosition.x,0.0f,hit.collider.transform.localPosition.z);
			TimeController.Percentage++;
			
			// Each slab takes 0.005 off the bundle's y scale, so 92 slabs take 0.46 in all.
			slapsBundle.transform.localScale=new Vector3(slapsBundle.transform.localScale.x,slapsBundle.transform.localScale.y-0.005f,slapsBundle.transform.localScale.z);
		}
	}
	
	IEnumerator levelComplete()
	{
	   yield return new WaitForSeconds(1.0f);
	   GameObject.FindWithTag("MainCamera").GetComponent<GameDialogs>().Dia_Success ();
	}
	
}
