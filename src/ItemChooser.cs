/*
 * Treats the children of the first child transform as the items and takes the last active one as
 * the initial choice. Navigation steps forward or backward with wrap-around, activating only the
 * new item and skipping items whose `PickableObject` is not available. Each selection is published
 * through `ItemChanged`. The `ActiveInitialScreen` event re-publishes the current choice.
 */
using System;
using UnityEngine;

public class ItemChooser : MonoBehaviour
{
    public virtual GameObject ChosenItem { get; protected set; }

    private int _currentItemID;
    private GameObject[] _itens;

    public Action<GameObject> ItemChanged = a => { };

    protected virtual void Start()
    {
        var itensObj = transform.GetChild(0);
        _itens = new GameObject[itensObj.childCount];
        for (int i = 0; i < itensObj.childCount; i++)
        {
            _itens[i] = itensObj.GetChild(i).gameObject;
        }

        // If several children start active the last one wins; if none do, the index stays 0.
        for (int i = 0; i < _itens.Length; i++)
        {
            if (_itens[i].activeSelf)
            {
                _currentItemID = i;
            }
        }

        Singleton<EventsManager>.Instance.StartListening(EventsTypes.ActiveInitialScreen, SetItem);
        SetItem();
    }

    private void SetItem()
    {
        ChosenItem = _itens[_currentItemID];
        ItemChanged(ChosenItem);
    }

    public virtual void NextItem()
    {
        _itens[_currentItemID].SetActive(false);
        // With 4 items, Next from index 3 wraps to 0; Previous from 0 gives (0 - 1 + 4) % 4 = 3.
        _currentItemID = (_currentItemID + 1) % _itens.Length;
        _itens[_currentItemID].SetActive(true);
        ChosenItem = _itens[_currentItemID];
        if (!ChosenItem.GetComponent<PickableObject>().Avaliable)
        {
            // Recursing moves on to the following item. Each level then invokes `ItemChanged` as
            // it returns, so listeners can be called several times with the final item.
            NextItem(); ;
        }
        ItemChanged(ChosenItem);
    }

    public virtual void PreviousItem()
    {
        _itens[_currentItemID].SetActive(false);
        _currentItemID = (_currentItemID - 1 + _itens.Length) % _itens.Length;
        _itens[_currentItemID].SetActive(true);
        ChosenItem = _itens[_currentItemID];
        if (!ChosenItem.GetComponent<PickableObject>().Avaliable)
        {
            PreviousItem();
        }
        ItemChanged(ChosenItem);
    }
}
