/*
 * Shows a scoring target's trans look during globalTrans by swapping materials through State and
 * enabling its hitbox and particles. Once hitted is set, it restores the materials and disables
 * both until reActivate clears the flag after timer seconds.
 */
using UnityEngine;
using System.Collections;

public class Scoring : MonoBehaviour {

	public bool hitted = false;
	[SerializeField] private MeshRenderer[] renderers;
	[SerializeField] private Collider hitbox;
	[SerializeField] private GameObject particles;
	public bool normal = true;
	public float timer;
	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
		if(hitted){
			for(int j = 0; j < renderers.Length; j++){
				renderers[j].GetComponent<State>().retablishMaterials();
			}
			hitbox.enabled = false;
			particles.SetActive(false);
		}else if(normal && GameObject.Find("Manager").GetComponent<TRANSManager>().globalTrans){
			for(int j = 0; j < renderers.Length; j++){
				renderers[j].GetComponent<State>().changeMaterials();
			}
			hitbox.enabled = true;
			particles.SetActive(true);
		}

		// Outside globalTrans, particles are always hidden, whatever hitted is.
		if(!GameObject.Find("Manager").GetComponent<TRANSManager>().globalTrans){
			particles.SetActive(false);
		}
	}

	 public IEnumerator reActivate(float timer){
		yield return new WaitForSeconds(timer);
		hitted = false;
		normal = true;
	}
}
