using UnityEngine;

public class MAPManager : MonoBehaviour {

	public GameObject[] Prefabs;
	public int x = 2;
	public int y = 2;
	// Use this for initialization
	void Awake () {
		// Runs in Awake so the tiles exist before any Start looks objects up.
		Generate();
	}
	
	// Update is called once per frame
	void Update () {}

	/// <summary>
	/// Builds an x by y grid of random tiles 100 units apart. The default 2 by 2 places tiles at 0
	/// and 100 on each axis.
	/// </summary>
	public void Generate(){
		for(int i = 0; i < x; i++){
			for(int k = 0; k < y; k++){
				int random = UnityEngine.Random.Range(0, Prefabs.Length);
				Instantiate(Prefabs[random], new Vector3(i * 100, 0, k * 100), Prefabs[random].transform.rotation);
			}
		}
	}
}
