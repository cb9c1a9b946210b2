/*
 * Captures what an action writes to the console by swapping Console.Out for a StringWriter. The
 * finally block restores the original writer even when the action throws; in that case the
 * exception propagates and the captured text is lost.
 */
using System;
using System.IO;

namespace ETHotfix.Tests
{
    internal static class ConsoleCapture
    {
        /// <summary>
        /// What the action writes on the console.
        /// </summary>
        public static string Of(Action action)
        {
            TextWriter original = Console.Out;
            var writer = new StringWriter();
            Console.SetOut(writer);
            try
            {
                action();
            }
            finally
            {
                Console.SetOut(original);
            }
            return writer.ToString();
        }
    }
}
