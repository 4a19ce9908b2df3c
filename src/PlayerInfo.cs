/*
 * Holds the player's progress as one instance reached through Instance: level and experience,
 * gold, spell points, potion counts, the unlocked runes, spells and arch spells, and a few flags.
 * Creation sets that instance and hooks BeforeSave and Load to the save manager. Each save then
 * copies these fields into the active save, and each load clears the static unlock flags and
 * rebuilds the state from it. GainXP derives the level from total XP through ExpForLevel and
 * GetLevelFromExp. A potion gives an instant gain, then a coroutine on the player adds the rest in
 * ticks. Unlocks fill the first empty slot of a fixed array and may also place the item on the
 * spell bar.
 */
using System.Linq.Expressions;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DarkTonic.MasterAudio;
using System;
[CreateAssetMenu(fileName = "PlayerInfo", menuName = "Save/PlayerInfo", order = 1)]
public sealed class PlayerInfo : SavableObject, ISetInstance
{
    /// <summary>
    /// These three sizes fix the unlock arrays. Once every slot is filled, a further unlock of that
    /// kind is not recorded.
    /// </summary>
    private  const int TOTAL_AMOUNT_OF_RUNES = 38;
    private  const int TOTAL_AMOUNT_OF_SPELLS = 23;
    private  const int TOTAL_AMOUNT_OF_ARCHSPELLS = 6;
   
    /// <summary>
    /// With these values the total XP needed for level n is 100 + 200·(n−1) plus the total for
    /// level n−1, giving 0, 300, 800 and 1500 for levels 1 to 4.
    /// </summary>
    public const int FIRST_LEVEL = 100;
    public  const int LEVEL_DESPARIRTY = 100;
    public const int LEVEL_DESPARIRTY_MULTIPLIER = 2;
    public const int XP_BOOST_MULTIPLIER = 4; 
    public int SpellPoints
    {
        get { return spellPoints; }
        set
        {
            spellPoints = value;

        }
    }
   

    [NonSerialized, SaveField(CollectionMode.NoneCollection)]int currentGold = 0;
    [NonSerialized, SaveField(CollectionMode.NoneCollection)]int spellPoints;
    /// <summary>
    /// Stays -1 until another value is assigned. It is saved and restored with the other fields.
    /// </summary>
    [NonSerialized, SaveField(CollectionMode.NoneCollection)] internal int Ending = -1;
    // Ending values as ChooseEnding sets them: Spirit Signal unlocked, then Parthax alive.
    public const int GoodGood = 0;
    public const int GoodBad = 1;
    public const int BadGood = 2;
    [SerializeField]Potion manaPotion;
    [SerializeField]Potion healthPotion;
    [SerializeField] int baseMana = 80;
    [SerializeField] int baseHealth = 125;
    [SerializeField] int manaChangeForEachLevel = 20;
    [SerializeField] int healthChangeForEachLevel = 25;
    [NonSerialized, SaveField(CollectionMode.NoneCollection)] int currentLevel = 1;
    [NonSerialized, SaveField(CollectionMode.NoneCollection)] int currentXP = 0;
    [NonSerialized, SaveField(CollectionMode.NoneCollection)] int currentAmountOfManaPots = 0;
    [NonSerialized, SaveField(CollectionMode.NoneCollection)] int currentAmountOfHealthPots = 0;
    [NonSerialized, SaveField(CollectionMode.NoneCollection)] bool spellBookIsConnected = false;
    [SerializeField, DontSetOriginallValue, SaveField(CollectionMode.NoneCollection)] internal bool PermaDeath = false;

    [NonSerialized, SaveField(CollectionMode.Array, false, TOTAL_AMOUNT_OF_RUNES, 0, true)]Rune[] unlockedRunes = new Rune[TOTAL_AMOUNT_OF_RUNES];
    [NonSerialized, SaveField(CollectionMode.Array, false, TOTAL_AMOUNT_OF_SPELLS, 0, true)]Spell[] unlockedSpells = new Spell[TOTAL_AMOUNT_OF_SPELLS];
    [NonSerialized, SaveField(CollectionMode.Array, false, TOTAL_AMOUNT_OF_ARCHSPELLS, 0, true)] ArchSpellItem[] unlockedArchSpells = new ArchSpellItem[TOTAL_AMOUNT_OF_ARCHSPELLS];


