/*
 * Declares shared narration types: an interface for objects that can report the character who owns
 * them, an enum for the kind of dialog, and a serializable enum for which speaker takes part.
 */
using System;
using Rentetor.ValleLia.Characters;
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
