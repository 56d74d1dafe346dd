/*
 * A dropped essence rises toward height _maxPosition and, once within 0.5 units, turns on its
 * magnetic child and becomes collectible. A player touching it then adds _manaAmount to the
 * inventory, plays the player's mana effect and disables the essence. Disabling clears both flags,
 * so a reused essence must climb again.
 */
using UnityEngine;
using UnityEngine.UI;

public class EssenceBehaviour : MonoBehaviour
{
    public int _manaAmount;
    public float _maxPosition;
    public GameObject _magneticObject;
    public GameObject _onCollectVFX;

    float _climbSpeed;
    bool _isCollectible;

    void OnEnable()
    {
        _climbSpeed = 3;
    }

    void OnDisable()
    {
        _magneticObject.SetActive(false);
        _isCollectible = false;
    }

    void Update()
    {
        Vector3 maxPosition = new Vector3(transform.position.x, _maxPosition, transform.position.z);

        if (Vector3.Distance(transform.position, maxPosition) > 0.5f)
        {
            // Each frame closes a deltaTime*3 fraction of the gap, so the climb slows as it nears
            // the top; the 0.5 threshold ends it.
            transform.position = Vector3.Lerp(transform.position,
                maxPosition,
                Time.deltaTime * _climbSpeed);
        }
        else
        {
            _magneticObject.SetActive(true);
            _isCollectible = true;
        }
    }

    void OnTriggerStay(Collider c)
    {
        if (c.tag == "Player" && _isCollectible)
        {
            Singleton<EventsManager>.Instance.TriggerEvent(EventsTypes.CollectEssence);

            Singleton<InventoryManager>.Instance.CollectEssence(_manaAmount);
            PlayerManager player = c.GetComponent<PlayerManager>();
            player.PlayerMana.ActivateManaVFX();
            gameObject.SetActive(false);
        }
    }
}
