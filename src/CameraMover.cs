using UnityEngine;
using DG.Tweening;

/// <summary>
/// Plays a dolly-in of the camera when the scene starts.
/// </summary>
public class CameraMover : MonoBehaviour {

    public static float dump = 1f;
    // Use this for initialization
    void Start () {
        carrellata();
	}

    public void carrellata() {
        // From() makes the camera start at z = 10 and glide back to its placed z over 5 seconds.
        transform.DOMoveZ(10f, 5).SetEase(Ease.InOutQuart).From();
    }

    void ChangeAngle() {

    }

	// Update is called once per frame
	void Update () {

	}
}
