using Xamarin.Essentials;

namespace BrilaTor.Models
{
    /// <summary>
    /// Picker settings for the file dialogs of IFileAccess: title, file types and the extension a
    /// saved or opened file must have.
    /// </summary>
    public class FilePickerOptions : PickOptions
    {
        public string FileExtension { get; set; }

        public static FilePickerOptions ProjectFileOpen => new FilePickerOptions { PickerTitle = "Projekt öffnen", FileExtension = "spp" };
        public static FilePickerOptions ProjectFileSave => new FilePickerOptions { PickerTitle = "Projekt speichern", FileExtension = "spp" };
        public static FilePickerOptions ExportCvCsv => new FilePickerOptions { PickerTitle = "CVs exportieren", FileExtension = "csv" };
    }
}