    [SerializeField]GameObject healthPotAnimator;
    [SerializeField]GameObject manaPotAnimator;
    /// <summary>
    /// Each flag is true while that kind of potion's regeneration coroutine runs, and the Consume
    /// methods do nothing while it is set.
    /// </summary>
    [NonSerialized]bool comsumedManaPot = false;
    [NonSerialized]bool comsumedHealthPot = false;
    [NonSerialized] internal MenuController MenuController;
    [NonSerialized] internal GameObject GameModePanel;
    [NonSerialized] internal bool exist;
    /// <summary>
    /// Real-time mark from which BeforeSave measures play time. NewGame, Load and each save move it
    /// to the current time.
    /// </summary>
    [NonSerialized] float timeAtLastSave;

    [NonSerialized, SaveField(CollectionMode.NoneCollection)] internal bool AlreadyDied = false;
    [NonSerialized, SaveField(CollectionMode.NoneCollection)] internal bool CastNonFireSpell = false;
    [NonSerialized, SaveField(CollectionMode.NoneCollection)] internal bool CreditSeen = false;
    [SerializeField] GameObject lampetiaHealEffect;
    public int CurrentGold
    {
        get { return currentGold; }
        set
        {
            currentGold = value;                    
        }
    }
    public int CurrentLvl
    {
        get { return currentLevel; }
    }
    public int CurrentMaxMana
    {
        // With the default field values, level 1 gives 80 + 20 = 100 mana, and the health below
        // gives 125 + 25 = 150.
        get { return baseMana + (currentLevel * manaChangeForEachLevel); }
    }
    public int CurrentMaxHealth
    {
        get { return baseHealth + (currentLevel * healthChangeForEachLevel); }
    }
   
    public bool SpellBookIsConnected
    {
        get => spellBookIsConnected;
        set { spellBookIsConnected = value; }
    }

    public bool ComsumedManaPot
    {
        set => comsumedManaPot = value;
    }
    
    public bool ComsumedHealthPot
    {
        set => comsumedHealthPot = value;
    }
    public Potion ManaPotion
    {
        get =>  manaPotion;
    }
    public Potion HealthPotion
    {
        get => healthPotion;
    }
    public static PlayerInfo Instance { get; private set; }


    /// <summary>
    /// Works on Instance rather than on this. It hides the mode panel, stores the choice, starts a
    /// new game through the menu controller, and then passes the flag stored by getSaveFileIndex to
    /// the warning popup.
    /// </summary>
    public void SetPermaDeeath(bool permaDeath)
    {
        Instance.GameModePanel.SetActive(false);
        Instance.PermaDeath = permaDeath;
        Instance.MenuController.NewGame();
        Instance.MenuController.PopUpWarning(exist);

    }

    public void SetXpBoost(bool boost)
    {
        Instance.GameModePanel.SetActive(false);
        // The flag lives on the active save, not here, and GainXP reads it from there on every
        // gain.
        SaveManager.Instance.ActiveSave.XpBoostMode = boost;
        
    }

   
    /// <summary>
    /// A new game's time played counts from now, not from the start of the session.
    /// </summary>
    public override void NewGame()
    {
        base.NewGame();
        timeAtLastSave = Time.realtimeSinceStartup;
    }

    public void getSaveFileIndex(bool exist)
    {        
        this.exist = exist;        
    }

    /// <summary>
    /// This is a total XP threshold, not the XP still missing. With 350 XP the level is 2, so this
    /// returns ExpForLevel(3) = 800.
    /// </summary>
    public int ExpForNextLevel
    {
        get
        {
            return ExpForLevel(GetLevelFromExp(currentXP) + 1);
        }
    }

