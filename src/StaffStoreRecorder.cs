/*
 * Store entry that makes a staff available when configured or after a successful purchase.
 */
using UnityEngine;

public class StaffStoreRecorder : StoreRecorder {

	public PickableStaff Staff;

	public override void ConfigItem()
	{
		this.Staff.SetAvaliable(true);
	}

	public override void OnBuyButton()
	{
		if (!base.OnBuy()) return;
		this.Staff.SetAvaliable(true);
	}
}
