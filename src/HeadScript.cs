using UnityEngine;

public class HeadScript : MonoBehaviour {

	// Use this for initialization
	void Start () {
		
	}

    /// <summary>
    /// Needs a collider on this object; a click laughs and animates the head.
    /// </summary>
    private void OnMouseDown()
    {
        InitMain.shakeDevilsHead();
    }
}
