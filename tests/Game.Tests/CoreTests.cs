/*
 * These tests drive the generic StateMachine, StepController and singleton base with small pieces
 * built in the test rather than with game scenes. LoggingState writes every callback into one list
 * shared by all states, so a test can assert the exact order of calls across a state change. The
 * StepController test keeps the reply callback and fires it by hand, deciding when a step's work
 * ends. The singleton test calls EngineLoop.Frame after each change, because destroying a
 * component takes effect only when a frame runs.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class CoreTests
    {
        /// <summary>
        /// A state that writes its Enter/Leave/Update calls to a shared log and can refuse to be
        /// left, as the intro and scene states plug into the machine.
        /// </summary>
        private class LoggingState : State<object>
        {
            private readonly string _name;
            private readonly List<string> _log;
            /// <summary>
            /// The field is public so a test can refuse a change and later allow it while the
            /// machine is running.
            /// </summary>
            public bool _AbleChange = true;

            public LoggingState(string name, List<string> log)
            {
                _name = name;
                _log = log;
            }

            public override void Enter() { _log.Add(_name + ".Enter"); }
            public override void Update() { _log.Add(_name + ".Update"); }
            public override void Leave() { _log.Add(_name + ".Leave"); }
            public override bool IsAbleChange() { return _AbleChange; }
        }

        /// <summary>
        /// The key Unregistered is never given a state, so it tests a change to a key the machine
        /// doesn't know.
        /// </summary>
        private enum Key { None, A, B, Unregistered }

        [Fact]
        public void StateChangeLeavesTheOldStateBeforeEnteringTheNewOne()
        {
            var log = new List<string>();
            var machine = new StateMachine<Key, object>();
            var a = new LoggingState("A", log);
            machine.AddState(Key.A, a);
            machine.AddState(Key.B, new LoggingState("B", log));

            Assert.True(machine.ChangeState(Key.A));
            machine.Update();
            Assert.True(machine.ChangeState(Key.B));
            machine.Update();

            // No A.Update follows A.Leave, and B's first Update runs in the same Update call that
            // completes the change.
            Assert.Equal(new[] { "A.Enter", "A.Update", "A.Leave", "B.Enter", "B.Update" }, log);
            Assert.Equal(Key.B, machine._CurrentKey);
        }

        [Fact]
        public void ChangeToAKeyWithoutAStateKeepsTheCurrentState()
        {
            // IntroMain's IntroStep.Access has no state: moving there must leave the machine as it was.
            var log = new List<string>();
            var machine = new StateMachine<Key, object>();
            var a = new LoggingState("A", log);
            machine.AddState(Key.A, a);
            machine.ChangeState(Key.A);

            // The change is rejected with false. Nothing is left or entered, so A stays current
            // and nothing new is logged.
            Assert.False(machine.ChangeState(Key.Unregistered));
            machine.Update();

            Assert.Same(a, machine._CurrentState);
            Assert.Equal(Key.A, machine._CurrentKey);
            Assert.Equal(new[] { "A.Enter", "A.Update" }, log);
        }

        [Fact]
        public void RefusedChangeWaitsUntilTheStateAllowsIt()
        {
            var log = new List<string>();
            var machine = new StateMachine<Key, object>();
            var a = new LoggingState("A", log);
            machine.AddState(Key.A, a);
            machine.AddState(Key.B, new LoggingState("B", log));
            machine.ChangeState(Key.A);

            a._AbleChange = false;
            Assert.False(machine.ChangeState(Key.B));
            // While the change is refused, Update still runs A. ChangeState returned false, but
            // the change to B is kept pending rather than dropped.
            machine.Update();
            Assert.Equal(Key.A, machine._CurrentKey);

            a._AbleChange = true;
            // Once A allows the change, the next Update carries out the pending change: A is left,
            // B is entered, and B is updated.
            machine.Update();
            Assert.Equal(Key.B, machine._CurrentKey);
            Assert.Equal(new[] { "A.Enter", "A.Update", "A.Leave", "B.Enter", "B.Update" }, log);
        }

        [Fact]
        public void StepWaitingOnACallbackDoesNotCompleteUntilItFires()
        {
            // The shape of CharacterSelector.StartCharacter: step 1 counts one piece of work and
            // finishes when the reply callback arrives; step 2 changes scene on entering.
            Action reply = null;
            bool changedScene = false;
            var controller = new StepController();
            var step1 = new Step();
            step1.EnterAction = () =>
            {
                // Entering adds one piece of work to the step's count. The step can finish only
                // when its own _CurrentStep reaches that count.
                step1._CompleteStep++;
                // The reply is stored instead of being called here, so the test decides when the
                // work finishes.
                reply = () => { step1._CurrentStep++; };
            };
            step1.UpdateAction = () => { };
            controller.AddStep(step1);
            controller.AddStep(new Step { EnterAction = () => { changedScene = true; }, UpdateAction = () => { } });
            controller.StartStep();

            // Before the reply the counts are 0 done of 1 needed, so Updates do not advance the
            // controller.
            for (int i = 0; i < 3; ++i)
            {
                controller.Update();
            }
            Assert.False(changedScene);
            Assert.False(controller._IsComplete);
            Assert.Equal(0, controller._CurrentStep);

            // The reply raises the done count to 1 of 1. The next Update moves to step 2, whose
            // Enter changes the scene.
            reply();
            controller.Update();
            Assert.True(changedScene);
            Assert.False(controller._IsComplete);

            // Step 2 counts no work, so this one Update finishes it and, with it, the controller.
            controller.Update();
            Assert.True(controller._IsComplete);
        }

        [Fact]
        public void SingletonIsMadeOnceAndASecondComponentIsDropped()
        {
            EngineLoop.Reset();
            // The network lock of the web requests: there must be only one.
            OBTARIX.WWW first = SingletonGameObjectBase<OBTARIX.WWW>.Instance;

            // The second component goes on a separate GameObject, to show that only the extra
            // component is removed and not its object.
            GameObject other = new GameObject("other");
            OBTARIX.WWW second = other.AddComponent<OBTARIX.WWW>();
            EngineLoop.Frame();

            Assert.Same(first, SingletonGameObjectBase<OBTARIX.WWW>.Instance);
            Assert.Same(first, OBTARIX.WWW.Instance);
            // The assert compares with == so that a destroyed component counts as null, as Unity
            // objects do.
            Assert.True(second == null);
            Assert.True(other != null);

            SingletonGameObjectBase<OBTARIX.WWW>.ReleaseInstance();
            // ReleaseInstance does its work on the next frame, so IsRelease and the destroyed
            // first instance are checked after Frame.
            EngineLoop.Frame();
            Assert.True(SingletonGameObjectBase<OBTARIX.WWW>.IsRelease());
            Assert.True(first == null);
            // Reading Instance after the release makes a new singleton rather than bringing back
            // the old one.
            Assert.NotSame(first, OBTARIX.WWW.Instance);
        }
    }
}
