namespace torneTec.FlexRayMM.MessageManager.Interfaces
{
    #region MessageIDList

    /// <summary>
    /// The ids of the messages of the message manager; module message ids arrive as ints and are cast to it.
    /// </summary>
    public enum MessageIDList
    {
        /// <summary>
        /// An incorrect message was received.
        /// </summary>
        MessageManagerInternalError,

        /// <summary>
        /// The logging was deactivated, because an exception occurred.
        /// </summary>
        MessageManager_DeactivateLogging_ExceptionOccur
    }

    #endregion
}
