/*
 * Parses an update file made of a text header followed by a firmware body, and accepts it only
 * when the header's type and signature fields match fixed strings. The constructor splits the
 * header and decodes the body. Load then checks the two fields and returns null on a mismatch or
 * an exception.
 */
using System;
using System.Collections.Generic;
using System.Text;

namespace BrilaTor.Files
{
    public class ZendalixFirmwareFile
    {
        private ZendalixFirmwareFile(byte[] fileData)
        {
            FileData = fileData;
            try
            {
                // The header ends at the first byte equal to 29; if there is no such byte, the
                // read throws. The header is split on '~' and fields 1, 3, 5, 7, 9 and 10 are
                // taken, with the text up to the first ':' removed from fields 3, 5 and 7. Any
                // failure sets Type to ERROR, which Load rejects.
                var posFirmwareStart = Array.IndexOf(FileData, (byte)29);
                var tmp = System.Text.Encoding.Default.GetString(FileData, 0, posFirmwareStart).Split('~');
                Type = tmp[1];
                Model = tmp[3].Substring(tmp[3].IndexOf(":") + 1);
                Version = tmp[5].Substring(tmp[5].IndexOf(":") + 1);
                CreateDate = tmp[7].Substring(tmp[7].IndexOf(":") + 1);
                Filename = tmp[9];
                Signature = tmp[10];
                int cTmp = 0;
                var firmwareData = new List<byte>();
                for (int i = posFirmwareStart; i <= fileData.Length - 1; i++)
                {
                    // The body starts at the separator byte itself and is XORed with the 16-byte
                    // Codes table, cycling through it in order.
                    firmwareData.Add((byte)(fileData[i] ^ Codes[cTmp]));
                    cTmp = (cTmp + 1) % 16;
                }
                FirmwareData = firmwareData.ToArray();
            }
            catch (Exception)
            {
                Type = "ERROR";
            }
        }

        public byte[] FileData { get; private set; }

        public byte[] FirmwareData { get; private set; }

        public string Type { get; private set; }

        public string Model { get; private set; }

        public string Version { get; private set; }

        public string CreateDate { get; private set; }

        public string Filename { get; private set; }

        public string Signature { get; private set; }

        private static byte[] Codes = new byte[16] {
            0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00
        };

        public static ZendalixFirmwareFile Load(byte[] fileData)
        {
            try
            {
                var response = new ZendalixFirmwareFile(fileData);
                if (response.Type.Equals("Intellidrive2UpdateFile") && response.Signature.Equals("###117###"))
                {
                    return response;
                }
            }
            catch (Exception) { }
            return null;
        }
    }
}
