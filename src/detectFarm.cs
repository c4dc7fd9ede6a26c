/*
 * Drives a harvester level. While the harvester is inside a farm trigger, the tyre script and
 * grass particles run. Each plant it touches is destroyed and adds 0.39 to a private total, and
 * Update publishes the floored total as TimeController.Percentage.
 */
using UnityEngine;
using System.Collections;

public class detectFarm : MonoBehaviour {
	
	public GameObject grassParticle ;
	public GameObject mainCam; 
	public GameObject harvester; 
	private float percent;
	private bool isComplete;
	
	
	// Use this for initialization
	void Start () {
		percent=0.0f;
		TimeController.Percentage=0.0f;
	}
	
	// Update is called once per frame
	void Update () {
		TimeController.Percentage=Mathf.Floor(percent);
		// The 255th plant crosses this limit (255 × 0.39 = 99.45, while 254 gives 99.06). Progress
		// is then shown as 100 and the harvester is frozen.
		if(percent>=99.39f)
		{
			TimeController.Percentage=100.0f;
			harvester.GetComponent<Rigidbody>().isKinematic=true;
			// The floored value is forced again every frame; the dialog is started only once.
			if(!isComplete)
				StartCoroutine("levelComplete");
			isComplete=true;
		}
	}
	
	void OnTriggerEnter(Collider other)
	{
		if(other.tag=="farm")
		{
			transform.GetComponent<tyrerotate2>().enabled=true;
			grassParticle.SetActive(true);
			print("working....");
		}
		if(other.tag=="plant")
		{
			print("plant....");
			percent+=0.39f;
			Destroy(other.gameObject);
		}
	}
	
	void OnTriggerExit(Collider other)
	{
		if(other.tag=="farm")
		{
			transform.GetComponent<tyrerotate2>().enabled=false;
			grassParticle.SetActive(false);
			
		}
	}
	
	IEnumerator levelComplete()
	{
		yield return new WaitForSeconds(0.5f);
		mainCam.GetComponent<GameDialogs>().Dia_Success();
	}
}
