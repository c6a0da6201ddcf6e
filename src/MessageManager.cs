using System;
using System.Collections.Generic;
using System.Text;
using torneTec.FlexRayMM.MessageManager.Interfaces;
using System.IO;
using System.Security;
using System.Threading;
using System.Globalization;

namespace torneTec.FlexRayMM.MessageManager
{
    #region MessageManager

    /// <summary>
    /// Saves and summarizes all received messages. It is highly configurable and extendable to get messages with prioritys, which based on it's messages id. It is possible to extend it to serialize the messages to a specific data format. 
    /// </summary>
    public class MessageManager : IMessageManagerController, IMessageManagerMessageProvider, IMessageManagerMessageSaver
    {
        #region Member

        /// <summary>
        /// The message service.
        /// </summary>
        private MessageService m_Service;

        /// <summary>
        /// culture information for messages.
        /// </summary>
        private CultureInfo m_CurrentCultureInfo;

        /// <summary>
        /// The list of all recieved messages.
        /// </summary>
        private IList<IMessage> m_Messages;

        /// <summary>
        /// The list, that saves how often messges with priority occurs.
        /// </summary>
        private IDictionary<MessagePriority, int> m_MessagePriorityCounter;

        /// <summary>
        /// The log file path.
        /// </summary>
        private string logFilePath;

        /// <summary>
        /// if set to <c>true</c> logging is activated.
        /// </summary>
        private bool logging;

        /// <summary>
        /// The maximum size of the log file.
        /// </summary>
        private long maxLogFileSize;

        #endregion

        #region Events

        /// <summary>
        /// This event will be fired, when a new valid message is received.
        /// </summary>
        private NewMessageReceived m_NewMessageReceivedEvent;

        #endregion

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="MessageManager"/> class. This constructor also instanciate an instance of the message log service and activates the message logging. 
        /// </summary>
        /// <param name="logFilePath">file path for the message log.</param>
        /// <param name="maxLogFileSize">maximum filesize of the messag log. if it is execeeds, a backup copy is changed</param>
        public MessageManager(string logFilePath, long maxLogFileSize)
        {
            // Logging starts switched on; the first write failure switches it off for the lifetime
            // of this instance.
            logging = true;

            this.logFilePath = logFilePath;
            this.maxLogFileSize = maxLogFileSize;
            m_Messages = new List<IMessage>();
            m_MessagePriorityCounter = new Dictionary<MessagePriority, int>();
            m_CurrentCultureInfo = CultureInfo.CurrentUICulture;
            m_Service = new MessageService();
        }



        /// <summary>
        /// Initializes a new instance of the <see cref="MessageManager"/> class.
        /// </summary>
        public MessageManager()
        {
            logging = false;

            this.logFilePath = null;
            this.maxLogFileSize = 0;
            m_Messages = new List<IMessage>();
            m_MessagePriorityCounter = new Dictionary<MessagePriority, int>();
            m_CurrentCultureInfo = CultureInfo.CurrentUICulture;
            m_Service = new MessageService();
        }

        #endregion

        #region IMessageManagerController Interface

        /// <summary>
        /// Clears all Messages.
        /// </summary>
        public void ClearAllMessages()
        {
            // Clears the list in place, so a collection obtained earlier from AllMessages is
            // emptied too.
            m_Messages.Clear();
            m_MessagePriorityCounter.Clear();
        }

        /// <summary>
        /// Gets or sets the culture, which should be used to retrieve the messages.
        /// </summary>
        /// <value>The culture.</value>
        public CultureInfo Culture
        {
            get
            {
                return m_CurrentCultureInfo;
            }
            set
            {
                m_CurrentCultureInfo = value;
            }
        }

        /// <summary>
        /// Sorting all messages. 
        /// </summary>
        /// <param name="Attribute">Attribute for sorting mechanism.</param>
        public void SortAllMessages(SortingAttribute Attribute)
        {
            // Sorts the internal list itself, so a collection obtained earlier from AllMessages
            // shows the new order too.
            ((List<IMessage>)m_Messages).Sort((x, y) =>
            {
                switch (Attribute)
                {
                    case SortingAttribute.SendingTime:
                        return x.SendingTime.CompareTo(y.SendingTime);
                    case SortingAttribute.Priority:
                        return x.Priority.CompareTo(y.Priority);
                    case SortingAttribute.MessageID:
                        return x.MessageID.CompareTo(y.MessageID);
                    default:
                        return String.CompareOrdinal(x.MessageText, y.MessageText);
                }
            });
        }

