/*
 * Plays the "Destroy" animation trigger when a Player-tagged collider enters, and sets the "Reset"
 * trigger whenever the component is disabled.
 */
using UnityEngine;

public class DestroyableProp : MonoBehaviour
{
    private Animator _animator;

    private void Awake()
    {
        _animator = GetComponent<Animator>();
    }

    private void OnDisable()
    {
        _animator.SetTrigger("Reset");
    }

    private void OnTriggerEnter(Collider other)
    {
        if (other.tag == "Player")
        {
            _animator.SetTrigger("Destroy");
        }
    }
}
