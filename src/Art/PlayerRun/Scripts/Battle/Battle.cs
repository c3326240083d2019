using UnityEngine;
using Rentetor.ValleLia;
using Values;
using Rentetor.ValleLia.Characteristics;
using Rentetor.ValleLia.Missions;
using DG.Tweening;
using Rentetor.ValleLia.PlayerRun.Campaigns;
using Rentetor.ValleLia.StrategicMap;
using Rentetor.ValleLia.Characters;
using Rentetor.ValleLia.Storage;
using Rentetor.Tools.PriorityExecution;
using Rentetor.ValleLia.Abilities;
using Rentetor.ValleLia.TacticMap.Characters;
using Rentetor.ValleLia.Missions.Map;
using Rentetor.Tools.FSM;
using Rentetor.ValleLia.PlayerRun.Loot;
using Rentetor.Tools;
using Rentetor.ValleLia.TacticMap.Players;
using Rentetor.Tools.Extensions;
using Rentetor.ValleLia.PlayerRun.Battle;
using UnityEngine.PlayerLoop;

namespace Rentetor.ValleLia.PlayerRun.Outpost
{
    internal enum EOutpostPurchaseMode
    {
        Purchase,
        Sell
    }
}
