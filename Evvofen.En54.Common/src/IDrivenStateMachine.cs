namespace Evvofen.En54.Common
{
    /// <summary>
    /// Denotes an object that executes a predefined chain of states. Commonly used for executing a predefined series of tasks in sequence.
    /// </summary>    
    public interface IDrivenStateMachine
    {
        /// <summary>
        /// Moves the state machine on from its current state.
        /// </summary>
        /// <param name="endReached">Indicates the state machine has reached its end state and should not process states until reset.</param>
        void MoveState(out bool endReached);
    }
}
