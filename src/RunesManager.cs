/*
 * Keeps runes as hidden children and moves the one the chooser picks under PlayerRunesContainer.
 * At game begin it enables and sets up whatever runes sit in that container. At game over it moves
 * them back, resets them and hides them.
 */
using UnityEngine;
using UnityEngine.UI;

public class RunesManager : MonoBehaviour
{
    public ItemChooser RunesChooser;
    public Transform PlayerRunesContainer;
    
    
    private BaseRune[] _runesList;

    #region Unity Methods
    
    private void Awake()
    {
        InitializeRunesArray();

        RunesChooser.ItemChanged += SetChosenRune;
        Singleton<EventsManager>.Instance.StartListening(EventsTypes.GameBegin_TimeAttack, ActivateRunes);
        Singleton<EventsManager>.Instance.StartListening(EventsTypes.GameOver, ResetRunes);
    }

    #endregion

    #region Instanciation

    private void InitializeRunesArray()
    {
        // A child without a BaseRune leaves a null slot, but SetChosenRune and ResetRunes read
        // every slot without a check, so each child is expected to carry a BaseRune.
        _runesList = new BaseRune[transform.childCount];
        for (int i = 0; i < transform.childCount; i++)
        {
            BaseRune rune = transform.GetChild(i).GetComponent<BaseRune>();
            if (rune != null)
            {
                _runesList[i] = rune;
                rune.gameObject.SetActive(false);
            }
        }
    }

    #endregion

    #region Runes settup

    public void SetChosenRune(GameObject targetRune)
    {
        PickableRune pRune = targetRune.GetComponent<PickableRune>();

        for (int i = 0; i < _runesList.Length; i++)
        {
            // Matching is by RuneData reference, and every rune not picked goes back under this
            // manager, so choosing again swaps the rune rather than adding a second one.
            if (_runesList[i].RuneData == pRune.RuneData)
            {
                _runesList[i].transform.parent = PlayerRunesContainer;
                // Setting the parent keeps the world position, so the local position is zeroed
                // afterwards to seat the rune on the container.
                _runesList[i].transform.localPosition = Vector3.zero;
            }
            else
            { 
                _runesList[i].transform.parent = transform;
            }
        }
    }

    #endregion

    #region Enables and disables

    private void ActivateRunes()
    {
        for (int i = 0; i < PlayerRunesContainer.childCount; i++)
        {
            BaseRune rune = PlayerRunesContainer.GetChild(i).GetComponent<BaseRune>();
            if (rune != null)
            {
                rune.enabled = true;
                rune.gameObject.SetActive(true);
                rune.SetupRune();
            }
        }
    }

    private void ResetRunes()
    {
        for (int i = 0; i < _runesList.Length; i ++)
        {
            // Only runes that were moved into the player container are reset; runes that were
            // never picked skip ResetRune.
            if (_runesList[i].transform.parent != transform)
            {
                _runesList[i].transform.parent = transform;
                _runesList[i].ResetRune();
                _runesList[i].gameObject.SetActive(false);
            }
        }
    }

    #endregion

}
