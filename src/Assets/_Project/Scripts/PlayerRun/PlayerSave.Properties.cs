/*
 * Save keys for the alert, reinforcement, inventory and narration parts, plus the Random key used
 * for the master random and as the prefix for each random thread.
 */
using Rentetor.ValleLia.PlayerRun.Profiles;

namespace Rentetor.ValleLia.PlayerRun
{
    public partial class PlayerSave
    {
        private const string ALERTKEY = "Alert";
        private const string REINFORCEMENTKEY = "Reinforcement";
        private const string INVENTORYKEY = "Inventory";
        private const string NARRATIONKEY = "Narration";

        private const string RANDOMKEY = "Random";
        private const string CHARACTERSTATSKEY = "CharacterStats";
    }
}
