using UnityEngine;

namespace Rentetor.ValleLia.TacticMap.Props
{
    /// <summary>A rebel tower: a prop that fights through its unit (the one set, else the one standing on its tile).</summary>
    public class Tower : PropModule
    {
        [SerializeField] private CharacterInstance _instance;

        public CharacterInstance Instance
        {
            get
            {
                TacticMapGraph map = GetComponentInParent<TacticMapGraph>();
                if (_instance == null && map != null)
                    _instance = System.Array.Find(map.GetComponentsInChildren<CharacterInstance>(), u => map.GetNode(u) == map.GetNode(this));
                return _instance;
            }
        }
    }
}
