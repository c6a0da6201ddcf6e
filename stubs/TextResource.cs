// Stand-in for the common message-resource handler library, which cannot be had: only what MessageService calls.
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Xml.Linq;

namespace torneTec.Common.MessageResourceHandler
{
    #region TextResource

    /// <summary>
    /// The texts of one module, submodule and language, read from one .msgres file:
    /// &lt;TextResource ModuleName="..." MainMod="3" SubMod="1" Language="en-US"&gt;&lt;Message Id="100"&gt;text&lt;/Message&gt;&lt;/TextResource&gt;
    /// </summary>
    internal class TextResource : ITextResource
    {
        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="TextResource"/> class by reading a .msgres file.
        /// </summary>
        /// <param name="file">The .msgres file.</param>
        public TextResource(FileInfo file)
        {
            XElement root = XDocument.Load(file.FullName).Root;

            ModuleName = (string)root.Attribute("ModuleName");
            MainMod = (int)root.Attribute("MainMod");
            SubMod = (int)root.Attribute("SubMod");
            Language = new CultureInfo((string)root.Attribute("Language")).Name;
            Messages = new Dictionary<int, string>();

            foreach (XElement message in root.Elements("Message"))
            {
                Messages[(int)message.Attribute("Id")] = message.Value;
            }
        }

        #endregion

        #region Properties

        /// <summary>
        /// Gets the name of the module.
        /// </summary>
        /// <value>The module name.</value>
        public string ModuleName { get; private set; }

        /// <summary>
        /// Gets the main module.
        /// </summary>
        /// <value>The main module.</value>
        public int MainMod { get; private set; }

        /// <summary>
        /// Gets the sub module.
        /// </summary>
        /// <value>The sub module.</value>
        public int SubMod { get; private set; }

        /// <summary>
        /// Gets the culture name of the language.
        /// </summary>
        /// <value>The culture name.</value>
        public string Language { get; private set; }

        /// <summary>
        /// Gets the message texts by their id.
        /// </summary>
        /// <value>The message texts.</value>
        public Dictionary<int, string> Messages { get; private set; }

        #endregion
    }

    #endregion
}
