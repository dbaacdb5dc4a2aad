/*
 * File picker contract: HasFileAccess is a plain flag, and files are saved from, or opened into,
 * byte arrays or streams using FilePickerOptions.
 */
using BrilaTor.Models;
using System.Threading.Tasks;

namespace BrilaTor.Interfaces
{
    public interface IFileAccess
    {
        bool HasFileAccess { get; }
        Task<bool> SaveDataToFile(FilePickerOptions options, byte[] data, string name = null);
        Task<byte[]> OpenFileAndGetData(FilePickerOptions options);
        Task<System.IO.Stream> OpenFileAndGetStream(FilePickerOptions options);
    }
}
