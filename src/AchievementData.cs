/// <summary>
/// Holds one achievement's enum type, an optional stat name (empty means it unlocks directly), its
/// progress count, and the event delegate kept so it can be unsubscribed later.
/// </summary>
public class AchievementData {
	public AchievementType Type;
	public string StatsName;
	public int CurrentProgress;

	public EventsManager.MyDelegate MyDelegate;

	public AchievementData(AchievementType type) {
		Type = type;
		StatsName = string.Empty;
		CurrentProgress = 0;
		MyDelegate = null;
	}

	public AchievementData(AchievementType type, string statsName) {
		Type = type;
		StatsName = statsName;
		CurrentProgress = 0;
		MyDelegate = null;
	}

	public void SetDelegate(EventsManager.MyDelegate targetDelegate) {
		MyDelegate = targetDelegate;
	}
}
