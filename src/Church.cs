/*
 * Opens four door animators when OpenDoors is called on a closed church, giving the player 150
 * points and a camera shake. It closes them again after they have stayed open for more than 350
 * frames with the player outside the trigger. churchState true means closed, and doorsState is the
 * bool pushed to each animator.
 */
using UnityEngine;

public class Church : MonoBehaviour {

	public Animator an1, an2, an3, an4;
	private bool playerInside, doorsState, churchState;
	private int openFrames;


	// Use this for initialization
	void Start () {
		playerInside = false;
		doorsState = false;
		churchState = true;
	}
	
	// Update is called once per frame
	void Update () {
		// The count only pauses while the player is inside and is not reset, so leaving again
		// resumes it; 5 * 70 = 350 frames.
		if( !churchState && !playerInside){ openFrames++;
			if( openFrames > (5 * 70)){
				CloseDoors();
				openFrames = 0;
			}
		}
	}

	void OnTriggerEnter(Collider col){
		if(col.tag == "Player"){
			playerInside = true;
		}
	}

	void OnTriggerExit(Collider col){
		if(col.tag == "Player"){
			playerInside = false;
		}
	}

	public void OpenDoors(){
		if(churchState){
			GetComponent<AudioSource>().Play();
			var cam = GameObject.Find("Main Camera");
			cam.GetComponent<CameraShake>().shake = 0.2f;

			GameObject.Find("Player").GetComponent<Player>().AddScore(150);

			doorsState = true;
			churchState = false;
			an1.Play("Porte1_open");
			an1.SetBool("state", doorsState);
			an2.Play("Porte2_open");
			an2.SetBool("state", doorsState);
			an3.Play("Porte3_open");
			an3.SetBool("state", doorsState);
			an4.Play("Porte4_open");
			an4.SetBool("state", doorsState);
		}
	}

	public void CloseDoors(){
		doorsState = false;
		churchState = true;
		an1.Play("Porte1_close");
		an1.SetBool("state", doorsState);
		an2.Play("Porte2_close");
		an2.SetBool("state", doorsState);
		an3.Play("Porte3_close");
		an3.SetBool("state", doorsState);
		an4.Play("Porte4_close");
		an4.SetBool("state", doorsState);
	}
}
