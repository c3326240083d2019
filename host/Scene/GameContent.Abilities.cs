using System.Collections.Generic;
using System.Linq;
using Rentetor.ValleLia.Abilities;
using Rentetor.ValleLia.Abilities.Descriptions;
using Rentetor.ValleLia.Characters;
using Rentetor.ValleLia.PlayerRun;
using Rentetor.ValleLia.TacticMap;
using Values;
using static PlayerRun.Host.Wiring;

namespace PlayerRun.Host
{
    /// <summary>
    /// Jobs 12, 16 and 19: the abilities a level up or a medal offers. The special actions come in grades (a grade replaces the one
    /// before it); level ups draw from three pools; each character's tree gives the abilities of each level; Camouflage is
    /// bought in the barracks for 300 credits.
    /// </summary>
    internal partial class GameContent
    {
        public readonly BoolValue LevelUpUsePools = Asset<BoolValue>("LevelUpUsePools").Set("_value", true);
        public Ability NoAbility;

        private void Abilities(GameAssets assets)
        {
            var table = Shared<AbilitiesTable>().Get<List<Ability>>("_abilities");
            Ability Get(string name) => table.FirstOrDefault(a => a.name == name) ?? New(name);
            Ability New(string name)
            {
                var ability = Asset<Ability>(name);
                table.Add(ability);
                return ability;
            }
            NoAbility = New("Veteran");

            // The special actions and their grades: Grenade I to III, Medic and Repair I and II.
            var descriptions = Shared<AbilityDescriptionsTable>().Get<List<AbilityDescriptionsTable.Entry>>("_entries");
            var chains = Shared<AbilityDependencyChainsTable>().Get<List<DependencyChain>>("_chains");
            foreach ((string name, string text) in new[] { ("Grenade", "Throws a grenade"), ("Medic", "Heals an ally"), ("Repair", "Repairs a vehicle") })
            {
                var grades = new List<Ability> { Get(name), New(name + " II") };
                if (name == "Grenade") grades.Add(New(name + " III"));
                chains.Add(new DependencyChain().Set("_abilities", grades));
                for (int grade = 0; grade < grades.Count; grade++)
                {
                    Shared<AbilitySpecialActionsTable>().Get<List<AbilitySpecialActionsTable.Entry>>("_entries")
                        .Add(new AbilitySpecialActionsTable.Entry { ability = grades[grade], specialAction = Asset<SpecialActionProxy>(grades[grade].name) });
                    descriptions.Add(new AbilityDescriptionsTable.Entry { ability = grades[grade], text = $"{text} (grade {grade + 1})", type = AbilityType.SpecialAction });
                }
            }

            // The pools (ability, weight, level needed), the same three for everyone; upgrades weigh half from their second grade on.
            AbilityPool Pool(string name, params (string ability, int weight, int level)[] entries) => Asset<AbilityPool>(name).Set("_entries",
                entries.Select(e => new AbilityPool.Entry { ability = Get(e.ability), weight = e.weight, level = e.level }).ToList());
            var pools = new List<AbilityPool>
            {
                Pool("Firepower", ("Steady Aim", 20, 1), ("Quick Reload", 10, 1), ("Grenade II", 10, 2)),
                Pool("Support", ("Medic", 10, 1), ("Repair", 10, 1), ("Ammo Pack", 10, 1), ("Medic II", 10, 2)),
                Pool("Mobility", ("Sprint", 10, 1), ("Camouflage", 10, 1)),
            };
            Shared<WeightPerCompletionPerLevelTable>().Get<List<WeightPerCompletionPerLevelTable.Entry>>("_entries")
                .Add(new WeightPerCompletionPerLevelTable.Entry { weights = new WeightModifierPerLevel { percentPerLevel = { 100, 50 } } });

            // Each character's tree: two abilities a level, up to level 3.
            var tree = new AbilityTree();
            foreach ((int level, string[] names) in new[] { (1, new[] { "Steady Aim", "Medic" }), (2, new[] { "Quick Reload", "Sprint" }), (3, new[] { "Camouflage", "Grenade II" }) })
                tree.levels.Add(new AbilityTree.Level { level = level, abilities = names.Select(Get).ToList() });
            foreach (CharacterSheet character in assets.Characters.GetValue)
            {
                Shared<CharacterAbilityPoolsTable>().Get<List<CharacterAbilityPoolsTable.Entry>>("_entries")
                    .Add(new CharacterAbilityPoolsTable.Entry { character = character, pools = new AbilityPools().Set("_pools", pools) });
                Shared<CharacterAbilityTreesTable>().Get<List<CharacterAbilityTreesTable.Entry>>("_entries")
                    .Add(new CharacterAbilityTreesTable.Entry { character = character, tree = tree });
            }
            assets.Party.Set("_levelUpUsePools", LevelUpUsePools);

            // Camouflage is bought in the barracks, for each character (a level up doesn't offer it before).
            AddEntry(Shared<AbilityUnlockConditionsTable>(), "_entries", Get("Camouflage"), new CharacterMacroPrice { Credit = 300 });
        }
    }
}
