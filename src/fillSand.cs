/*
 * Fills and empties a bucket from sand or concrete piles by tilting it. Entering a trigger tagged
 * sand or con picks child 0 or child 1 as the load and allows filling. Update fills the bucket
 * when the hand's rotation passes the limit. After the trigger is left, tilting the other way
 * empties the load and starts its particles. Start also sets up looping scale and move tweens on
 * the indicators.
 */
using UnityEngine;

public class fillSand : MonoBehaviour {
	
	private bool canFill;
	private bool canDrop;
	public static bool isfilled=false;
	public GameObject hand;
	public GameObject stoneParticle;
	public GameObject sandDes;
	
	private Transform stone;
	float angle;
	void Start () {
		iTween.ScaleTo(sandDes, iTween.Hash(
		"time",0.5, "x", 7.87804f, "y", 2f, "z",22f, "islocal", true,
		"easeType", iTween.EaseType.linear,"loopType", iTween.LoopType.pingPong ));
		
		iTween.ScaleTo(GameObject.Find("sandIndicator"), iTween.Hash(
		"time",1, "x", 70f, "y", 22.40286f, "z",70f, "islocal", true,
		"easeType", iTween.EaseType.linear,"loopType", iTween.LoopType.pingPong ));
		// Scene 6 has extra indicator objects, which are found by name.
		if(Application.loadedLevel==6)
		{
		iTween.ScaleTo(GameObject.Find("conIndicator"), iTween.Hash(
		"time",1, "x", 70f, "y", 19.3528f, "z",70f, "islocal", true,
		"easeType", iTween.EaseType.linear,"loopType", iTween.LoopType.pingPong ));
		iTween.MoveTo(GameObject.Find("arrow"), iTween.Hash(
		"speed", 5 , "y", 1202.2f ,"islocal", true,
		"easeType", iTween.EaseType.linear,"loopType", iTween.LoopType.pingPong ));
		}
	    canFill =false;
		canDrop =false;
		isfilled=false;
	}
	
	// Update is called once per frame
	void Update () {
		// This is the x component of the local rotation quaternion, not an angle in degrees.
		// Filling happens at -0.18 or above, and dropping at -0.18 or below.
		angle=hand.transform.localRotation.x;
		if(canFill && angle>=-0.18 )
		{
			stoneParticle.SetActive(false);
			print (" Hurra! Sand is filled......");
			stone.localScale=new Vector3(8.0f,8.0f,8.0f);
			// In scene 3, filling counts as half of the level's progress.
			if(Application.loadedLevel==3)
				 TimeController.Percentage=50.0f;
		    isfilled=true;
		}
		// A drop needs canDrop, which only OnTriggerExit sets, and a filled load. Clearing canDrop
		// and isfilled makes it happen once per exit and fill.
		if(canDrop && angle<=-0.18 && isfilled)
		{
			canDrop=false;
			isfilled=false;
			print (" Hurra! Sand has droped......");
			stone.localScale=new Vector3(0.0f,0.0f,0.0f);
			stoneParticle.SetActive(true);
		}
	}
	
	
	void OnTriggerExit (Collider col){
		if(col.tag=="sand" || col.tag=="con")
		{ 
		    print ("it's Sand......");
		    canFill=false;
			canDrop=true;
		
			
		}
	
	}
	void OnTriggerEnter(Collider col){
		if(col.tag=="sand")
		{    
			print ("it's Sand......");
			// The load's first child is its particle object, and it replaces the assigned
			// stoneParticle.
			stone = transform.GetChild(0);
			stoneParticle=stone.GetChild(0).gameObject;
			canFill=true;
		}
		else if(col.tag=="con")
		{
			stone = transform.GetChild(1);
			stoneParticle=stone.GetChild(0).gameObject;
			canFill=true;
			print ("it's Sand......");
		
		}
	
		
	        
		   
	     
	
	}
}
