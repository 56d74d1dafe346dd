/*
 * Plays the portal sequence when the player touches its trigger, then carries player state into
 * the next scene. Before entry, Update scales ActivationVFX by the inverse of the player's
 * distance. On entry, EnterPortal grows the effect, moves the player far away, shrinks the effect,
 * fades the screen to black, copies health, essences, spells and potion into
 * PlayerInformationForBoss and loads scene 1. It also sets GameplayManager.IsTransiting, which
 * makes PlayerHeightCorrection stop snapping.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class NextLevelPortal : MonoBehaviour
{
    public GameObject ActivationVFX;
    public Collider MageCollider;

    private Transform _playerTransform;

    private bool _enteredPortal;

    private Image _fadeScreen;

    public float ScaleMultiplier = 1;

    private void Awake()
    {
        _playerTransform = GameObject.FindGameObjectWithTag("Player").transform;
        _fadeScreen = GameObject.Find("FadeScreen").GetComponent<Image>();
    }

    private void Update()
    {
        if (!_enteredPortal)
        {
            // For example, a distance of 4 with ScaleMultiplier 2 gives a scale of 0.5. This stops
            // once _enteredPortal is set, so the coroutine alone controls the scale.
            float scale = (1f/Vector3.Distance(transform.position, _playerTransform.position));

            ActivationVFX.transform.localScale = Vector3.one * scale * ScaleMultiplier;
        }
    }

    private void OnTriggerEnter(Collider c)
    {
        if (c.tag == "Player")
        {
            CollisionToEnterPortal();
        }
    }

    private void CollisionToEnterPortal()
    {
            StartCoroutine(EnterPortal());
    }

    private IEnumerator EnterPortal()
    {
        GameplayManager.IsTransiting = true;

        _enteredPortal = true;

        float increasingTime = 0;
        // For 0.5 s, each frame moves the scale a deltaTime*10 fraction of the way toward 5.
        while (increasingTime < 0.5f)
        {
            Vector3 nextScale = Vector3.Lerp(ActivationVFX.transform.localScale, Vector3.one * 5, Time.deltaTime * 10);

            ActivationVFX.transform.localScale = nextScale;

            increasingTime = increasingTime + Time.deltaTime;
            yield return null;
        }

        // Stop camera.
        FindObjectOfType<CameraBahaviour>().enabled = false;

        // Move player body so that the player gets inside the portal.
        _playerTransform.position = Vector3.one * 5000;

        // Lerping only approaches zero gradually, so the loop stops at 0.1 and the scale is then
        // set to zero.
        while (ActivationVFX.transform.localScale.x > 0.1f)
        {
            Vector3 nextScale = Vector3.Lerp(ActivationVFX.transform.localScale, Vector3.zero, Time.deltaTime * 10);

            ActivationVFX.transform.localScale = nextScale;
            yield return null;
        }

        ActivationVFX.transform.localScale = Vector3.zero;

        yield return new WaitForSeconds(1f);

        float alpha = _fadeScreen.color.a;
        // Alpha rises by 2 per second, so going from 0 to 1 takes about 0.5 s.
        while (alpha < 1)
        {
            alpha = alpha + (Time.deltaTime * 2);

            _fadeScreen.color = new Color(0, 0, 0, alpha);
            yield return null;
        }

        // Turn loading screen on.
        UIManager.Instance.SetLoadingText(true);

        // Almacena la información de los players, para pasarsela a su versión de boss level cuando carga.
        PlayerInformationForBoss.HealthPoints = 0;
        // The stored values are cleared before refilling, so nothing left from an earlier entry
        // remains.
        PlayerInformationForBoss.EssecesCount = 0;
        PlayerInformationForBoss.Spells.Clear();
        PlayerInformationForBoss.Potion = null;

        // Extrae la información del player.
        PlayerManager playerManager = InputHandler.Instance.GetComponent<PlayerManager>();
        PlayerInformationForBoss.HealthPoints = playerManager.EntityHealthPoints._HealthPoints;

        // Espíritus.
        PlayerInformationForBoss.EssecesCount = InventoryManager.Instance.Essences;

        //Spells
        PlayerSpellsManager spellsManager = InputHandler.Instance.GetComponent<PlayerSpellsManager>();

        for (int i = 0; i < spellsManager.ContainedSpells.Length; i++)
        {
            // Empty spell slots (None) are not carried over.
            if (spellsManager.ContainedSpells[i] != SpellsTypes.None)
            {
                PlayerInformationForBoss.Spells.Add(spellsManager.ContainedSpells[i]);
            }
        }

        // Potion
        PlayerInformationForBoss.Potion = InventoryManager.Instance._currentAction;

        yield return new WaitForSeconds(0.5f);

        // Pooled objects are collected before the scene loads.
        ObjectPool.Instance.CollectAllPoolObjects();
        SceneManager.LoadScene(1);
    }
}
