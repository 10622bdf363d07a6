/*
 * Switches the AudioSource between trans and normal music by globalTrans. musicon makes the trans
 * track call Play only once per trans phase instead of restarting it every frame.
 */
using UnityEngine;

public class SOUNDManager : MonoBehaviour {

	[SerializeField] AudioClip normalMusic;
	[SerializeField] AudioClip transMusic;
	bool musicon;

	// Use this for initialization
	void Start () {
		GetComponent<AudioSource>().enabled = true;
	}
	
	// Update is called once per frame
	void Update () {
		if(GameObject.Find("Manager").GetComponent<TRANSManager>().globalTrans){
			GetComponent<AudioSource>().clip = transMusic;
			if(!musicon){
				GetComponent<AudioSource>().Play();
				GetComponent<AudioSource>().volume = 0.8f;
				musicon = true;
			}
		}else{
			GetComponent<AudioSource>().clip = normalMusic;
			GetComponent<AudioSource>().volume = 0.1f;
			musicon = false;
		}
	}
}
