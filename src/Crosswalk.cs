using UnityEngine;

public class Crosswalk : MonoBehaviour {

	public int gainScore;

	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
		
	}

	 void OnTriggerEnter(Collider col){
		if(col.tag == "Player" && GameObject.Find("Manager").GetComponent<TRANSManager>().globalTrans){
			col.GetComponent<Player>().AddScore(gainScore);
			this.GetComponent<Scoring>().hitted = true;
			// Removing only this component makes the crossing score once, while Scoring keeps
			// running.
			Destroy(this.GetComponent<Crosswalk>());
		}
	}
}
