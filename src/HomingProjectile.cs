/*
 * Steers the parent of this object toward the first collider within _radius tagged _TargetTag. It
 * turns only on the horizontal plane and only for the first second of following. Disabling clears
 * the target and enabling resets the timer, so a reused projectile starts fresh.
 */
using UnityEngine;

public class HomingProjectile : MonoBehaviour
{
    public float _radius;
    public float _rotationStep;

    public string _TargetTag;
    private GameObject _target;
    private float _followTime = 0;

    private void OnDisable()
    {
        _target = null;
    }

    private void OnEnable()
    {
        _followTime = 0;
    }
    // Update is called once per frame
    void Update()
    {

        // Searches only while there is no target, and takes the first tag match in overlap order,
        // not the nearest one.
        if (_target == null)
        {
            Collider[] enemies = Physics.OverlapSphere(transform.position, _radius);
            foreach (Collider enemy in enemies)
            {
                if (enemy.tag == _TargetTag)
                {
                    _target = enemy.gameObject;
                    break;
                }
            }
        }
        // An inactive target is kept, so steering pauses instead of retargeting.
        if (_target == null || !_target.gameObject.activeSelf)
        {
            return;
        }
        // About one second after steering starts, _followTime passes 1 and the projectile flies
        // straight.
        if (_followTime > 1)
        {
            return;
        }
        _followTime += Time.deltaTime;
        Vector3 targetDir = (_target.transform.position - transform.position);
        // Zeroing y keeps the turn horizontal.
        targetDir.y = 0;
        Quaternion lookRotation = Quaternion.LookRotation(targetDir);

        // Slerps from this object's own rotation but writes the result to the parent, so a parent
        // transform is required.
        transform.parent.rotation = Quaternion.Slerp(transform.rotation, lookRotation, Time.deltaTime * _rotationStep);


    }
}
