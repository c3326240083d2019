/*
 * Chooses the music for the current story-arc dialog: the first override that lists the dialog in
 * the shared context, otherwise the default event.
 */
using UnityEngine;
using Rentetor.Tools;
using Rentetor.Tools.Audio;
using System.Collections.Generic;

namespace Rentetor.ValleLia.PlayerRun.Narration
{
    public class StoryArcMusicProvider : AudioEventProvider
    {
        [System.Serializable]
        private class Override
        {
            public AudioEvent music;
            public List<ConditionalStoryArcDialog> dialogs;
        }

        [SerializeField]
        private StoryArcDialogContext _context;
        [SerializeField]
        private AudioEvent _default;
        [SerializeField]
        private List<Override> _overrides;

        /// <summary>
        /// Overrides are checked in list order, so the first one listing the dialog wins. Both
        /// paths return true, even when the chosen event is null.
        /// </summary>
        public override bool TryGetEvent(out AudioEvent audioEvent)
        {
            var dialog = _context.StoryArcDialog;

            foreach (var provider in _overrides)
            {
                if (provider.dialogs.Contains(dialog))
                {
                    audioEvent = provider.music;
                    return true;
                }
            }

            audioEvent = _default;
            return true;
        }

        /// <summary>
        /// Collects the default and every override's music, skipping nulls and duplicates, so each
        /// event appears once.
        /// </summary>
        public override void FillAllEvents(List<AudioEvent> audioEvents)
        {
            audioEvents.AddNotNullNoDuplicate(_default);
            foreach (var provider in _overrides)
            {
                audioEvents.AddNotNullNoDuplicate(provider.music);
            }
        }
    }
}
