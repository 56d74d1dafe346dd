/*
 * A life crystal rises toward height MaxPosition and, once within 0.5 units, shows its magnetic
 * child and becomes collectible. On player contact it heals by LifeAmount and disables itself.
 * Disabling clears the flag, so a reused crystal must climb again.
 */
using UnityEngine;
using UnityEngine.UI;

public class LifeCrystalBehaviour : MonoBehaviour
{
    public int LifeAmount;
    public float MaxPosition;
    public GameObject MagneticObject;

    float _climbSpeed;
    bool _isCollectible;

    void OnEnable()
    {
        _climbSpeed = 3;
    }

    void OnDisable()
    {
        MagneticObject.SetActive(false);
        _isCollectible = false;
    }

    void Update()
    {
        Vector3 maxPosition = new Vector3(transform.position.x, MaxPosition, transform.position.z);

        if (Vector3.Distance(transform.position, maxPosition) > 0.5f)
        {
            transform.position = Vector3.Lerp(transform.position,
                maxPosition,
                Time.deltaTime * _climbSpeed);
        }
        else
        {
            MagneticObject.SetActive(true);
            _isCollectible = true;
        }
    }

    void OnTriggerStay(Collider c)
    {
        // Checked on every physics step of contact, so a player already touching the crystal when
        // it becomes collectible still collects it.
        if (c.tag == "Player" && _isCollectible)
        {
            Singleton<EventsManager>.Instance.TriggerEvent(EventsTypes.OnCollectCrystalLife);

            PlayerManager player = c.GetComponent<PlayerManager>();
            player.EntityHealthPoints.IncreaseHealth(LifeAmount);
            gameObject.SetActive(false);
        }
    }
}
