/*
 * Copies mainCamera's local position and rotation onto this object every frame, so both stay
 * matched.
 */
using UnityEngine;

public class WeaponCamera : MonoBehaviour {
	public Transform mainCamera;

	void Update () {
		transform.localPosition=mainCamera.localPosition;
		transform.localRotation=mainCamera.localRotation;
	}
}
