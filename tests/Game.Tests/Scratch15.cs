using System.IO;
using System.Linq;
using Xunit;

public class Scratch15
{
	[Fact]
	public void Run()
	{
		var output = new StringWriter(); System.Console.SetOut(output);
		HostRunner.Boot(StartTests.NewFolder(), output);
		HostRunner.Execute("wait 1");
		SaveManager.Instance.CreateSave(0, out _);
		SaveManager.Instance.Load(0);
		GameManager.Instance.LoadGame();
		var arch = HostAssets.So<ArchSpellItem>("TestArchSpell").Set("nameOfItem", TextMarker.MagmaShotName).Set("descriptionOfItem", TextMarker.MagmaShotDesc);
		GameManager.StaticData.Challenges.Single(c => c.ChallengeId == 2).ChallengeId = 6;
		var fifth = GameManager.StaticData.Challenges.Single(c => c.ChallengeId == 1).Set("archSpellToUnlock", arch);
		fifth.ChallengeId = 5;
		fifth.Waves = new[] { new Wave() };
		SeasonManager.Instance.ReachInSeason = 5;
		try
		{
			foreach (var line in File.ReadAllLines("/tmp/w15/script.txt"))
			{
				output.WriteLine("> " + line);
				if (!HostRunner.Execute(line)) break;
			}
		}
		finally { File.WriteAllText("/tmp/w15/out.txt", output.ToString()); }
	}
}
