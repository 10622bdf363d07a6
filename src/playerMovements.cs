/*
 * Moves a CharacterController in FixedUpdate from the horizontal and vertical axes, facing the yaw
 * read from the camera's SmoothMouseLook. On the ground it picks walk or run speed, slides down
 * slopes steeper than the controller's limit or on Slide-tagged surfaces when enabled, and jumps.
 * In the air it tracks fall height and can optionally keep steering. Gravity is added every step,
 * and grounded comes from the Move collision flags, so it reflects the previous step.
 */
using UnityEngine;

[RequireComponent (typeof(CharacterController))]

public class playerMovements : MonoBehaviour {

	public GameObject cameraObject;

	public bool toggleRun = false;

	public float walkSpeed = 6f;

	public float runSpeed = 11f;


	public bool limitDiagonalSpeed = true;

	public float jumpSpeed = 8f;

	public float gravity = 20f;

	public float fallingDamageThreshold = 10f;

	public float slideSpeed = 12f;

	public float antiBumpFactor = .75f;

	public int antiBunnyHopFactor = 1;

	[HideInInspector]
	private CharacterController controller;
	private Vector3 moveDirection = Vector3.zero;
	private Transform myTransform;
	private float speed;
	private RaycastHit hit;
	private float fallStartLevel;
	private bool falling;
	private float slideLimit;
	private float rayDistance;
	private Vector3 contactPoint;
	private bool playerControl = false;
	private int jumpTimer;
	public bool grounded;
	private float normalHeight = 2f;
	private float crouchHeight = 1.2f;
	private bool crouching = false;
	private float h = 0f;
	private float inputX;
	private float inputY;
	private float inputXSmoothed;
	private float inputYSmoothed;
	public bool running;
	[SerializeField]private AudioClip[] jumpClip;
	public bool slideWhenOverSlopeLimit = false;

	public bool slideOnTaggedObjects = false;

	public bool airControl = false;

	void Start () {
		controller = GetComponent<CharacterController>();
		myTransform = transform;
		speed = walkSpeed;
		// Half the height plus the radius reaches a radius beyond the capsule's bottom from its
		// centre, so the ray only hits what is underfoot.
		rayDistance = controller.height * .5f + controller.radius;
		slideLimit = controller.slopeLimit - .1f;
		jumpTimer = antiBunnyHopFactor;
	}
	
	void FixedUpdate(){
		playerInputs input = GetComponent<playerInputs>();

		float inputX = Input.GetAxis("Horizontal");
		float inputY = Input.GetAxis("Vertical");
		// 0.7071 is about 1/√2, so full diagonal input gives roughly unit length instead of about
		// 1.41.
		float inputModifyFactor = (inputX != 0.0f && inputY != 0.0f && limitDiagonalSpeed)? .7071f : 1.0f;
		transform.rotation = Quaternion.Euler(0, cameraObject.GetComponent<SmoothMouseLook>().currentyRotation, 0);
		if(grounded){
			bool sliding = false;
			if(Physics.Raycast(myTransform.position, -Vector3.up, out hit, rayDistance)){
				if(Vector3.Angle(hit.normal, Vector3.up) > slideLimit){
					sliding = true;
				}    
			}else{
				// If the short ray misses, for example on an edge, this casts down from above the
				// last contact point recorded by OnControllerColliderHit.
				Physics.Raycast(contactPoint + Vector3.up, -Vector3.up, out hit);
				if(Vector3.Angle(hit.normal, Vector3.up) > slideLimit){
					sliding = true;
				}
			}

			if(falling){
				falling = false;
				if(myTransform.position.y < fallStartLevel - fallingDamageThreshold){
					FallingDamageAlert (fallStartLevel - myTransform.position.y);
				}
			}

			if(!toggleRun){
				speed = Input.GetKey(input.sprint) ? runSpeed : walkSpeed;
				if(Input.GetKey(input.sprint)){
					running = true;
				}else{
					running = false;
				}
			}

			if( (sliding && slideWhenOverSlopeLimit) || (slideOnTaggedObjects && hit.collider.tag == "Slide") ) {
				Vector3 hitNormal = hit.normal;
				// Flipping y and orthonormalizing against the normal gives a direction along the
				// slope that points downhill, scaled to slideSpeed.
				moveDirection = new Vector3(hitNormal.x, -hitNormal.y, hitNormal.z);
				Vector3.OrthoNormalize (ref hitNormal, ref moveDirection);
				moveDirection *= slideSpeed;
				playerControl = false;
			} else {
				// The constant downward push of antiBumpFactor keeps the controller pressed onto
				// the ground when walking down bumps.
				moveDirection = new Vector3(inputX * inputModifyFactor, -antiBumpFactor, inputY * inputModifyFactor);
				moveDirection = myTransform.TransformDirection(moveDirection) * speed;
				playerControl = true;
			}
				
			// jumpTimer counts steps with Jump released, so with antiBunnyHopFactor 1 the button
			// must be released for one step before another jump.
			if (!Input.GetButton ("Jump")){
			jumpTimer++;
			}else if(jumpTimer >= antiBunnyHopFactor){
				moveDirection.y = jumpSpeed;
				if(GameObject.Find("Manager").GetComponent<TRANSManager>().globalTrans){
					playSound();
				}
				jumpTimer = 0;
			}
				
		}else{
			if(!falling){
				falling = true;
				fallStartLevel = myTransform.position.y;
			}
				
			if(airControl && playerControl){
				moveDirection.x = inputX * speed * inputModifyFactor;
				moveDirection.z = inputY * speed * inputModifyFactor;
				moveDirection = myTransform.TransformDirection(moveDirection);
			}
				
		}
			
		// This is applied in both branches, but on the ground the next step rebuilds
		// moveDirection, so gravity only accumulates while airborne.
		moveDirection.y -= gravity * Time.deltaTime;

		grounded = (controller.Move(moveDirection * Time.deltaTime) & CollisionFlags.Below) != 0;
	}

	void Update () {
		if(toggleRun && grounded && Input.GetButtonDown("Run")){
			// With toggleRun on, Run flips speed; FixedUpdate only overwrites speed when toggleRun
			// is off.
			speed = (speed == runSpeed) ? walkSpeed : runSpeed;
		}

		if(Input.GetKeyDown(KeyCode.C)){
			crouching = true;
		}
	}

	void OnControllerColliderHit(ControllerColliderHit hit){
		contactPoint = hit.point;
	}

	void FallingDamageAlert(float fallDistance){
		print ("Ouch! Fell " + fallDistance + " units!");
	}

	public void playSound(){
		if(jumpClip.Length > 0 && jumpClip[0] != null){
			int i = UnityEngine.Random.Range(0, jumpClip.Length);
			GetComponent<AudioSource>().PlayOneShot(jumpClip[i]);
		}
	}
}
