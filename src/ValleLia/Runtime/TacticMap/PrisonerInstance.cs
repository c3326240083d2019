using System.Collections;
using Rentetor.Tools.Audio;
using Rentetor.ValleLia.Pathfinding;
using UnityEngine;

namespace Rentetor.ValleLia.TacticMap
{
    /// <summary>A prisoner (POW) on the tactic map, waiting to be rescued. Its GameObject sits under the map's <see cref="TacticMapGraph"/>; its name is its id.</summary>
    public class PrisonerInstance : MonoBehaviour
    {
        [SerializeField] private PrisonerSheet _sheet;

        public PrisonerSheet Sheet => _sheet;
        public Node CurrentNode { get; private set; }
        public bool Rescued { get; private set; }

        public void Init(PrisonerSheet sheet, Node node)
        {
            _sheet = sheet;
            CurrentNode = node;
        }

        /// <summary>The prisoner is freed and leaves the map (its sound plays at its place).</summary>
        public IEnumerator Rescue(EDirection direction, AudioPlayer audioPlayer, AudioEvent sfx)
        {
            Rescued = true;
            audioPlayer.SafePlay(sfx);
            yield return null;
            Destroy(gameObject);
        }
    }
}
