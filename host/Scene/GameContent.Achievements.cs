/*
 * Builds the "Marco's Victory" end-of-run condition from the shared victory condition and Marco's
 * sheet, and makes it the price of a new Tank Buster kit for Tarma and of that kit's own ability.
 * Then it gives four named conditions their achievement names and descriptions, and two of them
 * icons. Characters are taken by their position in the player character list.
 */
using System.Collections.Generic;
using System.Linq;
using Rentetor.Tools.FSM;
using Rentetor.Tools.Localization;
using Rentetor.ValleLia.Abilities;
using Rentetor.ValleLia.Characters;
using Rentetor.ValleLia.PlayerRun;
using Rentetor.ValleLia.PlayerRun.Achievements;
using Rentetor.ValleLia.PlayerRun.Narration;
using Rentetor.ValleLia.Weapons;
using Seaven;
using static PlayerRun.Host.Wiring;

namespace PlayerRun.Host
{
    /// <summary>
    /// Job 31: the achievements' names and descriptions; "Marco's Victory" (a run won with Marco, with its achievement)
    /// unlocks Tarma's Tank Buster kit; Fio's unlock, Tarma's "Town cleared" and "Heavy Hitter" are listed with theirs.
    /// </summary>
    internal partial class GameContent
    {
        public NarrationConditionTextTable AchievementNames, AchievementDescriptions;
        public NarrationConditionSpriteTable AchievementIcons;

        private void Achievements(GameAssets assets)
        {
            // Marco is the first sheet of the player characters, Tarma the third.
            CharacterSheet marco = assets.Characters.GetValue[0];
            var victory = Shared<VictoryEndRunCondition>();
            // The same shared victory condition is set as both the end-run and the victory
            // condition, with Marco's sheet as the only one listed.
            var marcoVictory = Asset<CharacterEndRunCondition>("Marco's Victory").Set("_achievementData", Asset<SeavenAchievement>("MARCO_VICTORY"))
                .Set("_endRunCondition", (FsmCondition)victory).Set("_victoryCondition", (FsmCondition)victory).Set("_sheets", new List<CharacterSheet> { marco });
            Shared<SavableDialogConditionsTable>().Get<List<SavableDialogCondition>>("_conditions").Add(marcoVictory);
            // Tarma's Tank Buster kit is unlocked by it (it has no other price).
            CharacterSheet tarma = assets.Characters.GetValue[2];
            // First throws if Tarma has no starting configuration. The new kit keeps the first
            // weapon of Tarma's first kit, adds the Rocket Launcher and copies that kit's
            // abilities.
            CharacterStartingConfiguration tarmaKits = Shared<CharacterStartingConfigurationsTable>().Get<List<CharacterStartingConfiguration>>("_entries")
                .First(c => c.character == tarma);
            (StartingKit kit, string text) tankBuster = Kit("Tank Buster", "Rockets for the rebels' tanks", tarmaKits.kits[0].weapons.Take(1)
                .Append(Shared<WeaponsTable>().Get<List<WeaponSheet>>("_weapons").First(w => w.name == "Rocket Launcher")).ToArray(), tarmaKits.kits[0].abilities.ToArray());
            // Appended after Tarma's kits; the price below is set on index 1, which is this kit
            // when Tarma had exactly one kit before.
            tarmaKits.kits.Add(tankBuster.kit);
            // The kit text dictionary's TryGetValue is invoked by reflection, so its out value
            // comes back in args[1]. If Tarma has no entry it stays null and the Add below fails.
            var args = new object[] { tarma, null };
            KitTexts.Get("_entries").GetType().GetMethod("TryGetValue").Invoke(KitTexts.Get("_entries"), args);
            ((List<LocalizedStringHandler>)args[1]).Add(new LocalizedStringHandler("Kits", tankBuster.text));
            KitPrice(tarma, 1, new CharacterMacroPrice { Condition = marcoVictory });
            // The kit brings an ability of its own, unlocked by the same achievement.
            var tankHunter = Asset<Ability>("Tank Hunter");
            // The ability is added to the abilities table as well as to the kit, and gets the same
            // achievement as its unlock price.
            Shared<AbilitiesTable>().Get<List<Ability>>("_abilities").Add(tankHunter);
            tankBuster.kit.abilities.Add(tankHunter);
            AddEntry(Shared<AbilityUnlockConditionsTable>(), "_entries", tankHunter, new CharacterMacroPrice { Condition = marcoVictory });

            // Kept in public fields as well as being handed to DisplayAchievement, which reads
            // names and descriptions from them.
            var names = AchievementNames = Asset<NarrationConditionTextTable>("AchievementNames");
            var descriptions = AchievementDescriptions = Asset<NarrationConditionTextTable>("AchievementDescriptions");
            Shared<DisplayAchievement>().Set("_displayName", names).Set("_description", descriptions);
            void Named(string condition, string name, string description)
            {
                // Conditions are found by name among all assets, and First throws if none has that
                // name.
                SavableDialogCondition sheet = AllAssets().OfType<SavableDialogCondition>().First(c => c.name == condition);
                AddEntry(names, "_entries", sheet, new LocalizedStringHandler("Achievements", name));
                AddEntry(descriptions, "_entries", sheet, new LocalizedStringHandler("Achievements", description));
            }
            Named("Marco's Victory", "Marco's Victory", "Win a run with Marco");
            Named("FioUnlock", "Comrades in Arms", "Start a run with Marco and Eri");
            Named("Town cleared", "Town Cleared", "Beat the boss of the Desert Town");
            Named("Heavy Hitter", "Heavy Hitter", "Deal 8 damage in one attack with Marco");
            // A condition's art, where an achievement shows (its name printed as the image's): Marco's Victory's and Comrades in Arms'.
            AchievementIcons = Asset<NarrationConditionSpriteTable>("AchievementIcons");
            // The icon's name is what gets printed as the image's sprite when the achievement
            // shows.
            AddEntry(AchievementIcons, "_entries", marcoVictory, Icon("Marco's Victory medal"));
            AddEntry(AchievementIcons, "_entries", AllAssets().OfType<SavableDialogCondition>().First(c => c.name == "FioUnlock"), Icon("Comrades in Arms icon"));
        }
    }
}
