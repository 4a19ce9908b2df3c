/// <summary>
/// Integer identifiers for text entries, grouped by topic into numeric ranges with explicit values,
/// so moving a line changes no value but editing a number does. Some ranges share values with other
/// enums: FireElement to LightElement match SpellElement, ProjectileType to SpawnType match
/// SpellType, and ResourceMana and ResourceHealth match ResourceType, so a cast through int moves
/// between them. Several ranges follow fixed strides, so one entry can be derived from another by
/// arithmetic. No value repeats, so turning a number back into a name is unambiguous, but
/// declaration order and value order differ in places.
/// </summary>
public enum TextMarker
    {
        None = 0,
        /// <summary>
        /// Each season block starts at (Season value minus 1) times 10: Spring uses 1 to 9, Summer
        /// 11 to 19, and so on. Within a block, Intro1 to Intro4 sit at +1 to +4, Appearance at +5,
        /// DialogueChannel at +6, DialogueDefeat at +7, and season-specific entries at +8 and +9.
        /// Example: Winter is Season 4, so its base is 30 and NeveDialogueDefeat is 37.
        /// </summary>
        SpringIntro1 = 1,

        SpringIntro2 = 2,
        SpringIntro3 = 3,
        SpringIntro4 = 4,
        TerrarianAppearance = 5,
        TerrarianDialogueChannel = 6,
        TerrarianDialogueDefeat = 7,
        TerrarianFormShift = 8,
        TerrarianTrapCast = 9,

        SummerIntro1 = 11,
        SummerIntro2 = 12,
        SummerIntro3 = 13,
        SummerIntro4 = 14,
        AshbelAppearance = 15,
        AshbelDialogueChannel = 16,
        AshbelDialogueDefeat = 17,
        AshbelArchCast = 18,
        AshbelMagmaFlurry = 19,

        AutumnIntro1 = 21,
        AutumnIntro2 = 22,
        AutumnIntro3 = 23,
        /// <summary>
        /// Still the +4 slot of the Autumn block, whose base is 20.
        /// </summary>
        AutumnIntro4Neve = 24,
        ElymasAppearance = 25,
        ElymasDialogueChannel = 26,
        ElymasDialogueDefeat = 27,
        ElymasArchCast = 28,
        ElymasHailstormThree = 29,

        WinterIntro1 = 31,
        WinterIntro2 = 32,
        WinterIntro3 = 33,
        WinterIntro4 = 34,
        NeveAppearance = 35,
        NeveDialogueChannel = 36,
        NeveDialogueDefeat = 37,
        /// <summary>
        /// The Winter block ends at +8, so 39 is not assigned; neither are 10, 20, 30, 40 or 50.
        /// </summary>
        NeveArchCast = 38,

        BloodIntro1 = 41,
        BloodIntro2 = 42,
        BloodIntro3 = 43,
        BloodIntro4 = 44,
        ParthaxAppearance = 45,
        ParthaxDialogueChannel = 46,
        ParthaxDialogueDefeat = 47,
        ParthaxBloodpool = 48,
        ParthaxDrain = 49,

        /// <summary>
        /// Keyboard hints take 51 to 57 and controller hints 58 to 63. The controller set has no
        /// FindChallenge, so matching pairs differ by 7 up to Potion (55 to 62) but by 6 for
        /// FindSpellbook (57 to 63).
        /// </summary>
        PCHintMovement = 51,
        PCHintCasting = 52,
        PCHintTalk = 53,
        PCHintDash = 54,
        PCHintPotion = 55,
        PCHintFindChallenge = 56,
        PCHintFindSpellbook = 57,

        ControllerHintMovement = 58,
        ControllerHintCasting = 59,
        ControllerHintTalk = 60,
        ControllerHintDash = 61,
        ControllerHintPotion = 62,
        ControllerHintFindSpellbook = 63,

        /// <summary>
        /// 64 to 68 follow the controller hints directly; 69 to 90 are not assigned.
        /// </summary>
        HintRunesInShop = 64,
        HintArchspellCharge = 65,
        HintSpellCombo = 66,

        HintBreakStuff = 67,
        Click = 68,




        /// <summary>
        /// Each Interact value is followed by its first dialogue line at +1, as in 91 to 92 and 93
        /// to 94.
        /// </summary>
        ShopKeeperInteract = 91,
        ShopKeeperDialogue1Line1 = 92,

        ArenaGuardInteract = 93,
        ArenaGuardDialogue1Line1 = 94,

        TeleportGuyRewardRoomDialogue = 95,
        TeleportGuyHeader = 96,

        /// <summary>
        /// Keyboard tutorial steps 1 to 7 take 97 to 103 and controller steps take 104 to 110, so
        /// controller step n is keyboard step n plus 7; for example, Step3 (99) maps to
        /// ControllerStep3 (106).
        /// </summary>
        NereusTutorialStep1 = 97,
        NereusTutorialStep2 = 98,
        NereusTutorialStep3 = 99,
        NereusTutorialStep4 = 100,
        NereusTutorialStep5 = 101,
        NereusTutorialStep6 = 102,
        NereusTutorialStep7 = 103,

        NereusTutorialControllerStep1 = 104,
        NereusTutorialControllerStep2 = 105,
        NereusTutorialControllerStep3 = 106,
        NereusTutorialControllerStep4 = 107,
        NereusTutorialControllerStep5 = 108,
        NereusTutorialControllerStep6 = 109,
        NereusTutorialControllerStep7 = 110,

        /// <summary>
        /// The P2 and P3 entries sit apart at 111 to 116 and have no controller-named counterparts,
        /// so the plus-7 rule does not reach them.
        /// </summary>
        NereusTutorialStep2P2 = 111,
        NereusTutorialStep3P2 = 112,
        NereusTutorialStep3P3 = 113,
        NereusTutorialStep5P2 = 114,
        NereusTutorialStep6P2 = 115,
        NereusTutorialStep7P2 = 116,

        /// <summary>
        /// Two ElymasBalchony entries are interleaved with the intro lines, so IntroLine4 is 125,
        /// not 124.
        /// </summary>
        IntroLine1 = 121,
        IntroLine2 = 122,
        IntroLine3 = 123,
        ElymasBalchony = 124,
        IntroLine4 = 125,
        IntroLine5 = 126,
        ElymasBalchony2 = 127,

        ElymasLobbySentence1 = 131,
        ElymasLobbySentence2 = 132,
        ElymasLobbySentence3 = 133,
        ElymasHeader = 134,


        ElymasFriendRoomSentence1 = 135,
        ElymasFriendRoomSentence2 = 136,
        ElymasFriendRoomSentence3 = 137,

        /// <summary>
        /// NPC dialogue runs without gaps from 138 to 151, with three or four entries per character
        /// in declaration order.
        /// </summary>
        TerrarianNPCDialogue1 = 138,
        TerrarianNPCDialogue2 = 139,
        TerrarianNPCDialogue3 = 140,

        AshbelNPCDialogueBalchony = 141,
        AshbelNPCDialogueBalchony2 = 142,
        AshbelNPCDialogueHall = 143,
        AshbelNPCDialogueHall2 = 144,

        NeveNPCDialogueLibrary1 = 145,
        NeveNPCDialogueLibrary2 = 146,
        NeveNPCDialogueLibrary3 = 147,

        ParthaxNPCDialogueBalchony1 = 148,
        ParthaxNPCDialogueBalchony2 = 149,
        ParthaxNPCDialogueBalchony3 = 150,
        ParthaxNPCDialogueShop = 151,

        //ending 1
        EndingLightParthaxLives1 = 152,
        /// <summary>
        /// Each ending's second entry is its first plus one, and the four endings start at 152,
        /// 154, 156 and 158.
        /// </summary>
        EndingLightParthaxLives2 = 153,
        //ending 2
        EndingLightParthaxDies1 = 154,
        EndingLightParthaxDies2 = 155,
        //ending 3
        EndingBloodParthaxLives1 = 156,
        EndingBloodParthaxLives2 = 157,
        //ending 4
        EndingBloodParthaxDies1 = 158,
        EndingBloodParthaxDies2 = 159,

        /// <summary>
        /// 160 to 180 are not assigned.
        /// </summary>
        Pierced = 181,
        NeedMana = 182,
        NeedHealth = 183,
        Wave = 184,
        Completed = 185,

        /// <summary>
        /// Spell name and description pairs run to 246: each Name is odd and its Desc is Name plus
        /// 1, for example FireballName 211 and FireballDesc 212. Their order is not SpellEnum's
        /// order.
        /// </summary>
        EarthspikesName = 201,
        EarthspikesDesc = 202,
        MeteorStrikeName = 203,
        MeteorStrikeDesc = 204,
        RockGolemName = 205,
        RockGolemDesc = 206,
        StoneBarrageName = 207,
        StoneBarrageDesc = 208,

        FireNovaName = 209,
        FireNovaDesc = 210,
        FireballName = 211,
        FireballDesc = 212,
        FlameDashName = 213,
        FlameDashDesc = 214,
        MagmaShotName = 215,
        MagmaShotDesc = 216,

        LightningName = 217,
        LightningDesc = 218,
        FrostShieldName = 219,
        FrosShieldDesc = 220,
        HailStormName = 221,
        HailStormDesc = 222,
        IceShardsName = 223,
        IceShardsDesc = 224,

        WinterflameName = 225,
        WinterflameDesc = 226,
        BloodBoilName = 227,
        BloodBoilDesc = 228,
        BloodDartName = 229,
        BloodDartDesc = 230,
        BloodhoundName = 231,
        BloodhoundDesc = 232,

        FireSalamanderName = 233,
        FireSalamanderDesc = 234,
        FrostWeaverName = 235,
        FrostWeaverDesc = 236,
        SpectralGuardianName = 237,
        SpectralGuardianDesc = 238,
        PillarOfLightName = 239,
        PillarOfLightDesc = 240,

        LightPrisonName = 241,
        LightPrisonDesc = 242,
        EyeForAnEyeName = 243,
        EyeForAnEyeDesc = 244,
        LightningLionName = 245,
        LightningLionDesc = 246,

        /// <summary>
        /// A second pair range, 271 to 282, follows the same odd-Name, even-Desc rule; 247 to 270
        /// are not assigned.
        /// </summary>
        BloomName = 271,
        BloomDesc = 272,
        ScorchingtornadoName = 273,
        ScorchingtornadoDesc = 274,
        ForcePullName = 275,
        ForcePullDesc = 276,
        AbsoluteZeroName = 277,
        AbsolutZeroDesc = 278,
        BloodpoolName = 279,
        BloodpoolDesc = 280,
        SpiritSignalName = 281,
        SpiritSignalDesc = 282,

        /// <summary>
        /// These three single entries break the pairing, so the next pair range restarts on an odd
        /// value at 291.
        /// </summary>
        BuffRune = 283,
        DebuffRune = 284,
        ModifyingRune = 285,

        /// <summary>
        /// Status rune pairs from 291 to 326 follow the same rule, for example FreezeName 307 and
        /// FreezeDesc 308. Their order differs from SatusEffectRunesEnum, where Burn comes first
        /// and Stun is fourth.
        /// </summary>
        StunName = 291,
        StunDesc = 292,
        PoisonName = 293,
        PoisonDesc = 294,
        BurnName = 295,
        BurnDesc = 296,
        IntensifyName = 297,
        IntensifyDesc = 298,
        ContagiousName = 299,
        ContagiousDesc = 300,
        BlindName = 301,
        BlindDesc = 302,
        FearName = 303,
        FearDesc = 304,
        PolymorphName = 305,
        PolymorphDesc = 306,
        FreezeName = 307,
        FreezeDesc = 308,
        FrostbiteName = 309,
        FrostbiteDesc = 310,
        SnowflakeName = 311,
        SnowflakeDesc = 312,
        TransfusionName = 313,
        TransfusionDesc = 314,
        VampiricRuneName = 315,
        VampiricRuneDesc = 316,
        BloodDepriveRuneName = 317,
        BloodDepriveRuneDesc = 318,
        BloodVesselRuneName = 319,
        BloodVesselRuneDesc = 320,

        SpiritualAllyRuneName = 321,
        SpiritualAllyRuneDesc = 322,
        SpiritualBurdenRuneName = 323,
        SpiritualBurdenRuneDesc = 324,
        BlessingRuneName = 325,
        BlessingRuneDesc = 326,

        /// <summary>
        /// Rune effect pairs from 351 to 390 keep the odd-Name, even-Desc rule; their values are
        /// unrelated to SpellRuneEffectsEnum's, where PiercingProjectile is 16.
        /// </summary>
        PiercingName = 351,
        PiercingDesc = 352,
        ExplosionName = 353,
        ExplosionDesc = 354,
        FastTravelName = 355,
        FastTravelDesc = 356,
        SnareName = 357,
        SnareDesc = 358,
        PostImpactName = 359,
        PostImpactDesc = 360,
        DoubleStrikeName = 361,
        DoubleStrikeDesc = 362,
        LonglivityName = 363,
        LonglivityDesc = 364,
        RageName = 365,
        RageDesc = 366,
        DeathExplosionName = 367,
        DeathExplosionDesc = 368,
        DoubleDownName = 369,
        DoubleDownDesc = 370,
        VivusName = 371,
        VivusDesc = 372,
        AcceleratedMindRuneName = 373,
        AcceleratedMindRuneDesc = 374,
        VolleyRuneName = 375,
        VolleyRuneDesc = 376,
        SuctionRuneName = 377,
        SuctionRuneDesc = 378,
        ShiedlDurationName = 379,
        ShieldDurationDesc = 380,
        DoubleShieldRuneName = 381,
        DoubleShieldRuneDesc = 382,
        SwiftAttackRuneName = 383,
        SwiftAttackRuneDesc = 384,
        IncreaseMindCapacityName = 385,
        IncreaseMindCapacityDesc = 386,
        ProtectorRuneName = 387,
        ProtectorRuneDesc = 388,

        HomingRuneName = 389,
        HomingRuneDesc = 390,


        HealthPotName = 401,
        HealthPotDesc = 402,
        ManaPotName = 403,
        ManaPotDesc = 404,

        RoomShopHeader = 431,
        RoomLibraryHeader = 432,
        RoomFriendHeader = 433,

        /// <summary>
        /// Pickup triples step by 3 per item: HealthPot 451 to 453, ManaPot 454 to 456, ExpTome 457
        /// to 459. In the ExpTome triple, Pickup (458) comes before PickDesc (459), the reverse of
        /// the potion triples. ExpPickup at 460 stands alone.
        /// </summary>
        HealthPotHeader = 451,
        HealthPotPickDesc = 452,
        HealthPotPickup = 453,
        ManaPotHeader = 454,
        ManaPotPickDesc = 455,
        ManaPotPickup = 456,
        ExpTomeHeader = 457,
        ExpTomePickup = 458,
        ExpTomePickDesc = 459,
        ExpPickup = 460,


        /// <summary>
        /// Story objects come in pairs of a header followed by its text at +1, with three objects
        /// per season in Season order. The first header for Season value s is 481 + 6 × (s − 1);
        /// for example, Fall (3) gives 493.
        /// </summary>
        SpringStoryObejct1Header = 481,
        SpringStoryObject1 = 482,
        SpringStoryObject2Header = 483,
        SpringStoryObject2 = 484,
        SpringStoryObject3Header = 485,
        SpringStoryObject3 = 486,
        SummerStoryObejct1Header = 487,
        SummerStoryObject1 = 488,
        SummerStoryObject2Header = 489,
        SummerStoryObject2 = 490,
        SummerStoryObject3Header = 491,
        SummerStoryObject3 = 492,
        FallStoryObejct1Header = 493,
        FallStoryObject1 = 494,
        FallStoryObject2Header = 495,
        FallStoryObject2 = 496,
        FallStoryObject3Header = 497,
        FallStoryObject3 = 498,
        WinterStoryObejct1Header = 499,
        WinterStoryObject1 = 500,
        WinterStoryObject2Header = 501,
        WinterStoryObject2 = 502,
        WinterStoryObject3Header = 503,
        WinterStoryObject3 = 504,
        BloodStoryObejct1Header = 505,
        BloodStoryObject1 = 506,
        BloodStoryObject2Header = 507,
        BloodStoryObject2 = 508,
        BloodStoryObject3Header = 509,
        BloodStoryObject3 = 510,

        /// <summary>
        /// Settings entries run without gaps from 511 to 530; SettingsDanish is set apart at 550.
        /// </summary>
        SettingsPage1 = 511,
        SettingsPage2 = 512,
        SettingsTitle = 513,
        SettingsBackgroundMusic = 514,
        SettingsSoundEffectSlider = 515,
        SettingsMasterVolumeSlider = 516,
        SettingsOther = 517,
        SettingsFullScreen = 518,
        SettingsCameraShake = 519,
        SettingsLanguageTitle = 520,
        SettingsChooseLanguage = 521,
        SettingsEnglish = 522,
        SettingsFrench = 523,
        SettingsGerman = 524,
        SettingsItalian = 525,
        SettingsSpanish = 526,
        SettingsRussian = 527,
        InputSettingsTitle = 528,
        InputSettingsKeyboardCat = 529,
        InputSettingsControllersCat = 530,
        /// <summary>
        /// Declared here but valued at 550, after the save entries' 531 to 539, so declaration
        /// order does not match value order.
        /// </summary>
        SettingsDanish = 550,

        /// <summary>
        /// Save slots 1 to 4 are 532 to 535, so slot n is 531 + n.
        /// </summary>
        SaveSectionTitle = 531,
        SaveSlot1 = 532,
        SaveSlot2 = 533,
        SaveSlot3 = 534,
        SaveSlot4 = 535,
        LastSave = 536,
        DeleteSaveSlotData = 537,
        ProgressData = 538,
        EmptySaveSlot = 539,

        /// <summary>
        /// Numbering continues right after SettingsDanish. Bookshelf 1 lines are 559 to 562 and
        /// bookshelf 2 lines are 563 to 566, so shelf s, line k is 554 + 4s + k.
        /// </summary>
        SpellBookHeader = 551,
        SpellBookDesc = 552,
        ChestHeader = 553,
        GoodChestDesc = 554,
        BadChestDesc = 555,
        GoodChestFlying = 556,
        BadChestFlying = 557,
        BookshelfHeader = 558,
        Bookshelf1Dialogue1 = 559,
        Bookshelf1Dialogue2 = 560,
        Bookshelf1Dialogue3 = 561,
        Bookshelf1Dialogue4 = 562,
        Bookshelf2Dialogue1 = 563,
        Bookshelf2Dialogue2 = 564,
        Bookshelf2Dialogue3 = 565,
        Bookshelf2Dialogue4 = 566,
        ShopKeepersPotion = 567,


        /// <summary>
        /// 568 to 599 are not assigned.
        /// </summary>
        SpellBookButtonPrimaryElement = 600,
        LoadGame = 601,
        NewGame = 602,
        Settings = 603,
        Quit = 604,
        RewardChallenge = 605,
        RewardEXPGained = 606,
        RewardLevelUp = 607,
        RewardSpellLearned = 608,
        RewardArchSpellLearned = 609,
        RewardObtained = 610,

        SpellbookRunesHeader = 611,
        SpellbookRunesOnSpell = 612,
        SpellbookRuneEmpty = 613,
        SpellbookRuneDragAndDropDescription = 614,
        SpellbookRuneEffects = 615,
        SpellbookRuneSelectSpell = 616,
        SpellbookRuneSelectSpellDesc = 617,
        SpellbookSpellDescription = 618,
        SpellbookSpellDragAndDrop = 619,
        SpellbookSpellDragAndDropDescription = 620,
        SpellbookSpellsHeader = 621,
        SpellbookArchSpellsHeader = 622,
        SpellbookSpellsMenuButton = 623,
        SpellbookRunesMenuButton = 624,
        SpellbookCloseButton = 625,

        FileDeletionWarning = 626,
        YesButton = 627,
        NoButton = 628,
        PressAnyButton = 629,

        SpellbookButtonHoverElement = 630,
        SpellbookButtonHoverSecondElement = 631,
        SpellbookButtonHoverType = 632,
        SpellbookButtonHoverDamage = 633,

        SpellbookButtonHoverResourceCost = 634,
        SpellbookButtonHoverChannelingTime = 635,

        ShopCost = 636,
        ShopBack = 637,
        ShopBuy = 638,

        ShopFireCat = 639,
        ShopEarthCat = 640,
        ShopArcaneCat = 641,
        ShopFrostCat = 642,
        ShopBloodCat = 643,
        ShopStrikeCat = 644,
        ShopFollowerCat = 645,
        ShopPulseCat = 646,
        ShopProjectileCat = 647,
        ShopSpawnCat = 648,
        ShopTrapCat = 649,
        ShopPotionsCat = 650,
        /// <summary>
        /// Declared among the shop categories but valued 9001, so a range check over 639 to 650
        /// excludes it.
        /// </summary>
        ShopLightCat = 9001,

        SpellbookRuneSelectionController = 651,
        SpellbookSpellSelectionController = 652,

        FirstGameLaunchPopUpOK = 653,
        FirstGameLaunchChooseLang = 654,

        LoadingScene = 655,

        SubmenuClose = 656,
        SubmenuHallOfPreparation = 657,
        SubmenuReturnToMenu = 658,
        SubmenuContinue = 659,

        /// <summary>
        /// For Season value s, stage k (1 to 4) is 660 + 5(s − 1) + k and the final stage is 660 +
        /// 5s; for Winter (4), Winter1 is 676 and WinterBoss is 680.
        /// </summary>
        ScrollChallenge = 660,
        Spring1 = 661,
        Spring2 = 662,
        Spring3 = 663,
        Spring4 = 664,
        SpringBoss = 665,
        Summer1 = 666,
        Summer2 = 667,
        Summer3 = 668,
        Summer4 = 669,
        SummerBoss = 670,
        Fall1 = 671,
        Fall2 = 672,
        Fall3 = 673,
        Fall4 = 674,
        FallBoss = 675,
        Winter1 = 676,
        Winter2 = 677,
        Winter3 = 678,
        Winter4 = 679,
        WinterBoss = 680,
        Blood1 = 681,
        Blood2 = 682,
        Blood3 = 683,
        Blood4 = 684,
        BloodBoss = 685,

        /// <summary>
        /// These equal 685 plus the Season value, so Season.Fall (3) corresponds to Fall (688).
        /// They share no values with Season, so a direct int cast does not land here.
        /// </summary>
        Spring = 686,
        Summer = 687,
        Fall = 688,
        Winter = 689,
        Blood = 690,

        /// <summary>
        /// Values equal SpellElement Fire to Light, so (TextMarker)(int)SpellElement.Frost is
        /// FrostElement (703), and SpellElement.None casts to TextMarker.None.
        /// </summary>
        FireElement = 701,
        EarthElement = 702,
        FrostElement = 703,
        ArcaneElement = 704,
        BloodElement = 705,
        LightElement = 706,

        /// <summary>
        /// 721 to 726 equal SpellType Projectile to Spawning in the same order; SpellType.Pulse
        /// (724) becomes PulseType.
        /// </summary>
        ProjectileType = 721,
        TrapType = 722,
        FollowerType = 723,
        PulseType = 724,
        StrikeType = 725,
        SpawnType = 726,

        ResourceMana = 761,
        ResourceHealth = 762,
        /// <summary>
        /// In 790 to 793, each Desc is its Button plus 2 (Normal 791 to 793); the easy-mode pair
        /// sits apart at 963 and 964.
        /// </summary>
        GameModeDesc = 789,
        GameModeHardCoreButton = 790,
        GameModeNormalButton = 791,
        GameModeHardcoreDesc = 792,
        GameModeNormalDesc = 793,

        /// <summary>
        /// Light unlock dialogues are 795, 800, 801 and 833, and blood ones are 796, 802 and 803;
        /// 797 to 799 are not assigned.
        /// </summary>
        Defeated = 794,
        LightUnlockDialogue = 795,
        BloodUnlockDialogue = 796,
        LightUnlockDialogue2 = 800,
        LightUnlockDialogue3 = 801,
        BloodUnlockDialogue2 = 802,
        BloodUnlockDialogue3 = 803,
        LightUnlockDialogue4 = 833,


        ControlMenu = 804,
        SpellSelectionKeyboard = 805,
        SpellSelectionController = 806,
        CastSpellSettingsMouse = 807,
        CastSpellSettingsController = 808,
        ControllerAim = 809,
        ControllerPause = 810,
        PauseKeyboard = 811,
        PauseController = 812,
        SoundSettings = 813,
        RunePageDebuff = 814,
        RunePageModifier = 815,
        RunePageBuff = 816,

        /// <summary>
        /// 818 to 831 are grouped in threes under Spring, Summer, Fall and Winter, then two for
        /// Blood. Each has a companion entry 16 higher in 834 to 847, for example
        /// ChallengeInfoNereus 826 and 842.
        /// </summary>
        ChallengeInfoTitle = 817,
        ChallengeInfoSpring1 = 818,
        ChallengeInfoSpring2 = 819,
        ChallengeInfoMounorian = 820,
        ChallengeInfoSummer1 = 821,
        ChallengeInfoSummer2 = 822,
        ChallengeInfoFeykir = 823,
        ChallengeInfoFall1 = 824,
        ChallengeInfoFall2 = 825,
        ChallengeInfoNereus = 826,
        ChallengeInfoWinter1 = 827,
        ChallengeInfoWinter2 = 828,
        ChallengeInfoHrist = 829,
        ChallengeInfoBlood1 = 830,
        ChallengeInfoParthax = 831,
        /// <summary>
        /// Sits between 831 and 834, and 833 is taken by LightUnlockDialogue4.
        /// </summary>
        Credits = 832,
        ChallengeInfoSpring1Weakness = 834,
        ChallengeInfoSpring2Weakness = 835,
        ChallengeInfoMounorianWeakness = 836,
        ChallengeInfoSummer1Weakness = 837,
        ChallengeInfoSummer2Weakness = 838,
        ChallengeInfoFeykirWeakness = 839,
        ChallengeInfoFall1Weakness = 840,
        ChallengeInfoFall2Weakness = 841,
        ChallengeInfoNereusWeakness = 842,
        ChallengeInfoWinter1Weakness = 843,
        ChallengeInfoWinter2Weakness = 844,
        ChallengeInfoHristWeakness = 845,
        ChallengeInfoBlood1Weakness = 846,
        ChallengeInfoParthaxWeakness = 847,
        ChallengeInfoWeaknessHeader = 848,

        /// <summary>
        /// 849 to 899 are not assigned.
        /// </summary>
        TutorialParticipation = 900,
        WASDKeyBoard = 901,
        ZQSDKeyboard = 902,
        Keyboardlayout = 903,

        PotionConsumeButtonsNonFrench = 904,
        PotionConsumeButtonsFrench = 905,
        EnemyImmortal = 906,
        EnhancedRune = 907,

        LoginToPlay = 908,
        LoginInAgain = 909,
        LogInAgainTitle = 910,


        /// <summary>
        /// The difficulty names ascend in value from VeryHard (959) to Easy (962).
        /// </summary>
        Stats = 950,
        Knowledge = 951,
        Kills = 952,
        Deaths = 953,
        GoldCollected = 954,
        DamageMultiplier = 955,
        PotionStrength = 956,
        Level = 957,
        Difficulty = 958,
        VeryHard = 959,
        Hard = 960,
        Normal = 961,
        Easy = 962,
        GameModeEasyDesc = 963,
        EasyMode = 964,

        /// <summary>
        /// The declaration ends at 966, but ShopLightCat (9001) is the largest value.
        /// </summary>
        ConsoleCredits = 965,
        PotionStrengthDesc = 966
    }
