using System;
using System.Text;
using torneTec.FlexRayMM.MessageManager.Interfaces;
using System.Resources;
using torneTec.FlexRayMM.MessageManager.Internal;
using System.Globalization;

namespace torneTec.FlexRayMM.MessageManager
{
	#region Message

	/// <summary>
	/// Represents a message.
	/// </summary>
	[Serializable()]
	class Message : IMessage
	{
		#region Constructors

		/// <summary>
		/// Initializes a new instance of the <see cref="Message"/> class.
		/// </summary>
		/// <param name="MessageID">The message id.</param>
		/// <param name="Priority">The message priority.</param>
		/// <param name="SourceModul">The source modul.</param>
		/// <param name="OptParameters">The optional parameters for the message text formatting.</param>
		public Message(MessageIDList MessageID, MessagePriority Priority, Object SourceModul, Object[] OptParameters)
			:
			this(MessageID, Priority, SourceModul, OptParameters, CultureInfo.CurrentUICulture)
		{
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="Message"/> class.
		/// </summary>
		/// <param name="MessageID">The message id.</param>
		/// <param name="Priority">The message priority.</param>
		/// <param name="SourceModul">The source modul.</param>
		/// <param name="OptParameters">The optional parameters for the message text formatting.</param>
		/// <param name="Culture">The culture used to retrieve the texts.</param>
		public Message(MessageIDList MessageID, MessagePriority Priority, Object SourceModul, Object[] OptParameters, CultureInfo Culture)
			:
			this(MessageID, GetMessageTextFromResource(MessageID, OptParameters, Culture), Priority, GetPriorityTextFromResource(Priority, Culture), SourceModul, OptParameters)
		{
			// The base constructor resets the culture to null, so the culture used for the texts
			// is stored again here; without it SendingTimeText would format with the current
			// thread culture.
			currentCulturInfo = Culture;
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="Message"/> class.
		/// </summary>
		/// <param name="MessageID">The message id.</param>
		/// <param name="MessageText">The message text.</param>
		/// <param name="Priority">The message priority.</param>
		/// <param name="SourceModul">The source modul.</param>
		/// <param name="OptParameters">The optional parameters for the message text formatting.</param>
		/// <param name="Culture">The culture used to retrieve the priority text.</param>
		public Message(MessageIDList MessageID, String MessageText, MessagePriority Priority, Object SourceModul, Object[] OptParameters, CultureInfo Culture)
			:
			this(MessageID, MessageText, Priority, GetPriorityTextFromResource(Priority, Culture), SourceModul, OptParameters)
		{
			// Restores the culture after the base constructor cleared it; the given message text
			// is kept as is and is not looked up again.
			currentCulturInfo = Culture;
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="Message"/> class.
		/// </summary>
		/// <param name="MessageID">The message id.</param>
		/// <param name="MessageText">The message text.</param>
		/// <param name="Priority">The message priority.</param>
		/// <param name="PriorityText">The message priority text.</param>
		/// <param name="SourceModul">The source modul.</param>
		/// <param name="OptParameters">The optional parameters for the message text formatting.</param>
		public Message(MessageIDList MessageID, String MessageText, MessagePriority Priority,String PriorityText, Object SourceModul, Object[] OptParameters)
		{
			// Casting any integer to the enum compiles, so an undefined priority is rejected here;
			// SendMessage catches this ArgumentException and sends an internal error message
			// instead.
			if (!Enum.IsDefined(typeof(MessagePriority), Priority))
				throw new ArgumentException("The message priority " + Priority.ToString() + " is invalid.");

			this.messageId = MessageID;
			this.priority = Priority;
			this.sourceModul = SourceModul;
			this.parameters = OptParameters;
			// Only the culture-taking constructors set a culture afterwards; a message built
			// directly through this constructor keeps null.
			currentCulturInfo = null;
			// The sending time is the local time of construction, not the time the message is
			// logged or delivered to listeners.
			sendingTime = DateTime.Now;

			this.messageText = MessageText;
			this.priorityText = PriorityText;
		}

		#endregion

		#region Member Properties

		/// <summary>
		/// Gets or sets the culture, which should be used to retrieve the info message.
		/// </summary>
		/// <value>The culture.</value>
		public CultureInfo Culture
		{
			get
			{
				return currentCulturInfo;
			}
			set
			{
				// Setting the culture rebuilds both texts from resources, so a text that was
				// passed in directly, such as an unlocalized or error text, is replaced by the
				// resource lookup or by an empty string.
				currentCulturInfo = value;

				messageText = GetMessageTextFromResource(messageId, parameters, currentCulturInfo);
				priorityText = GetPriorityTextFromResource(priority, currentCulturInfo);
			}
		}

		/// <summary>
		/// Gets the FlexRayMM message id.
		/// </summary>
		/// <value>The message id.</value>
		public MessageIDList MessageID
		{
			get
			{
				return messageId;
			}
		}

		/// <summary>
		/// Gets the message text of this message.
		/// </summary>
		/// <value>The message text.</value>
		public String MessageText
		{
			get
			{
				return messageText;
			}
		}

		/// <summary>
		/// Gets the optional parameters.
		/// </summary>
		/// <value>The parameters.</value>
		public Object[] Parameters
		{
			get
			{
				return parameters;
			}
		}

		/// <summary>
		/// Gets the message priority.
		/// </summary>
		/// <value>The priority.</value>
		public MessagePriority Priority
		{
			get
			{
				return priority;
			}
		}

		/// <summary>
		/// Gets represents the message priority as string.
		/// </summary>
		/// <value>The priority text.</value>
		public String PriorityText
		{
			get
			{
				return priorityText;
			}
		}

		/// <summary>
		/// Gets the sending time of the message.
		/// </summary>
		/// <value>The sending time.</value>
		public DateTime SendingTime
		{
			get
			{
				return sendingTime;
			}
		}

		/// <summary>
		/// Gets the sending time of the message formatted as string using the current culture.
		/// </summary>
		/// <value>The sending time.</value>
		public String SendingTimeText
		{
			get
			{
				// A null culture makes ToString fall back to the current thread culture; "T" is
				// the culture's long time pattern.
				return sendingTime.ToString("T", currentCulturInfo);
			}
		}

		/// <summary>
		/// Gets the source modul of the message.
		/// </summary>
		/// <value>The source modul.</value>
		public Object SourceModul
		{
			get
			{
				return sourceModul;
			}
		}

		#endregion

		#region Member Functions

		/// <summary>
		/// Gets the priority text.
		/// </summary>
		/// <param name="priority">The priority.</param>
		/// <param name="cultureInfo">The culture info.</param>
		/// <returns>The priority text of the message.</returns>
		private static String GetPriorityTextFromResource(MessagePriority priority, CultureInfo cultureInfo)
		{
			String priorityText;

			// A missing resource comes back as null and is turned into an empty string, so
			// PriorityText is never null.
			priorityText = Message.GetResourceString(Message.GetPriorityResourceKey(priority), cultureInfo);
			if (priorityText != null)
				return priorityText;
			else
				return String.Empty;
		}

		/// <summary>
		/// Gets the message text.
		/// </summary>
		/// <param name="messageId">The message id.</param>
		/// <param name="parameters">The parameters.</param>
		/// <param name="cultureInfo">The culture info.</param>
		/// <returns>The formatted message text.</returns>
		private static String GetMessageTextFromResource(MessageIDList messageId, Object[] parameters, CultureInfo cultureInfo)
		{
			String messageText;
			String formattedMessageText;

			messageText = Message.GetResourceString(Message.GetMessageResourceKey(messageId), cultureInfo);
			if (messageText != null)
			{
				// Without parameters the raw resource text is returned unformatted, so braces in
				// it stay literal.
				if (parameters != null)
				{
					try
					{
						formattedMessageText = String.Format(cultureInfo, messageText, parameters);
					}
					catch (FormatException)
					{
						// A text whose placeholders do not match the parameters is shown
						// unformatted rather than failing the message.
						formattedMessageText = messageText;
					}
				}
				else
					return messageText;
			}
			else
				return String.Empty;

			return formattedMessageText;
		}

		/// <summary>
		/// Gets the priority resource key.
		/// </summary>
		/// <param name="priority">The priority.</param>
		/// <returns>The resource key.</returns>
		private static String GetPriorityResourceKey(MessagePriority priority)
		{
			// The key uses the enum name, for example "Priority_Error", so renaming an enum member
			// breaks its resource lookup.
			return String.Format("Priority_{0}", priority.ToString("G"));
		}

		/// <summary>
		/// Gets the message resource key.
		/// </summary>
		/// <param name="messageId">The message id.</param>
		/// <returns>The resource key.</returns>
		private static String GetMessageResourceKey(MessageIDList messageId)
		{
			return String.Format("Message_{0}", messageId.ToString("G"));
		}

		/// <summary>
		/// Gets the string resource.
		/// </summary>
		/// <param name="resourceKey">The resource key.</param>
		/// <param name="cultureInfo">The culture info.</param>
		/// <returns>The resource string.</returns>
		private static String GetResourceString(String resourceKey, CultureInfo cultureInfo)
		{
			if (resourceKey == null)
				return null;

			// Lookup failures are mapped to null, which the callers turn into an empty text.
			try
			{
				return Messages.ResourceManager.GetString(resourceKey, cultureInfo);
			}
			catch (InvalidOperationException)
			{
				return null;
			}
			catch (MissingManifestResourceException)
			{
				return null;
			}
		}

		/// <summary>
		/// Returns a <see cref="T:System.String"/> that represents the current <see cref="T:System.Object"/>.
		/// </summary>
		/// <returns>
		/// A <see cref="T:System.String"/> that represents the current <see cref="T:System.Object"/>.
		/// </returns>
		public override String ToString()
		{
			StringBuilder messageText = new StringBuilder();
			String sourceModulAsString;

			if (sourceModul != null)
			{
				// A string source is printed as given; any other object is shown by its type name
				// only.
				if (sourceModul.GetType() == typeof(string))
					sourceModulAsString = sourceModul.ToString();
				else
					sourceModulAsString = sourceModul.GetType().Name;
			}
			else
				sourceModulAsString = "<None>";

			// The time is formatted with a fixed pattern, independent of the culture; the id is
			// printed as its number in brackets.
			messageText.AppendFormat("{0:yy.MM.dd - HH:mm:ss} {1,-15} {2,-40}: {3} ({4:d})",
				sendingTime, priority, sourceModulAsString, this.messageText, messageId);

			if (parameters != null && parameters.Length > 0)
			{
				messageText.Append(" Parameters : ");

				foreach (Object param in parameters)
				{
					messageText.Append(param);
					// Every parameter, the last one included, is followed by ", ".
					messageText.Append(", ");
				}
			}

			return messageText.ToString();
		}
		#endregion

		#region Member

		private MessageIDList messageId;
		private MessagePriority priority;
		private Object sourceModul;
		private Object[] parameters;
		private DateTime sendingTime;
		private String messageText;
		private String priorityText;
		private CultureInfo currentCulturInfo;

		#endregion

	}
	#endregion
}
