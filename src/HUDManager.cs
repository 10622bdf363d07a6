/*
 * Refreshes the score, multiplier and trans counter labels every frame from the Player, shows the
 * multiplier only above x1, and hides the trans and multiplier labels while globalTrans is off.
 */
using UnityEngine;
using UnityEngine.UI;

public class HUDManager : MonoBehaviour {

	[SerializeField] private Text scoreLabel;
	[SerializeField] private Text multiplierLabel;
	[SerializeField] private Text transLabel;
	[SerializeField] private Player p;
	[SerializeField] private float counter;

	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
		counter = GameObject.Find("Player").GetComponent<Player>().transCounter;
		scoreLabel.text = "SCORE: " + p.currentScore;
		transLabel.text = GameObject.Find("Player").GetComponent<Player>().transCounter.ToString();
		if(p.scoreMultiplier > 1){
			multiplierLabel.enabled = true;
			multiplierLabel.gameObject.GetComponent<Animator>().enabled = true;
			multiplierLabel.text = "x" + p.scoreMultiplier;
		}

		if(p.scoreMultiplier == 1){
			multiplierLabel.enabled = false;
		}

		// This runs last, so it wins over the multiplier checks above.
		if(!GameObject.Find("Manager").GetComponent<TRANSManager>().globalTrans){
			transLabel.enabled = false;
			multiplierLabel.enabled = false;
		}
	}
}
