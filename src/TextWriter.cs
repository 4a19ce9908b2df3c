/*
 * Plays a list of story dialogues. Start claims the input priority and begins every dialogue with
 * this instance's ID, the text and image UI, and a 0.04 argument. After that, Update writes the
 * picked dialogue each frame and shows only the story image matching its current sentence line.
 * DefaultExecutionOrder 2021 runs these callbacks after scripts with lower order values.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

[DefaultExecutionOrder(2021)]
public class TextWriter : MonoBehaviour
{
    [SerializeField] private List<Dialogue> textDialogues;
    [SerializeField] private Image textImage;
    [SerializeField] private Text textUI;
    [SerializeField] private Image npcImage;
    [SerializeField] private GameObject[] storyimages;

    public List<Dialogue> TextDialogues => textDialogues;
    /// <summary>
    /// Selects which dialogue Update drives, and must stay below TextDialogues.Count.
    /// </summary>
    internal int pickedDialogue = 0;

    private void Start()
    {
        PlayerActions.Instance.CurrentPriority = GetInstanceID();
        for (int i = 0; i < TextDialogues.Count; i++)
        {
            TextDialogues[i]
                .Begin(GetInstanceID(), textUI, textImage, npcImage, 0.04f, false, false);
        }
    }


    private void Update()
    {
        if (TextDialogues.Count > 0)
        {
            if (storyimages.Length > TextDialogues[pickedDialogue].sentenceLine)
            {
                for (int i = 0; i < storyimages.Length; i++)
                {
                    if (i != TextDialogues[pickedDialogue].sentenceLine)
                    {
                        storyimages[i].SetActive(false);
                    }
                }

                storyimages[TextDialogues[pickedDialogue].sentenceLine].SetActive(true);
            }

            TextDialogues[pickedDialogue].Write();
        }
    }
}