    public int CurrentAmountOfManaPots
    {
        get
        {
            return currentAmountOfManaPots;
        }
        // The UI is touched only while a player exists. A positive count shows the potion widget
        // when rising from zero, a count of zero or less hides it and is stored as 0, and the
        // number text changes only when the value differs. With no player the value is stored as
        // given.
        set
        {
            if (GameManager.Player != null)
            {
                if (value != currentAmountOfManaPots)
                {
                    GameManager.Player.PlayerUI.ManaPotionUI.amount.text = value.ToString();
                }

                if (value <= 0)
                {
                    GameManager.Player.PlayerUI.ManaPotionUI.gameObject.SetActive(false);
                    currentAmountOfManaPots = 0;
                    return;
                }
                else if (currentAmountOfManaPots == 0)
                {
                    GameManager.Player.PlayerUI.ManaPotionUI.gameObject.SetActive(true);
                }

                
            }




            currentAmountOfManaPots = value;
        }
    }
    public int CurrentAmountOfHealthPots
    {
        get
        {
            return currentAmountOfHealthPots;
        }
        // Same rules as the mana potion count, applied to the health potion widget.
        set
        {
            if(GameManager.Player != null)
            {
                if(currentAmountOfHealthPots != value)
                {
                    GameManager.Player.PlayerUI.HealthPotionUI.amount.text = value.ToString();
                }
                if (value <=0 )
                {                                        
                    GameManager.Player.PlayerUI.HealthPotionUI.gameObject.SetActive(false);
                    currentAmountOfHealthPots = 0;
                    return;
                }
                else if(currentAmountOfHealthPots == 0)
                {                    
                    GameManager.Player.PlayerUI.HealthPotionUI.gameObject.SetActive(true);
                }                

            }

           
            
            
            currentAmountOfHealthPots = value;
        }
    }
    public float CurrentExp
    {
        get
        {
            return currentXP;
        }
    }

    /// <summary>
    /// Returns the internal array itself, so callers see its null slots and any change they make to
    /// it.
    /// </summary>
    public Spell[] UnlockedSpells
    {
        get
        {
            return unlockedSpells;
        }
    }
    public Rune[] UnlockedRunes
    {
        get
        {
            return unlockedRunes;
        }
    }

