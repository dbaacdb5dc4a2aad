/*
 * Groups operations that need platform code: named file storage (store, load, stream, delete,
 * path), asset data, an SQLite async connection, network names, clipboard, logging, software id
 * and version, and an update hook. GetFileStream asks for FileAccess.Read unless the caller passes
 * another mode.
 */
using SQLite;
using System.IO;
using System.Threading.Tasks;

namespace BrilaTor.Interfaces
{
    public interface IPlatformSpecificCode
    {
        Task<bool> StoreFile(byte[] data, string name);
        Task<byte[]> LoadFile(string name);
        Task<Stream> GetFileStream(string name, FileAccess fileAccess = FileAccess.Read);
        Task<bool> DeleteFile(string name);

        Task<string> GetFilePath(string name);

        Task<byte[]> GetAssetsData(string assetsName);

        SQLiteAsyncConnection GetSQLiteAsyncConnection();
        Task<string[]> GetAvailableNetworkNames();
        Task<bool> CopyToClipboard(string message);

        void WriteToLog(string message);

        string GetSoftwareId();
        string GetSoftwareVersion();

        Task LoadSmartProgrammerAppUpdate();
    }
}
