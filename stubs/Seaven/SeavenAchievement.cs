// Stand-in for the Seaven platform layer (not the real package): an achievement asset; its name is its platform id.
using UnityEngine;

namespace Seaven
{
    public class SeavenAchievement : ScriptableObject
    {
    }
}
