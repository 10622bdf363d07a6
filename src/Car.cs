/*
 * Drives a NavMeshAgent around the targets in a loop, moving to the next one once within 0.5
 * units, and sets speed to 9 while the manager's globalTrans flag is set.
 */
using UnityEngine;

public class Car : MonoBehaviour {

	[SerializeField] Transform[] targets;
	NavMeshAgent agent;
	int destPoint = 0;

	// Use this for initialization
	void Start () {
		agent = GetComponent<NavMeshAgent>();
		agent.autoBraking = false;
	}
	
	// Update is called once per frame
	void Update () {
		if(!agent.pathPending && agent.remainingDistance < 0.5f){
			goToNextPoint();
		}

		if(GameObject.Find("Manager").GetComponent<TRANSManager>().globalTrans){
			agent.speed = 9f;
		}
	}

	void goToNextPoint(){
		if(targets.Length == 0){
			return;
		}

		agent.destination = targets[destPoint].position;

		// Wraps around, so with three targets destPoint cycles 0, 1, 2, 0.
		destPoint = (destPoint + 1) % targets.Length;
	}
}
