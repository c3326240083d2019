using System;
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

        /// <summary>The value shown, or <paramref name="defaultValue"/> without a target.</summary>
        public static T SafeGetValue<T>(this ValueTarget<T> target, T defaultValue = default) => target != null ? target.Value : defaultValue;

        public static void SafeRegister<T>(this ValueTargetGetter<T> getter, object owner, Action<T> callback, bool toggle) => getter?.Register(owner, callback, toggle);

        /// <summary>Sets the value only when it differs from the shown one.</summary>
        public static void SafeSetValueIfChange<T>(this ValueTarget<T> target, T value)
        {
            if (target != null && !EqualityComparer<T>.Default.Equals(target.Value, value)) target.SetValue(value);
        }
    }
}
