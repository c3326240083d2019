using UnityEngine;

namespace Rentetor.ValleLia.TacticMap
{
    /// <summary>A prop (crate, barrel...) on the tactic map. Its GameObject sits under the map's <see cref="TacticMapGraph"/>; its name is its id.</summary>
    public class Prop : MonoBehaviour
    {
        public bool HasModule<T>() where T : Props.PropModule => GetComponent<T>() != null;
    }
}
