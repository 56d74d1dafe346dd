using UnityEngine;

public class NormedorCloneHealthPoints : EntityHealthPoints
{
    public GameObject Model;

    /// <summary>
    /// On activation the clone is handed to NormedorSpellManager, which is expected to call
    /// BackInTimeEnded when the rewind finishes.
    /// </summary>
    protected override void OnEnable()
    {
        base.OnEnable();
        FindObjectOfType<NormedorSpellManager>().GoBackInTime(gameObject);
    }

    void OnDisable()
    {
        Model.SetActive(false);
    }

    public void BackInTimeEnded()
    {
        OnDeath();
    }
}
