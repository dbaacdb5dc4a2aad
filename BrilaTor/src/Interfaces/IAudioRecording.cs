/*
 * Platform audio contract. It checks microphone permission, lists devices, and records from a
 * named device with a cancellation source and a maxLenght cap. It also opens an audio file as a
 * nullable string-and-bytes pair.
 */
using System.Collections.Generic;
using System.Threading.Tasks;

namespace BrilaTor.Interfaces
{
    public interface IAudioRecording
    {
        Task<bool> CheckMicrophonePermission();

        Task<string[]> GetRecordAudioDevices();
        Task<byte[]> RecordAudioData(string device, System.Threading.CancellationTokenSource cancellationTokenSource, uint maxLenght);

        Task<bool> CheckAudioFile();
        Task<KeyValuePair<string, byte[]>?> OpenAudioFile(uint maxLenght);
    }
}