        #endregion
        #region IMessageManagerMessageProvider Members

        /// <summary>
        /// Gets all messages. If any new message is received after this property has been accessed, the existing collection will automatically be updated.
        /// </summary>
        /// <value>All messages.</value>
        public ICollection<IMessage> AllMessages
        {
            get
            {
                // Returns the internal list itself, not a copy, so callers see every later
                // addition and can also change it.
                return m_Messages;
            }
        }

        /// <summary>
        /// Gets the message count.
        /// </summary>
        /// <value>The message count.</value>
        public int MessageCount
        {
            get
            {
                return m_Messages.Count;
            }
        }

        /// <summary>
        /// Gets how often the message of the specified priority had received.
        /// </summary>
        /// <param name="Priority">The priority.</param>
        /// <returns>the message counts.</returns>
        public int GetMessagePriorityCount(MessagePriority Priority)
        {
            if (m_MessagePriorityCounter.ContainsKey(Priority))
                return m_MessagePriorityCounter[Priority];
            else
                return 0;
        }

        #endregion

        #region IMessageManagerMessageSaver
        /// <summary>
        /// Occurs when a new message was received.
        /// </summary>
        public event NewMessageReceived NewMessageReceived
        {
            add
            {
                NewMessageReceived oldValue;
                NewMessageReceived currentValue = m_NewMessageReceivedEvent;
                // The delegate is swapped with compare-and-exchange and retried when another
                // thread changed it in between, so concurrent subscribers are not lost without
                // taking a lock.
                do
                {
                    oldValue = currentValue;
                    NewMessageReceived newValue = (NewMessageReceived)Delegate.Combine(oldValue, value);
                    currentValue = Interlocked.CompareExchange(ref m_NewMessageReceivedEvent, newValue, oldValue);
                } while ((object)currentValue != (object)oldValue);
            }
            remove
            {
                NewMessageReceived oldValue;
                NewMessageReceived currentValue = m_NewMessageReceivedEvent;
                do
                {
                    oldValue = currentValue;
                    NewMessageReceived newValue = (NewMessageReceived)Delegate.Remove(oldValue, value);
                    currentValue = Interlocked.CompareExchange(ref m_NewMessageReceivedEvent, newValue, oldValue);
                } while ((object)currentValue != (object)oldValue);
            }
        }
        #endregion

        #region Member Functions

        /// <summary>
        /// Sends the message.
        /// </summary>
        /// <param name="id">message-id key pair.</param>
        /// <param name="priority">message priority.</param>
        /// <param name="mainMod">main mode of the module, that sends the message.</param>
        /// <param name="subMod">sub modul of the module, that sends the message.</param>
        /// <param name="cultureInfo">The culture info.</param>
        /// <param name="parameters">optional parameters of the message.</param>
        public void SendMessage(int id, MessagePriority priority, int mainMod, int subMod, CultureInfo cultureInfo, string[] parameters)
        {
            if (m_Service != null)
            {
                string messageText = m_Service.FormatMessageText(id, mainMod, subMod, cultureInfo, parameters);
                // The source module name is an empty string when no resource matches; the error
                // message built from it then shows that empty name.
                string sourceModulName = m_Service.GetSourceModule(mainMod, subMod, cultureInfo);

                try
                {
                    IMessage Message = new Message((MessageIDList)id, messageText, priority, sourceModulName, parameters, cultureInfo);
                    FireNewMessageReceivedEvent(Message);
                }
                catch (ArgumentException Exc)
                {
                    CreateAndSendErrorMessage(sourceModulName, parameters, Exc);
                }
            }
        }
        
