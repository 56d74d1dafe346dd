/*
 * Store entry that unlocks a rune when configured or after a successful purchase.
 */
using UnityEngine;

public class RuneStoreRecorder : StoreRecorder {
    public PickableRune Rune;
	
	public override void ConfigItem()
	{
		Rune.SetAvaliable();
	}

	public override void OnBuyButton()
	{
		if (!base.OnBuy()) return;
        Rune.SetAvaliable();
    }
}
