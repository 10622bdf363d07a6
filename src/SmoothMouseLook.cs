/*
 * Accumulates mouse movement into target pitch and yaw, clamps pitch to plus or minus 90 degrees,
 * and eases the actual rotation toward them with SmoothDamp. playerMovements reads
 * currentyRotation for the body's yaw.
 */
using UnityEngine;
using UnityEngine.UI;

public class SmoothMouseLook : MonoBehaviour {

	public float lookSensitivity = 5f;

	public float lookSmoothDamp = 0.08f;

	[HideInInspector]
	public float yRotation;
	[HideInInspector]
	public float xRotation;
	[HideInInspector]
	public float currentyRotation;
	[HideInInspector]
	public float currentxRotation;
	[HideInInspector]
	public float yRotationV = 0f;
	[HideInInspector]
	public float xRotationV = 0f;
	[HideInInspector]
	public float currentAimRatio = 1f;

	void Start () {

	}

	void Update () {

		yRotation += Input.GetAxis("Mouse X") * lookSensitivity * currentAimRatio;
		xRotation -= Input.GetAxis("Mouse Y") * lookSensitivity * currentAimRatio;

		xRotation = Mathf.Clamp(xRotation, -90f, 90f);

		// xRotationV and yRotationV carry SmoothDamp's velocity between frames, so they must
		// persist rather than be reset.
		currentxRotation = Mathf.SmoothDamp(currentxRotation,xRotation, ref xRotationV, lookSmoothDamp);
		currentyRotation = Mathf.SmoothDamp(currentyRotation,yRotation, ref yRotationV, lookSmoothDamp);

		transform.rotation = Quaternion.Euler(currentxRotation,currentyRotation,0);
	}
}
