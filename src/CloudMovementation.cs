/*
 * Bobs the object between its start position and a point Variation units below, turning around
 * once within 0.01 units of either end. Each object picks its own speed at Start, between 0.1 and
 * Velocity.
 */
using UnityEngine;

public class CloudMovementation : MonoBehaviour {

    public float Variation;
    public float Velocity;

    private float _randomVelocity;

    private Vector3 _initialPosition;
    
    private bool _onDown;

	// Use this for initialization
	void Start () {
        _initialPosition = transform.position;

        _randomVelocity = 1f * Random.Range(0.1f, Velocity);
	}
	
	// Update is called once per frame
	void Update () {
        if (_onDown)
        {
            // Lerp moves factor × gap, and the factor is divided by 100 × gap, so each frame moves
            // _randomVelocity × deltaTime / 100 units: a steady speed that does not slow near the
            // end.
            transform.position = Vector3.Lerp(transform.position, _initialPosition + Vector3.down * Variation, (_randomVelocity * Time.deltaTime * 1f) / (Vector3.Distance(transform.position, _initialPosition + Vector3.down * Variation) * 100f));
        }
        else
        {
            transform.position = Vector3.Lerp(transform.position, _initialPosition, (_randomVelocity * Time.deltaTime * 1f) / (Vector3.Distance(transform.position, _initialPosition) * 100f));
        }

        // The flag starts false, so the object first heads to its start point, where it already
        // is, and turns downward on the first frame.
        if (_onDown && Vector3.Distance(transform.position, _initialPosition + Vector3.down * Variation) < 0.01f)
        {
            _onDown = false;
        }

        if (!_onDown && Vector3.Distance(transform.position, _initialPosition) < 0.01f)
        {
            _onDown = true;
        }
    }
}
