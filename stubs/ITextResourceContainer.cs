// Stand-in for the common message-resource handler library, which cannot be had: only what MessageService calls.
using System.Globalization;
using System.IO;

namespace torneTec.Common.MessageResourceHandler
{
    #region ITextResourceContainer

    /// <summary>
    /// Holds the text resources read from .msgres files.
    /// </summary>
    public interface ITextResourceContainer
    {
        #region Methods

        /// <summary>
        /// Reads one .msgres file and adds its resource.
        /// </summary>
        /// <param name="file">The .msgres file.</param>
        void AddResource(FileInfo file);

        /// <summary>
        /// Gets the text of a message from the resource whose module, submodule and language match.
        /// </summary>
        /// <param name="mainMod">The main module.</param>
        /// <param name="subMod">The sub module.</param>
        /// <param name="messageId">The message id.</param>
        /// <param name="language">The language.</param>
        /// <returns>The message text.</returns>
        /// <exception cref="System.Collections.Generic.KeyNotFoundException">No resource or message matches.</exception>
        string GetMessageText(int mainMod, int subMod, int messageId, CultureInfo language);

        /// <summary>
        /// Gets the resource whose module, submodule and language match.
        /// </summary>
        /// <param name="mainMod">The main module.</param>
        /// <param name="subMod">The sub module.</param>
        /// <param name="language">The language.</param>
        /// <returns>The resource, or null when none matches.</returns>
        ITextResource GetResource(int mainMod, int subMod, CultureInfo language);

        #endregion
    }

    #endregion
}
