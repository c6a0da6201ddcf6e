namespace torneTec.FlexRayMM.MessageManager.Interfaces
{
    #region IMessageManagerMessageSaver

    /// <summary>
    /// Tells listeners of every message that a message manager receives.
    /// </summary>
    public interface IMessageManagerMessageSaver
    {
        #region Events

        /// <summary>
        /// Occurs when a new message was received.
        /// </summary>
        event NewMessageReceived NewMessageReceived;

        #endregion
    }

    #endregion
}
