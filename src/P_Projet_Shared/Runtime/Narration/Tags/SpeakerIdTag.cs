/*
 * Serializable IdTag subtype with no members of its own; distinguished only by type.
 */
using System;
using Rentetor.Tools.Localization;
using UnityEngine;

namespace Rentetor.ValleLia.PlayerRun.Narration
{
    [System.Serializable]
    public class SpeakerIdTag : IdTag
    { }
}