    /// <summary>
    /// Recurses downward one level at a time until level reaches zero, so level must be 1 or more.
    /// For level 3: 100 + 200·2 + ExpForLevel(2), where ExpForLevel(2) = 100 + 200·1 + 0 = 300, so
    /// the total is 800.
    /// </summary>
    public int ExpForLevel(int level)
    {
        level--;

        if (level == 0)
            return 0;

        return FIRST_LEVEL + (LEVEL_DESPARIRTY * LEVEL_DESPARIRTY_MULTIPLIER * level) + ExpForLevel(level);

    }
    /// <summary>
    /// For targetLevel 3 this is 800 − 300 = 500. targetLevel must be at least 2 so that both calls
    /// get a level of 1 or more.
    /// </summary>
    public int ExpBetweenLevels(int targetLevel)
    {
        int a = ExpForLevel(targetLevel);
        int b = ExpForLevel(targetLevel - 1);

        return a - b;
    }
    /// <summary>
    /// Runs through SaveManager.BeforeSaving. It adds the whole seconds of real time since the last
    /// mark to TimePlayed and resets the mark, so no interval is counted twice.
    /// </summary>
    private void BeforeSave()
    {
        var save = SaveManager.Instance.ActiveSave;
        save.TimePlayed += (int)(Time.realtimeSinceStartup - timeAtLastSave);
        timeAtLastSave = Time.realtimeSinceStartup;
        save.Ending = Ending;
        save.PermaDeath = PermaDeath;
        save.CurrentLevel = currentLevel;
        save.CurrentGold = currentGold;
        save.SpellPoints = spellPoints;
        save.CurrentXp = currentXP;
        save.CurrentAmountOfManaPots = currentAmountOfManaPots;
        save.CurrentAmountOfHealthPots = currentAmountOfHealthPots;
        save.SpellBookIsConnected = spellBookIsConnected;

        // The lists are rebuilt from scratch from IDs, and null slots are skipped, so the saved
        // lists are compacted and hold one entry for each filled slot in slot order.
        save.UnlockedRunes.Clear();
        save.UnlockedSpells.Clear();
        save.UnlockedArchSpells.Clear();

        for (int i = 0; i < unlockedRunes.Length; i++)
        {
            if (unlockedRunes[i] != null)
            {
                save.UnlockedRunes.Add(unlockedRunes[i].ID);
            }
        }

        for (int i = 0; i < unlockedSpells.Length; i++)
        {
            if (unlockedSpells[i] != null)
            {
                save.UnlockedSpells.Add(unlockedSpells[i].ID);
            }
        }
        for (int i = 0; i < unlockedArchSpells.Length; i++)
        {
            if (unlockedArchSpells[i] != null)
            {
                save.UnlockedArchSpells.Add(unlockedArchSpells[i].ID);
            }
        }

        save.AlreadyDied = AlreadyDied;
        save.CastNonFireSpell = CastNonFireSpell;
        save.CreditSeen = CreditSeen;


    }
    /// <summary>
    /// Runs after every load and once from Creation. Reset comes first, so the static Unlocked
    /// flags are cleared even when there is no active save.
    /// </summary>
    private void Load()
    {
        Reset();

        var save = SaveManager.Instance.ActiveSave;

        if(save != null)
        {
            Ending = save.Ending;
            PermaDeath = save.PermaDeath;
            currentLevel = save.CurrentLevel;
            currentGold = save.CurrentGold;
            spellPoints = save.SpellPoints;
            currentXP = save.CurrentXp;
            currentAmountOfManaPots = save.CurrentAmountOfManaPots;
            currentAmountOfHealthPots = save.CurrentAmountOfHealthPots;
            spellBookIsConnected = save.SpellBookIsConnected;
            timeAtLastSave = Time.realtimeSinceStartup;
            // Saved IDs go back into slots 0, 1, 2… in list order, matched against the static data
            // by ID. Each match then gets its Unlocked flag set again, because Reset cleared it.
            Array.Clear(unlockedRunes, 0, unlockedRunes.Length);
            Array.Clear(unlockedSpells, 0, unlockedSpells.Length);
            Array.Clear(unlockedArchSpells, 0, unlockedArchSpells.Length);

            for(int i = 0; i < save.UnlockedRunes.Count; i++)
            {
               
                unlockedRunes[i] = GameManager.StaticData.Runes.Find(r => r.ID == save.UnlockedRunes[i]);
                unlockedRunes[i].Unlocked = true;

            }

            for (int i = 0; i < save.UnlockedSpells.Count; i++)
            {
                                
                unlockedSpells[i] = GameManager.StaticData.Spells.Find(s => s.ID == save.UnlockedSpells[i]);
                unlockedSpells[i].Unlocked = true;
                
            }
            for (int i = 0; i < save.UnlockedArchSpells.Count; i++)
            {

                unlockedArchSpells[i] = GameManager.StaticData.ArchSpells.Find(a => a.ID == save.UnlockedArchSpells[i]);
                unlockedArchSpells[i].Unlocked = true;
            }




            AlreadyDied = save.AlreadyDied;
            CastNonFireSpell = save.CastNonFireSpell;
            CreditSeen = save.CreditSeen;
        }



    }
    /// <summary>
    /// Unlocked lives on the shared static data objects. Without clearing it, unlocks from a
    /// previous game or save would carry over into the one being loaded.
    /// </summary>
    private void Reset()
    {
        Debug.Log("Reseting spells");

        for(int i = 0; i < GameManager.StaticData.Spells.Count; i++)
        {
            GameManager.StaticData.Spells[i].Unlocked = false;
        }

        for (int i = 0; i < GameManager.StaticData.Runes.Count; i++)
        {
            GameManager.StaticData.Runes[i].Unlocked = false;
        }
        for (int i = 0; i < GameManager.StaticData.ArchSpells.Count; i++)
        {
            GameManager.StaticData.ArchSpells[i].Unlocked = false;
        }

    }


