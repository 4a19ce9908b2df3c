using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The ending after Parthax: ChooseEnding shows one of the four endings' pictures and has the TextWriter write that
/// ending's two lines; the last line's event closes the book and goes on to the credits.
/// </summary>
static partial class HostScenes
{
	static void EndingScene()
	{
		var canvas = Build.Root("EndingCanvas");
		canvas.Add<Canvas>();
		var book = canvas.Child("Book");
		book.Add<Image>().sprite = Placeholder.Sprite("EndingBook");
		var bookAnimator = Placeholder.Animator(book, "EndingBook", "OpenBookAnimation", "CloseBookAnimation");
		// The pictures in ChooseEnding's order: Blood with Parthax dead, Blood with Parthax alive, Light with him dead, Light with him alive.
		var pictures = new[] { "EndingBloodParthaxDies", "EndingBloodParthaxLives", "EndingLightParthaxDies", "EndingLightParthaxLives" }.Select(name =>
		{
			var picture = book.Child(name, false).Add<Image>();
			picture.sprite = Placeholder.Sprite(name);
			return picture;
		}).ToArray();
		var box = canvas.Child("TextBox");
		var writer = canvas.Add<TextWriter>().Set("textImage", box.Add<Image>()).Set("textUI", box.Child("Text").Add<Text>())
			.Set("npcImage", canvas.Child("NpcImage").Add<Image>());
		var chooser = canvas.Add<ChooseEnding>().Set("endingWriter", writer).Set("bookAnimator", bookAnimator).Set("endingImages", pictures);
		// The endings' dialogues by the number ChooseEnding picks: Spirit Signal with Parthax alive, with him dead, neither, him dead only.
		Dialogue Ending(TextMarker first, TextMarker second)
		{
			var dialogue = new Dialogue().Set("markers", new[] { first, second });
			EngineHost.AddPersistentListener(dialogue.ChallengeEvent, chooser, nameof(ChooseEnding.ToCredits));
			return dialogue;
		}
		writer.Set("textDialogues", new List<Dialogue>
		{
			Ending(TextMarker.EndingLightParthaxLives1, TextMarker.EndingLightParthaxLives2),
			Ending(TextMarker.EndingLightParthaxDies1, TextMarker.EndingLightParthaxDies2),
			Ending(TextMarker.EndingBloodParthaxLives1, TextMarker.EndingBloodParthaxLives2),
			Ending(TextMarker.EndingBloodParthaxDies1, TextMarker.EndingBloodParthaxDies2),
		});
	}

	/// <summary>The credits: the roll plays for 20 seconds (any key skips it), then the main menu.</summary>
	static void CreditScene()
	{
		var canvas = Build.Root("CreditCanvas");
		canvas.Add<Canvas>();
		var roll = canvas.Child("CreditsRoll");
		roll.Add<Image>().sprite = Placeholder.Sprite("CreditsRoll");
		var animator = Placeholder.Animator(roll, "CreditsRoll", "Roll");
		animator.speed = 1 / 20f;
		Build.Root("CreditScene").Add<CreditScene>().Set("animator", animator);
	}
}
