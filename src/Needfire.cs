/*
 * Raises PlayerAttacks.AdditionalDamage as the player's health falls: +50 when a damage event
 * leaves health above 10 and at most 20, and +80 when it leaves health at most 10. Each bonus
 * applies at most once per setup, and reset subtracts only the bonuses that were applied.
 */
using UnityEngine;

public class Needfire : BaseRune
{
    private PlayerHealthPoints _playerHP;

    public GameObject FirstVFX;
    public GameObject SecondVFX;

    private bool _firstBuffDone;
    private bool _secondBuffDone;

    public override void SetupRune()
    {
        base.SetupRune();
        _playerHP = _playerManager.EntityHealthPoints as PlayerHealthPoints;
        EventsManager.Instance.StartListening(EventsTypes.OnPlayerDamage, OnPlayerDamage);

        _firstBuffDone = false;
        _secondBuffDone = false;
    }

    private void OnPlayerDamage()
    {
        Debug.Log("qualquer ééé qualquer coisa");
        // A single hit from 25 to 5 skips this stage, because health is no longer above 10, so
        // only the +80 bonus below is added.
        if (!_firstBuffDone && _playerHP._HealthPoints <= 20 && _playerHP._HealthPoints > 10)
        {
            _firstBuffDone = true;
            PlayerAttacks.AdditionalDamage += 50;
            FirstVFX.SetActive(true);
        }

        if (!_secondBuffDone && _playerHP._HealthPoints <= 10)
        {
            _secondBuffDone = true;
            PlayerAttacks.AdditionalDamage += 80;
            SecondVFX.SetActive(true);
        }
    }

    public override void ResetRune()
    {
        EventsManager.Instance.StopListening(EventsTypes.OnPlayerDamage, OnPlayerDamage);
        FirstVFX.SetActive(false);
        SecondVFX.SetActive(false);

        // The flags record which bonuses were added, so the shared static total returns to its
        // value before setup.
        if (_firstBuffDone)
        {
            PlayerAttacks.AdditionalDamage -= 50;
        }

        if (_secondBuffDone)
        {
            PlayerAttacks.AdditionalDamage -= 80;
        }
    }
}
