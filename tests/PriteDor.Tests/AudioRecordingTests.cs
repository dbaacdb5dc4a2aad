using System;
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;
using Android.Runtime;
using BrilaTor.Interfaces;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using Xunit;

namespace PriteDor.Tests
{
    /// <summary>Importing a sound from an audio file: the pick on the phone, then the conversion through the FFmpeg binding.</summary>
    [Collection("Android host")]
    public class AudioRecordingTests
    {
        const int Frequency = 1000;
        const double Seconds = 0.5;

        class FormsActivity : FormsAppCompatActivity { }

        /// <summary>The app's audio service on a fresh device, with its database connected as App's constructor does.</summary>
        static async Task<IAudioRecording> StartDevice()
        {
            string device = Path.Combine(Path.GetTempPath(), "pritedor-android-" + Guid.NewGuid().ToString("N"));
            AndroidSystem.Install(typeof(PriteDor.Droid.Resource).Assembly, AppContext.BaseDirectory, device);
            Xamarin.Forms.Forms.Init(new FormsActivity(), null);
            await BrilaTor.Models.App.DatabaseConnect(DependencyService.Get<IPlatformSpecificCode>().GetSQLiteAsyncConnection());
            return DependencyService.Get<IAudioRecording>();
        }

        /// <summary>A 1 kHz tone as a 44.1 kHz 16-bit stereo WAV in the phone's music folder.</summary>
        static string WriteStereoWav(string name)
        {
            string folder = Path.Combine(AndroidSystem.DataRoot, "sdcard", "Music");
            Directory.CreateDirectory(folder);
            string path = Path.Combine(folder, name);
            int frames = (int)(44100 * Seconds);
            using (var writer = new BinaryWriter(File.Create(path)))
            {
                writer.Write("RIFF".ToCharArray()); writer.Write(36 + frames * 4); writer.Write("WAVE".ToCharArray());
                writer.Write("fmt ".ToCharArray()); writer.Write(16); writer.Write((short)1); writer.Write((short)2);
                writer.Write(44100); writer.Write(44100 * 4); writer.Write((short)4); writer.Write((short)16);
                writer.Write("data".ToCharArray()); writer.Write(frames * 4);
                for (int i = 0; i < frames; i++)
                {
                    short sample = (short)(12000 * Math.Sin(2 * Math.PI * Frequency * i / 44100.0));
                    writer.Write(sample); writer.Write(sample);
                }
            }
            return path;
        }

        [Fact]
        public async Task PickedStereoFileComesBackAs22050Hz16BitMono()
        {
            IAudioRecording recording = await StartDevice();
            Environment.SetEnvironmentVariable("ANDROID_PICK_FILE", WriteStereoWav("Horn.wav"));
            try
            {
                KeyValuePair<string, byte[]>? sound = await recording.OpenAudioFile(1000000);

                Assert.NotNull(sound);
                Assert.Equal("Horn", sound.Value.Key);
                byte[] wav = sound.Value.Value;
                Assert.Equal(22050, BitConverter.ToInt32(wav, 24));
                // Mono 16-bit at 22,050 Hz: 2 bytes a sample, 22,050 samples a second.
                int dataLength = BitConverter.ToInt32(wav, 40);
                Assert.Equal(wav.Length - 44, dataLength);
                Assert.InRange(dataLength, (int)(22050 * Seconds * 2) - 200, (int)(22050 * Seconds * 2) + 200);
                // Still the 1 kHz tone: it crosses zero twice a period.
                int crossings = 0;
                for (int i = 46; i < wav.Length; i += 2)
                    if ((BitConverter.ToInt16(wav, i - 2) < 0) != (BitConverter.ToInt16(wav, i) < 0))
                        crossings++;
                Assert.InRange(crossings, 2 * Frequency * Seconds - 4, 2 * Frequency * Seconds + 4);
            }
            finally
            {
                Environment.SetEnvironmentVariable("ANDROID_PICK_FILE", null);
            }
        }

        [Fact]
        public async Task CancelledPickGivesNull()
        {
            IAudioRecording recording = await StartDevice();
            Environment.SetEnvironmentVariable("ANDROID_PICK_FILE", null);

            Assert.Null(await recording.OpenAudioFile(1000000));
        }
    }
}
