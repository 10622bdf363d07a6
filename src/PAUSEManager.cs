/*
 * Toggles pause on Escape and plays a pause or resume clip. Each frame it then enforces the pause
 * state: timeScale 0, the pause label shown, and the camera look and Player components disabled,
 * or the reverse.
 */
using UnityEngine;
using UnityEngine.UI;

public class PAUSEManager : MonoBehaviour {

	[SerializeField] private bool isPaused;
	private Text pauseLabel;
	[SerializeField] AudioClip pause;
	[SerializeField] AudioClip back;

	// Use this for initialization
	void Start () {
		pauseLabel = GameObject.Find("pauseLabel").GetComponent<Text>();
		pauseLabel.enabled = false;
		Cursor.visible = false;
	}
	
	// Update is called once per frame
	void Update () {

		if (Input.GetKeyDown(KeyCode.Escape)) {
			isPaused = !isPaused;
			if(isPaused)GetComponent<AudioSource>().PlayOneShot(pause);
			if(!isPaused)GetComponent<AudioSource>().PlayOneShot(back);
		}
		// This is applied every frame rather than only on toggle, so other code that changes
		// timeScale or these components is overridden.
		if (isPaused) {
			Time.timeScale = 0;
			pauseLabel.enabled = true;
			GameObject.Find("Main Camera").GetComponent<SmoothMouseLook>().enabled = false;
			GameObject.Find("Player").GetComponent<Player>().enabled = false;
		}
		else {
			Time.timeScale = 1;
			pauseLabel.enabled = false;
			GameObject.Find("Main Camera").GetComponent<SmoothMouseLook>().enabled = true;
			GameObject.Find("Player").GetComponent<Player>().enabled = true;
		}
	}
}
