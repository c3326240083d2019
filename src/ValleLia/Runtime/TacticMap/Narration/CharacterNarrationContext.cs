using System.Collections.Generic;

namespace Rentetor.ValleLia.TacticMap.Narration
{
    /// <summary>Who speaks a reaction: the speaker a condition picked, else one of the candidates it gave (the units of a synchronised attack...).</summary>
    public class CharacterNarrationContext
    {
        public CharacterInstance speaker;

        public List<CharacterInstance> Candidates { get; } = new List<CharacterInstance>();

        public void Clear()
        {
            speaker = null;
            Candidates.Clear();
        }
    }
}