    /// <summary>
    /// Each divisor equals ExpForLevel(i + 1), so the loop returns the first level whose next
    /// threshold is above exp. For 299 XP, i = 1 gives 299/300 = 0 and returns 1. For 300 XP, i = 1
    /// gives 1 and i = 2 gives 300/800 = 0, so it returns 2. Negative exp also divides to 0 and
    /// returns 1.
    /// </summary>
    public int GetLevelFromExp(int exp)
    {
        for (int i = 1; i < 999999; i++)
        {
            if (exp / (FIRST_LEVEL + (LEVEL_DESPARIRTY * LEVEL_DESPARIRTY_MULTIPLIER * i) + ExpForLevel(i)) == 0)
            {
                return i;
            }
        }

        return 1;
    }

    /// <summary>
    /// The level is always recomputed from total XP. Each call that raises it grants 3 spell points
    /// however many levels it crosses, so a jump from 0 to 1500 XP reaches level 4 but gives 3
    /// points. With boost mode on, 100 XP becomes 400.
    /// </summary>
    public void GainXP(int xp)
    {
        if (SaveManager.Instance.ActiveSave.XpBoostMode == true)
        {   
            xp *= XP_BOOST_MULTIPLIER;
        }        
    
        int cachedLevel = currentLevel;
        currentXP += xp;
        currentLevel = GetLevelFromExp(currentXP);
        
        if (currentLevel > cachedLevel)
        {
            MasterAudio.PlaySound("Level_Up_Sound");
            spellPoints += 3;
        }
  
    }

