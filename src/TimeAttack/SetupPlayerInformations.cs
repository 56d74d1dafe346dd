/*
 * Restores the player for a new run. On time attack start or the initial screen, it reactivates
 * the player and refills health to base plus additional health. It also resets the animation,
 * makes the rigidbody non-kinematic, and clears invulnerability and death. On resurrection, it
 * does the same and then drops health to 1.
 */
using UnityEngine;

namespace TimeAttack
{
    public class SetupPlayerInformations : MonoBehaviour
    {
        public PlayerManager _playerManager;

        void Start()
        {
            // The player is found through the input handler's object.
            _playerManager = Singleton<InputHandler>.Instance.GetComponent<PlayerManager>();
            Singleton<EventsManager>.Instance.StartListening(EventsTypes.GameBegin_TimeAttack, SetupPlayer);
            Singleton<EventsManager>.Instance.StartListening(EventsTypes.ActiveInitialScreen, SetupPlayer);
            Singleton<EventsManager>.Instance.StartListening(EventsTypes.Ressurrect, SetupPlayerRessurrect);
        }

        public void SetupPlayer()
        {
            _playerManager.gameObject.SetActive(true);
            // For example, 5 base and 2 additional gives 7; the cast expects the health component
            // to be PlayerHealthPoints.
            int health = _playerManager.PlayerStats.HealthPoints + (_playerManager.EntityHealthPoints as PlayerHealthPoints).AdditionalHealth;
            _playerManager.EntityHealthPoints.SetHealthPoints(health);
            Singleton<UIManager>.Instance.ChangeHp(health, 30);
            _playerManager.PlayerAnimation.RestartAnimation();
            _playerManager.GetComponent<Rigidbody>().isKinematic = false;
            _playerManager.EntityHealthPoints.SetInvulnerability(false);
            _playerManager.EntityHealthPoints.IsDead = false;
        }

        private void SetupPlayerRessurrect()
        {
            SetupPlayer();
            // This runs after the full setup, so a resurrected player keeps every other reset but
            // starts with 1 health point.
            _playerManager.EntityHealthPoints.SetHealthPoints(1);
            Singleton<UIManager>.Instance.ChangeHp(1, 30);
        }
    }
}
