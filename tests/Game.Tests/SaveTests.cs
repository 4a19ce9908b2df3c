/*
 * Checks that SaveManager writes each slot's progress to Saves.json and reads it back, optionally
 * encrypted, and that it reads a save of the older binary format once through
 * SaveManagerMonoBehaviour. Boot rebuilds the host per test, and reboots on the same folder prove
 * what reached the disk. Item, Entry and the Fireball, Frost and Burn lookups give fixed assets
 * and table rows, so the asserts can compare whole arrays. WriteOlderSave uses the older reader's
 * own private methods and field list, so the file it writes follows whatever order and encoding
 * that reader uses.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Text.Json;
using UnityEngine;
using Xunit;

public class SaveTests
{
	/// <summary>
	/// Set returns the object it sets, so the new asset comes back with its id already filled in.
	/// </summary>
	static T Item<T>(string id) where T : ScriptableObject => ScriptableObject.CreateInstance<T>().Set("id", id);

	/// <summary>
	/// Boots on folder and runs the first frames, in which the save-tracked assets set themselves up. A spell and a
	/// second rune join the items first, as the asset files would hold them; encryption, when asked, is set on the
	/// SaveManager asset before its instance is made.
	/// </summary>
	static void Boot(string folder, bool encrypt = false)
	{
		HostRunner.Boot(folder, System.IO.TextWriter.Null);
		EngineHost.RegisterAsset("Items/Spells/Fireball", Item<Spell>("spell-fireball"));
		EngineHost.RegisterAsset("Items/Runes/Frost", Item<Rune>("rune-frost"));
		GameManager.Instance.Set("staticData", null); // made again with them on its next read
		if (encrypt)
		{
			var asset = Resources.Load<SaveManager>("SaveManager");
			asset._UseEncryption = true;
			asset._EncryptionKey = "slots";
			asset._IV = Encoding.ASCII.GetBytes("0123456789abcdef");
		}
		HostRunner.Execute("wait 1");
	}

	static Spell Fireball => GameManager.StaticData.Spells.Single(s => s.ID == "spell-fireball");
	static Rune Frost => GameManager.StaticData.Runes.Single(r => r.ID == "rune-frost");
	/// <summary>
	/// Burn is looked up by name and is unlocked even in a fresh slot, as the slot 1 asserts show.
	/// </summary>
	static Rune Burn => GameManager.StaticData.Runes.Single(r => r.NameOfItem == TextMarker.BurnName);

	static ItemEntry Entry(string scene, string item, ItemBehaviour behaviour) =>
		new ItemEntry().Set("Scene", scene).Set("Item", item).Set("Behaviour", behaviour);

	[Fact]
	public void ProgressSavedToASlotLoadsBackAsItWasAndEachSlotKeepsItsOwn()
	{
		Boot(StartTests.NewFolder());
		var saves = SaveManager.Instance;
		var player = PlayerInfo.Instance;
		// The item and boss tables are swapped for two known rows each, so the loaded state can be
		// checked row by row.
		Functions.Instance.Set("itemEntries", new[] { Entry("Lobby", "Chest", ItemBehaviour.PickUp), Entry("Arena", "Vase", ItemBehaviour.Breakable) });
		Functions.Instance.Set("checkOnBosses", new[] { new BossEntry().Set("BossName", "Parthax"), new BossEntry().Set("BossName", "Golem") });

		// A new game in the second slot.
		saves.CreateSave(1, out var existed);
		Assert.False(existed);
		player.CurrentGold = 7;
		// Slot 1's saved state is its 7 gold and the Golem choice, written when that choice is
		// made.
		Functions.Instance.GoodOrEvilChoice(false, "Golem"); // the first outcome of a boss saves

		// More progress in the first slot.
		saves.CreateSave(0, out existed);
		Assert.False(existed);
		player.CurrentGold = 120;
		// The 300 XP is what the loaded slot later shows as level 2 with 3 spell points.
		player.GainXP(300);
		player.UnlockSpell(Fireball);
		player.UnlockRune(Frost, false);
		// Frost goes into rune slot 2 of the first bar spell, so the loaded runes read null, null,
		// Frost, null.
		SpellbarManager.Instance.SpellBar.ActiveSpells[0].SetRune(2, Frost);
		SeasonManager.Instance.CurrentSeason = Season.Fall;
		SeasonManager.Instance.ReachInSeason = 3;
		Functions.Instance.UpdateItem("Lobby", "Chest");
		// The Parthax choice saves slot 0, the chest pickup just before it included, and a loaded
		// choice for Parthax also reads him as dead.
		Functions.Instance.GoodOrEvilChoice(true, "Parthax");

		// Play on without saving.
		player.CurrentGold = 5;
		SpellbarManager.Instance.SpellBar.ClearAll();
		SeasonManager.Instance.CurrentSeason = Season.Winter;
		Functions.Instance.ResetEntries();

		saves.CreateSave(0, out existed);
		Assert.True(existed);
		Assert.Equal(5, player.CurrentGold); // reusing a slot loads nothing
		// Load replaces the unsaved state with what the Parthax choice wrote.
		saves.Load(0);
		Assert.Equal(120, player.CurrentGold);
		Assert.Equal(2, player.CurrentLvl);
		Assert.Equal(300, player.CurrentExp);
		Assert.Equal(3, player.SpellPoints);
		Assert.Equal(new[] { Fireball }, player.UnlockedSpells.Where(s => s != null));
		// Burn comes before Frost, the rune a fresh slot already has, then the one unlocked later.
		Assert.Equal(new[] { Burn, Frost }, player.UnlockedRunes.Where(r => r != null));
		Assert.True(Fireball.Unlocked && Frost.Unlocked && Burn.Unlocked);
		var bar = SpellbarManager.Instance.SpellBar.ActiveSpells.Single();
		Assert.Same(Fireball, bar.Spell);
		Assert.Equal(new[] { null, null, Frost, null }, bar.Runes);
		Assert.Equal(Season.Fall, SeasonManager.Instance.CurrentSeason);
		Assert.Equal(3, SeasonManager.Instance.ReachInSeason);
		Assert.True(Functions.Instance.HasBeenPickedUp("Lobby", "Chest"));
		Assert.False(Functions.Instance.HasBeenPickedUp("Arena", "Vase"));
		Assert.True(Functions.Instance.CheckIfGoodOrEvilChoice("Parthax"));
		Assert.True(Functions.Instance.CheckIfBossIsDead("Parthax"));
		Assert.True(Functions.Instance.CheckIfGoodOrEvilChoice("Golem"));

		// Loading slot 1 afterwards shows that nothing of slot 0's progress leaks across.
		saves.Load(1);
		Assert.Equal(7, player.CurrentGold);
		Assert.Equal(1, player.CurrentLvl);
		Assert.Equal(0, player.SpellPoints);
		Assert.DoesNotContain(player.UnlockedSpells, s => s != null);
		// The Unlocked flags sit on the shared spell and rune assets, so the load has to clear
		// them as well as the lists.
		Assert.False(Fireball.Unlocked || Frost.Unlocked);
		Assert.Equal(new[] { Burn }, player.UnlockedRunes.Where(r => r != null));
		Assert.Empty(SpellbarManager.Instance.SpellBar.ActiveSpells);
		Assert.Equal(Season.Spring, SeasonManager.Instance.CurrentSeason);
		Assert.False(Functions.Instance.HasBeenPickedUp("Lobby", "Chest"));
		Assert.False(Functions.Instance.CheckIfGoodOrEvilChoice("Parthax"));
		Assert.True(Functions.Instance.CheckIfGoodOrEvilChoice("Golem"));
		// Golem's choice is recorded without his death, so the choice and the death are kept
		// apart.
		Assert.False(Functions.Instance.CheckIfBossIsDead("Golem"));
	}

	[Fact]
	public void AnEncryptedFileIsNoJsonReadsBackAfterARebootAndLosesADeletedSlot()
	{
		var folder = StartTests.NewFolder();
		Boot(folder, encrypt: true);
		var saves = SaveManager.Instance;
		// Three slots are saved with gold 100, 101 and 102, in that order.
		for (int slot = 0; slot < 3; slot++)
		{
			saves.CreateSave(slot, out _);
			PlayerInfo.Instance.CurrentGold = 100 + slot;
			saves.StartSave();
		}
		// Slot 1 is deleted after all three are written, so the file on disk must lose it.
		saves.DeleteSave(saves._Saves.Single(s => s.SaveID == 1));

		var text = File.ReadAllText(Path.Combine(folder, "Saves.json"));
		// The encrypted file does not parse as JSON, and field names such as _currentGold do not
		// appear in it.
		Assert.ThrowsAny<JsonException>(() => JsonDocument.Parse(text));
		Assert.DoesNotContain("_currentGold", text);

		// A reboot with the same key and IV set on the asset reads the file back.
		Boot(folder, encrypt: true);
		// Only slots 0 and 2 remain, each with its own gold.
		Assert.Equal(new[] { 0, 2 }, SaveManager.Instance._Saves.Select(s => s.SaveID));
		SaveManager.Instance.Load(2);
		Assert.Equal(102, PlayerInfo.Instance.CurrentGold);
		SaveManager.Instance.Load(0);
		Assert.Equal(100, PlayerInfo.Instance.CurrentGold);
	}

	[Fact]
	public void EachSaveAddsOnlyThePlayTimeSinceTheLastOne()
	{
		Boot(StartTests.NewFolder());
		SaveManager.Instance.CreateSave(0, out _);
		HostRunner.Execute("wait 2");
		SaveManager.Instance.StartSave();
		HostRunner.Execute("wait 2");
		SaveManager.Instance.StartSave();

		var played = SaveManager.Instance.ActiveSave.TimePlayed;
		// If each save added all the time since startup, the second save would total about twice
		// the clock and fall outside this range.
		Assert.InRange(played, (int)Time.realtimeSinceStartup - 2, (int)Time.realtimeSinceStartup);
	}

	/// <summary>
	/// A save of the older format, as SaveManagerMonoBehaviour.Load reads it, of the save-tracked assets as they are
	/// now: season and time played, every asset's ID, then each asset's save fields after its ID, in the reader's
	/// order and forms (strings encrypted, the experience a float, [SaveClass] arrays in one buffer).
	/// </summary>
	internal static void WriteOlderSave(string path)
	{
		// The older format's reader, whose private methods and field list are reached by
		// reflection below.
		var reader = UnitySingleton<SaveManagerMonoBehaviour>.Instance;
		var type = typeof(SaveManagerMonoBehaviour);
		const BindingFlags hidden = BindingFlags.NonPublic | BindingFlags.Instance;
		// Invokes a non-public instance method of the reader by name with the given arguments.
		object Call(string method, params object[] args) => type.GetMethod(method, hidden).Invoke(reader, args);
		// A SavableObject is written as its ID, any other value as its ToString and null as
		// NULL_ITEM_VALUE, all through the reader's EncryptString so its Load can read them back.
		string Encrypt(object value) => (string)Call("EncryptString", (value as SavableObject)?.ID ?? value?.ToString() ?? SaveManagerMonoBehaviour.NULL_ITEM_VALUE);
		// The reader's own list of save-tracked assets sets the order in which the IDs and fields
		// are written.
		var savables = (List<SavableObject>)type.GetField("savableObjectsSO", hidden).GetValue(reader);
		using var writer = new BinaryWriter(File.Create(path));
		// The season comes first, then 3725 as the time played, which the migration test later
		// expects to carry over.
		writer.Write(Encrypt(Season.Spring));
		writer.Write(3725);
		// Every asset's ID is written before any asset's fields.
		foreach (var savable in savables) writer.Write(Encrypt(savable));
		// GetFieldsInfo's list is written in reverse with its first reversed entry skipped, the
		// order in which the reader takes each asset's fields.
		foreach (var savable in savables)
			foreach (var field in ((IEnumerable<AttributeFieldInfo>)Call("GetFieldsInfo", savable.GetType())).Reverse().Skip(1))
			{
				var value = field.Info.GetValue(savable);
				// An array of savable objects is written item by item as encrypted IDs.
				if (field.Attr.CollectionMode == CollectionMode.Array && field.Attr.IsSavableObject)
					foreach (var item in (object[])value) writer.Write(Encrypt(item));
				else if (field.Attr.CollectionMode == CollectionMode.Array)
				{
					// Other arrays go through the reader's CreateBuffer and are written as a byte
					// count followed by the bytes.
					var buffer = (byte[])type.GetMethod("CreateBuffer", hidden).MakeGenericMethod(typeof(SavableObject)).Invoke(reader, new object[] { field.Info, savable });
					writer.Write(buffer.Length);
					writer.Write(buffer);
				}
				else if (field.Info.Name == "currentXP") writer.Write((float)(int)value);
				else writer.Write(Encrypt(value));
			}
	}

	[Fact]
	public void ASaveOfTheOlderFormatIsOfferedLoadedThroughItsReaderAndSavedInTheCurrentFormat()
	{
		var folder = StartTests.NewFolder();
		Boot(folder);
		PlayerInfo.Instance.CurrentGold = 77;
		// The experience is set on the field itself to 300, which the writer stores as a float.
		PlayerInfo.Instance.Set("currentXP", 300);
		SeasonManager.Instance.CurrentSeason = Season.Summer;
		Functions.Instance.Set("checkOnBosses", new[] { new BossEntry().Set("BossName", "Parthax").Set("Set", true) });
		Functions.Instance.Set("itemEntries", new[] { Entry("Lobby", "Chest", ItemBehaviour.PickUp).Set("Value", true) });
		var magmaShot = GameManager.StaticData.Spells.Single(s => s.SpellPrefab?.Spell == SpellEnum.MagmaShot);
		// The bar is given as IDs: Fireball with Frost in its first rune slot and Magma Shot with
		// four empty slots.
		SpellbarManager.Instance.Set("spellBarIDS", new[] { new SpellComp(Fireball.ID, new[] { Frost.ID, null, null, null }), new SpellComp(magmaShot.ID, new string[4]) });
		// The file is named SaveSlot2 but loads into slot index 1, as the load menu's second slot
		// does.
		var oldSave = Path.Combine(folder, "StreamingAssets", "SaveSlot2.txt");
		WriteOlderSave(oldSave);

		// With only the old file on disk, the title menu offers Load Game.
		Assert.Contains("LoadGameButton/Text: Load Game", StartTests.Play(folder, "wait 3", "press Space", "wait 3", "screen"));
		// A fresh boot starts at 0 gold, so the 77 afterwards can only come from the old file.
		Boot(folder);
		Assert.Equal(0, PlayerInfo.Instance.CurrentGold);
		UnitySingleton<SaveManagerMonoBehaviour>.Instance.Load(oldSave, 1); // as the load menu's slot 2 does

		Assert.Equal(77, PlayerInfo.Instance.CurrentGold);
		// Reading the old file deletes it once its content is saved in the current format.
		Assert.False(File.Exists(oldSave));
		// After another reboot, Saves.json holds that one save, in slot 1.
		Boot(folder);
		Assert.Equal(1, SaveManager.Instance._Saves.Single().SaveID);
		SaveManager.Instance.Load(1);
		Assert.Equal(77, PlayerInfo.Instance.CurrentGold);
		Assert.Equal(300, PlayerInfo.Instance.CurrentExp);
		Assert.Equal(Season.Summer, SeasonManager.Instance.CurrentSeason);
		Assert.True(Functions.Instance.HasBeenPickedUp("Lobby", "Chest"));
		Assert.True(Functions.Instance.CheckIfGoodOrEvilChoice("Parthax"));
		// the bar is rebuilt from the old file before the slot is written, and the old file's time played carries over
		Assert.Equal(new[] { Fireball.ID, magmaShot.ID }, SpellbarManager.Instance.SpellBar.ActiveSpells.Select(c => c.Spell.ID));
		Assert.Equal(Frost, SpellbarManager.Instance.SpellBar.ActiveSpells[0].Runes[0]);
		// The old 3725 seconds plus the seconds played since stay under 3800.
		Assert.InRange(SaveManager.Instance.ActiveSave.TimePlayed, 3725, 3800);
	}
}
