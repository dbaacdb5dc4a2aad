/*
 * Disposable audio player contract. It loads from a stream or file name with a bool result,
 * appends raw bytes, and controls playback and seeking. Duration, position, volume, balance and
 * flags can be read.
 */
using System;
using System.IO;

namespace BrilaTor.Interfaces
{
    public interface ISimpleAudioPlayer:IDisposable
    {
        event EventHandler PlaybackEnded;
        bool Load(Stream audioStream);
        bool Load(string fileName);
        void Append(byte[] audioBytes);

        void Play();
        void Pause();
        void Stop();
        void Seek(double position);


        double Duration { get;}
        double CurrentPosition { get; }
        double Volume { get; set; }
        double Balance { get; set; }
        bool IsPlaying { get; }
        bool Loop { get; set; }
        bool CanSeek { get; }
    }
}
