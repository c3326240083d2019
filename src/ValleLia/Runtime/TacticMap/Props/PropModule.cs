using System.Collections;
using UnityEngine;

namespace Rentetor.ValleLia.TacticMap.Props
{
    /// <summary>A part of a prop (a flame, a mine...) that shows once its room is revealed.</summary>
    public abstract class PropModule : MonoBehaviour
    {
        /// <summary>The prop the module belongs to (on the same object).</summary>
        public Prop GetProp() => GetComponent<Prop>();

        public IEnumerator Reveal()
        {
            gameObject.SetActive(true);
            yield return null;
        }
    }
}
