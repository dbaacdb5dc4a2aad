/*
 * Imports an audio file the user picks on Android and returns it as a mono WAV byte array paired
 * with a display name, while the microphone members report no permission and no devices.
 * OpenAudioFile copies the picked file to a temporary path and passes it to GetWav22050_16_1Data.
 * That method converts it with FFmpeg into a second temporary WAV, reads it through RiffWaveAudio
 * and wraps the sample data in a freshly built 44-byte header. Both temporary files are deleted
 * before the result is returned. A cancelled picker, any failure, or audio longer than the limit
 * ends in null.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;
using Android.Media;
using AndroidX.Core.Content;
using AndroidX.Core.App;
using BrilaTor.Interfaces;
using BrilaTor.Translation;
using Xamarin.Essentials;
using System.Linq;
using BrilaTor.Files;

[assembly: Xamarin.Forms.Dependency(typeof(PriteDor.Droid.DependencyImplementation.AudioRecording))]
namespace PriteDor.Droid.DependencyImplementation
{
    internal class AudioRecording : IAudioRecording
    {
        public async Task<bool> CheckAudioPermission()
        {
            return false;
        }

        public async Task<bool> CheckMicrophonePermission()
        {
            return false;
        }

        // Nothing is recorded from a microphone on Android (see CheckMicrophonePermission).
        public async Task<string[]> GetRecordAudioDevices()
        {
            return new string[0];
        }

        public async Task<byte[]> RecordAudioData(string device, System.Threading.CancellationTokenSource cancellationTokenSource, uint maxLenght)
        {
            return null;
        }

        /// <summary>
        /// Asks for read access to external storage when it is missing, then checks again at once.
        /// The system dialog answers later, so a call that triggers the request returns the state
        /// from before the user decides.
        /// </summary>
        public async Task<bool> CheckAudioFile()
        {
            if (ContextCompat.CheckSelfPermission(MainActivity.Instance, Android.Manifest.Permission.ReadExternalStorage) != Android.Content.PM.Permission.Granted)
            {
                // Request permissions from the user
                ActivityCompat.RequestPermissions(MainActivity.Instance, new string[] { Android.Manifest.Permission.ReadExternalStorage }, 1);
            }

            return ContextCompat.CheckSelfPermission(MainActivity.Instance, Android.Manifest.Permission.ReadExternalStorage) == Android.Content.PM.Permission.Granted;
        }


        /// <summary>
        /// Returns the picked file's name without its extension, paired with the converted WAV
        /// bytes. Returns null when the picker is cancelled, the conversion yields nothing or
        /// anything throws.
        /// </summary>
        async Task<KeyValuePair<string, byte[]>?> IAudioRecording.OpenAudioFile(uint maxLenght)
        {
            try
            {
                var result = await FilePicker.PickAsync(new PickOptions
                {
                    PickerTitle = Translation.GetTranslation("title.importAudioFile"),
                    FileTypes = new FilePickerFileType(new Dictionary<DevicePlatform, IEnumerable<string>>
                    {
                        { DevicePlatform.Android, new[] { "audio/*" } },
                    })
                });

                if (result == null)
                {
                    return null;
                }

                // The copy keeps the picked file's extension at the end of a temporary name, so
                // FFmpeg is given the same suffix as the source.
                string tmp_file = Path.GetTempFileName() + Path.GetExtension(result.FileName);
                using (Stream streamIn = await result.OpenReadAsync())
                {
                    using (Stream streamOut = new FileStream(tmp_file, FileMode.Create, System.IO.FileAccess.Write))
                    {
                        await streamIn.CopyToAsync(streamOut);
                        await streamOut.FlushAsync();
                        streamOut.Close();
                    }
                }

                byte[] audio_data = null;
                // maxLenght is passed through unchanged and compared against the byte count of the
                // converted data chunk, not a duration.
                audio_data = await GetWav22050_16_1Data(tmp_file, maxLenght);
                // The copied source is removed once conversion has returned, before its result is
                // checked.
                File.Delete(tmp_file);

                if (audio_data != null)
                {
                    return new KeyValuePair<string, byte[]>(Path.GetFileName(Path.GetFileNameWithoutExtension(result.FileName)), audio_data);
                }
            }
            catch (Exception)
            {
                return null;
            }
            return null;
        }

        /// <summary>
        /// Converts sourceFileName with FFmpeg to 16-bit little-endian PCM, one channel at 22050
        /// Hz. Returns a new WAV buffer built from the first DATA chunk that fits within maxLenght
        /// bytes, or null.
        /// </summary>
        private async Task<byte[]> GetWav22050_16_1Data(string sourceFileName, uint maxLenght)
        {
            #region FFMPEG conversion
            string tmp_file = Path.GetTempFileName() + ".wav";
            string myArguments = "-y -i \"" + sourceFileName + "\" -acodec pcm_s16le -ac 1 -ar 22050 \"" + tmp_file + "\"";

            RiffWaveAudio wav_file = null;
            bool hasData = false;
            try
            {
                Zalrevel.FFmpeg.FFmpegConfig.IgnoreSignal(24);
                Zalrevel.FFmpeg.Android.FFmpeg.Execute(myArguments);
                // hasData only shows that Execute returned without throwing. wav_file is still
                // checked separately, because CreateFromFile can throw after this line.
                hasData = true;
                wav_file = await RiffWaveAudio.CreateFromFile(tmp_file);
            }
            catch (Exception)
            {
            }
            finally
            {
                // The converted file is deleted on success and failure alike; by then its contents
                // already live in wav_file.
                if (File.Exists(tmp_file))
                {
                    File.Delete(tmp_file);
                }
            }
            #endregion

            if (hasData)
            {
                if (wav_file != null)
                {
                    for (int i = 0; i < wav_file.Chunks.Length; i++)
                    {
                        // Chunk headers are compared in upper case, so a lower-case "data" header
                        // also matches.
                        if (wav_file.Chunks[i].Header.ToUpper().Equals("DATA"))
                        {
                            // An oversized chunk only queues the alert on the UI thread and the
                            // loop moves on. If no later chunk fits, the method returns null.
                            if (wav_file.Chunks[i].Data.Length > maxLenght)
                            {
                                Xamarin.Forms.Device.BeginInvokeOnMainThread(() =>
                                {
                                    Xamarin.Forms.Application.Current.MainPage.DisplayAlert(Translation.GetTranslation("dialog.soundToLongTitle")
                                                                , Translation.GetTranslation("dialog.soundToLongMessage")
                                                                , Translation.GetTranslation("dialog.ok"));
                                });
                            }
                            else
                            {
                                int chunck_size = wav_file.Chunks[i].Data.Length;
                                // The size fields are written little-endian by shifting. For a
                                // 1000-byte chunk, size is 1036 and newData is 1044 bytes long,
                                // with 1000 stored in the header's last four bytes.
                                int size = 44 + chunck_size - 8;
                                byte[] newData = new byte[44 + chunck_size];
                                Buffer.BlockCopy(new byte[] { 0x52, 0x49, 0x46, 0x46, (byte)(size), (byte)(size >> 8), (byte)(size >> 16), (byte)(size >> 24),
                                                                                        0x57, 0x41, 0x56, 0x45, 0x66, 0x6D, 0x74, 0x20, 0x10, 0x00, 0x00, 0x00, 0x01, 0x00, 0x01, 0x00,
                                                                                        0x22, 0x56, 0x00, 0x00, 0x44, 0xAC, 0x00, 0x00, 0x02, 0x00, 0x10, 0x00,
                                                                                        0x64, 0x61, 0x74, 0x61, (byte)(chunck_size), (byte)(chunck_size >> 8), (byte)(chunck_size >> 16), (byte)(chunck_size >> 24)}, 0, newData, 0, 44);

                                // The samples follow directly after the 44-byte header.
                                Buffer.BlockCopy(wav_file.Chunks[i].Data, 0, newData, 44, chunck_size);

                                return newData;
                            }
                        }
                    }
                }
            }
            return null;
        }
    }
}
