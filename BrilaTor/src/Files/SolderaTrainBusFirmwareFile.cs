/*
 * Wraps a single firmware image and reads its version number. Load returns null when construction
 * throws, and FirmwareFileOpen gives per-platform picker options for choosing such a file.
 */
using BrilaTor.Models;
using BrilaTor.Translation;
using System;
using System.Collections.Generic;
using Xamarin.Essentials;

namespace BrilaTor.Files
{
    public class SolderaTrainBusFirmwareFile
    {
        /// <summary>
        /// Decodes a clone, so FileData stays as given. Each byte from 0x80 on is XORed with the
        /// byte at its index modulo 0x80. Bytes 644, 645 and 646 then become the first three
        /// version parts, with a trailing .0. An image shorter than 647 bytes throws, and Load
        /// turns that into null.
        /// </summary>
        private SolderaTrainBusFirmwareFile(byte[] fileData)
        {
            FileData = fileData;
            var data = (byte[])fileData.Clone();
            for (int i = 0x80; i <= data.Length - 1; i++)
            {
                data[i] ^= data[i % 0x80];
            }
            Version = $"{data[644]}.{data[645]}.{data[646]}.0";
        }

        public byte[] FileData { get; private set; }

        public string Version { get; private set; }

        public static SolderaTrainBusFirmwareFile Load(byte[] fileData)
        {
            try
            {
                return new SolderaTrainBusFirmwareFile(fileData);
            }
            catch (Exception) { }
            return null;
        }

        /// <summary>
        /// Die benötigten Daten zum Aufruf eines openFileDialog
        /// </summary>
        public static FilePickerOptions FirmwareFileOpen
        {
            get
            {
                return new FilePickerOptions()
                {
                    PickerTitle = Translation.Translation.GetTranslation("dialog.firmwareTrainBusOpenTitle", false),
                    FileTypes = new FilePickerFileType(new Dictionary<DevicePlatform, IEnumerable<string>>
                    {
                        { DevicePlatform.Android, new[] { "application/octet-stream" } },
                        { DevicePlatform.iOS, new[] { "de.soldera.firmwareTrainBus" } },
                        { DevicePlatform.UWP, new[] { "pfd" } },
                        { DevicePlatform.Unknown, new[] { Translation.Translation.GetTranslation("eFileTypes.SolderaTrainBusFirmware", false) + " (*.pfd)|*.pfd" } }
                    }),
                    FileExtension = "pfd"
                };
            }
        }
    }
}
