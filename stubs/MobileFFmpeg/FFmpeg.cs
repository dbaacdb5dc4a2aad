// Stand-in for mobile-ffmpeg's Java class com.arthenica.mobileffmpeg.FFmpeg: runs a command with Debian's ffmpeg program.
namespace com.arthenica.mobileffmpeg
{
    public static class FFmpeg
    {
        /// <summary>Runs ffmpeg with the command's arguments (split at spaces, quotes kept together); returns its return code, 0 on success.</summary>
        public static int execute(string command) => Config.run("ffmpeg", Config.parseArguments(command));

        public static int execute(string[] arguments) => Config.run("ffmpeg", arguments);
    }
}
