namespace torneTec.FlexRayMM.MessageManager.Interfaces
{
    #region SortingAttribute

    /// <summary>
    /// The attributes the messages can be sorted by.
    /// </summary>
    public enum SortingAttribute
    {
        /// <summary>
        /// Sorts by the sending time.
        /// </summary>
        SendingTime,

        /// <summary>
        /// Sorts by the priority.
        /// </summary>
        Priority,

        /// <summary>
        /// Sorts by the message id.
        /// </summary>
        MessageID,

        /// <summary>
        /// Sorts by the message text.
        /// </summary>
        MessageText
    }

    #endregion
}
