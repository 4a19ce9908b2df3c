/*
 * A savable asset that becomes reachable through a static accessor once Creation runs. It turns
 * tip numbers 1 to 10 into localized hint text, with separate wording for gamepad and other input.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "TutorialManager", menuName = "Save/TutorialManager", order = 31)]
public class TutorialManager : SavableObject, ISetInstance
{


	/// <summary>
	/// Stays null until Creation runs; SaveManagerMonoBehaviour.Start calls Creation for each
	/// ISetInstance asset in its list, and the last such call wins.
	/// </summary>
	private static TutorialManager instance;

	public static TutorialManager Instance
	{
		get
		{
			return instance;
		}
	}

	public void Creation()
	{
		instance = this;
	}

	/// <summary>
	/// One number names different hints per device: tip 1 is the casting hint on a gamepad but the
	/// movement hint otherwise, while 7 to 10 map to the same shared hints on both. Any other
	/// number returns an empty string.
	/// </summary>
	public string ShowTip(int tip)
	{
		var tiptext = "";
			// Read on each call, so the wording can differ between calls as this flag changes.
			if (PlayerActions.Instance.InputCameFromGamePad)
			{
				switch (tip)
				{
		case 1:
					tiptext = LocalizationKit.Instance[TextMarker.ControllerHintCasting];
					break;
				case 2:
					tiptext = LocalizationKit.Instance[TextMarker.ControllerHintDash];
					break;
				case 3:
					tiptext = LocalizationKit.Instance[TextMarker.ControllerHintFindSpellbook];
					break;
				case 4:
					tiptext = LocalizationKit.Instance[TextMarker.ControllerHintMovement];
					break;
				case 5:
					tiptext = LocalizationKit.Instance[TextMarker.ControllerHintPotion];
					break;
				case 6:
					tiptext = LocalizationKit.Instance[TextMarker.ControllerHintTalk];
					break;
				case 7:
					tiptext = LocalizationKit.Instance[TextMarker.HintBreakStuff];
					break;
				case 8:
					tiptext = LocalizationKit.Instance[TextMarker.HintRunesInShop];
					break;
				case 9:
					tiptext = LocalizationKit.Instance[TextMarker.HintSpellCombo];
					break;
				case 10:
					tiptext = LocalizationKit.Instance[TextMarker.HintArchspellCharge];
					break;
			}
                return tiptext;
            }

            switch (tip)
            {
                case 1:
                    tiptext = LocalizationKit.Instance[TextMarker.PCHintMovement];
                    break;
                case 2:
                    tiptext = LocalizationKit.Instance[TextMarker.PCHintCasting];
                    break;
                case 3:
                    tiptext = LocalizationKit.Instance[TextMarker.PCHintTalk];
                    break;
                case 4:
                    tiptext = LocalizationKit.Instance[TextMarker.PCHintDash];
                    break;
                case 5:
                    tiptext = LocalizationKit.Instance[TextMarker.PCHintPotion];
                    break;
                case 6:
                    tiptext = LocalizationKit.Instance[TextMarker.PCHintFindChallenge];
                    break;
				case 7:
					tiptext = LocalizationKit.Instance[TextMarker.HintBreakStuff];
					break;
				case 8:
					tiptext = LocalizationKit.Instance[TextMarker.HintRunesInShop];
					break;	
				case 9:
					tiptext = LocalizationKit.Instance[TextMarker.HintSpellCombo];
					break;
				case 10:
					tiptext = LocalizationKit.Instance[TextMarker.HintArchspellCharge];
					break;
			}
        return tiptext;
	}
}
