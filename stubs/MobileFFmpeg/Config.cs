// Stand-in for mobile-ffmpeg's Java class com.arthenica.mobileffmpeg.Config: the library's settings, and the running of
// one command by a program of Debian's ffmpeg package, whose log goes to the host's output as mobile-ffmpeg's goes to logcat.
using System.Collections.Generic;
using System.Diagnostics;
using System.Text;

namespace com.arthenica.mobileffmpeg
{
    public static class Config
    {
        /// <summary>
        /// In the app, ffmpeg runs inside the app's process, and an ignored signal keeps ffmpeg from putting its own handler
        /// in the app's place. Here ffmpeg runs as a process of its own, so its handlers never replace the host's.
        /// </summary>
        public static void ignoreSignal(int signal)
        {
        }

        internal static string[] parseArguments(string command)
        {
            List<string> arguments = new List<string>();
            StringBuilder argument = new StringBuilder();
            bool inArgument = false;
            char quote = '\0';
            foreach (char c in command)
            {
                if (quote != '\0')
                {
                    if (c == quote)
                        quote = '\0';
                    else
                        argument.Append(c);
                }
                else if (c == '"' || c == '\'')
                {
                    quote = c;
                    inArgument = true;
                }
                else if (c == ' ')
                {
                    if (inArgument)
                        arguments.Add(argument.ToString());
                    argument.Clear();
                    inArgument = false;
                }
                else
                {
                    argument.Append(c);
                    inArgument = true;
                }
            }
            if (inArgument)
                arguments.Add(argument.ToString());
            return arguments.ToArray();
        }

        internal static int run(string program, string[] arguments)
        {
            ProcessStartInfo startInfo = new ProcessStartInfo(program) { UseShellExecute = false, RedirectStandardInput = true };
            foreach (string argument in arguments)
                startInfo.ArgumentList.Add(argument);
            using (Process process = Process.Start(startInfo))
            {
                // The library has no console to read keys from.
                process.StandardInput.Close();
                process.WaitForExit();
                return process.ExitCode;
            }
        }
    }
}