        /// <summary>
        /// Sends a message.
        /// </summary>
        /// <param name="MessageID">The message id.</param>
        /// <param name="Priority">The priority.</param>
        /// <param name="SourceModul">The source modul.</param>
        /// <param name="OptParameters">The opt parameters.</param>
        public void SendMessage(MessageIDList MessageID, MessagePriority Priority, Object SourceModul, Object[] OptParameters)
        {
            try
            {
                IMessage Message = new Message(MessageID, Priority, SourceModul, OptParameters, m_CurrentCultureInfo);
                FireNewMessageReceivedEvent(Message);
            }
            catch (ArgumentException Exc)
            {
                CreateAndSendErrorMessage(SourceModul, OptParameters, Exc);
            }
        }

        /// <summary>
        /// Sends a message without localisation (for debug only!).
        /// </summary>
        /// <param name="MessageID">The message id.</param>
        /// <param name="Priority">The priority.</param>
        /// <param name="SourceModul">The source modul.</param>
        /// <param name="OptParameters">The optional parameters.</param>
        public void SendMessageWithoutLocalisation(MessageIDList MessageID, MessagePriority Priority, Object SourceModul, Object[] OptParameters)
        {
            StringBuilder messageText = new StringBuilder();

            messageText.Append(MessageID);

            if (OptParameters != null)
            {
                messageText.Append(", ");

                foreach (Object param in OptParameters)
                {
                    messageText.Append(param);
                    messageText.Append(", ");
                }

                // Removes the trailing ", " written after the last parameter; for an empty array
                // this removes the ", " written after the id.
                messageText.Length = messageText.Length - 2;
            }

            try
            {
                IMessage Message = new Message(MessageID, messageText.ToString(), Priority, Priority.ToString(), SourceModul, OptParameters);
                FireNewMessageReceivedEvent(Message);
            }
            catch (ArgumentException Exc)
            {
                CreateAndSendErrorMessage(SourceModul, OptParameters, Exc);
            }
        }

        /// <summary>
        /// Called, when a new messaged is received.
        /// </summary>
        /// <param name="Message">The message.</param>
        protected virtual void OnMessageReceived(IMessage Message)
        {
            // The event is invoked synchronously on the calling thread; an exception thrown by a
            // listener propagates to the sender.
            if (m_NewMessageReceivedEvent != null)
                m_NewMessageReceivedEvent(Message);
        }

        /// <summary>
        /// Creates a new error message and sends it.
        /// </summary>
        /// <param name="SourceModul">The source modul.</param>
        /// <param name="OptParameters">The optional parameters.</param>
        /// <param name="Exc">The Exception.</param>
        private void CreateAndSendErrorMessage(Object SourceModul, Object[] OptParameters, Exception Exc)
        {
            IMessage Message = CreateErrorMessage(SourceModul, OptParameters, Exc);
            FireNewMessageReceivedEvent(Message);
        }

        /// <summary>
        /// Creates the error message.
        /// </summary>
        /// <param name="SourceModul">The source modul.</param>
        /// <param name="OptParameters">The opt parameters.</param>
        /// <param name="Exc">The Exception.</param>
        /// <returns>The error message.</returns>
        private IMessage CreateErrorMessage(Object SourceModul, Object[] OptParameters, Exception Exc)
        {
            if (Exc == null)
                throw new System.ArgumentNullException("Exc");

            StringBuilder messageText = new StringBuilder();
            // A source given as a string is its module name and is shown as is; any other source
            // is shown by its type name, and a null source by an empty name.
            messageText.AppendFormat("Incorrect message from modul {0}. Exception: {1}", SourceModul as string ?? SourceModul?.GetType().FullName, Exc.Message);
            // The error message is built with the text constructor so it needs no resource lookup
            // and uses a valid priority, which keeps it from failing again.
            IMessage Message = new Message(MessageIDList.MessageManagerInternalError, messageText.ToString(), MessagePriority.Error, "Internal Error", this, OptParameters);
            return Message;
        }

        /// <summary>
        /// Called on message received thread.
        /// </summary>
        /// <param name="MessageObject">The message object.</param>
        private void OnMessageReceivedThread(Object MessageObject)
        {
            IMessage Message = (IMessage)MessageObject;

            OnMessageReceived(Message);
        }

