using BrilaTor.Enums;
using BrilaTor.Interfaces;
using System;
using System.IO;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace BrilaTor.Models.Decoders
{
    /// <summary>
    /// A sound sample held by a sound decoder: its audio (a WAV file, or raw sample bytes), the
    /// volume, how many stages use it, and where it lies in the decoder's sound memory once the
    /// sound data is generated.
    /// </summary>
    public class Soundsample
    {
        private ISimpleAudioPlayer player;

        public Soundsample(uint id, string name, byte[] data)
        {
            Id = id;
            Name = name;
            Data = data;
        }

        public uint Id { get; }
        public string Name { get; set; }
        public byte[] Data { get; set; }
        public byte Volume { get; set; } = 128;
        public int UsedCounter { get; set; }

        public static Soundsample FromSolderaProductDatabaseSoundsample(uint id, SolderaProductDatabase.Soundsample soundsample)
        {
            return new Soundsample(id, soundsample.Name, soundsample.DataBytes);
        }

        /// <summary>The sample bytes: the data chunk of a WAV file, else the data as given.</summary>
        public byte[] SampleData
        {
            get
            {
                if (Data == null)
                    return new byte[0];
                int position = FindChunk("data", out int length);
                if (position < 0)
                    return Data;
                byte[] samples = new byte[Math.Min(length, Data.Length - position)];
                Array.Copy(Data, position, samples, 0, samples.Length);
                return samples;
            }
        }

        /// <summary>Length in seconds, from the WAV format (bytes per second); 0 when unknown.</summary>
        public double Duration
        {
            get
            {
                int format = FindChunk("fmt ", out int formatLength);
                if (format < 0 || formatLength < 12)
                    return 0;
                int bytesPerSecond = BitConverter.ToInt32(Data, format + 8);
                return bytesPerSecond > 0 ? SampleData.Length / (double)bytesPerSecond : 0;
            }
        }

        private int FindChunk(string id, out int length)
        {
            length = 0;
            if (Data == null || Data.Length < 12 || Encoding.ASCII.GetString(Data, 0, 4) != "RIFF" || Encoding.ASCII.GetString(Data, 8, 4) != "WAVE")
                return -1;
            int position = 12;
            while (position + 8 <= Data.Length)
            {
                length = BitConverter.ToInt32(Data, position + 4);
                if (Encoding.ASCII.GetString(Data, position, 4) == id)
                    return position + 8;
                position += 8 + length + (length & 1);
            }
            return -1;
        }

        #region decoder memory
        public uint? DecoderDataPosition { get; private set; }

        public byte[] DecoderData4_1 => SampleData;
        public uint? DecoderData4_1Length => (uint)SampleData.Length;
        public byte[] DecoderDataXP5_1 => SampleData;
        public uint? DecoderDataXP5_1Length => (uint)SampleData.Length;

        /// <summary>Places the sample at the given address and moves the address past it.</summary>
        public void DecoderDataPositionSet(ref uint position, eDecoderModel model)
        {
            DecoderDataPosition = position;
            position += model == eDecoderModel.SolderaXP5_1S || model == eDecoderModel.SolderaXP5_1 ? DecoderDataXP5_1Length.GetValueOrDefault() : DecoderData4_1Length.GetValueOrDefault();
        }

        public void DecoderDataPositionClear()
        {
            DecoderDataPosition = null;
        }
        #endregion

        #region playing
        public void PlayerInitialize()
        {
            if (player == null)
                player = DependencyService.Get<ISimpleAudioPlayer>();
            player?.Load(new MemoryStream(Data ?? new byte[0]));
            if (player != null)
                player.Volume = Volume / 128d;
        }

        public async Task Play(CancellationToken cancellationToken)
        {
            if (player == null)
                PlayerInitialize();
            if (player == null)
                return;
            player.Play();
            while (player.IsPlaying && !cancellationToken.IsCancellationRequested)
                await Task.Delay(20);
            if (cancellationToken.IsCancellationRequested)
                player.Stop();
        }

        public void PlayerDispose()
        {
            player?.Dispose();
            player = null;
        }
        #endregion
    }
}
