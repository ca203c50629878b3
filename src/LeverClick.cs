/*
 * Runs one lever cycle per click and ends it by sending out a paper that shows a random answer. A
 * click is accepted only while the static isLeverActive flag is false. It then closes help, spins
 * the spiral, shakes the head, blinks a light, plays a click and pushes the lever down. When the
 * lever finishes moving down, iTween calls moveUp by name, which raises the lever and launches the
 * paper along a Bezier path. The flag stays set until ResponsePaperScript clears it after the
 * paper is dismissed and reset.
 */
using UnityEngine;
using DG.Tweening;
using System.Collections.Generic;

public class LeverClick : MonoBehaviour {

	List<string> Testifoglietti = new List<string>();
	public AudioClip clickSound;
	/// <summary>
	/// Static so that ResponsePaperScript.activateLever can clear it. While it is true, clicks on
	/// the lever do nothing.
	/// </summary>
	public static bool isLeverActive;
	GameObject responseObj, devilsHead, responseText, canvas;
	AudioSource source;
	GameObject pernoHead, RuotaTesta, Diamante;
	LensFlare lensFlareDiamante;
	float lVolRange = 0.5f;
    float hVolRange = 1.0f;
    float shockVal = 1.0f;
    AudioSource magicWand;

	// Use this for initialization
	void Start () {
		canvas = GameObject.Find("Canvas");
		pernoHead = GameObject.Find("PernoHead");
		RuotaTesta = GameObject.Find("ruotaTesta");
		Diamante = GameObject.Find("Diamante");
		lensFlareDiamante = Diamante.GetComponent<LensFlare>();
		responseObj = GameObject.Find("ResponsePaper");
		responseText = GameObject.Find("ResponseText");
		devilsHead = GameObject.Find("DevilsHead");
		iTween.Init(responseText);
		// Zero alpha with zero time hides the text at once, so the paper starts blank until
		// GetResponsePaper fades it back in.
		iTween.FadeTo(responseText, 0.0f, 0.0f);
		source = GetComponent<AudioSource>();
		canvas.SetActive(false);
		magicWand = responseObj.GetComponent<AudioSource>();

		// "\n\r" splits the longer answers over two lines of the TextMesh.
		Testifoglietti.Add("It is quite possible");
		Testifoglietti.Add("It has been decided\n\rin your favour");
		Testifoglietti.Add("You may never know");
		Testifoglietti.Add("If you move soon");
		Testifoglietti.Add("That makes a good\n\rdeal of sense");
		Testifoglietti.Add("Try again");
		Testifoglietti.Add("There’s no question\n\rabout it");
		Testifoglietti.Add("Do you dare risk\n\rfinding out");
		Testifoglietti.Add("What do you think?");
		Testifoglietti.Add("Your chances are good");
		Testifoglietti.Add("It has already been\n\rtaken care of");
		Testifoglietti.Add("If that’s what you\n\rreally want");
		Testifoglietti.Add("The answer to that\n\ris obvious");
		Testifoglietti.Add("That’s up to you\n\rto find out");
		Testifoglietti.Add("It all depends upon\n\ryour point of view");

	}
	
	// Update is called once per frame
	void Update () {
		


	}


	void OnMouseDown()
	{	
		if (isLeverActive == false){

			GEM.TriggerCloseHelp();

			// Animate SPIRAL
			rotateSpiral();

			// Animate DEVILS HEAD
			InitMain.shakeDevilsHead();

			// Animate LEVER 
			moveDown();

			isLeverActive = true;
			// The canvas stays hidden until activateLever shows it again.
			canvas.SetActive(false);

			playSound();

			InitMain.blinkLight(GameObject.Find("LightSpiral").GetComponent<Light>(), 3.0f, 0.0f, 2.3f, 0.05f, true, 0.0f, 0.0f);
		}

	}


	void playSound(){
		source.PlayOneShot(clickSound, 1.0f);
	}


	void GetResponsePaper(){
		magicWand.PlayDelayed(3.5f);
		// The int overload excludes the maximum, so with 15 answers the index runs from 0 to 14.
		int rInList = UnityEngine.Random.Range(0, Testifoglietti.Count);
		TextMesh text_testoF = responseText.GetComponent<TextMesh>();
		text_testoF.text = Testifoglietti[rInList];

		iTween.FadeTo(responseText, 1.0f, 0.0f);

		BezierCurve curva = GameObject.Find("CurveResponse").GetComponent<BezierCurve>();
		LTBezierPath myPath = InitMain.convertBezier(curva);
		// isPaperOut is set only when the 4-second flight completes, so the paper cannot be
		// clicked away while it is still arriving.
		LeanTween.move(responseObj, myPath, 4.0f).setOrientToPath(true).setEase(LeanTweenType.easeInOutSine).setOnComplete(() => responseObj.GetComponent<ResponsePaperScript>().isPaperOut = true);

		// The paper grows by 1.8 on each axis over 2 seconds, starting after a 2-second delay.
		// resetResponsePos subtracts the same amount.
		iTween.ScaleAdd(responseObj, iTween.Hash("amount", new Vector3(1.8f, 1.8f, 1.8f), "easetype", iTween.EaseType.easeInOutSine, "time", 2, "delay", 2));

	}


	void orientHead(float shockVal){
		float posx = shockVal * Mathf.Sin(Time.time*15);
		float posy = shockVal * Mathf.Sin(Time.time*20) + 8f;
		float posz = Mathf.Cos(Time.time*10) + 8f;
		// For example, a shockVal of 0.4517 gives 451.7, truncated to 451, whose last digit 1
		// picks a random flare brightness from 0 to 18.
		int thirdDecimalDigit = ((int)(Mathf.Abs(shockVal) * Mathf.Pow(10, 3)) % 10);
		if (thirdDecimalDigit == 1)
		{
			float randIntensity = UnityEngine.Random.Range(0f, 18f);
			lensFlareDiamante.brightness = randIntensity;
		}
		if (shockVal == 0){
			lensFlareDiamante.brightness = 1f;
		}

		RuotaTesta.transform.position = new Vector3(posx, posy, posz);

		pernoHead.transform.LookAt(RuotaTesta.transform.position);

	}


	void rotateSpiral(){
		iTween.RotateAdd(GameObject.Find("Spiral"), iTween.Hash("easetype", iTween.EaseType.easeInOutSine, "looptype", "none", "amount", new Vector3(0,0,-360), "time", 5));
	}

	void moveDown(){
		// iTween calls "moveUp" by name when the move completes, so renaming that method breaks
		// the chain that leads to the paper.
		iTween.MoveAdd(this.gameObject, iTween.Hash("y", -1.2f, "time", 2, "oncomplete", "moveUp"));
	}

	void moveUp(){
		iTween.MoveAdd(this.gameObject, iTween.Hash("y", 1.2f, "time", 2));
		// The paper sets off as soon as the lever starts rising.
		GetResponsePaper();
	}

}
