/*
 * Extends EntityManager with cached references to the player's own components. Awake runs
 * base.Awake first, so EntityStats and EntityAnimation exist before they are cast to PlayerStats
 * and PlayerAnimation. The other player components are then fetched from the same GameObject.
 */
using UnityEngine;

public class PlayerManager : EntityManager
{
    [HideInInspector]
    public bool isFirstSpellEnabled = true;

    public PlayerAttacks PlayerAttacks { get; private set; }
    public PlayerSpellsManager PlayerSpellsManager { get; private set; }
    public PlayerMana PlayerMana { get; private set; }
    public PlayerAttackDelay PlayerAttackDelay { get; private set; }
    public PlayerDashManager PlayerDashManager { get; private set; }
    public PlayerStats PlayerStats { get; private set; }
    public PlayerAnimation PlayerAnimation { get; private set; }
    protected override void Awake()
    {
        base.Awake();
        // The "as" cast yields null when the stats object is not a PlayerStats.
        PlayerStats = (EntityStats as PlayerStats);
        PlayerSpellsManager = GetComponent<PlayerSpellsManager>();
        PlayerAttacks = GetComponent<PlayerAttacks>();
        PlayerMana = GetComponent<PlayerMana>();
        PlayerAttackDelay = GetComponent<PlayerAttackDelay>();
        PlayerDashManager = GetComponent<PlayerDashManager>();
        PlayerAnimation = (EntityAnimation as PlayerAnimation);
    }
}
