using System.Globalization;

namespace torneTec.FlexRayMM.MessageManager.Interfaces
{
    #region IMessageManagerController

    /// <summary>
    /// Controls the stored messages of a message manager.
    /// </summary>
    public interface IMessageManagerController
    {
        #region Members

        /// <summary>
        /// Clears all Messages.
        /// </summary>
        void ClearAllMessages();

        /// <summary>
        /// Gets or sets the culture, which should be used to retrieve the messages.
        /// </summary>
        /// <value>The culture.</value>
        CultureInfo Culture { get; set; }

        /// <summary>
        /// Sorting all messages.
        /// </summary>
        /// <param name="Attribute">Attribute for sorting mechanism.</param>
        void SortAllMessages(SortingAttribute Attribute);

        #endregion
    }

    #endregion
}
