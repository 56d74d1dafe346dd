/*
 * Store entry for a map that unlocks the linked map when configured or after a successful
 * purchase.
 */
using UnityEngine;

public class MapStoreRecorder : StoreRecorder {

    public MapInfo Map;

    public override void ConfigItem() {
        Map.SetAvaliable();
    }

    public override void OnBuyButton() {
        if (!base.OnBuy()) return;
        Map.SetAvaliable();
    }
}
