namespace Rentetor
{
    /// <summary>
    /// The description of an object (an ability, an achievement, a weapon...), as a tooltip or a screen shows it, with the object.
    /// </summary>
    public class Description<T> : Description
    {
        public readonly T context;

        public Description(T context, string text) : base(text) => this.context = context;
    }
}
