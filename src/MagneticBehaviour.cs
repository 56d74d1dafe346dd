/*
 * Pulls its parent toward a target each frame. The target is the InputHandler's object when
 * MagneticOnEnable is set, or the last collider with the target tag to enter the trigger.
 */
using UnityEngine;

public class MagneticBehaviour : MonoBehaviour
{
    public float _speed;
    public string _targetTag;
    public bool MagneticOnEnable;

    GameObject _target;
    
    void OnDisable()
    {
    }

    void Update()
    {
        if (_target == null && MagneticOnEnable)
        {
            _target = Singleton<InputHandler>.Instance.gameObject;
        }

        if (_target == null)
            return;

        // Dividing by the distance makes each step about speed*deltaTime units at any range: speed
        // 10 at 60 fps moves about 0.17 units per frame.
        transform.parent.position = Vector3.Lerp(transform.position, _target.transform.position, Time.deltaTime * _speed / Vector3.Distance(transform.position, _target.transform.position));
    }

    void OnTriggerEnter(Collider c)
    {
        if (c.tag == _targetTag)
        {
            _target = c.gameObject;
        }
    }
}
