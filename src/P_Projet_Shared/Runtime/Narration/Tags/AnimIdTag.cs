/*
 * Serializable IdTag subtype with no added members; its type alone sets it apart.
 */
using Rentetor.Tools.Localization;
using System;
using UnityEngine;

namespace Rentetor.ValleLia.PlayerRun.Narration
{
    [System.Serializable]
    public class AnimIdTag : IdTag
    { }
}
