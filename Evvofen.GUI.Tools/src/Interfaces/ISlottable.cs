namespace Evvofen.GUI.Interfaces
{
    /// <summary>
    /// An item that a slot can hold by its identifier.
    /// </summary>
    public interface ISlottable<T>
    {
        T ID { get; }

        string DisplayString { get; }
    }
}
