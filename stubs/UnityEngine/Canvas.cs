// Stand-in for Unity's Canvas (not the engine): marks the root of a UI hierarchy; nothing is rendered.
namespace UnityEngine
{
    public sealed class Canvas : Behaviour { }
}
