namespace DalraRo.Propagators
{
    /// <summary>
    /// Marks the propagators that relay a message as a C# event (the N variants).
    /// </summary>
    public interface IMessagePropagatorNative
    {
    }

    /// <summary>
    /// Marks the propagators that relay a message as an inspector UnityEvent (the U variants).
    /// </summary>
    public interface IMessagePropagatorUnity
    {
    }
}
