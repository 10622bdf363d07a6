/*
 * Destroys itself at once outside globalTrans, and otherwise on touching any trigger, logging hits
 * on the player.
 */
using UnityEngine;

public class Projectile : MonoBehaviour {

	void Start () {
		if(!GameObject.Find("Manager").GetComponent<TRANSManager>().globalTrans){
			Destroy(gameObject);
		}
	}

	void Update () {
	}

	void OnTriggerEnter(Collider col){
		if(col.tag == "Player"){
			Debug.Log("hit");
		}
		Destroy(gameObject);
	}
}
