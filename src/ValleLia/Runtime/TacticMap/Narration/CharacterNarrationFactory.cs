using System.Collections;
using System.Collections.Generic;
using Rentetor.Helpers.Coroutines;
using Rentetor.Tools;
using Rentetor.Tools.Localization;
using Rentetor.ValleLia.Pathfinding;
using TMPro;
using UnityEngine;

namespace Rentetor.ValleLia.TacticMap.Narration
{
    /// <summary>
    /// Plays the units' spoken reactions on the tactic map: a line in a speech bubble ("speaker: line"), kept until the next
    /// reaction; Margaret's lines come through a unit's radio, with her portrait shown while she speaks.
    /// </summary>
    [CreateAssetMenu(fileName = "CharacterNarrationFactory", menuName = "ValleLia/TacticMap/Narration/CharacterNarrationFactory")]
    public class CharacterNarrationFactory : RentetorScriptableObject
    {
        [SerializeField] private CharacterParty _playerParty;
        [SerializeField] private TMP_Text _bubble;
        [SerializeField] private GameObject _margaretPortrait;
        [SerializeField] private string _margaretName = "Margaret";
        [SerializeField] private float _lineDuration = 2f;

        private readonly CharacterNarrationContext _context = new CharacterNarrationContext();

        /// <summary>A context for a new reaction; the line shown before goes.</summary>
        public CharacterNarrationContext GetContext()
        {
            Clear();
            return _context;
        }

        /// <summary>No line is shown (and no reaction under way): a new reaction comes, or the mission's units are gone.</summary>
        public void Clear()
        {
            _context.Clear();
            if (_bubble != null) _bubble.text = null;
        }

        /// <summary>The speaker (else a candidate that has a line) says one of its lines in <paramref name="texts"/>.</summary>
        public IEnumerator TriggerText(CharacterNarrationContext context, CharacterInstanceTextTable texts)
        {
            using (context.Candidates.Pool(out List<CharacterInstance> candidates))
            {
                if (context.speaker != null) candidates.Insert(0, context.speaker);
                else candidates.Shuffle();
                foreach (CharacterInstance unit in candidates)
                {
                    if (texts.TryGetLine(unit, out LocalizedStringHandler line)) return Say(unit.Sheet.UniqueId, line, false, false);
                }
            }
            return null;
        }

        /// <summary>Margaret says <paramref name="line"/> through <paramref name="speaker"/>'s radio; her portrait goes after it with <paramref name="hide"/>.</summary>
        public IEnumerator PlayMargaretText(CharacterInstance speaker, LocalizedStringHandler line, bool hide) =>
            Say($"{_margaretName}, through {speaker.Sheet.UniqueId}", line, true, hide);

        /// <summary>Margaret says <paramref name="line"/> through the living unit of the party nearest <paramref name="node"/>.</summary>
        public IEnumerator PlayMargaretClosestUnit(Node node, LocalizedStringHandler line, bool hide)
        {
            CharacterInstance closest = null;
            float best = float.MaxValue;
            foreach (CharacterInstance unit in _playerParty.AllInstances)
            {
                float distance = node == null || unit.CurrentNode == null ? 0f : Vector3.Distance(node.Position, unit.CurrentNode.Position);
                if (unit.Alive && distance < best)
                {
                    best = distance;
                    closest = unit;
                }
            }
            return closest == null ? null : PlayMargaretText(closest, line, hide);
        }

        private IEnumerator Say(string speaker, LocalizedStringHandler line, bool margaret, bool hide)
        {
            if (margaret) _margaretPortrait.SetActive(true);
            _bubble.text = $"{speaker}: {line.GetLocalizedString()}";
            yield return new RentetorWaitForSeconds(_lineDuration);
            if (margaret && hide) _margaretPortrait.SetActive(false);
        }
    }
}
