using UnityEngine;

public class Bird : MonoBehaviour {

	[SerializeField] GameObject projectilePrefab;
	[SerializeField] GameObject spawn;
	float nextPossibleShootTime = 0;
	float secondsBetweenShots = 5.0f;
	[SerializeField]private AudioClip deathClip;

	void Start () {
	}
	
	void Update () {
		if(canShoot()){
			spawnProjectile();
		}
	}

	/// <summary>
	/// The only gate is time. Since nextPossibleShootTime starts at 0, the bird fires on its first
	/// frame and then every 5 seconds.
	/// </summary>
	bool canShoot(){
		bool returnValue = true;

		if(Time.time < nextPossibleShootTime)
			returnValue = false;

		return returnValue;
	}

	void spawnProjectile(){
		Instantiate(projectilePrefab, spawn.transform.position, spawn.transform.rotation);
		nextPossibleShootTime = Time.time + secondsBetweenShots;
	}

	/// <summary>
	/// Plays the clip from a temporary object loaded from Resources and destroys that object after
	/// the clip's length.
	/// </summary>
	private AudioSource PlayClipAt(AudioClip clip, Vector3 pos){
		GameObject tempGO = Instantiate(Resources.Load("Oneshotaudio")) as GameObject; // create the temp object
		tempGO.transform.position = pos; // set its position
		AudioSource aSource = tempGO.GetComponent<AudioSource>(); // get the audio source
		aSource.clip = clip; // define the clip
		aSource.volume = 0.2f;
		aSource.Play(); // start the sound
		Destroy(tempGO, clip.length); // destroy object after clip duration
		return aSource; // return the AudioSource reference
	}
}
