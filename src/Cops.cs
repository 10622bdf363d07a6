using UnityEngine;

public class Cops : MonoBehaviour {

	NavMeshAgent agent;

	private Transform target;

	// Use this for initialization
	void Start () {
		agent = GetComponent<NavMeshAgent>();
		target = GameObject.Find("Player").GetComponent<Transform>();
	}
	
	// Update is called once per frame
	void Update () {
		// The destination is reset every frame so the chase follows the player's live position.
		agent.SetDestination(target.position);
	}
}
