using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Threading;
using Xunit;

namespace Evvofen.En54.Common.Tests
{
    public class StateMachineTests
    {
        public class Context
        {
            public readonly ConcurrentQueue<string> Log = new ConcurrentQueue<string>();
            public StateMachine<Context, State> Machine;
        }

        public class State : StateMachine<Context, State>.IState
        {
            private readonly string _name;
            public State Next;
            public int ExitDelay;
            public readonly ManualResetEventSlim Entered = new ManualResetEventSlim();

            public State(string name) { _name = name; }

            public void OnEntry(Context context)
            {
                context.Log.Enqueue("enter " + _name);
                // A state may move the machine on from its own entry.
                if (Next != null) context.Machine.Transition(this, Next);
                Entered.Set();
            }

            public void OnExit(Context context)
            {
                Thread.Sleep(ExitDelay);
                context.Log.Enqueue("exit " + _name);
            }
        }

        [Fact]
        public void TransitionRunsExitAndEntryHandlersInOrderAndIgnoresStaleStates()
        {
            var context = new Context();
            var a = new State("a");
            var b = new State("b");
            var c = new State("c");
            b.Next = c;
            context.Machine = new StateMachine<Context, State>(context);
            context.Machine.Initialize(a);

            context.Machine.Transition(a, b);
            Assert.True(c.Entered.Wait(5000));
            Thread.Sleep(100);
            context.Machine.Transition(a, b); // a is no longer current

            Assert.Same(c, context.Machine.CurrentState);
            Assert.Equal(new[] { "enter a", "exit a", "enter b", "exit b", "enter c" }, context.Log);
            Assert.Throws<InvalidOperationException>(() => context.Machine.Initialize(a));
        }

        [Fact]
        public void ReadingTheStateWhileTheWorkerRunsTheHandlersWaitsForThem()
        {
            var context = new Context();
            var a = new State("a") { ExitDelay = 300 };
            var b = new State("b");
            context.Machine = new StateMachine<Context, State>(context);
            context.Machine.Initialize(a);

            context.Machine.Transition(a, b);
            Thread.Sleep(100); // the worker is inside a's OnExit

            Assert.Same(b, context.Machine.CurrentState);
            Assert.True(b.Entered.IsSet);
            Assert.Equal(new[] { "enter a", "exit a", "enter b" }, context.Log);
        }

        [Fact]
        public void DisposingWhileTheWorkerRunsTheHandlersWaitsForThem()
        {
            var context = new Context();
            var a = new State("a") { ExitDelay = 300 };
            var b = new State("b");
            context.Machine = new StateMachine<Context, State>(context);
            context.Machine.Initialize(a);

            context.Machine.Transition(a, b);
            Thread.Sleep(100); // the worker is inside a's OnExit
            context.Machine.Dispose();

            Assert.True(b.Entered.IsSet);
        }

        private class Machine : IDrivenStateMachine, IComparable<Machine>, IDisposable
        {
            public int Order;
            public int MovesLeft;
            public int Moves;
            public bool Disposed;
            public ManualResetEventSlim Gate;

            public void MoveState(out bool endReached)
            {
                Gate?.Wait();
                Moves++;
                endReached = --MovesLeft <= 0;
            }

            public int CompareTo(Machine other) => Order.CompareTo(other.Order);
            public void Dispose() => Disposed = true;
        }

        private class Driver : StateMachineDriver<Machine>
        {
            public readonly BlockingCollection<Machine> Removed = new BlockingCollection<Machine>();
            public Driver() : base(TimeSpan.FromMilliseconds(20)) { }
            public void Schedule(Machine machine) => ScheduleStateMachine(machine);
            protected override void RemovedNotification(Machine machine) => Removed.Add(machine);
        }

        [Fact]
        public void DriverMovesEachMachineEveryPeriodAndDropsFinishedOnes()
        {
            var driver = new Driver();
            var slow = new Machine { Order = 1, MovesLeft = 3 };
            var quick = new Machine { Order = 2, MovesLeft = 1 };
            driver.Schedule(slow);
            driver.Schedule(quick);

            Assert.True(driver.Removed.TryTake(out var first, 5000));
            Assert.True(driver.Removed.TryTake(out var second, 5000));

            Assert.Same(quick, first);
            Assert.Same(slow, second);
            // A finished machine is moved once more before it is disposed.
            Assert.Equal(2, quick.Moves);
            Assert.Equal(4, slow.Moves);
            Assert.True(quick.Disposed && slow.Disposed);
            driver.Dispose();
        }

        [Fact]
        public void DriverKeepsAMachineScheduledWhileItMovesTheOthers()
        {
            var driver = new Driver();
            var gate = new ManualResetEventSlim();
            var busy = new Machine { Order = 1, MovesLeft = 1, Gate = gate };
            var added = new Machine { Order = 0, MovesLeft = 1 };
            driver.Schedule(busy);
            Thread.Sleep(100); // the driver is inside busy's move
            var scheduling = System.Threading.Tasks.Task.Run(() => driver.Schedule(added));
            Thread.Sleep(100);
            gate.Set();

            Assert.True(driver.Removed.TryTake(out var first, 5000));
            Assert.True(driver.Removed.TryTake(out var second, 5000));

            Assert.Same(busy, first);
            Assert.Same(added, second);
            Assert.True(scheduling.Wait(5000));
            driver.Dispose();
        }
    }
}
