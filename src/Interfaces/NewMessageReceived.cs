namespace torneTec.FlexRayMM.MessageManager.Interfaces
{
    #region NewMessageReceived

    /// <summary>
    /// Handles a new message received by the message manager.
    /// </summary>
    /// <param name="Message">The message.</param>
    public delegate void NewMessageReceived(IMessage Message);

    #endregion
}
