/*
 * Owns the time-attack run state: the static TimeAttackBegan flag that LevelManager polls, set on
 * game begin and cleared on game over or the initial screen. It also resets points and hides the
 * mayhem portal at the start of a run. The portal is shown five seconds after InitMayhem.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
namespace TimeAttack {
    public class GameplayManager : Singleton<GameplayManager>
    {
        public PunctuationManager _punctuationManager;
        
        public bool MapAvaliable;
        public int CurrentMap;
        public GameObject MayhemPortal;

        public bool Won;
        
        private GameObject _player;
        private PlayerManager _playerManager;
        private SetupPlayerInformations _setupPlayer;

        public static bool TimeAttackBegan;

        #region Unity Methods

        protected override void Awake()
        {
            base.Awake();

            // Needs an object tagged Player; if there is none, _player is null and the next line
            // throws.
            _player = GameObject.FindGameObjectWithTag("Player");
            _playerManager = _player.GetComponent<PlayerManager>();
            _setupPlayer = GetComponent<SetupPlayerInformations>();

            _punctuationManager = GetComponent<PunctuationManager>();

            // Static, so it outlives this instance; clearing it here means a fresh scene starts
            // with LevelManager idle.
            TimeAttackBegan = false;
            
            Singleton<EventsManager>.Instance.StartListening(EventsTypes.GameBegin_TimeAttack, SetupGame);
            Singleton<EventsManager>.Instance.StartListening(EventsTypes.ActiveInitialScreen, OnActiveInitialScreen);
            Singleton<EventsManager>.Instance.StartListening(EventsTypes.InitMayhem, OnInitMayhem);
            Singleton<EventsManager>.Instance.StartListening(EventsTypes.GameOver, OnGameOver);
        }

        private void OnGameOver()
        {
            TimeAttackBegan = false;
            _playerManager.PlayerAnimation.MovementAnimation(0, 0);
        }

        #endregion

        #region TimeAttack State

        private void OnActiveInitialScreen()
        {
            TimeAttackBegan = false;

            SetPlayerPosition();
        }

        public void SetPlayerPosition()
        {
            // Moves only the position, to the world origin; rotation and everything else are left
            // as they are.
            _player.transform.position = Vector3.zero;
        }

        public void SetupGame()
        {
            Won = false;
            TimeAttackBegan = true;
            // EnemyManager.OnEnable reads this static; only the dungeon manager's Awake resets it.
            global::GameplayManager.GameOver = false;
            
            _punctuationManager.ResetPoints();
            MayhemPortal.SetActive(false);
        }


        private void OnInitMayhem()
        {
            StartCoroutine(LateEnablePortal());
        }
        #endregion

        IEnumerator LateEnablePortal()
        {
            // SetupGame doesn't stop this coroutine, so a pending one still shows the portal after
            // its five-second wait, even in a new run.
            yield return new WaitForSeconds(5);
            MayhemPortal.SetActive(true);
        }
    }
}
