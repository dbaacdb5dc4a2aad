using BrilaTor.Files;
using System.IO;
using System.Linq;
using System.Threading.Tasks;

[assembly: Xamarin.Forms.Dependency(typeof(PriteDor.Droid.DependencyImplementation.LocomotiveProgrammingFileManager))]
namespace PriteDor.Droid.DependencyImplementation
{
    /// <summary>
    /// Android side of the recent project files: the project files (.spp) stored in the app's data folder,
    /// the most recently written first.
    /// </summary>
    internal class LocomotiveProgrammingFileManager : ILocomotiveProgrammingFileManager
    {
        public Task<string[]> LastOpenFiles()
        {
            var files = new DirectoryInfo(PlatformSpecificCode.SolderaProgramDataPath).GetFiles("*.spp")
                .OrderByDescending(file => file.LastWriteTimeUtc)
                .Select(file => file.FullName)
                .ToArray();

            return Task.FromResult(files);
        }
    }
}
