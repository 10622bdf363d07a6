using UnityEngine;

/// <summary>
/// Holds key bindings. playerMovements reads sprint from here on every physics step.
/// </summary>
public class playerInputs : MonoBehaviour {

	public KeyCode fire;
	public KeyCode aiming;
	public KeyCode moveForward;
	public KeyCode moveBack;
	public KeyCode sprint;


	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	}
}
