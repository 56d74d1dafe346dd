/*
 * Plans a ring of randomly chosen, rotated and jittered props around a room mesh, then places or
 * removes them through the object pool on demand. Start records every prop's name, position,
 * rotation and scale along four sides without spawning anything. ToggleBorder(true) pulls pooled
 * objects to those recorded spots, and ToggleBorder(false) returns them. The layout is fixed at
 * Start, so every toggle rebuilds the same arrangement.
 */
using System.Collections.Generic;
using UnityEngine;

public class RoomBorderGenerator : MonoBehaviour {
	public float DistanceFromBorder = 1f;
	public float SpaceBetweenProps = 5f;
	public float PropsOffset = 0.5f;

	private GameObject[] _borderObjects;
	private Mesh m;
	private Transform _correctTransform;

	private List<ObjectInformation> _extraObjectsInformation = new List<ObjectInformation>();
	private List<GameObject> _extraObjects = new List<GameObject>();

	private void Start() {
		_borderObjects = Resources.LoadAll<GameObject>("BorderEnvironment");
		m = GetComponent<MeshFilter>().mesh;

		// Positions are measured from a child named EdgeCenter when one exists (the last such
		// child if there are several), otherwise from this object.
		_correctTransform = transform;
		for (int i = 0; i < transform.childCount; i++) {
			if (transform.GetChild(i).name.Equals("EdgeCenter")) {
				_correctTransform = transform.GetChild(i);
			}
		}

		// Mesh bounds are local, so each axis is multiplied by the local scale: extents.x of 5 at
		// scale 2 gives 10.
		Vector3 extents = m.bounds.extents;
		extents.x *= transform.localScale.x;
		extents.y *= transform.localScale.y;
		extents.z *= transform.localScale.z;
		Vector3 finalExtents = extents;

		BorderGenerationVertical(finalExtents, extents, 1);
		BorderGenerationVertical(finalExtents, extents, -1);
		BorderGenerationHorizontal(finalExtents, extents, 1);
		BorderGenerationHorizontal(finalExtents, extents, -1);

		_correctTransform.localRotation = transform.rotation;
	}

	public void ToggleBorder(bool state) {
		if (state) {
			PickObjectsFromPool();
		}
		else {
			ReturnObjectsToPool();
		}
	}

	private void PickObjectsFromPool() {
		foreach (ObjectInformation prop in _extraObjectsInformation) {
			GameObject pooledProp = Singleton<ObjectPool>.Instance.GetPooledGameObject(prop.name);
			pooledProp.transform.position = prop.position;
			pooledProp.transform.localScale = prop.scale;
			pooledProp.transform.eulerAngles = prop.rotation;
			_extraObjects.Add(pooledProp);
		}
	}

	public void ReturnObjectsToPool() {
		for (int i = 0; i < _extraObjects.Count; i++) {
			_extraObjects[i].SetActive(false);
			// The props are reparented under the pool so they leave this room; the list is then
			// cleared so the next pick starts empty.
			_extraObjects[i].transform.parent = Singleton<ObjectPool>.Instance.transform;
		}

		_extraObjects.Clear();
	}

	private void BorderGenerationVertical(Vector3 tempExtents, Vector3 finalExtents, int side) {
		// Rows run from the +z extent down to the -z extent, in steps of the unscaled mesh z
		// extent divided by SpaceBetweenProps. With a mesh extent of 5, spacing of 5 and scale of
		// 2, rows fall at 10, 9 and so on down to -10, twenty-one in all.
		while (tempExtents.z >= -finalExtents.z) { //Row
			float tempXPos = finalExtents.x - DistanceFromBorder;
			// Columns run from DistanceFromBorder inside the edge out to the edge, stepping by
			// SpaceBetweenProps, so the defaults of 1 and 5 give one prop per row, at extent minus
			// 1 on the chosen side.
			while (tempXPos <= finalExtents.x) { //Column
				Vector3 position = new Vector3(
					_correctTransform.position.x + tempXPos * side + Random.Range(-PropsOffset, PropsOffset),
					_correctTransform.position.y + finalExtents.y,
					_correctTransform.position.z + tempExtents.z + Random.Range(-PropsOffset, PropsOffset)
					);

				GameObject selectedProp = _borderObjects[Random.Range(0, _borderObjects.Length)];
				Vector3 rotation = new Vector3(0f, Random.Range(0f, 360f), 0f);
				Vector3 scale = Vector3.one;

				ObjectInformation tempInformation = new ObjectInformation(selectedProp.name, position, rotation, scale);
				_extraObjectsInformation.Add(tempInformation);

				tempXPos += SpaceBetweenProps;
			}

			tempExtents.z -= m.bounds.extents.z / SpaceBetweenProps;
		}
	}

	private void BorderGenerationHorizontal(Vector3 tempExtents, Vector3 finalExtents, int side) {
		while (tempExtents.x >= -finalExtents.x) { //Row
			float tempZPos = finalExtents.z - DistanceFromBorder;
			while (tempZPos <= finalExtents.z) { //Column
				Vector3 position = new Vector3(
					_correctTransform.position.x + tempExtents.x + Random.Range(-PropsOffset, PropsOffset),
					_correctTransform.position.y + finalExtents.y,
					_correctTransform.position.z + tempZPos * side + Random.Range(-PropsOffset, PropsOffset)
					);

				GameObject selectedProp = _borderObjects[Random.Range(0, _borderObjects.Length)];
				Vector3 rotation = new Vector3(0f, Random.Range(0f, 360f), 0f);
				Vector3 scale = Vector3.one;

				ObjectInformation tempInformation = new ObjectInformation(selectedProp.name, position, rotation, scale);
				_extraObjectsInformation.Add(tempInformation);

				tempZPos += SpaceBetweenProps;
			}

			tempExtents.x -= m.bounds.extents.x / SpaceBetweenProps;
		}
	}

	public void EraseOthersOrnaments() {
		// Enabling the collider lets OnTriggerEnter destroy Environment-tagged objects that
		// overlap this room and are not its own children.
		GetComponent<Collider>().enabled = true;
	}

	private void OnTriggerEnter(Collider other) {
		if (other.gameObject.tag == "Environment" && !other.transform.IsChildOf(transform)) {
			Destroy(other.gameObject);
		}
	}
}
