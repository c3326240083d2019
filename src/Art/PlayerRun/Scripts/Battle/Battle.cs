/*
 * Defines the two outpost trading modes, buying and selling, as an enum that is visible only
 * inside its own assembly.
 */
using UnityEngine;
using Rentetor.ValleLia;
using Values;
using Rentetor.ValleLia.Characteristics;
using Rentetor.ValleLia.Missions;
using DG.Tweening;
using Rentetor.ValleLia.StrategicMap;
using Rentetor.ValleLia.Characters;
using Rentetor.ValleLia.Abilities;
using Rentetor.ValleLia.TacticMap.Characters;
using Rentetor.Tools.FSM;
using Rentetor.Tools;
using Rentetor.Tools.Extensions;

namespace Rentetor.ValleLia.PlayerRun.Outpost
{
    internal enum EOutpostPurchaseMode
    {
        Purchase,
        Sell
    }
}
