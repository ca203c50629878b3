using UnityEngine;
using DG.Tweening;

public class ResponsePaperScript : MonoBehaviour {

	GameObject responseObj, responseText, canvas;
	Vector3 responseStartingPos;
	Quaternion responseStartingRot;
	// Set by LeverClick when the paper ends its flight and cleared by the click that sends it
	// away, so a click counts once a cycle and never while the paper is idle or flying in.
	public bool isPaperOut;
	// Use this for initialization
	void Start () {
		canvas = GameObject.Find("Canvas");
		responseObj = GameObject.Find("ResponsePaper");
		responseText = GameObject.Find("ResponseText");
		// Only position is stored; rotation is restored to fixed angles in resetResponsePos.
		responseStartingPos = responseObj.transform.position;
	}
	
	// Update is called once per frame
	void Update () {
		
	}
	void OnMouseDown()
	{
		if (isPaperOut) {
			isPaperOut = false;
			responseOutScreen();
		}

	}

	void responseOutScreen(){
		iTween.MoveAdd(responseObj, new Vector3(4.0f, 0, 0), 1.0f);
		iTween.FadeTo(responseText, iTween.Hash("alpha", 0, "time", 0.1, "delay", 0.5));
		// oncompletetarget sends the callback to this script rather than to the paper. The reset
		// follows the 1 s spin.
		iTween.RotateAdd(responseObj, iTween.Hash("amount", new Vector3(0f, 40f, 0f), "easetype", iTween.EaseType.easeInBounce, "time", 1, "oncomplete", "resetResponsePos", "oncompletetarget", gameObject));
	}


	void activateLever(){
		LeverClick.isLeverActive = false;
		canvas.SetActive(true);
	}


	void resetResponsePos(){
		responseObj.transform.position = responseStartingPos;
		// Time 0 removes the 1.8 scale added in LeverClick at once.
		iTween.ScaleAdd(responseObj, iTween.Hash("amount", new Vector3(-1.8f, -1.8f, -1.8f), "easetype", iTween.EaseType.linear, "time", 0));
		// Chaining activateLever here frees the lever only after the paper is fully reset.
		iTween.RotateTo(responseObj, iTween.Hash("rotation", new Vector3(-6.735f, 179.071f, 0f), "easetype", iTween.EaseType.linear, "time", 0, "oncomplete", "activateLever", "oncompletetarget", gameObject));
	}
}
