using System;
using System.Collections.Generic;
using UnityEngine;

namespace Rentetor.ValleLia.TeamSelection
{
    /// <summary>A prop of the HQ that plays its animations in turn, telling the scene's listeners (its sounds) each one (art: none here).</summary>
    public class SequencedPropAnimation : MonoBehaviour
    {
        public static Action<GameObject, string, string> onPlayAnim;

        [SerializeField] private string _animTable;
        [SerializeField] private List<string> _sequence = new List<string>();

        private int _next;

        public void PlayNext()
        {
            if (_sequence.Count == 0) return;
            onPlayAnim?.Invoke(gameObject, _animTable, _sequence[_next]);
            _next = (_next + 1) % _sequence.Count;
        }
    }
}