    /// <summary>
    /// Invoked with false each time a potion is consumed through the methods below.
    /// </summary>
    internal Action<bool> OnConsumePotion;
    /// <summary>
    /// The amount is decremented through the property, so the widget updates. The instant gain
    /// multiplies before subtracting, so a season whose value is 2 gives 15·2 − 1 = 29 mana.
    /// </summary>
    public void ConsumeManaPot()
    {
        if(comsumedManaPot == false)
        {
            CurrentAmountOfManaPots--;

            GameObject animator = Instantiate(manaPotAnimator);
            animator.GetComponent<FadeOut>().Timer = manaPotion.ConsumeTime;
            animator.transform.SetParent(GameManager.Player.transform, false);
            animator.transform.localPosition = new Vector2(0, 1.75f);
            animator.transform.localRotation = Quaternion.Euler(-90, 0, 0);

            if (OnConsumePotion != null)
                OnConsumePotion.Invoke(false);

            GameManager.Player.GainMana(15 * (int)SeasonManager.Instance.CurrentSeason - 1);
            // StartCoroutine runs the coroutine up to its first yield before returning, so
            // comsumedManaPot is already true when this method ends. The full amount is a
            // percentage of maximum mana: 50% of 100 gives 50.
            GameManager.Player.StartCoroutine(ConsumeManaPot(animator,manaPotion.ConsumeTime, manaPotion.TickRate, (CurrentMaxMana * manaPotion.ConsumeEffectPercentage) / 100));

        }
      
    }
    /// <summary>
    /// The per-tick amount comes from integer division over the whole number of ticks. A 5 s
    /// duration with 1 s ticks and 52 in total gives 10 per tick, and since the loop runs until at
    /// least the full amount is reached, it adds a sixth tick and ends at 60. The loop also stops
    /// once the player is dead.
    /// </summary>
    IEnumerator ConsumeManaPot(GameObject animator, float consumeTime, float tickrate, int fullAmount)
    {
        comsumedManaPot = true;
        int currentAmount = 0;
        float amountOfTicks = consumeTime / tickrate;
        int amount = fullAmount / (int)amountOfTicks;
        while (currentAmount < fullAmount && GameManager.Player.ActiveState != PlayerDead.Instance)
        {
           
            yield return new WaitForSeconds(tickrate);
            GameManager.Player.GainMana(amount);
            currentAmount += amount;
        }

        // The animator is destroyed here only if it still exists when the regeneration ends.
        if (animator)
            Destroy(animator);

        comsumedManaPot = false;
    }
    /// <summary>
    /// With consume false, no potion is used and nothing is healed. Only the heal effect is spawned
    /// on the player, though still only while no health potion is active.
    /// </summary>
    public void ConsumeHealthPot(bool consume = true)
    {
        if (comsumedHealthPot == false)
        {
            if (consume)
            {
                CurrentAmountOfHealthPots--;
                GameObject animator = Instantiate(healthPotAnimator);
                animator.GetComponent<FadeOut>().Timer = healthPotion.ConsumeTime;
                animator.transform.SetParent(GameManager.Player.transform, false);
                animator.transform.localPosition = new Vector2(0, 1.75f);
                animator.transform.localRotation = Quaternion.Euler(-90, 0, 0);

                if (OnConsumePotion != null)
                    OnConsumePotion.Invoke(false);

                // The instant heal follows the same multiply-then-subtract form: a season value of
                // 2 gives 30·2 − 1 = 59.
                GameManager.Player.Heal(30 * (int)SeasonManager.Instance.CurrentSeason - 1);
                GameManager.Player.StartCoroutine(ConsumeHealthPot(animator, healthPotion.ConsumeTime, healthPotion.TickRate, (CurrentMaxHealth * healthPotion.ConsumeEffectPercentage) / 100));
            }
            else
            {
                var obj = Instantiate(lampetiaHealEffect);
                obj.transform.SetParent(GameManager.Player.transform, false);
                obj.transform.localPosition = new Vector2(0, 0.75f);

            }
            
            

        }

    }
    /// <summary>
    /// Same tick scheme as the mana coroutine, calling Heal instead of GainMana and guarded by
    /// comsumedHealthPot.
    /// </summary>
    IEnumerator ConsumeHealthPot(GameObject animator, float consumeTime, float tickrate, int fullAmount)
    {
        comsumedHealthPot = true;
        int currentAmount = 0;
        float amountOfTicks = consumeTime / tickrate;
        int amount = fullAmount / (int)amountOfTicks;
        while (currentAmount < fullAmount && GameManager.Player.ActiveState != PlayerDead.Instance)
        {
            yield return new WaitForSeconds(tickrate);
            GameManager.Player.Heal(amount);
            currentAmount += amount;
        }

        if (animator)
            Destroy(animator);

        comsumedHealthPot = false;
    }
    /// <summary>
    /// When addRuneAuto is true, the rune is also set into the first open slot of every spell-bar
    /// spell that fits it. It is then stored in the first empty unlock slot. There is no duplicate
    /// check, and when all slots are filled the rune is neither stored nor marked unlocked.
    /// </summary>
    public void UnlockRune(Rune rune,bool addRuneAuto = true)
    {
        if(addRuneAuto == true)
        {
            for(int i = 0; i < SpellbarManager.Instance.SpellBar.SpellbarCount; i++)
            {
                // A spell with four runes is full, so the rune goes only to spells with an open
                // slot. A match on the second element does not count when the rune requires no
                // element.
                if(SpellbarManager.Instance.SpellBar.ActiveSpells[i].GetRuneCount() < SpellComposition.RUNE_SLOT_COUNT)
                {
                    if(SpellbarManager.Instance.SpellBar.ActiveSpells[i].Spell.Element == rune.RequiredElement || (SpellbarManager.Instance.SpellBar.ActiveSpells[i].Spell.SecondElement == rune.RequiredElement && rune.RequiredElement != SpellElement.None)||SpellbarManager.Instance.SpellBar.ActiveSpells[i].Spell.Type == rune.RequiredType)
                        SpellbarManager.Instance.SpellBar.ActiveSpells[i].SetRune(SpellbarManager.Instance.SpellBar.ActiveSpells[i].GetOpenRuneSlot(), rune);                   
                }
            }
        }

        for(int i = 0;i <TOTAL_AMOUNT_OF_RUNES; i++)
        {
            if(unlockedRunes[i] == null)
            {
                unlockedRunes[i] = rune;
                rune.Unlocked = true;                                
                break;
            }
        }
    }
    
    /// <summary>
    /// Goes through the count properties so the potion widget appears when the count leaves zero. A
    /// potion type other than health or mana changes nothing.
    /// </summary>
    public void BuyPotion(Potion pot)
    {
        if(pot.Type == PotType.HealthPotion)
        {
            SteamAchievements.Instance.UpdateStat("HealthPotion", 1);
            this.CurrentAmountOfHealthPots += 1;
            GameManager.Player.PlayerUI.UpdateSpellbarUI();
        }
        else if(pot.Type == PotType.ManaPotion)
        {
            SteamAchievements.Instance.UpdateStat("ManaPotion",1);
            this.CurrentAmountOfManaPots += 1;
            GameManager.Player.PlayerUI.UpdateSpellbarUI();
        }   
    }

