/*
 * Base class for store entries. Each entry has a Steam stat name, an availability flag and a buy
 * button, and subclasses define what unlocking does. A purchase spends the catalog price, disables
 * the button, sets the stat to 1 and marks the item available. SetAvaliable marks the item without
 * payment and then calls ConfigItem.
 */
using UnityEngine;
using UnityEngine.UI;

public abstract class StoreRecorder : MonoBehaviour {

    public string StatName;
    public bool Avaliable;
    public Button BuyButton;

    public void SetAvaliable() {
        this.Avaliable = true;
        DeactivateButton();
        this.ConfigItem();
    }

    public abstract void ConfigItem();

    public virtual bool OnBuy()
    {
        int price = Singleton<StoreManager>.Instance.GetItemPrice(StatName);
        // A price missing from the catalog (-1) does not buy.
        if(price < 0 || price > MoneyManager.Money)
        {
            Debug.Log("Sem money");
            return false;
        }
        // Reached only when the price is between 0 and the current money, for example 100 against
        // 120.
        MoneyManager.SpendMoney(price);
        DeactivateButton();
        Steamworks.SteamUserStats.SetStat(StatName, 1);
        Avaliable = true;
        Debug.Log(MoneyManager.Money + " price " + price);
        return true;
    }

    private void DeactivateButton()
    {
        if(BuyButton == null)
        {
            // With no button assigned, the first Button under this object is used and kept.
            BuyButton = this.GetComponentInChildren<Button>();
        }
        BuyButton.interactable = false;
    }

    public abstract void OnBuyButton();
}
