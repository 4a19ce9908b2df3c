using UnityEngine;
using Xunit;

public class AchievementTests
{
	static T Item<T>(SpellElement element) where T : ScriptableObject => ScriptableObject.CreateInstance<T>().Set("element", element);

	static bool Unlocked(string id) => SteamAchievements.Instance.GetSteamAchievementStatus(id);

	/// <summary>
	/// A collected reward: a bar of four spells and an arch spell of one element earns that element's achievement,
	/// and the season's sixth challenge earns the season's and opens the next.
	/// </summary>
	[Fact]
	public void AOneElementBarAndAReachedSeasonUnlockTheirAchievements()
	{
		HostRunner.Boot(StartTests.NewFolder(), System.IO.TextWriter.Null);
		HostRunner.Execute("wait 1");
		SaveManager.Instance.CreateSave(0, out _);
		Functions.Instance.Set("itemEntries", new ItemEntry[0]);
		GameManager.Instance.ArchRewardSpell = Item<ArchSpellItem>(SpellElement.Frost);
		var bar = SpellbarManager.Instance.SpellBar;
		for (int i = 0; i < 3; i++) bar.AddActiveSpell(new SpellComposition(Item<Spell>(SpellElement.Fire), new Rune[4]));
		bar.AddActiveSpell(new SpellComposition(Item<Spell>(SpellElement.Frost), new Rune[4]));
		bar.SetArchSpell(Item<ArchSpellItem>(SpellElement.Fire));
		SeasonManager.Instance.ReachInSeason = 4;
		var reward = new GameObject("RewardPanel").AddComponent<RewardController>()
			.Set("rewardPanel", new GameObject("Panel")).Set("closeButton", new GameObject("CloseButton")).Set("newChallenge", true);

		reward.GetRewardUI(); // a mixed bar, the season's fifth challenge
		Assert.False(Unlocked("ACh_Firebug"));
		Assert.False(Unlocked("ACH_Spring"));
		Assert.Equal(5, SeasonManager.Instance.ReachInSeason);

		bar.ChangeActiveSpellAt(3, Item<Spell>(SpellElement.Fire));
		reward.GetRewardUI(); // all fire, the sixth challenge
		Assert.True(Unlocked("ACh_Firebug"));
		Assert.True(Unlocked("ACH_Spring"));
		Assert.Equal(Season.Summer, SeasonManager.Instance.CurrentSeason);
		Assert.Equal(1, SeasonManager.Instance.ReachInSeason);
	}
}
