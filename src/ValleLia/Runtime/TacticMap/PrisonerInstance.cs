using System.Collections;
using Rentetor.Tools.Audio;
using Rentetor.ValleLia.Pathfinding;
using UnityEngine;

namespace Rentetor.ValleLia.TacticMap
{
    /// <summary>A prisoner (POW) on the tactic map, waiting to be rescued, or rescued. Its GameObject sits under the map's <see cref="TacticMapGraph"/>; its name is its id.</summary>
    public class PrisonerInstance : MonoBehaviour
    {
        [SerializeField] private PrisonerSheet _sheet;

        public PrisonerSheet Sheet => _sheet;
        public Node CurrentNode { get; private set; }
        public bool Rescued { get; private set; }

        public void Init(PrisonerSheet sheet, Node node, bool rescued = false)
        {
            _sheet = sheet;
            CurrentNode = node;
            Rescued = rescued;
        }

        /// <summary>The prisoner is freed (its sound plays); it stays counted among the mission's prisoners.</summary>
        public IEnumerator Rescue(EDirection direction, AudioPlayer audioPlayer, AudioEvent sfx)
        {
            Rescued = true;
            audioPlayer.SafePlay(sfx);
            yield return null;
        }
    }
}
