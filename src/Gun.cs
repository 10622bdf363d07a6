/*
 * Keeps a gun model attached to a camera and fires bullets. Each frame Update eases the gun's
 * rotation toward the camera's SmoothMouseLook angles and places it at a side and height offset
 * turned by the eased yaw. Shoot spawns a bullet at the spawn point, plays a random shot clip and
 * the shoot animation, then blocks further shots for secondsBetweenShots.
 */
using UnityEngine;
using UnityEngine.UI;

public class Gun : MonoBehaviour {
	[SerializeField]
	private Transform spawn;
	[SerializeField] private GameObject bullet;
	public GameObject cameraObject;
	
	[HideInInspector]
	public float targetXRotation;
	[HideInInspector]
	public float targetYRotation;
	[HideInInspector]
	public float targetXRotationV;
	[HideInInspector]
	public float targetYRotationV;
	[HideInInspector]
	public float rotationSpeed;

	[HideInInspector]
	public float ratioHipHold = 1f;

	public float holdHeight;
	public float holdSide;
	private float secondsBetweenShots = .4f;
	private float nextPossibleShootTime;
	[SerializeField]
	AudioClip[] shotClip;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		// The offset uses last frame's eased yaw, since targetYRotation is only updated below;
		// ratioHipHold scales only the sideways offset.
		transform.position = cameraObject.transform.position + Quaternion.Euler(0f,targetYRotation,0f) * new Vector3(holdSide * ratioHipHold, holdHeight,0f);
		 
		targetXRotation = Mathf.SmoothDamp(targetXRotation, cameraObject.GetComponent<SmoothMouseLook>().xRotation, ref targetXRotationV, rotationSpeed);
		targetYRotation = Mathf.SmoothDamp(targetYRotation, cameraObject.GetComponent<SmoothMouseLook>().yRotation, ref targetYRotationV, rotationSpeed);
		transform.rotation = Quaternion.Euler(targetXRotation, targetYRotation,0f);
	}

	public void Shoot(){
		if(canShoot()){
			Instantiate(bullet, spawn.transform.position, spawn.transform.rotation);
			playSound();
			GetComponent<Animator>().Play("gunShoot");
			// Example: a shot at time 10.0 makes canShoot return false until 10.4.
			nextPossibleShootTime = Time.time + secondsBetweenShots;
		}
	}
	public bool canShoot(){
		bool possibleShoot = true;
		if(Time.time < nextPossibleShootTime)
		{
			possibleShoot = false;
		}
		return possibleShoot;
	}

	public void playSound(){ 
		if(shotClip != null && shotClip.Length > 0 && shotClip[0] != null){
			int index = Random.Range(0,shotClip.Length);
			GetComponent<AudioSource>().PlayOneShot(shotClip[index]);
		}
	}
	
}
