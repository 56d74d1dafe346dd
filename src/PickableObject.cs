/*
 * Component exposing a single availability flag on a pickable object.
 */
using UnityEngine;

public class PickableObject : MonoBehaviour {
    public bool Avaliable;
}
