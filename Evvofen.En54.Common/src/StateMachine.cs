/*
 * Two cooperating pieces run state machines off the caller's thread. A driver keeps a sorted list
 * of machines and starts one background task that, at a fixed period, moves each machine a step.
 * It removes and disposes a machine that reports a terminal state, then stops the task once the
 * list is empty. A generic machine records a transition and the new current state at once. It runs
 * the old state's OnExit and the new state's OnEntry later, on a worker task or when CurrentState
 * is read or the machine is disposed. Initialize must come first: until it runs, Transition finds
 * no current state to match and does nothing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace Evvofen.En54.Common
{
    /// <summary>
    /// Machines are added through ScheduleStateMachine and polled until terminal; subclasses learn
    /// of each removal through RemovedNotification.
    /// </summary>
    public abstract class StateMachineDriver<TMachine> : IDisposable where TMachine : IDrivenStateMachine
    {
        /// <summary>
        /// Used as the WaitOne timeout, so it is the pause between two polling passes.
        /// </summary>
        private readonly TimeSpan _operatingFrequency;
        /// <summary>
        /// Re-sorted on every add, so TMachine needs a default ordering; List.Sort throws
        /// InvalidOperationException when it finds none.
        /// </summary>
        protected readonly List<TMachine> StateMachines;

        private bool _disposed;
        /// <summary>
        /// Null means no polling task is running; it is set by the first schedule and cleared when
        /// the list empties or on Dispose.
        /// </summary>
        private CancellationTokenSource _periodicStateMovementCanceller;
        // Held while the list is changed or walked, so scheduling and the polling task take turns.
        private readonly object _machinesLock = new object();
        
        protected StateMachineDriver(TimeSpan operatingFrequency)
        {
            _operatingFrequency = operatingFrequency;
            StateMachines = new List<TMachine>();
        }

        public virtual void Dispose()
        {
            if (_disposed)
            {
                return;
            }

            lock (_machinesLock)
            {
                // Cancelling signals the token's wait handle, so the polling loop's WaitOne
                // returns true and the task ends.
                _periodicStateMovementCanceller?.Cancel();
                _periodicStateMovementCanceller = null;
                
                foreach (var disposableMachine in StateMachines.OfType<IDisposable>())
                {
                    disposableMachine.Dispose();
                }
            }

            _disposed = true;
        }

        protected void ScheduleStateMachine(TMachine entity)
        {
            lock (_machinesLock)
            {
                StateMachines.Add(entity);
                // Polling order follows the machines' own comparison, not the order they were
                // added in.
                StateMachines.Sort();
                
                // Only one polling task exists at a time; later schedules just join the list it
                // walks.
                if (_periodicStateMovementCanceller == null)
                {
                    _periodicStateMovementCanceller = new CancellationTokenSource();
                    // Each task waits on its own token, which a later task's source does not replace.
                    var token = _periodicStateMovementCanceller.Token;
                    Task.Run(() =>
                    {
                        // WaitOne returns false after each timeout, which triggers a pass, and
                        // true once cancelled. With a 500 ms period, a pass runs about every 500
                        // ms.
                        while (!token.WaitHandle.WaitOne(_operatingFrequency))
                        {
                            lock (_machinesLock) PeriodicStateMovement();
                        }
                    });
                }
            }
        }

        /// <summary>
        /// Runs under _machinesLock. RemoveAt(index--) steps back so that the following ++index
        /// lands on the element that slid into the removed slot. For example, with [A, B, C],
        /// removing B at index 1 leaves index 0, and ++index reaches C at 1.
        /// </summary>
        private void PeriodicStateMovement()
        {
            var index = 0;
            do
            {
                var machine = StateMachines[index];
                machine.MoveState(out var isTerminal);
                if (isTerminal)
                {
                    machine.MoveState(out _); //Make the machine do a full cycle to ensure it gets disposed of properly if it implements IDisposable
                    (machine as IDisposable)?.Dispose();
                    StateMachines.RemoveAt(index--);
                    // Called after the machine is disposed and removed, on the polling thread,
                    // with the lock still held.
                    RemovedNotification(machine);
                }
            } while (++index < StateMachines.Count);

            // An empty list ends the task; the next ScheduleStateMachine starts a fresh one.
            if (StateMachines.Count == 0)
            {
                _periodicStateMovementCanceller?.Cancel();
                _periodicStateMovementCanceller = null;
            }
        }

        /// <summary>
        /// Runs inside the driver's lock, so a subclass must not wait here on another thread that
        /// schedules machines.
        /// </summary>
        protected abstract void RemovedNotification(TMachine machine);
    }

    /// <summary>
    /// TState must implement the nested IState, which supplies the entry and exit handlers.
    /// </summary>
    public class StateMachine<TContext, TState> : IDisposable
        where TContext : class
        where TState : class, StateMachine<TContext, TState>.IState
    {
        public interface IState
        {
            void OnEntry(TContext context);
            void OnExit(TContext context);
        }

        private bool _disposed;
        private readonly TContext _context;
        private TState _currentState;
        /// <summary>
        /// Holds at most one transition whose handlers have not run yet; None marks the slot as
        /// empty.
        /// </summary>
        private StateTransition _pendingTransition;
        private IDisposable _transitionTask;
        // Held while handlers run, so the worker and a reader of CurrentState take turns.
        private readonly object _transitionLock = new object();

        public StateMachine(TContext context)
        {
            Helpers.ThrowIfNull(context, "context cannot be null");
            _context = context;
            _pendingTransition = StateTransition.None;
        }
        
        public void Dispose()
        {
            if (_disposed)
            {
                return;
            }
            
            // A running task cannot be disposed of, so its handlers are waited for, or run here.
            lock (_transitionLock) ProcessPendingTransitions();
            Helpers.DisposeAndNull(ref _transitionTask);
            _disposed = true;
        }

        private struct StateTransition
        {
            public readonly IState Previous;
            public readonly IState Next;

            public StateTransition(IState previous, IState next)
            {
                Previous = previous;
                Next = next;
            }
            
            /// <summary>
            /// The default struct has both states null, and struct Equals compares the fields, so
            /// only an empty slot equals None.
            /// </summary>
            public static StateTransition None => default(StateTransition);
        }
        
        
        /// <summary>
        /// Runs OnEntry synchronously on the caller's thread; a second call finds _currentState set
        /// and throws.
        /// </summary>
        public void Initialize(TState initialState)
        {
            if (_currentState != null)
            {
                throw new InvalidOperationException("Method is only allowed to call once");
            }

            Helpers.ThrowIfNull(initialState, "initial state must not be null");
            _currentState = initialState;
            _currentState.OnEntry(_context);
        }

        private bool HasPendingTransition
        {
            // The stored worker task doubles as the flag; setting it true starts a worker only
            // when none is stored.
            get => _transitionTask != null;
            set
            {
                if (value)
                {
                    _transitionTask = _transitionTask ?? Task.Run(() => { lock (_transitionLock) ProcessPendingTransitions(); });
                }
                else
                {
                    // Not disposed: the worker clears this from inside its own, still running, task.
                    _transitionTask = null;
                }
            }
        }

        public void Transition(TState current, TState next)
        {
            // A call naming a state other than the current one is ignored, so a stale request
            // cannot move the machine.
            if (current == null || next == null || !current.Equals(_currentState))
            {
                return;
            }
                        
            // With state A, Transition(A, B) leaves (A, B) pending; Transition(B, C) before the
            // handlers have run throws here.
            if (!_pendingTransition.Equals(StateTransition.None))
            {
                throw new InvalidOperationException("Only one state transition is allowed at a time; stacking more than one is disallowed");
            }
            _pendingTransition = new StateTransition(current, next);
            // The current state changes before any handler runs, so later Transition calls must
            // name the new state.
            _currentState = next;
            HasPendingTransition = true;
        }

        private void ProcessPendingTransitions()
        {
            // The worker may start before Task.Run's result is stored, so the request itself is checked.
            if (_pendingTransition.Equals(StateTransition.None))
            {
                return;
            }

            // The loop also runs transitions that a handler requests while it runs, since the slot
            // is cleared before the handlers are called.
            do
            {
                var transition = _pendingTransition;
                if (transition.Equals(StateTransition.None))
                {
                    throw new InvalidOperationException();
                }
                // Emptied before the handlers so that OnExit or OnEntry may itself call Transition
                // without throwing.
                _pendingTransition = StateTransition.None;
                
                transition.Previous.OnExit(_context);
                transition.Next.OnEntry(_context);
            } while (!_pendingTransition.Equals(StateTransition.None));
            HasPendingTransition = false;
        }

        public TState CurrentState
        {
            get
            {
                // Reading the state first runs any waiting handlers, so the caller sees a state
                // whose OnEntry has run, waiting for the worker if it is running them.
                lock (_transitionLock) ProcessPendingTransitions();
                return _currentState;
            }
        }
    }
}
