using System;

namespace Rentetor.Tools
{
    /// <summary>Marks a member or class kept only for old data, with what to use instead.</summary>
    [AttributeUsage(AttributeTargets.All)]
    public class LObsoleteAttribute : Attribute
    {
        public string Message { get; }

        public LObsoleteAttribute(string message) => Message = message;
    }
}
