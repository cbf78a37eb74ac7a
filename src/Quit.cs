using UnityEngine;

public class Quit : MonoBehaviour {

	// Use this for initialization
	public void Start () {
	
		// Starts the attached clip 64 seconds in.
		audio.time =64;
	}
	
	// Update is called once per frame
	public void Update () {
		
		if (Input.GetKeyDown(KeyCode.Escape)) { // Quit if escape is pressed
            Application.Quit(); 
        }
	}
}
