/*
 * Parses a RIFF WAVE byte image into its chunks and gives the format and data chunks their own
 * types so their fields can be read. CreateFromData parses on a worker task and hands the result
 * back through a TaskCompletionSource. Any rejected input or exception yields a null result rather
 * than a faulted task. CreateFromFile reads the whole file synchronously and forwards it, passing
 * the path as Filename.
 */
using BrilaTor.Models;
using BrilaTor.Translation;
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;
using Xamarin.Essentials;

namespace BrilaTor.Files
{
    public class RiffWaveAudio
    {
        /// <summary>
        /// One chunk as laid out in the file: a four-character header, the length read from its
        /// size field, and a copy of that many body bytes.
        /// </summary>
        public class Chunk
        {
            public string Header { get; internal set; }
            public int Length { get; internal set; }
            public byte[] Data { get; internal set; }
        }

        /// <summary>
        /// Reads the format fields from Data as little-endian integers at fixed offsets. For
        /// example, bytes 4 to 7 holding 0x44, 0xAC, 0x00, 0x00 give a SampleRate of 44100. Data
        /// needs at least 16 bytes, or the getters throw.
        /// </summary>
        public class FormatChunk : Chunk
        {
            public int FormatTag
            {
                get { return (Data[1] << 8) + Data[0]; }
            }

            public int Channels
            {
                get { return (Data[3] << 8) + Data[2]; }
            }

            public int SampleRate
            {
                get { return (Data[7] << 24) + (Data[6] << 16) + (Data[5] << 8) + Data[4]; }
            }

            public int BytesPersecond
            {
                get { return (Data[11] << 24) + (Data[10] << 16) + (Data[9] << 8) + Data[8]; }
            }

            public int BlockAlign
            {
                get { return (Data[13] << 8) + Data[12]; }
            }

            public int BitsPerSample
            {
                get { return (Data[15] << 8) + Data[14]; }
            }
        }

        public class DataChunk : Chunk
        {
        }

        /// <summary>
        /// The save and open dialogs share one WAV filter string.
        /// </summary>
        public static string SaveFileDialogFilter
        {
            get
            {
                return OpenFileDialogFilter;
            }
        }

        public static string OpenFileDialogFilter { get; } = "WAV-Audio-File (*.wav)|*.wav";

        public Chunk[] Chunks { get; private set; } = new Chunk[0];
        public string Filename { get; private set; }

        public static async Task<RiffWaveAudio> CreateFromFile(string path)
        {
            return await CreateFromData(File.ReadAllBytes(path), path);
        }

        public static Task<RiffWaveAudio> CreateFromData(byte[] fileData, string fileName = null)
        {
            var response = new TaskCompletionSource<RiffWaveAudio>();
            Task.Run(() =>
            {
                try
                {
                    // A file shorter than 44 bytes, or one whose first four bytes don't match the
                    // expected signature, is rejected with null.
                    if (fileData.Length < 44)
                    {
                        response.SetResult(null);
                        return;
                    }
                    if (fileData[0] != 0x52 || fileData[1] != 0x49 || fileData[2] != 0x46 || fileData[3] != 0x46)
                    {
                        response.SetResult(null);
                        return;
                    }
                    // Chunk scanning starts at offset 12, past the file header. Only the first
                    // four bytes of that header are checked.
                    int ptr = 12;
                    var chunks = new List<Chunk>();
                    bool hasFormat = false, hasData = false;
                    while (ptr < fileData.Length)
                    {
                        var header = System.Text.Encoding.ASCII.GetString(fileData, ptr, 4);
                        ptr = ptr + 4;
                        // The chunk length is a little-endian 32-bit value. A truncated header, or
                        // a length that runs past the end of the data, makes the read or the block
                        // copy throw, and the catch turns that into null.
                        int length = (fileData[ptr + 3] << 24) | (fileData[ptr + 2] << 16) | (fileData[ptr + 1] << 8) | fileData[ptr];
                        ptr = ptr + 4;

                        var data = new byte[length];
                        Buffer.BlockCopy(fileData, ptr, data, 0, length);

                        if (header.Equals("fmt "))
                        {
                            chunks.Add(new FormatChunk() { Header = header, Length = length, Data = data });
                            hasFormat = true;
                        }
                        else if (header.Equals("data"))
                        {
                            chunks.Add(new DataChunk() { Header = header, Length = length, Data = data });
                            hasData = true;
                        }
                        else
                        {
                            chunks.Add(new Chunk() { Header = header, Length = length, Data = data });
                        }
                        // Odd-length chunks are followed by a padding byte, which is skipped
                        // before the next header is read.
                        ptr = ptr + length + (length & 1);
                    }
                    // A file without a fmt chunk or without a data chunk is rejected. If a header
                    // appears more than once, every copy is kept in Chunks.
                    if (!hasFormat || !hasData)
                    {
                        response.SetResult(null);
                        return;
                    }
                    response.SetResult(new RiffWaveAudio() { Filename = fileName, Chunks = chunks.ToArray() });
                }
                catch (Exception)
                {
                    response.SetResult(null);
                }
            });
            return response.Task;
        }
    }
}
