// Stand-in for the common message-resource handler library, which cannot be had: only what MessageService calls.
using System.Collections.Generic;
using System.Globalization;
using System.IO;

namespace torneTec.Common.MessageResourceHandler
{
    #region TextResourceContainer

    /// <summary>
    /// Holds the text resources read from .msgres files.
    /// </summary>
    internal class TextResourceContainer : ITextResourceContainer
    {
        #region Member

        /// <summary>
        /// The resources read so far.
        /// </summary>
        private List<TextResource> m_Resources = new List<TextResource>();

        #endregion

        #region ITextResourceContainer Members

        /// <summary>
        /// Reads one .msgres file and adds its resource.
        /// </summary>
        /// <param name="file">The .msgres file.</param>
        public void AddResource(FileInfo file)
        {
            m_Resources.Add(new TextResource(file));
        }

        /// <summary>
        /// Gets the text of a message from the resource whose module, submodule and language match.
        /// </summary>
        /// <param name="mainMod">The main module.</param>
        /// <param name="subMod">The sub module.</param>
        /// <param name="messageId">The message id.</param>
        /// <param name="language">The language.</param>
        /// <returns>The message text.</returns>
        public string GetMessageText(int mainMod, int subMod, int messageId, CultureInfo language)
        {
            TextResource resource = (TextResource)GetResource(mainMod, subMod, language);
            if (resource == null)
                throw new KeyNotFoundException("No text resource for module " + mainMod + "." + subMod + " in " + language.Name + ".");

            return resource.Messages[messageId];
        }

        /// <summary>
        /// Gets the resource whose module, submodule and language match.
        /// </summary>
        /// <param name="mainMod">The main module.</param>
        /// <param name="subMod">The sub module.</param>
        /// <param name="language">The language.</param>
        /// <returns>The resource, or null when none matches.</returns>
        public ITextResource GetResource(int mainMod, int subMod, CultureInfo language)
        {
            foreach (TextResource resource in m_Resources)
            {
                if (resource.MainMod == mainMod && resource.SubMod == subMod && resource.Language == language.Name)
                    return resource;
            }

            return null;
        }

        #endregion
    }

    #endregion
}
