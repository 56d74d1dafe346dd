/*
 * Builds a dotted path of pooled particles between two objects. Setup centres this object between
 * them and sizes one slot per _step of the line. TogglePath(true) fills any empty slots with
 * particles below ground and raises them; TogglePath(false) sinks them and gives the slots up.
 * Update drives the motion until every slot is in place.
 */
using UnityEngine;

public class TransitionPath : MonoBehaviour
{
    public GameObject Origin;
    public GameObject Destiny;
    public GameObject ParticlePrefab;

    private bool _isMoving = false;
    private bool _isArising = false;
    private float _step = 0.1f;

    private PathParticleBehaviour[] particlesBehaviours;

    public void Setup(GameObject origin, GameObject destiny)
    {
        Origin = origin;
        Destiny = destiny;

        // Midway between the endpoints and facing Origin; the particles are placed in world space
        // regardless.
        transform.position = Vector3.Lerp(Origin.transform.position, Destiny.transform.position, 0.5f);
        transform.LookAt(Origin.transform);

        // One slot per _step fraction of the line.
        int length = (int)(1 / _step);

        particlesBehaviours = new PathParticleBehaviour[length];
    }

    public void TogglePath(bool state)
    {
        if (state == true)
        {
            FillWithParticles();
        }

        _isMoving = true;
        _isArising = state;
    }

    private void FillWithParticles()
    {
        for (int i = 0; i < particlesBehaviours.Length; i++)
        {
            // Only empty slots get a new particle, so toggling the path on again does not
            // duplicate ones already placed.
            if (particlesBehaviours[i] == null)
            {
                // Slot i sits at fraction (i + 1) × _step of the way from Origin, so with _step
                // 0.1 slot 0 is at 0.1 and slot 4 at the midpoint. It starts at y −20, below the
                // path.
                Vector3 nextPos = Vector3.Lerp(Origin.transform.position, Destiny.transform.position, (i + 1) * _step);
                nextPos.y = -20;

                GameObject particle = ObjectPool.Instance.GetPooledGameObject(ParticlePrefab.name);

                particle.transform.position = nextPos;
                particle.transform.parent = transform;

                particlesBehaviours[i] = particle.GetComponent<PathParticleBehaviour>();
            }
        }
    }

    void Update()
    {
        LerpParticles();
    }

    private void LerpParticles()
    {
        if (_isMoving == false)
        {
            return;
        }

        int particlesOnPlace = 0;

        // Rising: each particle eases toward y 1.5 at its own UpwardsSpeed and snaps into place
        // within 0.1 units.
        if (_isArising == true)
        {
            for (int i = 0; i < particlesBehaviours.Length; i++)
            {
                if (particlesBehaviours[i] == null)
                {
                    continue;
                }

                Vector3 nextPos = particlesBehaviours[i].transform.position;
                nextPos.y = 1.5f;

                float distance = Vector3.Distance(particlesBehaviours[i].transform.position, nextPos);

                if (distance > 0.1f)
                {
                    Vector3 newPos = Vector3.Lerp(particlesBehaviours[i].transform.position, nextPos, Time.deltaTime * particlesBehaviours[i].UpwardsSpeed);
                    particlesBehaviours[i].transform.position = newPos;
                }
                else
                {
                    particlesOnPlace++;
                    particlesBehaviours[i].transform.position = nextPos;
                }
            }
        }
        else
        {
            // Sinking: each particle eases toward y −20 at its own DownwardsSpeed; on arrival it
            // is deactivated and its slot emptied for the next fill.
            for (int i = 0; i < particlesBehaviours.Length; i++)
            {
                if (particlesBehaviours[i] == null)
                {
                    continue;
                }

                Vector3 nextPos = particlesBehaviours[i].transform.position;
                nextPos.y = -20;

                float distance = Vector3.Distance(particlesBehaviours[i].transform.position, nextPos);

                if (distance > 0.1f)
                {
                    Vector3 newPos = Vector3.Lerp(particlesBehaviours[i].transform.position, nextPos, Time.deltaTime * particlesBehaviours[i].DownwardsSpeed);
                    particlesBehaviours[i].transform.position = newPos;
                }
                else
                {
                    particlesOnPlace++;
                    particlesBehaviours[i].transform.position = nextPos;
                    particlesBehaviours[i].gameObject.SetActive(false);
                    particlesBehaviours[i] = null;
                }
            }
        }

        // Movement stops once a single frame counts every slot as in place.
        if (particlesOnPlace >= particlesBehaviours.Length)
        {
            _isMoving = false;
        }
    }
}
