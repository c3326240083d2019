namespace Rentetor
{
    /// <summary>
    /// The text that describes an object (an ability, an achievement...), as a tooltip or a screen shows it.
    /// </summary>
    public class Description<T>
    {
        public T Context { get; }
        public string Text { get; }

        public Description(T context, string text)
        {
            Context = context;
            Text = text;
        }

        public override string ToString() => Text;
    }
}
