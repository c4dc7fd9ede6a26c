using UnityEngine;

public class dropSlaps : MonoBehaviour {
	
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	/// <summary>
	/// Only logs when a "craft" collider enters; it changes no state.
	/// </summary>
	void OnTriggerEnter (Collider col){
		if(col.tag=="craft")
		{
			print("craft");
		}
	
	}
}
