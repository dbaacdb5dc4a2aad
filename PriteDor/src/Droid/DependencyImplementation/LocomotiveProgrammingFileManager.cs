using BrilaTor.Files;
using System.IO;
using System.Linq;
using System.Threading.Tasks;

[assembly: Xamarin.Forms.Dependency(typeof(PriteDor.Droid.DependencyImplementation.LocomotiveProgrammingFileManager))]
namespace PriteDor.Droid.DependencyImplementation
{
    /// <summary>
    /// Android side of the recent project files: the project files (.spp) in Downloads, where FileAccess saves
    /// them, the most recently written first.
    /// </summary>
    internal class LocomotiveProgrammingFileManager : ILocomotiveProgrammingFileManager
    {
        public Task<string[]> LastOpenFiles()
        {
            var downloads = new DirectoryInfo(Path.Combine(Android.OS.Environment.ExternalStorageDirectory.AbsolutePath, Android.OS.Environment.DirectoryDownloads));
            if (!downloads.Exists)
            {
                return Task.FromResult(new string[0]);
            }

            var files = downloads.GetFiles("*." + BrilaTor.Models.FilePickerOptions.ProjectFileSave.FileExtension)
                .OrderByDescending(file => file.LastWriteTimeUtc)
                .Select(file => file.FullName)
                .ToArray();

            return Task.FromResult(files);
        }
    }
}
