namespace torneTec.FlexRayMM.MessageManager.Interfaces
{
    #region MessagePriority

    /// <summary>
    /// The priorities of a message.
    /// </summary>
    public enum MessagePriority
    {
        /// <summary>
        /// A normal message.
        /// </summary>
        Normal,

        /// <summary>
        /// A warning.
        /// </summary>
        Warning,

        /// <summary>
        /// An error.
        /// </summary>
        Error,

        /// <summary>
        /// A system error.
        /// </summary>
        SystemError,

        /// <summary>
        /// An internal message.
        /// </summary>
        Internal,

        /// <summary>
        /// An internal error.
        /// </summary>
        InternalError,

        /// <summary>
        /// A debug message.
        /// </summary>
        Debug
    }

    #endregion
}
