/*
 * Save keys for the party, the strategic map and the coin purse.
 */
namespace Rentetor.ValleLia.PlayerRun
{
    public partial class PlayerSave
    {
        private const string PLAYERPARTYKEY = "PlayerParty";
        private const string STRATMAPKEY = "StrategicMap";
        private const string COINSKEY = "Coins";
    }
}
