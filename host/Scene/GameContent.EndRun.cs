using System.Collections.Generic;
using System.Linq;
using Rentetor.Tools.Audio;
using Rentetor.Tools.Localization;
using Rentetor.ValleLia.Campaigns;
using Rentetor.ValleLia.Characters;
using Rentetor.ValleLia.PlayerRun.Campaign;
using Rentetor.ValleLia.PlayerRun.Credits;
using Rentetor.ValleLia.PlayerRun.Narration;
using TMPro;
using UnityEngine;
using UnityEngine.AddressableAssets;
using Values;
using static PlayerRun.Host.Wiring;

namespace PlayerRun.Host
{
    /// <summary>
    /// Jobs 22 and 23: the credits a run pays; Marco's and Eri's story arcs (no dialog yet: their epilogues are open), each with a two-line epilogue;
    /// the credits (a category, an organization and its roles, a closing category), drawn from blank text prefabs.
    /// </summary>
    internal partial class GameContent
    {
        public readonly Credits Credits = Asset<Credits>("Credits");

        private void EndRun(GameAssets assets)
        {
            // What a run pays in credits: 20 a mission won in a region, 100 a region's boss (and 2 tokens to each member alive to see
            // it fall); a coin left, a tenth of a credit.
            Shared<FullRunStructure>().Set("_coinToCreditConvertRatio", new FloatValueRef(0.1f));
            foreach (CampaignSheet way in new[] { DesertWay, JungleWay, FinalWay })
            foreach (RegionSheet region in way.Get<List<RegionSheet>>("_regions"))
                region.Set("_creditPerMission", 20).Set("_creditBossKill", 100).Set("_tokenBossKill", 2);

            var arcs = Shared<CharacterStoryArcsTable>();
            foreach ((int index, string[] lines) in new[] { (0, new[] { "Marco goes back to the Regular Army.", "He keeps the medals in a shoebox." }),
                         (1, new[] { "Eri opens a bar by the sea.", "Her grenades stay behind the counter." }) })
            {
                CharacterSheet sheet = assets.Characters.GetValue[index];
                var text = Entry("NarrationText", typeof(Epilogue), ("lines", lines.Select(l => new LocalizedStringHandler("Epilogues", l)).ToList()));
                var epilogue = Asset<Epilogue>(sheet.name + " epilogue").Set("_music", Asset<AudioEvent>("Epilogue music")).Set("_text", text)
                    .Set("_illustrationReference", new AssetReferenceAtlasedSprite().Set("m_AssetGUID", sheet.name + " epilogue art"));
                AddEntry(arcs, "_entries", sheet, Asset<CharacterStoryArc>(sheet.name + " story arc").Set("_entries", new List<ConditionalStoryArcDialog>())
                    .Set("_epilogue", epilogue));
            }

            // Blank text prefabs (their art in the game), active under an inactive holder so that their copies show.
            Transform holder = Node("CreditsPrefabs", null, false).transform;
            TextMeshProUGUI Prefab(string name) => Node(name, holder).Add<TextMeshProUGUI>();
            TextMeshProUGUI title = Prefab("CreditsTitle"), role = Prefab("CreditsRole"), content = Prefab("CreditsContent");
            CreditsEntry Category(string name) => Asset<Category>(name).Set("_name", Entry("Name", typeof(Category), ("name", name))).Set("_namePrefab", title);
            Role Role(string name, string names) => Asset<Role>(name).Set("_roleName", name).Set("_content", names)
                .Set("_additionalChildrenPrefabs", new List<GameObject>());
            var studio = Asset<Organization>("Studio").Set("_name", Entry("Name", typeof(Organization), ("name", "Rentetor"), ("localizedName", new LocalizedStringHandler("Credits", "Rentetor"))))
                .Set("_roles", new List<Role> { Role("Programming", "The player-run team"), Role("Art", "The pixel crew") })
                .Set("_namePrefab", title).Set("_rolePrefab", role).Set("_contentPrefab", content);
            Credits.Set("_entries", new List<CreditsEntry> { Category("Metal Slug Tactics"), studio, Category("Thanks for playing") });
        }
    }
}
