/*
 * Builds the game content in one constructor pass: weapon, ability, character, difficulty and
 * enemy assets are fetched by name, given their values and added to shared tables and to the game
 * assets' character list. Tables are filled through named field access (Get, Set, Unwired) and
 * through AddEntry, so field names are strings checked only at run time. Order matters:
 * WeaponPanels, called last, walks the filled weapons table and finds the Rocket Launcher by the
 * name given here.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Rentetor.Tools.Localization;
using Rentetor.Tools.Stats;
using Rentetor.ValleLia.Abilities;
using Rentetor.ValleLia.Characteristics;
using Rentetor.ValleLia.Characters;
using Rentetor.ValleLia.Difficulty;
using Rentetor.ValleLia.LevelBuilding;
using Rentetor.ValleLia.PlayerRun;
using Rentetor.ValleLia.PlayerRun.Narration;
using Rentetor.ValleLia.Weapons;
using static PlayerRun.Host.Wiring;

namespace PlayerRun.Host
{
    /// <summary>
    /// The game content the jobs need, in its plainest working form: characters (10 HP each) with their starting kits, weapons,
    /// abilities, difficulties and enemies (what the project's content assets hold).
    /// </summary>
    internal partial class GameContent
    {
        public readonly Characteristic MaxAmmo = Asset<Characteristic>("MaxAmmo");
        public readonly Characteristic AmmoPerAttack = Asset<Characteristic>("AmmoPerAttack");
        public readonly WeaponSlotsConstraints Slots = Asset<WeaponSlotsConstraints>("WeaponSlots");
        public readonly DifficultySettingsList AllDifficulties = Asset<DifficultySettingsList>("AllDifficulties");
        public readonly Statistic RunWon = Asset<Statistic>("RunWon");
        public readonly EnemySheetsTable Enemies = Asset<EnemySheetsTable>("Enemies");
        public readonly CharacterLocalizedTextTable CharacterNames = Asset<CharacterLocalizedTextTable>("CharacterNames");
        public readonly CharacterLocalizedTextTable UnlockTexts = Asset<CharacterLocalizedTextTable>("UnlockTexts");
        public readonly StartingKitTextTable KitTexts = Asset<StartingKitTextTable>("StartingKitTexts");

        public GameContent(GameAssets assets)
        {
            // Weapons: each slot takes its systems; a pistol shoots for free (infinite ammo).
            WeaponSystem pistol = Asset<WeaponSystem>("Pistol"), heavy = Asset<WeaponSystem>("Heavy");
            // Slot ids keep their casing as written. Primary accepts only the pistol system and
            // special only the heavy one, so the Handgun fits the first slot and the other three
            // weapons fit the second.
            Slots.Get<List<WeaponSlotsConstraints.Slot>>("_slots").AddRange(new[]
            {
                new WeaponSlotsConstraints.Slot { slotId = "Primary", systems = { pistol } },
                new WeaponSlotsConstraints.Slot { slotId = "special", systems = { heavy } },
            });
            // The numbers are max ammo, then ammo per attack. At 1 per attack, the Heavy Machine
            // Gun's 200 last 200 attacks, and the Rocket Launcher's 30 and the Shotgun's 20 work
            // the same way. The Handgun's 0 and 0 are its free shooting.
            WeaponSheet handgun = Weapon("Handgun", pistol, 0, 0), hmg = Weapon("Heavy Machine Gun", heavy, 200, 1),
                rockets = Weapon("Rocket Launcher", heavy, 30, 1), shotgun = Weapon("Shotgun", heavy, 20, 1);
            // Handgun comes first in the table, so when WeaponPanels adds one icon per distinct
            // system, it meets the pistol system before the heavy one.
            Shared<WeaponsTable>().Get<List<WeaponSheet>>("_weapons").AddRange(new[] { handgun, hmg, rockets, shotgun });

            // Abilities; the ammo pack gives +50% max ammo.
            Ability grenade = Asset<Ability>("Grenade"), ammoPack = Asset<Ability>("Ammo Pack"), repair = Asset<Ability>("Repair"),
                medic = Asset<Ability>("Medic"), armor = Asset<Ability>("Thick Armor");
            Shared<AbilitiesTable>().Get<List<Ability>>("_abilities").AddRange(new[] { grenade, ammoPack, repair, medic, armor });
            // A fresh Modifiers object with one entry, MaxAmmo at 50 percent; 50 percent of the
            // Heavy Machine Gun's 200 is 100.
            var ammoBonus = new Modifiers();
            ammoBonus.Get<List<Modifiers.Modifier>>("_entries").Add(new Modifiers.Modifier { characteristic = MaxAmmo, percent = 50 });
            Shared<AbilityModifiersTable>().Get<List<AbilityModifiersTable.Entry>>("_entries")
                .Add(new AbilityModifiersTable.Entry { ability = ammoPack, modifiers = ammoBonus });

            // Characters and their kits: Marco has two kits and a third one to buy; Fio joins once Marco and Eri started a run.
            CharacterSheet marco = Character(assets, "Marco"), eri = Character(assets, "Eri"), tarma = Character(assets, "Tarma"),
                fio = Character(assets, "Fio");
            // Kit indices count from 0 in call order: Assault is 0, Demolition 1 and Veteran 2,
            // which is the index KitPrice is given below.
            Kits(marco, Kit("Assault", "Balanced firepower", new[] { handgun, hmg }, grenade),
                Kit("Demolition", "Heavy ordnance", new[] { handgun, rockets }, grenade, ammoPack),
                Kit("Veteran", "For the seasoned", new[] { handgun, shotgun }, medic));
            Kits(eri, Kit("Grenadier", "Close quarters", new[] { handgun, shotgun }, grenade));
            Kits(tarma, Kit("Mechanic", "Keeps the tanks rolling", new[] { handgun, hmg }, repair));
            Kits(fio, Kit("Supply", "Never runs dry", new[] { handgun, hmg }, ammoPack));
            KitPrice(marco, 2, new CharacterMacroPrice { Credit = 1000 });
            // One condition object, needing Marco and Eri to have started a run, is registered
            // both as Fio's unlock condition and as the one savable dialog condition, so both
            // tables point to the same instance.
            var fioUnlock = Asset<TeamStartRunCondition>("FioUnlock").Set("_sheets", new List<CharacterSheet> { marco, eri }).Unwired("_achievementData");
            AddEntry(Shared<CharacterUnlockConditionsTable>(), "_entries", fio, fioUnlock);
            // The dialog conditions the end of a run evaluates (and keeps once met): Fio's unlock.
            Shared<SavableDialogConditionsTable>().Set("_conditions", new List<SavableDialogCondition> { fioUnlock });

            // Difficulties: each one opens once the one before is won; Normal gives the team thick armor.
            DifficultySetting normal = Asset<DifficultySetting>("Normal"), hard = Asset<DifficultySetting>("Hard"),
                insane = Asset<DifficultySetting>("Insane");
            AllDifficulties.Set(new[] { normal, hard, insane });
            Shared<PlayerDifficultyTable>().Get<List<PlayerDifficultyTable.Settings>>("_settings")
                .Add(new PlayerDifficultyTable.Settings { difficulty = normal, abilities = { armor } });

            // Enemies: Mars People never come at Normal; the Big Shiee comes once 10 rebels fell.
            EnemySheet rebel = Asset<EnemySheet>("Rebel Soldier"), mars = Asset<EnemySheet>("Mars People"), shiee = Asset<EnemySheet>("Big Shiee");
            mars.Get<List<EnemyUnlockCondition>>("_unlockConditions").Add(Asset<DifficultyEnemyUnlockCondition>("MarsUnlock")
                .Set("_difficultiesExcludedFrom", new List<DifficultySetting> { normal }));
            shiee.Get<List<EnemyUnlockCondition>>("_unlockConditions").Add(Asset<KillCountEnemyUnlockCondition>("ShieeUnlock")
                .Set("_toKill", new List<EnemySheet> { rebel }).Set("_requiredKillCount", 10));
            Enemies.Get<List<EnemySheet>>("_sheets").AddRange(new[] { rebel, mars, shiee });

            // These builders run once the base content is in its tables. WeaponPanels stays last
            // because it reads the weapons table filled above.
            Objectives();
            Campaigns();
            PowDifficulties();
            Abilities(assets);
            Rewards(assets);
            Meta(assets);
            Mods();
            Outpost();
            EndRun(assets);
            Narration(assets);
            Audio(assets);
            Combat(assets);
            Achievements(assets);
            Tutorials(assets);
            DialogConditionsA(assets);
            DialogConditionsB(assets);
            Characters(assets);
            WeaponPanels();
        }

        /// <summary>
        /// Each weapon gets its system and two characteristic entries here. WeaponPanels later
        /// appends HitsPerAttack at 1, so every weapon in the table ends with three entries.
        /// </summary>
        private WeaponSheet Weapon(string name, WeaponSystem system, int maxAmmo, int ammoPerAttack)
        {
            var weapon = Asset<WeaponSheet>(name).Set("_system", system);
            var values = weapon.Get<CharacteristicValues>("_characteristics").Get<List<CharacteristicValues.Entry>>("_entries");
            values.Add(new CharacteristicValues.Entry { characteristic = MaxAmmo, value = maxAmmo });
            values.Add(new CharacteristicValues.Entry { characteristic = AmmoPerAttack, value = ammoPerAttack });
            return weapon;
        }

        /// <summary>
        /// Every character starts at 10 Health and is added to the game assets' characters. The key
        /// ("Characters", name) serves both the display name and the CharacterNames entry, while
        /// the unlock text's key adds " is unlocked!", as in "Marco is unlocked!".
        /// </summary>
        private CharacterSheet Character(GameAssets assets, string name)
        {
            var sheet = Asset<CharacterSheet>(name).Set("_localizedDisplayName", new LocalizedStringHandler("Characters", name));
            sheet.Get<CharacteristicValues>("_characteristics").Get<List<CharacteristicValues.Entry>>("_entries")
                .Add(new CharacteristicValues.Entry { characteristic = Health, value = 10 });
            assets.Characters.Add(sheet);
            AddEntry(CharacterNames, "_entries", sheet, new LocalizedStringHandler("Characters", name));
            AddEntry(UnlockTexts, "_entries", sheet, new LocalizedStringHandler("Characters", name + " is unlocked!"));
            return sheet;
        }

        /// <summary>
        /// Copies the weapon array and the ability arguments into new lists and pairs the kit with
        /// its description, which Kits splits apart again.
        /// </summary>
        private static (StartingKit kit, string text) Kit(string name, string text, WeaponSheet[] weapons, params Ability[] abilities)
            => (new StartingKit { kitName = name, weapons = weapons.ToList(), abilities = abilities.ToList() }, text);

        /// <summary>
        /// The kit list and the text list are both taken from the same array in one order, so text
        /// i describes kit i; all of a character's kits go in one call.
        /// </summary>
        private void Kits(CharacterSheet sheet, params (StartingKit kit, string text)[] kits)
        {
            Shared<CharacterStartingConfigurationsTable>().Get<List<CharacterStartingConfiguration>>("_entries")
                .Add(new CharacterStartingConfiguration { character = sheet, kits = kits.Select(k => k.kit).ToList() });
            AddEntry(KitTexts, "_entries", sheet, kits.Select(k => new LocalizedStringHandler("Kits", k.text)).ToList());
        }

        /// <summary>The barracks price of a character's kit (a kit with no price is free).</summary>
        private static void KitPrice(CharacterSheet sheet, int kitIndex, CharacterMacroPrice price)
        {
            // The entry type is nested and non-public, so it is looked up by name and created with
            // non-public constructors allowed. A wrong name leaves entryType null, and
            // CreateInstance then throws.
            Type entryType = typeof(BarracksPriceTable).GetNestedType("CharacterBarracksPrice", BindingFlags.NonPublic);
            // kitIndex default entries come before the price, so the price sits at the kit's own
            // index: for Veteran, kitIndex 2, the list is default, default, price.
            var prices = new List<CharacterMacroPrice>(new CharacterMacroPrice[kitIndex]) { price };
            object entry = Activator.CreateInstance(entryType, true).Set("_unlockKitPrices", new CharacterMacroPriceListValueRef(prices));
            AddEntry(Shared<BarracksPriceTable>(), "_entries", sheet, entry);
        }

        /// <summary>Adds an entry to a table's serialized dictionary.</summary>
        private static void AddEntry(object table, string field, object key, object value)
        {
            // The field's own Add method is looked up by name and invoked with untyped arguments,
            // so a key or value of the wrong type fails only when Invoke runs, with an
            // ArgumentException.
            object dictionary = table.Get(field);
            dictionary.GetType().GetMethod("Add").Invoke(dictionary, new[] { key, value });
        }
    }
}
