using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Threading;
using torneTec.FlexRayMM.MessageManager;
using torneTec.FlexRayMM.MessageManager.Interfaces;
using Xunit;

namespace torneTec.FlexRayMM.MessageManager.Tests
{
    #region MessageManagerTests

    /// <summary>
    /// Tests the jobs of the message manager through its public surface.
    /// </summary>
    public class MessageManagerTests : IDisposable
    {
        #region Member

        /// <summary>
        /// A folder of this test's own for log files.
        /// </summary>
        private string m_Folder;

        #endregion

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="MessageManagerTests"/> class.
        /// </summary>
        public MessageManagerTests()
        {
            m_Folder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
            Directory.CreateDirectory(m_Folder);
        }

        /// <summary>
        /// Deletes the log folder.
        /// </summary>
        public void Dispose()
        {
            Directory.Delete(m_Folder, true);
        }

        #endregion

        #region Tests

        /// <summary>
        /// A message is built from the library's resources in the manager's culture.
        /// </summary>
        [Fact]
        public void SendMessage_LocalizesTextAndPriority()
        {
            MessageManager manager = new MessageManager();
            manager.Culture = new CultureInfo("de-DE");

            manager.SendMessage(MessageIDList.MessageManager_DeactivateLogging_ExceptionOccur, MessagePriority.Warning, "Tester", new object[] { "disk full" });

            IMessage message = Assert.Single(manager.AllMessages);
            Assert.Equal("The message logging was deactivated: disk full", message.MessageText);
            Assert.Equal("Warning", message.PriorityText);
            Assert.Equal("de-DE", message.Culture.Name);
            Assert.Equal("Tester", message.SourceModul);
        }

        /// <summary>
        /// An undefined priority yields the internal error message instead, also for a null source.
        /// </summary>
        [Fact]
        public void SendMessage_UndefinedPriority_GivesInternalError()
        {
            MessageManager manager = new MessageManager();

            manager.SendMessage(MessageIDList.MessageManager_DeactivateLogging_ExceptionOccur, (MessagePriority)42, "Tester", null);
            manager.SendMessage(MessageIDList.MessageManager_DeactivateLogging_ExceptionOccur, (MessagePriority)42, null, null);

            List<IMessage> messages = new List<IMessage>(manager.AllMessages);
            Assert.Equal(MessageIDList.MessageManagerInternalError, messages[0].MessageID);
            Assert.Equal(MessagePriority.Error, messages[0].Priority);
            Assert.Contains("Tester", messages[0].MessageText);
            Assert.Equal(MessageIDList.MessageManagerInternalError, messages[1].MessageID);
        }

        /// <summary>
        /// A module message takes its text and source from the .msgres file of its module and language.
        /// </summary>
        [Fact]
        public void SendModuleMessage_UsesMsgresText()
        {
            MessageManager manager = new MessageManager();

            manager.SendMessage(100, MessagePriority.Normal, 3, 1, new CultureInfo("en-US"), new string[] { "Backup", "node 7" });
            manager.SendMessage(100, MessagePriority.Normal, 3, 1, new CultureInfo("de-DE"), new string[] { "Backup", "Knoten 7" });
            manager.SendMessage(100, MessagePriority.Normal, 3, 1, new CultureInfo("en-US"), new string[] { "Backup" });
            manager.SendMessage(100, MessagePriority.Normal, 9, 9, new CultureInfo("en-US"), new string[] { "Backup" });

            List<IMessage> messages = new List<IMessage>(manager.AllMessages);
            Assert.Equal("Task Backup started on node 7.", messages[0].MessageText);
            Assert.Equal("Scheduler", messages[0].SourceModul);
            Assert.Equal((MessageIDList)100, messages[0].MessageID);
            Assert.Equal("Aufgabe Backup auf Knoten 7 gestartet.", messages[1].MessageText);
            Assert.Equal("Planer", messages[1].SourceModul);
            Assert.Equal("<Not enough parameter!>", messages[2].MessageText);
            Assert.Equal("", messages[3].SourceModul);
        }

        /// <summary>
        /// A message without localisation shows its id and parameters as text.
        /// </summary>
        [Fact]
        public void SendMessageWithoutLocalisation_JoinsIdAndParameters()
        {
            MessageManager manager = new MessageManager();

            manager.SendMessageWithoutLocalisation((MessageIDList)100, MessagePriority.Debug, "Tester", new object[] { "a", 5 });

            Assert.Equal("100, a, 5", Assert.Single(manager.AllMessages).MessageText);
        }

        /// <summary>
        /// Messages are stored, counted by priority and passed to listeners; clearing empties both.
        /// </summary>
        [Fact]
        public void Messages_AreStoredCountedAndPassedOn()
        {
            MessageManager manager = new MessageManager();
            List<IMessage> received = new List<IMessage>();
            manager.NewMessageReceived += received.Add;
            ICollection<IMessage> all = manager.AllMessages;

            manager.SendMessageWithoutLocalisation((MessageIDList)1, MessagePriority.Warning, "Tester", null);
            manager.SendMessageWithoutLocalisation((MessageIDList)2, MessagePriority.Warning, "Tester", null);
            manager.SendMessageWithoutLocalisation((MessageIDList)3, MessagePriority.Error, "Tester", null);

            Assert.Equal(3, manager.MessageCount);
            Assert.Equal(received, all);
            Assert.Equal(2, manager.GetMessagePriorityCount(MessagePriority.Warning));
            Assert.Equal(1, manager.GetMessagePriorityCount(MessagePriority.Error));
            Assert.Equal(0, manager.GetMessagePriorityCount(MessagePriority.Normal));

            manager.ClearAllMessages();

            Assert.Empty(all);
            Assert.Equal(0, manager.GetMessagePriorityCount(MessagePriority.Warning));
        }

