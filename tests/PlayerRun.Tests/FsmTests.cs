/*
 * Runs a TransitionsController with three child RecordingState objects, advancing it with
 * PlayerLoopStandIn.RunFrame, and checks the callback order that each state change writes to a
 * static Log. Build creates the flow and its states and returns them. Each test then sets private
 * fields by name to give states branches, conditions and transitions. The tests assert on Log, on
 * flow.Current and on which GameObjects are active.
 */
using System.Collections;
using System.Collections.Generic;
using PlayerRun.Host;
using Rentetor.Tools.FSM;
using UnityEngine;
using Xunit;

namespace PlayerRun.Tests
{
    /// <summary>The flow's rules: the order a state change runs in, branch choice, and requests refused mid-change.</summary>
    public class FsmTests
    {
        /// <summary>
        /// Static so the nested state and transition classes can append without holding a
        /// reference. Build clears it, and xUnit runs the tests of one class one at a time, so
        /// entries from different tests don't mix.
        /// </summary>
        private static readonly List<string> Log = new();

        /// <summary>
        /// Each StateController hook appends "&lt;object name&gt;.&lt;hook&gt;", so a test reads
        /// the lifecycle order straight from Log. Next exposes the protected TryRequestNextState
        /// and returns its result.
        /// </summary>
        private class RecordingState : StateController
        {
            public bool Next() => TryRequestNextState();
            protected override void AdditionalRegister(bool toggle) => Log.Add(name + (toggle ? ".Register" : ".Unregister"));
            protected override void Prepare() => Log.Add(name + ".Prepare");
            protected override void Activate() => Log.Add(name + ".Activate");
            protected override void Deactivate() => Log.Add(name + ".Deactivate");
            protected override void CleanUp() => Log.Add(name + ".CleanUp");
        }

        private class RecordingTransition : TransitionView
        {
            /// <summary>
            /// The single yield makes the transition span a frame boundary between Start and End.
            /// That is what lets the second test see IsTransitionRunning and refused requests in
            /// between.
            /// </summary>
            protected override IEnumerator GetRun()
            {
                Log.Add(name + ".Start");
                yield return null;
                Log.Add(name + ".End");
            }
        }

        private class Flag : FsmCondition
        {
            public bool value;
            /// <summary>
            /// A test flips value at runtime to switch a branch's guard on or off.
            /// </summary>
            public override bool IsValid() => value;
        }

        /// <summary>
        /// The root and the three states A, B and C are created inactive and the initial state is
        /// assigned before the root is activated. A, B and C are the prefixes later seen in Log.
        /// </summary>
        private static (TransitionsController flow, RecordingState a, RecordingState b, RecordingState c) Build()
        {
            PlayerLoopStandIn.Reset();
            Log.Clear();
            GameObject root = Wiring.Node("Flow", null, false);
            var flow = root.Add<TransitionsController>();
            RecordingState State(string n) => Wiring.Node(n, root.transform, false).Add<RecordingState>();
            RecordingState a = State("A"), b = State("B"), c = State("C");
            flow.Set("_initialState", a);
            root.SetActive(true);
            return (flow, a, b, c);
        }

        private static void Frames(int count)
        {
            for (int i = 0; i < count; i++) PlayerLoopStandIn.RunFrame();
        }

        [Fact]
        public void AStateChangeLeavesTheOldStateRunsTheTransitionThenEntersTheNewState()
        {
            var (flow, a, b, _) = Build();
            var move = Wiring.Node("Move", flow.transform).Add<RecordingTransition>();
            a.Set("_nextStates", new List<StateBranch> { new StateBranch { state = b, transitions = new List<TransitionView> { move } } });
            // Two frames let the flow enter A, then the log is cleared so only the change itself
            // is asserted.
            Frames(2);
            Log.Clear();

            Assert.True(a.Next());
            Frames(3);
            // Leaving comes first (Deactivate, Unregister), then the transition runs from start to
            // end, then the old state's CleanUp, then the new state's Register, Prepare and
            // Activate.
            Assert.Equal(new[] { "A.Deactivate", "A.Unregister", "Move.Start", "Move.End", "A.CleanUp", "B.Register", "B.Prepare", "B.Activate" }, Log);
            Assert.Same(b, flow.Current);
            Assert.False(a.gameObject.activeSelf);
            Assert.True(b.gameObject.activeSelf);
        }

        [Fact]
        public void TheFirstBranchWhoseConditionsHoldIsTaken_AndNoRequestIsTakenMidChange()
        {
            var (flow, a, b, c) = Build();
            var blocked = ScriptableObject.CreateInstance<Flag>();
            var slow = Wiring.Node("Slow", flow.transform).Add<RecordingTransition>();
            // B's branch comes first but is guarded by a false flag; C's branch has no condition
            // and runs the one-frame transition.
            a.Set("_nextStates", new List<StateBranch>
            {
                new StateBranch { state = b, conditions = new List<FsmCondition> { blocked } },
                new StateBranch { state = c, transitions = new List<TransitionView> { slow } },
            });
            Frames(2);

            // With the flag false, the first branch fails and C is chosen. While its transition
            // runs, both the state's Next and the flow's Request return false.
            Assert.True(a.Next());
            Assert.True(flow.IsTransitionRunning);
            Assert.False(a.Next());
            Assert.False(flow.Request(b, null));
            Frames(3);
            Assert.Same(c, flow.Current);

            blocked.value = true;
            // A is no longer current, so its request returns false even though the first branch
            // now holds.
            Assert.False(a.Next()); // only the current state moves the flow on
            // Set returns C, so C gets A's branch list and requests at once. B's branch has no
            // transitions, so one frame completes the change.
            Assert.True(c.Set("_nextStates", a.Get("_nextStates")).Next());
            Frames(1);
            Assert.Same(b, flow.Current); // the first branch, now that it holds
        }
    }
}
