using UnityEngine;

public class LockerScript : MonoBehaviour {

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}

    
    /// <summary>
    /// Needs a collider on this object; a click leaves the app.
    /// </summary>
    private void OnMouseDown()
    {
        InitMain.exitGame();
    }
}
