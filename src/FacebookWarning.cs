using UnityEngine;

public class FacebookWarning : UnityEngine.MonoBehaviour {

	public float seconds;
	public GameObject obj;
	private float timer;
	private bool visible;

	// Use this for initialization
	void Start () {
		Show (false);

	}
	
	/// <summary>
	/// The texture and the text children toggle opposite to each other. Every call restarts the
	/// countdown, even when hiding.
	/// </summary>
	public void Show(bool show)
	{
		visible = show;
		timer = seconds;

		//Texture
		if (obj) {
			obj.SetActive(!show);
		}

		// Text
		foreach (Transform t in transform) {
			t.gameObject.SetActive (show);
		}
	}

	// Update is called once per frame
	void Update () {
 		// A shown warning hides itself once seconds has elapsed. A negative or zero value hides it
 		// on the next frame.
 		if (visible) {
			timer-=Time.deltaTime;
			if(timer < 0) {
				Show (false);
			}
		}
	}
}
