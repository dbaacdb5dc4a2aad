// Stand-in for mobile-ffmpeg's Java class com.arthenica.mobileffmpeg.FFprobe: runs a command with Debian's ffprobe program.
namespace com.arthenica.mobileffmpeg
{
    public static class FFprobe
    {
        public static int execute(string command) => Config.run("ffprobe", Config.parseArguments(command));

        public static int execute(string[] arguments) => Config.run("ffprobe", arguments);
    }
}
