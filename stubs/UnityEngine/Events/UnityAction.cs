// Stand-in for Unity's UnityAction delegates (not the engine).
namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);
}
