using System;

namespace Rentetor.Tools
{
    /// <summary>Marks a class the editor loads (and checks) when scripts reload; the player does nothing with it.</summary>
    [AttributeUsage(AttributeTargets.Class)]
    public class SafeInitializeOnLoadAttribute : Attribute
    {
    }
}
