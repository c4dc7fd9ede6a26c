/*
 * Runs a two-load slab drop at a crafting machine. When a trigger tagged craft enters, the object
 * detaches, freezes the lifter and its own body, and tweens to a fixed spot. iTween then calls
 * placeSalps1 for the first load and placeSalps2 after that, chosen by the shared
 * TimeController.isfirsttime flag. Each placement coroutine moves the carried slabs out one by one
 * and raises TimeController.Percentage, and Update opens the success dialog once that value
 * reaches 100.
 */
using UnityEngine;
using System.Collections;

public class detectCraftMachine : MonoBehaviour {
	
	public GameObject waitLifter;
	public GameObject [] slapsBundle1;
	public GameObject [] slapsBundle2;
	private bool isFirstTime=true;
	private bool isComplete;
	
	// Use this for initialization
	void Start () {
			// Progress lives in the static TimeController.Percentage, so it is zeroed here for
			// this scene.
			TimeController.Percentage=0.0f;
			isFirstTime=true;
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
			if(other.tag=="craft")
			{    
				print("can drop ....");	
				transform.GetChild(20).gameObject.SetActive(false);
				waitLifter.GetComponent<Rigidbody>().isKinematic=true;
				// With no parent, the local move target below is also a world position.
				transform.parent=null;
				GetComponent<Rigidbody>().isKinematic=true;
				if(TimeController.isfirsttime)
				{
				iTween.MoveTo(gameObject, 
				            iTween.Hash(
				            "time", 0.3f, "x", -1097.04f, "y", 1202.81, "z", -770.3, "islocal", true,
										"easeType", iTween.EaseType.linear, "oncomplete","placeSalps1", "oncompletetarget",this.gameObject));
				}
				else if(!TimeController.isfirsttime)
				{
					iTween.MoveTo(gameObject, 
						            iTween.Hash(
						            "time", 0.3f, "x", -1097.04f, "y", 1202.81, "z", -770.3, "islocal", true,
												"easeType", iTween.EaseType.linear, "oncomplete","placeSalps2", "oncompletetarget",this.gameObject));
				}

			}
	}
	
	IEnumerator placeSalps1()
	{
		// One load adds 10 plus 20 × 2, which is 50. Two loads give 100, and Update turns that
		// into the success dialog.
		TimeController.Percentage+=10.0f;
		// Children 0 to 19 are the carried slabs, and slapsBundle1 needs at least 20 entries.
		// Child 20 was hidden when the load arrived.
		for(int i=0;i<=19;i++)
		{
			iTween.MoveTo(transform.GetChild(i).gameObject, 
						            iTween.Hash(
						            "time", 0.3f, "x", -4.39f , "y", -14.28006f , "z", 4.16f , "islocal", true,
												"easeType", iTween.EaseType.linear, "oncomplete","placeSalps", "oncompletetarget",this.gameObject));
			// Each slab is hidden 0.25 s into its 0.3 s move, and its placed copy appears 0.1 s
			// later, so 20 slabs take about 7 s.
			yield return new WaitForSeconds(0.25f);
			transform.GetChild(i).gameObject.SetActive(false);
			yield return new WaitForSeconds(0.1f);
			slapsBundle1[i].SetActive(true);
			TimeController.Percentage+=2.0f;
		}
		waitLifter.GetComponent<Rigidbody>().isKinematic=false;
		// Clearing this sends the next drop to placeSalps2. Resetting fixRods.isPicked lets another
		// load be picked up.
		TimeController.isfirsttime=false;
		fixRods.isPicked=false;
	}
	
	/// <summary>
	/// Runs the same steps as placeSalps1 with slapsBundle2, but leaves the lifter frozen and the
	/// shared flags unchanged.
	/// </summary>
	IEnumerator placeSalps2()
	{
		TimeController.Percentage+=10.0f;
		for(int i=0;i<=19;i++)
		{
			iTween.MoveTo(transform.GetChild(i).gameObject, 
						            iTween.Hash(
						            "time", 0.3f, "x", -4.39f , "y", -14.28006f , "z", 4.16f , "islocal", true,
												"easeType", iTween.EaseType.linear, "oncomplete","placeSalps", "oncompletetarget",this.gameObject));
			yield return new WaitForSeconds(0.25f);
			transform.GetChild(i).gameObject.SetActive(false);
			yield return new WaitForSeconds(0.1f);
			slapsBundle2[i].SetActive(true);
			TimeController.Percentage+=2.0f;
			
		}
	}
	IEnumerator levelComplete()
	{
	   // Waits 1 s, then calls Dia_Success on the GameDialogs of the object tagged MainCamera.
	   yield return new WaitForSeconds(1.0f);
	    GameObject.FindWithTag("MainCamera").GetComponent<GameDialogs>().Dia_Success ();
	}
}
