using UnityEngine;

public class Candy : MonoBehaviour {

	[SerializeField] AudioClip sound;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	/// <summary>
	/// Touching the candy starts the frenzy: it sets the shared flag, shakes the camera for about
	/// 0.2 seconds and removes the candy.
	/// </summary>
	void OnTriggerEnter(Collider col){
		if(col.tag == "Player"){
			var cam = GameObject.Find("Main Camera");
			cam.GetComponent<CameraShake>().shake = 0.2f;
			GameObject.Find("Manager").GetComponent<TRANSManager>().globalTrans = true;
			// The sound plays from a separate object because this candy is destroyed right after,
			// which would cut off a source attached to it.
			PlayClipAt(sound,transform.position);
			Destroy(this.gameObject);
		}
	}

	private AudioSource PlayClipAt(AudioClip clip, Vector3 pos){
		GameObject tempGO = Instantiate(Resources.Load("Oneshotaudio")) as GameObject; // create the temp object
		tempGO.transform.position = pos; // set its position
		AudioSource aSource = tempGO.GetComponent<AudioSource>(); // get the audio source
		aSource.clip = clip; // define the clip
		aSource.volume = 1f;
		aSource.Play(); // start the sound
		Destroy(tempGO, clip.length); // destroy object after clip duration
		return aSource; // return the AudioSource reference
	}
}
