/*
 * Loads decoder firmware, either one bare image or several images packed in a tar archive, and
 * reads a version number out of each. Load chooses between the two by checking whether the first
 * 100 bytes, trimmed of nulls and uppercased, name one of two expected entries. An archive is
 * extracted to a fresh temporary directory, each extracted file becomes one instance named after
 * it, and the directory is deleted afterwards. FirmwareFileOpen supplies per-platform picker
 * options for choosing such a file.
 */
using ICSharpCode.SharpZipLib.Tar;
using BrilaTor.Models;
using BrilaTor.Translation;
using System;
using System.Collections.Generic;
using System.Text;
using Xamarin.Essentials;

namespace BrilaTor.Files
{
    public class SolderaDecoderFirmwareFile
    {
        private SolderaDecoderFirmwareFile(byte[] fileData, string name)
        {
            FileData = fileData;
            var data = (byte[])fileData.Clone();
            for (int i = 0x80; i <= data.Length - 1; i++)
            {
                data[i] ^= data[i % 0x80];
            }
            Name = name;
            Version = $"{data[644]}.{data[645]}.{data[646]}.0";
        }

        public byte[] FileData { get; private set; }

        public string Version { get; private set; }

        public string Name { get; private set; }

        public static SolderaDecoderFirmwareFile[] Load(byte[] fileData)
        {
            var response = new List<SolderaDecoderFirmwareFile>();
            bool isTar = false;
            try
            {
                // Reading 100 bytes throws on shorter input; the catch leaves isTar false, so such
                // data is treated as a single image.
                var firstEntryName = System.Text.Encoding.ASCII.GetString(fileData, 0, 100).Trim('\0').ToUpper();
                isTar = firstEntryName.Equals("MAIN.PFD") || firstEntryName.Equals("SUB.HEX");
            }
            catch (Exception) { }
            if (isTar)
            {
                var tmpdir = System.IO.Path.Combine(System.IO.Path.GetTempPath(), System.IO.Path.GetRandomFileName());
                System.IO.Directory.CreateDirectory(tmpdir);
                try
                {
                    using (var inStream = new System.IO.MemoryStream(fileData))
                    {
                        using (var tarArchive = TarArchive.CreateInputTarArchive(inStream, 20, Encoding.UTF8))
                        {
                            tarArchive.ExtractContents(tmpdir);
                            var files = System.IO.Directory.GetFiles(tmpdir);
                            foreach (var file in files)
                            {
                                var data = System.IO.File.ReadAllBytes(System.IO.Path.Combine(tmpdir, file));
                                // Each extracted file is decoded on its own. If one fails partway,
                                // the files decoded before it stay in the result, because the
                                // catch only swallows the error.
                                response.Add(new SolderaDecoderFirmwareFile(data, System.IO.Path.GetFileNameWithoutExtension(file)));
                            }
                        }
                    }
                }
                catch (Exception) { }
                finally
                {
                    System.IO.Directory.Delete(tmpdir, true);
                }
            }
            else
            {
                response.Add(new SolderaDecoderFirmwareFile(fileData, "MAIN"));
            }
            // An empty list, for example from an archive whose extraction failed before any file
            // was read, gives null rather than an empty array.
            if (response.Count > 0)
            {
                return response.ToArray();
            }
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
                    PickerTitle = Translation.Translation.GetTranslation("dialog.firmwareXp5_1OpenTitle", false),
                    FileTypes = new FilePickerFileType(new Dictionary<DevicePlatform, IEnumerable<string>>
                    {
                        { DevicePlatform.Android, new[] { "application/octet-stream" } },
                        { DevicePlatform.iOS, new[] { "de.soldera.firmwareXP5_1" } },
                        { DevicePlatform.UWP, new[] { "pfd" } },
                        { DevicePlatform.Unknown, new[] { Translation.Translation.GetTranslation("eFileTypes.DrateViaDecoderXp5_1Firmware", false) + " (*.pfd, *.xpfd)|*.pfd;*.xpfd" } }
                    }),
                    FileExtension = "pfd"
                };
            }
        }
    }
}
