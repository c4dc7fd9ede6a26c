/*
 * Drives a two-machine selection screen. Clicking the object assigned to left moves exnumber up to
 * 2, and clicking right moves it back to 1. Update shows the matching model, stores the choice in
 * PlayerPrefs and sets the static sel flag. Machine 1 can always be selected, while machine 2
 * needs a saved myCash of at least 2500; otherwise the locked text and the price appear. Clicking
 * an object named select while sel is true loads the next scene, and Escape on Android loads the
 * previous one.
 */
using UnityEngine;

public class excavatorselectionscript : MonoBehaviour {
	private Ray ray;
	private RaycastHit hit;
	private int exnumber;
	public GameObject textLocked;
	public static int bus= 1;
	
	public GameObject prizeObj;
	
	public GameObject red;
	public GameObject yellow;
	
	public GameObject left;
	public GameObject right;
	
	public GameObject three;
	public GameObject four;
	
	public static bool sel;
	
	public TextMesh prices;
	public TextMesh totalSCore;
	private bool isChanged;

	// Use this for initialization
	void Start () {
		bus=1;
		sel=false;
		exnumber=1;
		totalSCore.text="Total Score: "+PlayerPrefs.GetInt("myCash").ToString()+" $";
	}
	

	// Update is called once per frame
	void Update () {

		if (Input.GetKeyUp(KeyCode.Escape) && Application.platform == RuntimePlatform.Android) {
			Application.LoadLevel(Application.loadedLevel - 1);
		}
		

		if(exnumber==1)
		{
		    textLocked.SetActive(false);
            sel=true;
			prizeObj.SetActive(false);
		}
		else if(exnumber==2)
		{
		
		 	// The saved cash is only compared here, not deducted.
		 	if(PlayerPrefs.GetInt("myCash")>=2500)
		 	{
			textLocked.SetActive(false);
		 	sel=true;
			prizeObj.SetActive(false);
		 	}
		 	else
		 	{
				textLocked.SetActive(true);
			    prices.text = "Price: 2500 $";
				prizeObj.SetActive(true);
			    sel=false;
		 	}
			
		}
		
		
		
			
		
			// Written every frame: the machine shown.
			PlayerPrefs.SetInt("choice",exnumber);	
			print ("update");
			if (exnumber==1) {
				
				yellow.SetActive(true);
				three.SetActive(false);
				four.SetActive(false);
				red.SetActive(false);
				bus=1;
				Debug.Log ("left click"+bus+"xx");
				prices.text=" ";
			}else if (exnumber==2) {
			
				yellow.SetActive(false);
				bus=2;
			    three.SetActive(false);
				four.SetActive(false);
				red.SetActive(true);
				Debug.Log ("left click"+bus+"yy");
			}
			
			ray = Camera.main.ScreenPointToRay(Input.mousePosition);
			if (Physics.Raycast(ray, out hit) ) {
				if (Input.GetMouseButtonDown(0)) {
					Debug.Log(hit.collider.name);
					if(hit.collider.gameObject==left)
					{
						print("left click"+bus + "left");
						if(exnumber<2)
							exnumber++;
					  
					}
					if(hit.collider.gameObject==right && exnumber>1)
					{
					
						print("rite click"+bus + "rite");
						
				       exnumber--;
				
					}
					// The button is matched by name rather than by a field, so it must be named
					// select.
					if(hit.collider.name =="select"&& sel)
					{
					            
							Application.LoadLevel(Application.loadedLevel+1);
					
					}
					
				}
			}
		
	}
}
