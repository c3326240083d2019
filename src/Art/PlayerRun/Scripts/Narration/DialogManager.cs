using System;
using DG.Tweening;   
using Rentetor.ValleLia.Characters;
using Rentetor.ValleLia.Dialogs;
using Rentetor.ValleLia.Localization;
using Rentetor.ValleLia.PlayerRun.Battle;
using Rentetor.ValleLia.PlayerRun.Campaigns;
using Rentetor.ValleLia.StrategicMap;
using Rentetor.Tools;
using Rentetor.Tools.Extensions;
using Rentetor.Tools.FSM;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Values;
using Characters = Rentetor.ValleLia.Characters;

namespace Rentetor.ValleLia.PlayerRun.Narration
{
    public interface ICharacterOwner
    {
        CharacterSheet GetOwner();
    }

    public enum EDialogType
    {
        Standard,
        ArcOpening,
        ArcEnding
    }

    [Serializable]
    public enum EInterlocutor
    {
        HQ,
        TeamLeader
    }
}
