using System;
using System.Globalization;
using torneTec.FlexRayMM.MessageManager;
using torneTec.FlexRayMM.MessageManager.Interfaces;

namespace Example
{
    #region Program

    /// <summary>
    /// Sends a few messages to a message manager that logs them, and prints what it is told.
    /// </summary>
    class Program
    {
        #region Member Functions

        /// <summary>
        /// Runs the example.
        /// </summary>
        /// <param name="args">The log file's path and, optionally, its size limit in characters.</param>
        static void Main(string[] args)
        {
            if (args.Length < 1)
            {
                Console.WriteLine("Usage: dotnet run --project example -- <log file path> [max log file size]");
                return;
            }

            long maxLogFileSize = args.Length > 1 ? long.Parse(args[1]) : 1048576;
            MessageManager manager = new MessageManager(args[0], maxLogFileSize);
            manager.NewMessageReceived += PrintMessage;

            manager.SendMessage(200, MessagePriority.Warning, 5, 2, new CultureInfo("en-US"), new string[] { "C:", "42" });
            manager.SendMessage(200, MessagePriority.Normal, 5, 2, new CultureInfo("de-DE"), new string[] { "D:", "7" });
            manager.SendMessageWithoutLocalisation((MessageIDList)300, MessagePriority.Error, "Example", new object[] { "disk", 93 });

            manager.SortAllMessages(SortingAttribute.Priority);
            Console.WriteLine("Sorted by priority:");
            foreach (IMessage message in manager.AllMessages)
            {
                PrintMessage(message);
            }

            Console.WriteLine("MessageCount: " + manager.MessageCount);
            foreach (MessagePriority priority in Enum.GetValues(typeof(MessagePriority)))
            {
                Console.WriteLine(priority + ": " + manager.GetMessagePriorityCount(priority));
            }

            manager.ClearAllMessages();
        }

        /// <summary>
        /// Prints a message the manager is told of.
        /// </summary>
        /// <param name="Message">The message.</param>
        static void PrintMessage(IMessage Message)
        {
            Console.WriteLine(Message.PriorityText + " from " + Message.SourceModul + ": " + Message.MessageText);
        }

        #endregion
    }

    #endregion
}
