using UnityEngine;

/// <summary>
/// Plays the bull's walk animation once enabled.
/// </summary>
public class bullAnimation : MonoBehaviour {
	
	// Use this for initialization
	void Start () {
		GetComponent<Animation>().Play("walk");
	}
}
