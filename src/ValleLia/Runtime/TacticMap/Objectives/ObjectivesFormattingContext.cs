/*
 * Carries the data an objective's text is formatted from, reused through a static stack. Pool pops
 * a free instance or creates one, then copies in the characters. Dispose clears the characters,
 * zeroes the numbers and pushes the instance back, so it belongs in a using block and must not be
 * touched afterwards.
 */
using System;
using System.Collections.Generic;
using Rentetor.ValleLia.Characters;

namespace Rentetor.ValleLia.TacticMap.Objectives
{
    /// <summary>What an objective's text is written from: the party, the turns, the mission's seed. Pooled for a scope.</summary>
    public sealed class ObjectivesFormattingContext : IDisposable
    {
        private static readonly Stack<ObjectivesFormattingContext> Free = new Stack<ObjectivesFormattingContext>();

        public readonly List<CharacterSheet> Characters = new List<CharacterSheet>();
        public int RemainingTurns { get; set; }
        public int CurrentTurn { get; set; }
        public int RandomSeed { get; set; }

        public static ObjectivesFormattingContext Pool(List<CharacterSheet> characters)
        {
            // The turn and seed values are left at zero here; callers assign them after Pool.
            ObjectivesFormattingContext context = Free.Count > 0 ? Free.Pop() : new ObjectivesFormattingContext();
            context.Characters.AddRange(characters);
            return context;
        }

        public void Dispose()
        {
            Characters.Clear();
            RemainingTurns = CurrentTurn = RandomSeed = 0;
            Free.Push(this);
        }
    }
}
