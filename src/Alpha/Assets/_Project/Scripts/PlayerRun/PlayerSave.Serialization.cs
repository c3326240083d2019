/*
 * Save keys for the remaining parts of PlayerSave: profiles, options, tutorials, macro, run,
 * campaign and tactic map data, narration, the four character stat tables, difficulty completion
 * and difficulty. PerformSaveOperation hands each key to the platform manager together with its
 * part's data.
 */
namespace Rentetor.ValleLia.PlayerRun
{
    public partial class PlayerSave
    {
        private const string PROFILESKEY = "Profiles";
        /// <summary>
        /// Used by both the system options and the profile options; the two entries differ only in
        /// their meta flag.
        /// </summary>
        private const string OPTIONSKEY = "Options";
        private const string TUTORIALSKEY = "Tutorials";
        private const string MACROKEY = "Macro";
        private const string FULLRUNKEY = "FullRun";
        private const string CAMPAIGNKEY = "Campaign";
        private const string TACTICMAPKEY = "TacticMap";
        private const string TACTICMAPREWINDKEY = "TacticMapRewind";
        private const string FULLRUNNARRATIONKEY = "FullRunNarration";
        private const string MACROCHARACTERSTATSKEY = "MacroCharacterStats";
        private const string FULLRUNCHARACTERSTATSKEY = "FullRunCharacterStats";
        private const string CAMPAIGNCHARACTERSTATSKEY = "CampaignCharacterStats";
        private const string TACTICMAPCHARACTERSTATSKEY = "TacticMapCharacterStats";
        private const string DIFFICULTYCOMPLETIONSTATSKEY = "DifficultyCompletion";
        private const string DIFFICULTYKEY = "Difficulty";
    }
}
