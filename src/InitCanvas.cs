/*
 * Each frame checks for a released Escape key (the Android back button); on Android the app is
 * sent to the background, elsewhere it quits.
 */
using UnityEngine;

public class InitCanvas : MonoBehaviour {

    // Use this for initialization
    void Start() {

	}
	
	void Update () {
        if (Input.GetKeyUp(KeyCode.Escape)) {

            if (Application.platform == RuntimePlatform.Android)
            {
                // Reaches the current Android activity through Unity's player class.
                AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
                AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
                jo.Call<bool>("moveTaskToBack", true);
            }
            else {
                Application.Quit();
            }

        }
	}
}
