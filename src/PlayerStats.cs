/*
 * Player tuning asset that adds two mana pools, mana regeneration and a dash cooldown to the
 * fighter values.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "EntitiesStats/PlayerStats")]
public class PlayerStats : FighterStats
{
    public float Mana = 100f;
    public float Mana2 = 100f;
    public float ManaRegenerationPerSecond = 1f;
    public float DashCooldown;
}
