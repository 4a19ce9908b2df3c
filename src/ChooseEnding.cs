/*
 * On Start, picks and records an ending the first time, when Ending is -1. The choice rests on
 * whether the arch spell named by TextMarker.SpiritSignalName is unlocked and whether Parthax is
 * dead, and it shows the matching image and dialogue. Later visits reuse the stored ending without
 * showing an image, and every visit then saves.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class ChooseEnding : MonoBehaviour
{
    [SerializeField] private TextWriter endingWriter;
    [SerializeField] private UnityEngine.Animator bookAnimator;
    [SerializeField] private Image[] endingImages;

    private void Start()
    {

        if (PlayerInfo.Instance.Ending == -1)
        {

            // Ending numbers and image indexes differ: unlocked and dead gives ending 1 with image
            // 2, unlocked and alive gives 0 with 3, locked and dead gives 3 with 0, and locked and
            // alive gives 2 with 1.
            if (GameManager.StaticData.ArchSpells.Any(a => a.NameOfItem == TextMarker.SpiritSignalName && a.Unlocked))
            {
                if (Functions.Instance.CheckIfBossIsDead("Parthax"))
                {
                    endingImages[2].gameObject.SetActive(true);
                    PlayerInfo.Instance.Ending = 1;
                    endingWriter.pickedDialogue = 1;
                }
                else
                {
                    endingImages[3].gameObject.SetActive(true);
                    PlayerInfo.Instance.Ending = 0;
                    endingWriter.pickedDialogue = 0;
                }
            }
            else
            {
                if (Functions.Instance.CheckIfBossIsDead("Parthax"))
                {
                    endingImages[0].gameObject.SetActive(true);
                    PlayerInfo.Instance.Ending = 3;
                    endingWriter.pickedDialogue = 3;
                }
                else
                {
                    endingImages[1].gameObject.SetActive(true);
                    PlayerInfo.Instance.Ending = 2;
                    endingWriter.pickedDialogue = 2;
                }

            }
        }
        else
        {
            endingWriter.pickedDialogue = PlayerInfo.Instance.Ending;
        }       
        RSingletonSO<SaveManager>.Instance.StartSave();
    }

    public void ToCredits()
    {
        // Hides every ending image before the book closes and the credits load.
        for (int i = 0; i < endingImages.Length; i++)
        {
            endingImages[i].gameObject.SetActive(false);
        }
        bookAnimator.Play("CloseBookAnimation");
        UnitySingleton<GameManager>.Instance.SceneTransition("CreditScene", true, 1.6f, null);
    }
}
