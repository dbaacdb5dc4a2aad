// Stand-in for Plugin.SimpleAudioPlayer: a player without a sound device that times a silent playback by the WAV data's length.
using System;
using System.IO;
using System.Threading;
using System.Threading.Tasks;

namespace Plugin.SimpleAudioPlayer
{
    public interface ISimpleAudioPlayer : IDisposable
    {
        event EventHandler PlaybackEnded;

        bool Loop { get; set; }

        bool Load(Stream audioStream);
        void Play();
        void Stop();
        void Seek(double position);
    }

    public static class CrossSimpleAudioPlayer
    {
        private static readonly Lazy<ISimpleAudioPlayer> current = new Lazy<ISimpleAudioPlayer>(() => new SimpleAudioPlayer());

        /// <summary>The one player shared by the app.</summary>
        public static ISimpleAudioPlayer Current => current.Value;
    }

    /// <summary>
    /// Loads WAV (RIFF) data. Play runs silently for the time that is left from the current
    /// position and then raises PlaybackEnded, or starts over while Loop is set.
    /// </summary>
    public class SimpleAudioPlayer : ISimpleAudioPlayer
    {
        private byte[] data;
        private double position;
        private CancellationTokenSource playing;

        public event EventHandler PlaybackEnded;

        /// <summary>Length of the loaded sound in seconds.</summary>
        public double Duration { get; private set; }
        public bool Loop { get; set; }

        /// <summary>
        /// False when the stream holds no WAV data; the player is then empty.
        /// </summary>
        public bool Load(Stream audioStream)
        {
            Stop();
            data = null;
            Duration = 0;
            position = 0;
            if (audioStream == null)
                return false;

            using (var memory = new MemoryStream())
            {
                audioStream.CopyTo(memory);
                data = memory.ToArray();
            }
            Duration = WaveDuration(data);
            return Duration > 0;
        }

        public void Play()
        {
            Stop();
            if (data == null || Duration <= 0)
                return;

            var cts = new CancellationTokenSource();
            playing = cts;
            Task.Run(async () =>
            {
                try
                {
                    do
                    {
                        await Task.Delay(TimeSpan.FromSeconds(Math.Max(0, Duration - position)), cts.Token);
                        position = 0;
                    } while (Loop && !cts.IsCancellationRequested);
                    PlaybackEnded?.Invoke(this, EventArgs.Empty);
                }
                catch (TaskCanceledException)
                {
                }
            });
        }

        public void Stop()
        {
            playing?.Cancel();
            playing = null;
        }

        public void Seek(double position)
        {
            this.position = Math.Max(0, Math.Min(position, Duration));
        }

        public void Dispose()
        {
            Stop();
            data = null;
        }

        /// <summary>
        /// Seconds of sound in RIFF/WAVE data: the "data" chunk's size divided by the "fmt "
        /// chunk's byte rate; 0 when either is missing.
        /// </summary>
        private static double WaveDuration(byte[] wave)
        {
            if (wave.Length < 12 || wave[0] != 'R' || wave[1] != 'I' || wave[2] != 'F' || wave[3] != 'F' ||
                wave[8] != 'W' || wave[9] != 'A' || wave[10] != 'V' || wave[11] != 'E')
                return 0;

            uint byteRate = 0;
            uint dataSize = 0;
            int offset = 12;
            while (offset + 8 <= wave.Length)
            {
                string id = System.Text.Encoding.ASCII.GetString(wave, offset, 4);
                uint size = BitConverter.ToUInt32(wave, offset + 4);
                if (id == "fmt " && offset + 16 <= wave.Length)
                    byteRate = BitConverter.ToUInt32(wave, offset + 16);
                else if (id == "data")
                    dataSize = Math.Min(size, (uint)(wave.Length - offset - 8));
                offset += 8 + (int)size + (int)(size & 1);
            }
            return byteRate == 0 ? 0 : (double)dataSize / byteRate;
        }
    }
}
