/*
 * Declares one asynchronous member, LastOpenFiles, which yields a string array.
 */
using BrilaTor.Models.DataStore;
using System.Threading.Tasks;

namespace BrilaTor.Files
{
    public interface ILocomotiveProgrammingFileManager
    {
        Task<string[]> LastOpenFiles();
    }
}
