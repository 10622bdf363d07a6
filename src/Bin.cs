using UnityEngine;

public class Bin : MonoBehaviour {

	[SerializeField]int points;
	[SerializeField]GameObject binGO;
	[SerializeField] AudioClip[] impactSound;

	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	}

	/// <summary>
	/// A player hit scores and marks the bin as hit. Scoring's reActivate coroutine clears that
	/// mark once its timer runs out.
	/// </summary>
	void OnTriggerEnter(Collider col){
		if(col.tag == "Player"){
			col.gameObject.GetComponent<Player>().AddScore(points);
			gameObject.GetComponent<Scoring>().hitted = true;
			gameObject.GetComponent<Scoring>().StartCoroutine("reActivate",gameObject.GetComponent<Scoring>().timer);
			playSound(impactSound);
		}
	}

	public void playSound(AudioClip[] clip){
		// An empty array or a null first clip silences the bin.
		if(clip.Length > 0 && clip[0] != null){
			int i = UnityEngine.Random.Range(0, clip.Length);
			GetComponent<AudioSource>().PlayOneShot(clip[i],0.5F);
		}
	}
}
