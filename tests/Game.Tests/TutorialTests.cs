using System.Collections.Generic;
using System.IO;
using System.Linq;
using Steamworks;
using Xunit;

public class TutorialTests
{
	const string Said = "text NpcCanvas(Clone)/DialogueBox/DialogueText: ";

	/// <summary>A new game in the first slot (taken: overwritten), the intro, the tutorial, the fall into TutScene.</summary>
	static string[] ToTheTutor(bool slotTaken = false) => new[] { "wait 3", "press Space", "wait 3", "click NewGameButton", "wait 1", "click Slot0", "click NormalButton", "wait 2" }
		.Concat(slotTaken ? new[] { "click YesButton", "wait 2" } : new string[0]).Concat(Enumerable.Repeat("press F", 9)).Concat(new[] { "click TakeTutButton", "wait 6" }).ToArray();

	/// <summary>F: the next line (or the end of the batch); each is written out in 1.5 s.</summary>
	static readonly string[] Next = { "press F", "wait 1.5", "screen" };

	/// <summary>Talk, cast, roll the wheel, read the batch that ends in the pause, and the spellbook demo.</summary>
	static readonly string[] ToTheSpellbook = new[] { "press F", "wait 1.5", "screen", "press F", "wait 1", "mouse 5 -1", "press Mouse0", "wait 1.5", "screen" }
		.Concat(Next).Concat(new[] { "press F", "wait 1", "wheel 1", "wait 1.5", "screen" }).Concat(Next).Concat(Next).Concat(Next)
		.Concat(new[] { "press F", "wait 6", "screen" }).ToArray();

	static string Play(string folder, params string[][] parts)
	{
		var output = new StringWriter();
		HostRunner.Boot(folder, output);
		foreach (var command in parts.SelectMany(p => p)) HostRunner.Execute(command);
		return output.ToString();
	}

	static List<string> Lines(string output) => output.Split('\n').Where(l => l.StartsWith(Said)).Select(l => l[Said.Length..]).ToList();

	[Fact]
	public void EachStepsActionBringsTheTutorsNextLinesAndTheLastOnesLeadToTheLobbyWithTheAchievement()
	{
		var output = "";
		var printed = SpellTests.Logged(() => output = Play(StartTests.NewFolder(), ToTheTutor(), new[] { "mouse 5 -1", "press Mouse0", "wait 1", "screen" }, ToTheSpellbook,
			new[] { "press F", "wait 0.5", "press Escape", "wait 0.5", "press Escape", "wait 1.5", "press Escape", "wait 1.5", "screen" }, Next,
			new[] { "press F", "wait 1", "hold D", "press LeftShift", "wait 0.3", "release D", "wait 1.5", "screen" }, Next,
			new[] { "press F", "wait 1.5", "screen", "press Q", "wait 1.5", "screen" }, Next, new[] { "press F", "wait 4" }));

		// Before the tutor allows it, a click casts nothing: no fireball and no line.
		var early = output.Split("scenes: ").First(screen => screen.StartsWith("MasterScene TutScene*"));
		Assert.DoesNotContain("object Fireball", early); // the spell bar shows its icon
		Assert.DoesNotContain(Said, early);
		Assert.Equal(new[] { "Step1", "Step2", "Step2P2", "Step3", "Step3P2", "Step4", "Step3P3", "Step5", "Step5P2", "Step6", "Step6P2", "Step7", "Step7P2" }
			.Select(s => "NereusTutorial" + s), Lines(output));
		// The demo opened the book on its runes page and chose the bar's first spell; the step before the potion hurt the player by 20.
		Assert.Contains("image PlayerUI(Clone)/SpellbookController/RunesMenu/RunesOnSpellGrid/RuneSlot(Clone): BurnIcon", output); // its first spell's runes
		Assert.Contains("object Player at 8.63 -1 health 130", output);
		Assert.EndsWith("scene loaded: Lobby\n", output);
		Assert.True(SteamUserStats.GetAchievement("ACH_Familiar", out var unlocked) && unlocked);
		Assert.DoesNotContain("Exception", printed); // F on the runes page marks the chosen slot
	}

	[Fact]
	public void QuittingFromTheTutorialsPauseLeavesTheNextTutorialsStepsWorking()
	{
		var output = Play(StartTests.NewFolder(), ToTheTutor(), ToTheSpellbook, new[] { "press Escape", "wait 0.5", "press Escape", "wait 1.5", "click QuitButton", "wait 3" },
			ToTheTutor(slotTaken: true)[3..], new[] { "press F", "wait 1.5", "press F", "wait 1", "press Escape", "wait 1", "press Escape", "wait 1", "mouse 5 -1", "press Mouse0", "wait 1.5", "screen" });

		Assert.Equal(2, output.Split("scene loaded: TutScene").Length - 1);
		Assert.Equal(Said + "NereusTutorialStep2", output.Split('\n').Last(l => l.StartsWith("text NpcCanvas")));
	}
}
