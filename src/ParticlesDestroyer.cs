/*
 * Destroys its GameObject once more than TimeToDestroy seconds have built up in Update.
 */
using UnityEngine;

public class ParticlesDestroyer : MonoBehaviour
{
    public float TimeToDestroy;
    private float _timer;

    private void Update()
    {
        _timer = _timer + Time.deltaTime;

        if (_timer > TimeToDestroy)
        {
            Destroy(gameObject);
        }
    }

}
