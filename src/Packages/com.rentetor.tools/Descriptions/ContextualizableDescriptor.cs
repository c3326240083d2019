namespace Rentetor.Tools
{
    /// <summary>Writes the descriptions of objects of one kind (a weapon in its owner's hands...).</summary>
    public abstract class ContextualizableDescriptor<T> : RentetorScriptableObject
    {
        /// <summary>What writes the objects a description names: the descriptor itself.</summary>
        protected ContextualizableDescriptor<T> _formatter => this;

        /// <summary><paramref name="value"/> written with <paramref name="format"/> (its name when there is none).</summary>
        public string Format(object value, SFormat format) => format != null ? format.Format(value) : value?.ToString();

        public bool TryGetDescription(T contextualizable, out Description<T> description)
        {
            description = null;
            return contextualizable != null && TryGetValue(contextualizable, out description);
        }

        protected abstract bool TryGetValue(T contextualizable, out Description<T> description);
    }
}
