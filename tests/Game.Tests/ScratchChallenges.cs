using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;
public class ScratchChallenges
{
	static void Run(params string[] commands) { foreach (var c in commands) HostRunner.Execute(c); }
	[Theory]
	[InlineData(Season.Spring, 3)][InlineData(Season.Spring, 4)][InlineData(Season.Spring, 2)]
	[InlineData(Season.Summer, 1)][InlineData(Season.Summer, 2)][InlineData(Season.Summer, 3)][InlineData(Season.Summer, 4)]
	[InlineData(Season.Fall, 1)][InlineData(Season.Fall, 2)][InlineData(Season.Fall, 3)][InlineData(Season.Fall, 4)]
	[InlineData(Season.Winter, 1)][InlineData(Season.Winter, 2)][InlineData(Season.Winter, 3)][InlineData(Season.Winter, 4)]
	[InlineData(Season.Blood, 1)][InlineData(Season.Blood, 2)][InlineData(Season.Blood, 3)][InlineData(Season.Blood, 4)]
	public void Challenge(Season season, int id)
	{
		var log = new StringWriter(); var console = Console.Out; Console.SetOut(log);
		try {
			HostRunner.Boot(StartTests.NewFolder(), log);
			Run("wait 1");
			SaveManager.Instance.CreateSave(0, out _);
			SaveManager.Instance._Saves[0].CurrentSeason = (int)season;
			SaveManager.Instance._Saves[0].ReachInSeason = 4;
			SaveManager.Instance.Load(0);
			GameManager.Instance.LoadGame();
			Run("wait 6", "hold W", "wait 1.2", "release W", "hold D", "wait 0.6", "release D", "wait 0.5", "press F", "wait 2", "press F", "wait 1");
			Run("click " + season + "Button", "wait 0.5");
			log.WriteLine("BOARD " + string.Join(",", HostRunner.Screen().Split('\n').Where(l => l.Contains("ChallengeButton(Clone)/Name")).Select(l => l[(l.LastIndexOf(' ') + 1)..])));
			UnityEngine.Object.FindObjectsOfType<ChallengeButton>().Single(b => b.GetComponentInChildren<UnityEngine.UI.Text>().text == season.ToString() + id).GetComponent<UnityEngine.UI.Button>().onClick.Invoke();
			Run("wait 9", "press Space", "wait 6", "press F", "wait 1", "press F", "wait 1");
			int wave = 0;
			for (int round = 0; round < 10 && !GameManager.Player.PlayerUI.RewardPanel.activeSelf; round++)
			{
				wave++;
				log.WriteLine("WAVE " + wave + " start");
				Run("wait 6", "screen");
				for (int i = 0; i < 400 && GameManager.Instance.EnemiesInArena.Count > 0; i++)
				{
					foreach (var e in GameManager.Instance.EnemiesInArena.ToList()) e.TakeDamage(20, new[] { SpellElement.Fire });
					Run("wait 0.25");
				}
				Run("wait 4");
			}
			log.WriteLine("REWARD " + GameManager.Player.PlayerUI.RewardPanel.activeSelf + " player " + GameManager.Player.CurrentHealth);
			Run("screen");
		} finally { Console.SetOut(console); File.WriteAllText($"/tmp/ch_{season}{id}.txt", log.ToString()); }
	}
}
