/*
 * Fills a caller-supplied list with one AchievementData per achievement, in a fixed order. Entries
 * given a second argument are tracked through a Steam stat of that name, and the rest are unlocked
 * directly by their enum name. The list is appended to, not cleared, so it expects an empty list.
 */
using System.Collections.Generic;

public class AchievementsDefinitionHelper {
	/// <summary>
	/// Each second argument must match a stat name defined for the game on Steam, because
	/// AchievementsSystem reads and writes it with GetStat and SetStat.
	/// </summary>
	public static void DefineAchievements(List<AchievementData> achievementsData) {
		//Definindo os achievements:
		achievementsData.Add(new AchievementData(AchievementType.KillGilgamesh));

		achievementsData.Add(new AchievementData(AchievementType.KillShiva));

		achievementsData.Add(new AchievementData(AchievementType.KillMagicForger));

		// BossExtraAchievements raises KillAllBosses once Steam reports the three kill
		// achievements above as unlocked.
		achievementsData.Add(new AchievementData(AchievementType.KillAllBosses));


		// This is a counter achievement: AchievementsSystem adds one to progress per triggering
		// event and writes the total to this stat instead of unlocking anything itself.
		achievementsData.Add(new AchievementData(AchievementType.CollectEssencesOne, "EssencesCollected"));

		achievementsData.Add(new AchievementData(AchievementType.CollectArcaneStaff));

		achievementsData.Add(new AchievementData(AchievementType.CollectFireStaff));

		achievementsData.Add(new AchievementData(AchievementType.CollectFrostStaff));

		achievementsData.Add(new AchievementData(AchievementType.CollectThunderStaff));


		achievementsData.Add(new AchievementData(AchievementType.CraftItemOne, "ItensCrafted"));


		achievementsData.Add(new AchievementData(AchievementType.CompleteLevelOne));

		achievementsData.Add(new AchievementData(AchievementType.CompleteLevelTwo));

		achievementsData.Add(new AchievementData(AchievementType.CompleteLevelThree));


		achievementsData.Add(new AchievementData(AchievementType.OpenPortal));


		achievementsData.Add(new AchievementData(AchievementType.UseManyClones, "ClonesUsed"));


		achievementsData.Add(new AchievementData(AchievementType.LevelOneRankS));

		achievementsData.Add(new AchievementData(AchievementType.LevelTwoRankS));

		achievementsData.Add(new AchievementData(AchievementType.LevelThreeRankS));

		// These two count per-level S ranks in separate stats, alongside the single-unlock rank
		// achievements just above.
		achievementsData.Add(new AchievementData(AchievementType.LevelTwoManyRankS, "RankS_LevelTwo"));

		achievementsData.Add(new AchievementData(AchievementType.LevelThreeManyRankS, "RankS_LevelThree"));


		// StaffsExtraAchievements raises this once Steam reports all four staff collection
		// achievements as unlocked.
		achievementsData.Add(new AchievementData(AchievementType.CollectAllStaffs));

		achievementsData.Add(new AchievementData(AchievementType.ScoreInTimeA));

		achievementsData.Add(new AchievementData(AchievementType.ScoreInTimeB));

		achievementsData.Add(new AchievementData(AchievementType.ScoreInTimeC));

		achievementsData.Add(new AchievementData(AchievementType.CompletedWthtPotion));


		// Each flawless kill is raised by a FlawlesslyKilledAchievementChecker configured with
		// that type, when its object is disabled and the player has taken no damage.
		achievementsData.Add(new AchievementData(AchievementType.FlawlessKillEnt));

		achievementsData.Add(new AchievementData(AchievementType.FlawlessKillGolem));

		achievementsData.Add(new AchievementData(AchievementType.FlawlessKillOrc));

		achievementsData.Add(new AchievementData(AchievementType.FlawlessKillSpellcaster));

		achievementsData.Add(new AchievementData(AchievementType.FlawlessKillGilgamesh));

		achievementsData.Add(new AchievementData(AchievementType.FlawlessKillShiva));

		achievementsData.Add(new AchievementData(AchievementType.FlawlessKillMagicForger));


		achievementsData.Add(new AchievementData(AchievementType.ManyKillsExplosion, "ManyKillsExplosionNumber"));


		achievementsData.Add(new AchievementData(AchievementType.ManyStunClone, "ManyStunCloneNumber"));

		achievementsData.Add(new AchievementData(AchievementType.ManySlowClone, "ManySlowCloneNumber"));


		achievementsData.Add(new AchievementData(AchievementType.ManyDashImmunity, "DashImmunity"));


		// FinishedWithAllStaffs and FinishedGameOnce are raised from the boss-death handlers in
		// StaffsExtraAchievements and BossExtraAchievements.
		achievementsData.Add(new AchievementData(AchievementType.FinishedWithAllStaffs));

		achievementsData.Add(new AchievementData(AchievementType.FinishedGameOnce));

		achievementsData.Add(new AchievementData(AchievementType.EasterEggCompleted));
	}
}