    public void BuyMultiPotion(Potion pot,int amount)
    {
        if (pot.Type == PotType.HealthPotion)
        {

            SteamAchievements.Instance.UpdateStat("HealthPotion", amount);
            this.CurrentAmountOfHealthPots += amount;
            GameManager.Player.PlayerUI.UpdateSpellbarUI();
        }
        else if (pot.Type == PotType.ManaPotion)
        {
            SteamAchievements.Instance.UpdateStat("ManaPotion", amount);
            this.CurrentAmountOfManaPots += amount;
            GameManager.Player.PlayerUI.UpdateSpellbarUI();
        }
    }
    /// <summary>
    /// A null or already unlocked spell is ignored. Otherwise it takes the first empty slot. It is
    /// added to the spell bar with empty rune slots only when the bar has fewer than four spells
    /// and cheat is false.
    /// </summary>
    public void UnlockSpell(Spell spell,bool cheat = false)
    {
        if(spell && !spell.Unlocked)
        {
            for(int i = 0; i < TOTAL_AMOUNT_OF_SPELLS; i++)
            {
                if(unlockedSpells[i] == null)
                {
                    unlockedSpells[i] = spell;
                    spell.Unlocked = true;

                    if (SpellbarManager.Instance.SpellBar.ActiveSpells.Count >= 4)
                        break;

                    if(!cheat)
                    {
                        SpellbarManager.Instance.SpellBar.AddActiveSpell(new SpellComposition(spell, new Rune[SpellComposition.RUNE_SLOT_COUNT]));
                        if (GameManager.Player != null)
                        {
                            GameManager.Player.PlayerUI.UpdateSpellbarUI();
                            GameManager.Player.UpdateCooldownTimers();

                        }

                        
                    }

                    break;
                }
            }
        }          
    }
    /// <summary>
    /// There is no check for an arch spell that is already unlocked. The arch spell goes on the bar
    /// only if the bar has none, and cheat skips only the UI and cooldown refresh, not the bar
    /// placement.
    /// </summary>
    public void UnlockArchSpell(ArchSpellItem archSpell,bool cheat = false)
    {
        for (int i = 0; i < TOTAL_AMOUNT_OF_ARCHSPELLS; i++)
        {
            Debug.Log("WTF1");
            if (unlockedArchSpells[i] == null)
            {
                Debug.Log("WTF2");
                archSpell.Unlocked = true;
                unlockedArchSpells[i] = archSpell;
                if (SpellbarManager.Instance.SpellBar.HasArchSpell == true)
                    break;
                SpellbarManager.Instance.SpellBar.SetArchSpell(archSpell);

                if (GameManager.Player != null && !cheat)
                {
                    GameManager.Player.PlayerUI.UpdateSpellbarUI();
                    GameManager.Player.UpdateCooldownTimers();
                }
                break;
            }
        }
    }
    

    /// <summary>
    /// Sets the defaults for a fresh game, including one potion of each kind and the starting rune
    /// (unlocked without touching the spell bar). It writes fields directly, so no potion widget is
    /// touched. It subscribes to the save events, then calls Load, which replaces these values when
    /// an active save exists.
    /// </summary>
    public void Creation()
    {

        Instance = this;
        int level = 25;

        Debug.Log(ExpForLevel(level));
        Debug.Log(ExpBetweenLevels(level));
        Debug.Log(GetLevelFromExp(ExpForLevel(level)));

        UnlockRune(GameManager.StaticData.Runes.Find(r => r.NameOfItem == TextMarker.BurnName), false);

        currentAmountOfHealthPots = 1;
        currentAmountOfManaPots = 1;


        currentXP = 0;
        currentLevel = 1;
        spellBookIsConnected = GameManager.Instance.InDevelopment;

        SaveManager.Instance.BeforeSaving += BeforeSave;
        SaveManager.Instance.AfterLoading += Load;


        Load();
    }
    

}
