/*
 * Walks a NavMeshAgent around the targets in a loop, heading to the next one within 0.5 units of
 * the current one, and sets speed to 3.5 while globalTrans is set.
 */
using UnityEngine;

public class Pedestrian : MonoBehaviour {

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
			agent.speed = 3.5f;
		}
	}

	void goToNextPoint(){
		if(targets.Length == 0){
			return;
		}

		agent.destination = targets[destPoint].position;

		destPoint = (destPoint + 1) % targets.Length;
	}
}
