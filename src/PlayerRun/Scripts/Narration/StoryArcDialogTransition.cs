/*
 * Plays a dialog one line at a time. For each line it finds the controller of the line's speaker,
 * prepares the line on it, then fades that controller in while fading all others out and clearing
 * their text. It waits for every fade to finish, plays the line, and marks it read so the context
 * moves on. The loop stops when the context has no more lines or no speaker can be found.
 */
using System.Collections;
using System.Collections.Generic;
using Rentetor.Helpers.Coroutines;
using Rentetor.Tools;
using UnityEngine;
using Rentetor.Tools.FSM;

namespace Rentetor.ValleLia.PlayerRun.Narration
{
    internal class StoryArcDialogTransition : TransitionView 
    {
        [SerializeField] private StoryArcDialogContext _context;
        [SerializeField] private DialogCharacterTable _table;

        protected override IEnumerator GetRun() 
        {
            while (_context.HasNextLine) 
            {
                if (!Get(out var line, out var speaker)) 
                {
                    Debug.LogError("No controller for the " + line.interlocutorId);
                    break;
                }

                // Setup line to speaker
                yield return speaker.SetupLine(line);
                
                // Fade others
                using (PoolableList<WaitForRentetorCoroutine>.Pool(out var fadingRoutines))
                using (PoolableList<DialogCharacterController>.Pool(out var others)) 
                {
                    // All fades are started together and awaited as a group, so speaker and
                    // listeners change at the same time.
                    foreach (var c in _table.Values) 
                    {
                        bool fadeIn = c == speaker;
                        c.Fade(fadeIn).StartAndAddRoutine(fadingRoutines);
                        
                        if (fadeIn) // skip speaker
                            continue;
                        others.Add(c);
                    }
                
                    // Clear others 
                    foreach (var c in others) 
                        c.Clear();
                    
                    // Wait for fade to end
                    yield return fadingRoutines;
                }

                // Play speaking line 
                yield return speaker.PlayLine(line);
                // Marking the line read is what moves the context on; without it the loop would
                // replay the same line.
                _context.MarkLineAsRead();
            }
        }

        /// <summary>
        /// Lines whose interlocutor has no controller are logged, marked read and skipped, until a
        /// line with a controller is found or the lines run out. It succeeds only when a line and
        /// its speaker were both found.
        /// </summary>
        private bool Get(out DialogEntry line, out DialogCharacterController speaker) 
        {
            line = _context.CurrentLine;
            speaker = null;

            while (_context.HasNextLine && 
                   !_table.TryGetValue(line.interlocutorId, out speaker)) 
            {
                Debug.LogError("No controller for the " + line.interlocutorId);
                _context.MarkLineAsRead();
                line = _context.CurrentLine;
            }
            return line != null && speaker.IsNotNull();
        }
    }
}
