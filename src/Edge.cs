/*
 * Serializable undirected link between two rooms: the Inverse fields hold the endpoints swapped,
 * the door fields and path tie it to the scene, and the length is the distance between the rooms'
 * positions, computed once.
 */
using System;
using UnityEngine;

[Serializable]
public class Edge
{
	public RoomManager Origin;
	public RoomManager Destiny;

	[HideInInspector]
	public RoomManager InverseOrigin;
	[HideInInspector]
	public RoomManager InverseDestiny;
	[HideInInspector]
	public GameObject OriginDoor;
	[HideInInspector]
	public GameObject DestinyDoor;

	public TransitionPath Path;
	
	[SerializeField]
	private float _length;

	public Edge (RoomManager origin, RoomManager destiny)
	{
		Origin = origin;
		Destiny = destiny;

		InverseDestiny = origin;
		InverseOrigin = destiny;

		_length = Vector3.Distance(Origin.transform.position, Destiny.transform.position);
	}

	public float Length
	{
		get { return _length; }
	}
}
