/*
 * Writes log lines to a text file in the program data folder, opening the file lazily on the first
 * Log call. Init picks a file name that doesn't exist yet, writes the data folder path as the
 * first line and turns on AutoFlush, so each line reaches the file as soon as it is logged.
 * Dispose closes the writer; because isInit stays set, later Log calls write nothing.
 */
using System;
using System.IO;
using BrilaTor.Interfaces;
using PriteDor.Droid.DependencyImplementation;

namespace PriteDor.Droid.Models
{
    internal class Logger : IDisposable, ILogger
    {
        private string logFilePath;
        private bool isInit = false;

        private StreamWriter streamWriter;


        public Logger()
        {
        }

        private void Init()
        {
            if (!isInit)
            {
                logFilePath = Path.Combine(PlatformSpecificCode.SolderaProgramDataPath, DateTime.Now.ToString("yyyy-MM-dd") + "log.txt");

                int i = 1;
                // If "<date>log.txt" exists, the loop tries "<date>-1.txt", then "<date>-2.txt"
                // and so on; the numbered names don't include "log".
                while (File.Exists(logFilePath))
                {
                    logFilePath = Path.Combine(PlatformSpecificCode.SolderaProgramDataPath, DateTime.Now.ToString("yyyy-MM-dd") + "-" + i + ".txt");
                    i++;
                }

                streamWriter = new StreamWriter(logFilePath);
                streamWriter.AutoFlush = true;

                streamWriter.WriteLine(PlatformSpecificCode.SolderaProgramDataPath);

                isInit = true;

            }
        }

        public void Dispose()
        {
            Dispose(true);
        }

        protected virtual void Dispose(bool disposing)
        {
            if (streamWriter != null)
            {
                streamWriter.Flush();
                streamWriter.Close();
                streamWriter = null;
            }
        }

        public void Log(string message, bool hasTimestamp)
        {
            Init();
            if (streamWriter != null)
            {
                // hasTimestamp means the message already carries a timestamp; otherwise the
                // current time with four fractional digits is prepended.
                if (hasTimestamp)
                {
                    streamWriter.WriteLine(message);
                }
                else
                {
                    streamWriter.WriteLine(DateTime.Now.ToString("HH:mm:ss.ffff") + " " + message);
                }
            }
        }
    }
}
