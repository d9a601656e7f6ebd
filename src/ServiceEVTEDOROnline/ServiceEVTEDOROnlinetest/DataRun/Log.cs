/*
 * Appends a timestamped line with the given name and full exception text to ErrorLog.txt.
 */
namespace DataRun
{
    using System;
    using System.IO;

    public static class Log
    {
        public static void AddErrorLog(string name, Exception ex)
        {
            File.AppendAllText("ErrorLog.txt", DateTime.Now + " " + name + " " + ex + Environment.NewLine);
        }
    }
}
