using torneTec.Common.MessageResourceHandler;
using torneTec.FlexRayMM.MessageManager.Properties;
using System;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Text.RegularExpressions;

namespace torneTec.FlexRayMM.MessageManager
{
    /// <summary>
    /// Implements a service for providing module messages to log by it's modul (main mode), submode (submode), message id and message parameter.
    /// </summary>
    public class MessageService
    {
        #region Member

        /// <summary>
        /// A readonly instance of the default culture info.
        /// </summary>
        protected readonly CultureInfo m_DefaultCultureInfo = new CultureInfo("en-US");

        /// <summary>
        /// Helper object that manages all resources
        /// </summary>
        private ITextResourceContainer m_TextResourceContainer;

        /// <summary>
        /// Indicates parameters in the message
        /// </summary>
        private static readonly Regex ParamPattern = new Regex("%[1-9][0-9]*", RegexOptions.Compiled);

        #endregion

        #region Construction

        /// <summary>
        /// Initializes a new instance of the <see cref="MessageService"/> class.
        /// </summary>
        public MessageService() 
        {
            // Every *.msgres file in the calling assembly's directory is loaded once at
            // construction; files added later need AddResourceLocation.
            m_TextResourceContainer = TextResourceContainerFactory.Create();

            string searchPath = Path.GetDirectoryName(Assembly.GetCallingAssembly().Location);
            string[] resources = Directory.GetFiles(searchPath, "*.msgres", SearchOption.TopDirectoryOnly);

            foreach (string resourceFileName in resources)
            {
                AddResourceLocation(resourceFileName);
            }
            
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Gets the message text for special message id in special lanuage.
        /// </summary>
        /// <param name="messageId">id of the message.</param>
        /// <param name="mainMod">The main mod.</param>
        /// <param name="subMod">a number indicating the place where the message is created.</param>
        /// <param name="language">the language of the text.</param>
        /// <param name="parameters">optional parameters of the message.</param>
        /// <returns>a string, that represent the  message.</returns>
        public string FormatMessageText(int messageId, int mainMod, int subMod, CultureInfo language, params string[] parameters)
        {
            string formatedText = null;

            if (m_TextResourceContainer != null)
            {
                try
                {
                    string text = m_TextResourceContainer.GetMessageText(mainMod, subMod, messageId, language);

                    MatchEvaluator me = match =>
                    {
                        string str = null;

                        // The pattern guarantees a leading '%' and a digit 1 to 9, so the
                        // parse succeeds and the index is at least 1; "%2" takes
                        // parameters[1]. Numbers beyond int range throw
                        // OverflowException, which the general catch reports.
                        int index = int.Parse(match.Value.Remove(0, 1));
                        if (index > 0)
                        {
                            if (parameters != null && parameters.Length >= index)
                                str = parameters[index - 1];
                            else
                                throw new ArgumentException();
                        }

                        return str;
                    };

                    formatedText = ParamPattern.Replace(text, me);
                }
                catch (ArgumentException)
                {
                    formatedText = Resources.NotEnoughParameter;
                }
                catch (Exception)
                {
                    formatedText = Resources.ErrorGettingFormattedText;
                }
            }

            return formatedText;
        }

        /// <summary>
        /// Adds additional resource from file location.
        /// </summary>
        /// <param name="location">the location of the resource file.</param>
        public void AddResourceLocation(string location)
        {
            m_TextResourceContainer.AddResource(new FileInfo(location));
        }

        /// <summary>
        /// Gets the source module.
        /// </summary>
        /// <param name="mainMod">The main mode.</param>
        /// <param name="subMod">The sub mode.</param>
        /// <param name="language">The language.</param>
        /// <returns>a string, which represent the sending component of the messag</returns>
        public string GetSourceModule(int mainMod, int subMod, CultureInfo language)
        {
            // Returns an empty string, not null, when no resource matches module, submode and
            // language.
            string sourceModule = "";

            ITextResource textResource = m_TextResourceContainer.GetResource(mainMod, subMod, language);
            if (textResource != null)
                sourceModule = textResource.ModuleName;

            return sourceModule;
        }

        /// <summary>
        /// Sends the message.
        /// </summary>
        /// <param name="id">The id.</param>
        /// <param name="mainMod">The main modul.</param>
        /// <param name="subMod">The sub modul.</param>
        /// <param name="cultureInfo">The culture info.</param>
        /// <param name="parameters">The parameters.</param>
        public void SendMessage(int id, int mainMod, int subMod, CultureInfo cultureInfo, string[] parameters)
        {
            // The formatted text is only computed; this method neither stores nor forwards a
            // message.
            FormatMessageText(id, mainMod, subMod, cultureInfo, parameters);
        }

        #endregion
    }
}
