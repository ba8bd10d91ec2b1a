using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CameraMovement : MonoBehaviour {

	Camera camera;

	// The camPosContainer is the parent object that holds the positions the camera will target.
	public Transform camPosContainer;
	private List<Transform> camPosList = new List<Transform>();

	// The moveSpeed determines how fast the camera transitions between points.
	public float moveSpeed = 2;

	// Whether or not the plane moves alongside the camera.
	public bool hasMovablePlane;
	public Transform plane;
	


	// When everything starts the camera component is fetched and the camera positions are collected from the container.
	void Start() {
		camera = GetComponent<Camera>();

		foreach(Transform child in camPosContainer) {
			camPosList.Add(child);
		}
	}

	
	// This is the main function of this script, it get's called every time when a target depleted.
	// It will find a random camera position, calls a cameraMovement, sets the plane position, and returns the random target's index.
	public int MoveToRandomPos() {

		// Random.Range with int arguments excludes the upper bound, so with 4 children the index
		// is 0 to 3. The container must have at least one child.
		int randomTargetIndex = Random.Range(0, camPosList.Count);
		
		// If the random camera position is the same as the current camera position just select the left or the right one.
		if (camera.transform.position == camPosList[randomTargetIndex].position) {
			// Falls back to the next index, or the previous one when already at the last. With a
			// single position the index becomes -1 and the list lookup throws.
			randomTargetIndex = (randomTargetIndex < camPosList.Count - 1) ? randomTargetIndex + 1 : randomTargetIndex - 1;
		}
		
		// Starts a camera movement coroutine that lerps through the current camera position and the selected target position.
		StartCoroutine(cameraMovement(randomTargetIndex, moveSpeed));

		return randomTargetIndex;


	}

	/// <summary>
	/// Lerps from the live camera pose each frame, so motion eases out and the final pose is only
	/// approached, never snapped to the target.
	/// </summary>
	IEnumerator cameraMovement(int posIndex, float time) {

		float elapsedTime = 0;
		if (hasMovablePlane) {
			// Keeps the plane's own x tilt and copies only y and z from the target position.
			plane.eulerAngles = new Vector3(plane.rotation.eulerAngles.x, camPosList[posIndex].eulerAngles.y, camPosList[posIndex].eulerAngles.z);
		}
		
		while(elapsedTime < time) {
			// Reads Camera.main while writing to this camera, so this relies on this camera being
			// the main one.
			camera.transform.position = Vector3.Lerp(Camera.main.transform.position, camPosList[posIndex].position, (elapsedTime / time));
			camera.transform.rotation = Quaternion.Lerp(Camera.main.transform.rotation, camPosList[posIndex].rotation, (elapsedTime / time));
			elapsedTime += Time.deltaTime;
			yield return null;
		}

	}


}
