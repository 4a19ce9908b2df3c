
/*
 * Shows the potion count once in Start, reading the health or mana stock from PlayerInfo according
 * to the healthPotion flag.
 */
using UnityEngine;
using UnityEngine.UI;

public class PotionUI : MonoBehaviour
{
    [SerializeField]
    internal Text amount = null;

    [SerializeField]
    private bool healthPotion = false;

    private void Start()
    {
        if (healthPotion)
        {
            amount.text = PlayerInfo.Instance.CurrentAmountOfHealthPots.ToString();
        }
        else
        {
            amount.text = PlayerInfo.Instance.CurrentAmountOfManaPots.ToString();
        }

    }
}
