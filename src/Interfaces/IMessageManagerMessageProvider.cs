using System.Collections.Generic;

namespace torneTec.FlexRayMM.MessageManager.Interfaces
{
    #region IMessageManagerMessageProvider

    /// <summary>
    /// Provides the stored messages of a message manager and their counts.
    /// </summary>
    public interface IMessageManagerMessageProvider
    {
        #region Members

        /// <summary>
        /// Gets all messages.
        /// </summary>
        /// <value>All messages.</value>
        ICollection<IMessage> AllMessages { get; }

        /// <summary>
        /// Gets the message count.
        /// </summary>
        /// <value>The message count.</value>
        int MessageCount { get; }

        /// <summary>
        /// Gets how often the message of the specified priority had received.
        /// </summary>
        /// <param name="Priority">The priority.</param>
        /// <returns>the message counts.</returns>
        int GetMessagePriorityCount(MessagePriority Priority);

        #endregion
    }

    #endregion
}
