using System;

namespace ETModel
{
    /// <summary>
    /// Writes one line per call on the console, led by its level.
    /// </summary>
    public static class Log
    {
        public static void Info(string message)
        {
            Console.WriteLine("[Info] " + message);
        }

        public static void Warning(string message)
        {
            Console.WriteLine("[Warning] " + message);
        }

        public static void Error(string message)
        {
            Console.WriteLine("[Error] " + message);
        }

        public static void Error(Exception e)
        {
            Error(e.ToString());
        }
    }
}
