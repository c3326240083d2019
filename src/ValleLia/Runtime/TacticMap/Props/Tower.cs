using UnityEngine;

namespace Rentetor.ValleLia.TacticMap.Props
{
    /// <summary>A rebel tower: a prop that fights through its unit.</summary>
    public class Tower : PropModule
    {
        [SerializeField] private CharacterInstance _instance;

        public CharacterInstance Instance => _instance;
    }
}
