/*
 * Each frame, places this icon at the main camera's screen position for its parent, projected at
 * height 9 and clamped to the screen edges, so an off-screen parent leaves the icon on the nearest
 * edge.
 */
using UnityEngine;

public class FloatingIconUI : MonoBehaviour {
	GameObject _targetCamera;
	Camera _cameraComponent;
    void Start() {
		_targetCamera = GameObject.Find("UICamera");
		_cameraComponent = _targetCamera.GetComponent<Camera>();
    }

    void Update() {
		// Once the camera's z is past the parent's z, the projected point is moved to one unit
		// ahead of the camera, so it stays in front of it.
		if (Camera.main.transform.position.z > transform.parent.position.z)
		{
			Vector3 itemPosition = new Vector3(transform.parent.position.x, 9, Camera.main.transform.position.z + 1);
			var viewportPoint = Camera.main.WorldToViewportPoint(itemPosition);
			// Clamping keeps the icon visible: a viewport x of -0.3 becomes 0, the left edge.
			viewportPoint.x = Mathf.Clamp01(viewportPoint.x);
			viewportPoint.y = Mathf.Clamp01(viewportPoint.y);

			// The icon is always placed 20 units in front of the camera, whatever the parent's
			// distance.
			viewportPoint.z = 20;

			transform.position = Camera.main.ViewportToWorldPoint(viewportPoint);
		}
		else
		{
			Vector3 itemPosition = new Vector3(transform.parent.position.x, 9, transform.parent.position.z);
			var viewportPoint = Camera.main.WorldToViewportPoint(itemPosition);
			viewportPoint.x = Mathf.Clamp01(viewportPoint.x);
			viewportPoint.y = Mathf.Clamp01(viewportPoint.y);

			viewportPoint.z = 20;

			transform.position = Camera.main.ViewportToWorldPoint(viewportPoint);
		}
    }
}