        /// <summary>
        /// Messages sent in mixed order are sorted in place by each attribute.
        /// </summary>
        [Fact]
        public void SortAllMessages_OrdersByEachAttribute()
        {
            MessageManager manager = new MessageManager();
            ICollection<IMessage> all = manager.AllMessages;
            int[] ids = new int[] { 10, 9, 2 };
            MessagePriority[] priorities = new MessagePriority[] { MessagePriority.Warning, MessagePriority.Error, MessagePriority.Normal };
            for (int i = 0; i < 3; i++)
            {
                Thread.Sleep(2);
                manager.SendMessageWithoutLocalisation((MessageIDList)ids[i], priorities[i], "Tester", null);
            }

            manager.SortAllMessages(SortingAttribute.MessageID);
            Assert.Equal(new string[] { "2", "9", "10" }, Texts(all));
            manager.SortAllMessages(SortingAttribute.SendingTime);
            Assert.Equal(new string[] { "10", "9", "2" }, Texts(all));
            manager.SortAllMessages(SortingAttribute.Priority);
            Assert.Equal(new string[] { "2", "10", "9" }, Texts(all));
            manager.SortAllMessages(SortingAttribute.MessageText);
            Assert.Equal(new string[] { "10", "2", "9" }, Texts(all));
        }

        /// <summary>
        /// Each message is appended to the log file, which is moved to its backup when the next entry would pass the limit.
        /// </summary>
        [Fact]
        public void Logging_AppendsAndRotates()
        {
            string measurePath = Path.Combine(m_Folder, "measure.txt");
            new MessageManager(measurePath, 100000).SendMessageWithoutLocalisation((MessageIDList)7, MessagePriority.Normal, "Tester", null);
            long entryLength = new FileInfo(measurePath).Length;
            string logPath = Path.Combine(m_Folder, "app.log.txt");
            MessageManager manager = new MessageManager(logPath, entryLength * 5 / 2);

            for (int i = 0; i < 3; i++)
            {
                manager.SendMessageWithoutLocalisation((MessageIDList)7, MessagePriority.Normal, "Tester", null);
            }

            Assert.Equal(2 * entryLength, new FileInfo(Path.Combine(m_Folder, "app.log_old.txt")).Length);
            Assert.Equal(entryLength, new FileInfo(logPath).Length);
            Assert.Contains("Tester", File.ReadAllText(logPath));
            Assert.Equal(3, manager.MessageCount);
        }

        /// <summary>
        /// An entry longer than the limit, or a path that cannot be written, switches logging off with one Debug message; the constructor without arguments does not log.
        /// </summary>
        [Fact]
        public void Logging_Failure_SwitchesLoggingOffOnce()
        {
            string missingPath = Path.Combine(m_Folder, "missing", "log.txt");
            MessageManager unwritable = new MessageManager(missingPath, 100000);
            MessageManager tooSmall = new MessageManager(Path.Combine(m_Folder, "small.txt"), 10);
            MessageManager withoutLog = new MessageManager();

            foreach (MessageManager manager in new MessageManager[] { unwritable, tooSmall, withoutLog })
            {
                manager.SendMessageWithoutLocalisation((MessageIDList)7, MessagePriority.Normal, "Tester", null);
                manager.SendMessageWithoutLocalisation((MessageIDList)8, MessagePriority.Normal, "Tester", null);
            }

            IMessage report = new List<IMessage>(unwritable.AllMessages)[0];
            Assert.Equal(MessageIDList.MessageManager_DeactivateLogging_ExceptionOccur, report.MessageID);
            Assert.Equal(MessagePriority.Debug, report.Priority);
            Assert.Contains(missingPath, report.MessageText);
            Assert.Equal(1, unwritable.GetMessagePriorityCount(MessagePriority.Debug));
            Assert.Equal(1, tooSmall.GetMessagePriorityCount(MessagePriority.Debug));
            Assert.False(File.Exists(Path.Combine(m_Folder, "small.txt")));
            Assert.Equal(0, withoutLog.GetMessagePriorityCount(MessagePriority.Debug));
            Assert.Equal(2, withoutLog.MessageCount);
        }

        #endregion

        #region Helpers

        /// <summary>
        /// Gets the texts of messages in their order.
        /// </summary>
        /// <param name="messages">The messages.</param>
        /// <returns>The texts.</returns>
        private static List<string> Texts(ICollection<IMessage> messages)
        {
            List<string> texts = new List<string>();
            foreach (IMessage message in messages)
            {
                texts.Add(message.MessageText);
            }

            return texts;
        }

        #endregion
    }

    #endregion
}
