/*
 * Handles picking up mana potions, health potions and experience tomes. Each public method
 * destroys the configured object, shows a localized floating label at this object's position,
 * updates the player's counters or experience, and starts a save.
 */
using UnityEngine;

public class InteractableObject : MonoBehaviour
{
    [SerializeField]
    private GameObject interactableGameobject;

    public void PickUpManaPotion()
    {
        // Unity defers destruction to the end of the frame, so the rest of the method still runs
        // and transform.position stays readable.
        Destroy(interactableGameobject.gameObject);
        GameManager.ObjectBuilder.BuildFlyingLabelText(transform.position, LocalizationKit.Instance[TextMarker.ManaPotPickup], PlayerCasting.Instance.PickUp);
        UnitySingleton<SteamAchievements>.Instance.UpdateStat("ManaPotion", 1);
        PlayerInfo.Instance.CurrentAmountOfManaPots++;
        RSingletonSO<SaveManager>.Instance.StartSave();
    }

    public void PickUpHealthPotion()
    {
        Destroy(interactableGameobject.gameObject);
        GameManager.ObjectBuilder.BuildFlyingLabelText(transform.position, LocalizationKit.Instance[TextMarker.HealthPotPickup], PlayerCasting.Instance.PickUp);
        UnitySingleton<SteamAchievements>.Instance.UpdateStat("HealthPotion", 1);
        PlayerInfo.Instance.CurrentAmountOfHealthPots++;
        RSingletonSO<SaveManager>.Instance.StartSave();
    }
    public void PickUpExpTome()
    {
        Destroy(interactableGameobject.gameObject);
        // The tome grants a fixed 10 experience. Unlike the potions, it updates no stat.
        PlayerInfo.Instance.GainXP(10);
        GameManager.ObjectBuilder.BuildFlyingLabelText(transform.position, LocalizationKit.Instance[TextMarker.ExpTomePickup], PlayerCasting.Instance.PickUp);
        RSingletonSO<SaveManager>.Instance.StartSave();
    }
}