        /// <summary>
        /// Fires the new message received event.
        /// </summary>
        /// <param name="Message">The message.</param>
        private void FireNewMessageReceivedEvent(IMessage Message)
        {
            // The log entry is written before the message is stored and counted; on any listed
            // failure logging is turned off and a further message reports the reason, so at most
            // one such message is produced.
            if (logging)
            {
                try
                {
                    string appendingText = Message.ToString() + Environment.NewLine;

                    // An entry longer than the whole size limit could never fit, even in an empty
                    // file, so it disables logging. The length counts characters, not encoded
                    // bytes, so the file can exceed the limit slightly.
                    if (appendingText.Length > maxLogFileSize)
                    {
                        throw new ArgumentOutOfRangeException("appendingText.Length");
                    }

                    // Rotation happens before appending, so the new entry starts the fresh file
                    // when the limit would be passed.
                    CopyLogFileIfTooBigForAppendingTextSize(appendingText.Length);
                    File.AppendAllText(logFilePath, appendingText);
                }
                catch (ArgumentOutOfRangeException outOfRangeE)
                {
                    DeactivateLoggingAndSendMessage(outOfRangeE);
                }
                catch (ArgumentNullException nullE)
                {
                    DeactivateLoggingAndSendMessage(nullE);
                }
                catch (ArgumentException argumentE)
                {
                    DeactivateLoggingAndSendMessage(argumentE);
                }
                catch (PathTooLongException pathTooLongE)
                {
                    DeactivateLoggingAndSendMessage(pathTooLongE);
                }
                catch (DirectoryNotFoundException directoryNotFoundE)
                {
                    DeactivateLoggingAndSendMessage(directoryNotFoundE);
                }
                catch (FileNotFoundException fileNotFoundE)
                {
                    DeactivateLoggingAndSendMessage(fileNotFoundE);
                }
                catch (IOException ioE)
                {
                    DeactivateLoggingAndSendMessage(ioE);
                }
                catch (UnauthorizedAccessException unauthorizedAccessE)
                {
                    DeactivateLoggingAndSendMessage(unauthorizedAccessE);
                }
                catch (NotSupportedException notSupportedE)
                {
                    DeactivateLoggingAndSendMessage(notSupportedE);
                }
                catch (SecurityException securityE)
                {
                    DeactivateLoggingAndSendMessage(securityE);
                }
            }

            m_Messages.Add(Message);

            IncMessagePriorityCounter(Message.Priority);

            OnMessageReceived(Message);
        }

        private void DeactivateLoggingAndSendMessage(Exception e)
        {
            // Logging is turned off first so that the report below is not logged again, which
            // would otherwise be able to recurse.
            logging = false;
            FireNewMessageReceivedEvent(new Message(MessageIDList.MessageManager_DeactivateLogging_ExceptionOccur, MessagePriority.Debug, this, new object[] { e.Message }));
        }

        private void CopyLogFileIfTooBigForAppendingTextSize(long appendingTextSize)
        {
            FileInfo fileInfo = new FileInfo(logFilePath);
            // Only an existing file that would pass the limit with the new entry is rotated; for
            // "log.txt" the backup becomes "log_old.txt", overwriting any earlier backup, so one
            // backup copy is kept.
            if (fileInfo.Exists && fileInfo.Length + appendingTextSize > maxLogFileSize)
            {
                string fileName = Path.GetFileNameWithoutExtension(logFilePath);
                string extension = Path.GetExtension(logFilePath);
                string path = Path.GetDirectoryName(logFilePath);

                string destFileName = Path.Combine(path, fileName + "_old");
                destFileName = destFileName + extension;

                fileInfo.CopyTo(destFileName, true);
                fileInfo.Delete();
            }
        }

        /// <summary>
        /// Incs the message priority counter.
        /// </summary>
        /// <param name="Priority">The priority.</param>
        private void IncMessagePriorityCounter(MessagePriority Priority)
        {
            // The counter entries are created on first use, so priorities never seen read as zero
            // in GetMessagePriorityCount.
            if (m_MessagePriorityCounter.ContainsKey(Priority))
                m_MessagePriorityCounter[Priority] = m_MessagePriorityCounter[Priority] + 1;
            else
                m_MessagePriorityCounter.Add(Priority, 1);
        }
        #endregion
    }

    #endregion
}
