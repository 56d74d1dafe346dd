/*
 * Keeps a set of MapInfo children and switches the shown map by deactivating the one at the
 * current index before activating the next. Activation reports the map's index and availability to
 * the gameplay manager, repositions the player and records the map's object name. The index and
 * name are static, so they carry over to any later instance.
 */
using UnityEngine;

public class MapManager : MonoBehaviour {

    public static string MapName;
    public static int _currentMapIndex = 0;
    MapInfo[] _maps;

    private void Awake() {
        _maps = GetComponentsInChildren<MapInfo>(true);
        // Throws if there are no MapInfo children; the name is then overwritten by
        // ActivateCurrentMap for the stored index.
        MapName = _maps[0].gameObject.name;
        ActivateCurrentMap();
    }

    public bool MapAvaliable() {
        return _maps[_currentMapIndex].Avaliable;
    }

    public void PreviousMap() {
        // Stops at the first map, with no wrap-around.
        if (_currentMapIndex <= 0) return;
        DeactivateCurrentMap();
        _currentMapIndex--;
        ActivateCurrentMap();
        Singleton<EventsManager>.Instance.TriggerEvent(EventsTypes.ChangeMap);
    }

    public void NextMap() {
        // Stops at the last map; with 3 maps the index never passes 2.
        if (_currentMapIndex >= _maps.Length - 1) return;
        DeactivateCurrentMap();
        _currentMapIndex++;
        ActivateCurrentMap();
        Singleton<EventsManager>.Instance.TriggerEvent(EventsTypes.ChangeMap);
    }

    private void DeactivateCurrentMap() {
        _maps[_currentMapIndex].gameObject.SetActive(false);
    }

    private void ActivateCurrentMap() {
        _maps[_currentMapIndex].gameObject.SetActive(true);
        Singleton<TimeAttack.GameplayManager>.Instance.MapAvaliable = _maps[_currentMapIndex].Avaliable;
        Singleton<TimeAttack.GameplayManager>.Instance.CurrentMap = _currentMapIndex;
        Singleton<TimeAttack.GameplayManager>.Instance.SetPlayerPosition();
        MapName = _maps[_currentMapIndex].gameObject.name;
    }
}
