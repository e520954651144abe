namespace APoM
{
    /// <summary>
    /// Told by the guide each time one of its animator states is exited.
    /// </summary>
    public interface IStateMachineListener
    {
        void OnStateExit();
    }
}
