/*
 * Applies the globalTrans mode to the scene every frame. In trans it activates the objects tagged
 * transGO, plays the camera animation, raises walk speed to 8, and shows the gun, trans skybox and
 * HUD labels. Otherwise it reverses these, with walk speed 6 and field of view 65. Other scripts
 * switch the mode by writing globalTrans.
 */
using UnityEngine;
using UnityEngine.UI;

public class TRANSManager : MonoBehaviour {

	public bool globalTrans;
	public GameObject[] transObject;
	public Material transSkybox;
	public Material normalSkybox;
	private bool materialChanged;
	private GameObject gun;
	[SerializeField] GameObject[] transGO;

	// Use this for initialization
	void Start () {
		// Objects are gathered once at Start, before Update deactivates them, because the Find
		// methods do not return inactive objects; the gun is likewise kept by reference after it
		// is hidden.
		transObject = GameObject.FindGameObjectsWithTag("Trans");
		gun = GameObject.Find("Gun");
		gun.SetActive(false);
		transGO = GameObject.FindGameObjectsWithTag("transGO");
	}
	
	// Update is called once per frame
	void Update () {

		if(globalTrans){
			for(int i = 0; i < transGO.Length; i++){
				// The null check skips entries destroyed since Start.
				if(transGO[i] != null){
					transGO[i].SetActive(true);
				}
			}
			GameObject.Find("Main Camera").GetComponent<Animator>().enabled = true;
			GameObject.Find("Main Camera").GetComponent<Animator>().Play("camTrans");
			GameObject.Find("Player").GetComponent<playerMovements>().walkSpeed = 8f;
			gun.SetActive(true);
			RenderSettings.skybox = transSkybox;
			GameObject.Find("crosshair").GetComponent<Text>().enabled = true;
			GameObject.Find("scoreLabel").GetComponent<Text>().enabled = true;
			GameObject.Find("scoreLabel").GetComponent<Animator>().enabled = true;
			GameObject.Find("transLabel").GetComponent<Text>().enabled = true;
		}
		if(!globalTrans){
			for(int i = 0; i < transGO.Length; i++){
				if(transGO[i] != null){
					transGO[i].SetActive(false);
				}
			}
			GameObject.Find("Main Camera").GetComponent<Camera>().fieldOfView = 65f;
			GameObject.Find("Main Camera").GetComponent<Animator>().enabled = false;
			GameObject.Find("Player").GetComponent<playerMovements>().walkSpeed = 6f;
			gun.SetActive(false);
			RenderSettings.skybox = normalSkybox;
			GameObject.Find("crosshair").GetComponent<Text>().enabled = false;
			GameObject.Find("scoreLabel").GetComponent<Text>().enabled = false;
			GameObject.Find("scoreLabel").GetComponent<Animator>().enabled = false;
		}
	}
}
