using System.Collections.Generic;
using Rentetor.Tools.ValueTarget;

namespace Rentetor
{
    public static class ValueTargetExtensions
    {
        public static void SafeSetValue<T>(this ValueTarget<T> target, T value)
        {
            if (target != null) target.SetValue(value);
        }

        /// <summary>Sets the value only when it differs from the shown one.</summary>
        public static void SafeSetValueIfChange<T>(this ValueTarget<T> target, T value)
        {
            if (target != null && !EqualityComparer<T>.Default.Equals(target.Value, value)) target.SetValue(value);
        }
    }
}
