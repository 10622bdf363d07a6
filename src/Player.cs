/*
 * Holds the score, the combo multiplier and the trans meter that drains while globalTrans is on.
 * AddScore, called by scoring objects, refills the meter by 45 up to 100, may raise the multiplier
 * on a coin flip, and spawns a floating +points label under spawnScore. When the meter reaches
 * zero during globalTrans, Update ends the mode, plays a clip, resets the score to zero and spawns
 * a candy at candySpawn.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class Player : MonoBehaviour 
{
	[SerializeField] private Transform spawnScore;
	[SerializeField] private GameObject addScorePrefab;
	public int currentScore = 0;
	public int scoreMultiplier = 1;
	/// <summary>
	/// Both counters count frames, not seconds. The multiplier resets after 200 frames without a
	/// score. Because framesSinceCount is an int that must exceed 1.5, the meter drops every 2
	/// frames, so a full 100 lasts about 200 frames.
	/// </summary>
	int framesBetweenScore = 200;
	float framesBetweenCount = 1.5f;
	public Gun currentGun;
	private int framesSinceScore, framesSinceCount;
	private GameObject multiLabel;
	public float transCounter = 100f;
	[SerializeField] private AudioClip[] comboClip, scoreClip, endComboClip;
	[SerializeField] private AudioClip endTransClip;
	[SerializeField] private Transform candySpawn;
	[SerializeField] private GameObject candyprefabs;

	void Start () {
		currentGun = GameObject.Find("Gun").GetComponent<Gun>();
		multiLabel = GameObject.Find("multiplierLabel");
	}
	
	void Update () {
		// Shooting is only allowed during globalTrans and when a Gun was found at Start.
		if(Input.GetKeyDown(KeyCode.Mouse0) && GameObject.Find("Manager").GetComponent<TRANSManager>().globalTrans && currentGun)
			currentGun.Shoot();
		framesSinceScore++;
		framesSinceCount++;
		if(GameObject.Find("Manager").GetComponent<TRANSManager>().globalTrans && framesSinceCount > framesBetweenCount){
			transCounter--;
			framesSinceCount = 0;
		}
		if(framesSinceScore > framesBetweenScore) scoreMultiplier = 1;
		// The meter is reset to 100 here so the next trans phase starts full.
		if(transCounter <= 0 && GameObject.Find("Manager").GetComponent<TRANSManager>().globalTrans){
			GameObject.Find("Manager").GetComponent<TRANSManager>().globalTrans = false;
			GetComponent<AudioSource>().PlayOneShot(endTransClip,1f);
			currentScore = 0;
			Instantiate(candyprefabs, candySpawn.position, candySpawn.rotation);
			transCounter = 100f;
		}
	}

	public void AddScore(int value){
		transCounter += 45;
		if(transCounter >= 100f) transCounter = 100f;
		playSound(scoreClip,0.5F);
		framesSinceCount = 0;
		framesSinceScore = 0;
		// Random.Range with ints excludes the upper bound, so this is a 50% chance.
		if(Random.Range(0,2) == 1){
			scoreMultiplier++;
			multiLabel.GetComponent<Animator>().SetBool("Add", true);
			StartCoroutine(disableAnimation());
			// Below 11 the clip index is the multiplier minus one, so x2..x10 play clips 1..9 and
			// comboClip needs 11 entries. From 11 up, index 10 is used.
			if(scoreMultiplier < 11){
				GetComponent<AudioSource>().PlayOneShot(comboClip[scoreMultiplier - 1],0.2f);
			}else if(scoreMultiplier >= 11){
				GetComponent<AudioSource>().PlayOneShot(comboClip[10],0.2f);
			}
		}
		// The multiplier raised above already applies to this hit; for example, value 10 at x3
		// adds 30.
		currentScore += value * scoreMultiplier;
		GameObject g = Instantiate(addScorePrefab,spawnScore.position, spawnScore.rotation) as GameObject;
		g.transform.parent = spawnScore;
		g.GetComponent<Text>().text = "+" + value * scoreMultiplier;
	}

	/// <summary>
	/// Clears the Add bool on the multiplier label's animator 0.2 seconds after AddScore set it.
	/// </summary>
	IEnumerator disableAnimation(){
		yield return new WaitForSeconds(0.2f);
		multiLabel.GetComponent<Animator>().SetBool("Add", false);
	}

	public void playSound(AudioClip[] clip, float volume){
		if(clip.Length > 0 && clip[0] != null){
			int i = UnityEngine.Random.Range(0, clip.Length);
			GetComponent<AudioSource>().PlayOneShot(clip[i],volume);
		}
	}
}
