using System;
using System.Globalization;

namespace torneTec.FlexRayMM.MessageManager.Interfaces
{
    #region IMessage

    /// <summary>
    /// Represents a message, as the message manager hands it to its callers.
    /// </summary>
    public interface IMessage
    {
        #region Properties

        /// <summary>
        /// Gets or sets the culture, which should be used to retrieve the info message.
        /// </summary>
        /// <value>The culture.</value>
        CultureInfo Culture { get; set; }

        /// <summary>
        /// Gets the message id.
        /// </summary>
        /// <value>The message id.</value>
        MessageIDList MessageID { get; }

        /// <summary>
        /// Gets the message text of this message.
        /// </summary>
        /// <value>The message text.</value>
        String MessageText { get; }

        /// <summary>
        /// Gets the optional parameters.
        /// </summary>
        /// <value>The parameters.</value>
        Object[] Parameters { get; }

        /// <summary>
        /// Gets the message priority.
        /// </summary>
        /// <value>The priority.</value>
        MessagePriority Priority { get; }

        /// <summary>
        /// Gets the message priority as string.
        /// </summary>
        /// <value>The priority text.</value>
        String PriorityText { get; }

        /// <summary>
        /// Gets the sending time of the message.
        /// </summary>
        /// <value>The sending time.</value>
        DateTime SendingTime { get; }

        /// <summary>
        /// Gets the sending time of the message formatted as string.
        /// </summary>
        /// <value>The sending time.</value>
        String SendingTimeText { get; }

        /// <summary>
        /// Gets the source modul of the message.
        /// </summary>
        /// <value>The source modul.</value>
        Object SourceModul { get; }

        #endregion
    }

    #endregion
}
