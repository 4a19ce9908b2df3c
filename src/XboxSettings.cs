/*
 * Serializable settings record: chosen language, camera shake toggle, three volumes defaulting to
 * 1, and unsigned running counters starting at zero.
 */
using UnityEngine;
[System.Serializable]
public class XboxSettings
{
    public Languages _ChosenLanguage;
    public bool _ShakeCam = true;
    public float _MasterVol = 1.0f;
    public float _MusicVol = 1.0f;
    public float _EffectsVol = 1.0f;
    public uint coinPickupCounter = 0;
    public uint enemyKillCounter = 0;
    public uint manaPotionCollected = 0;
    public uint totalDeath = 0;
    public uint healthPotionCollected = 0;
    public uint chickenCounter = 0;
}
