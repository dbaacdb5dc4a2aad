using System;
using System.Collections.Generic;
using System.Text;

namespace BrilaTor.Models.CommandStations.DrateViaProgrammer
{
    /// <summary>
    /// Konvertiert Intel-hex in Pfdata Datei
    /// </summary>
    public class DrateViaProgrammerHex2Pfd
    {
        /// <summary>
        /// Hex2Pfd
        /// </summary>
        /// <param name="data">Datei mit HEX-Daten</param>
        /// <returns>PFD-Datei</returns>
        public static byte[] Hex2Pfd(byte[] data)
        {
            // Berechne CRC32
            DrateViaProgrammerCRC drateViaProgrammerCRC = new DrateViaProgrammerCRC();
            // Records that are out of order or gaps are dropped by the parser, so the length and
            // CRC cover only the contiguous image from address zero.
            List<byte> binar = IntelHex2Binar(data);

            // Firmwarelänge
            int fwLen = binar.Count;

            // Berechne CRC ohne die ² erweiterung
            int crc32 = drateViaProgrammerCRC.CRC32(binar.ToArray());

            // auf Teiler von 256 erweitern mit 0xff
            while (binar.Count % 256 != 0)
            {
                // Padding comes after the CRC and length are taken, so neither includes the 0xFF
                // fill; 300 bytes become 512.
                binar.Add(0xff);
            }

            // The key is random per call, so two conversions of the same firmware give different
            // files; the first seven bytes are then overwritten with the header.
            byte[] xor = new byte[128];
            Random rand = new Random();
            rand.NextBytes(xor);

            // CRC32 einfügen
            xor[0] = (byte)(crc32 >> 24);
            // CRC is stored big-endian in key bytes 0 to 3.
            xor[1] = (byte)(crc32 >> 16);
            xor[2] = (byte)(crc32 >> 8);
            xor[3] = (byte)crc32;

            // Firmwarelänge einfügen
            xor[4] = (byte)(fwLen >> 16);
            // Length is stored big-endian in three bytes, so images of 16 MiB or more lose their
            // upper bits.
            xor[5] = (byte)(fwLen >> 8);
            xor[6] = (byte)fwLen;

            // Verschlüsseln
            byte pos = 0;
            for (int i = 0; i < binar.Count; i++)
            {
                binar[i] = (byte)(binar[i] ^ xor[pos]);
                pos += 1;
                // Wraps the key index at 128, so every 128-byte block is XORed with the same key,
                // header bytes included.
                pos &= 0b1111111;
            }

            // die 128 Bytes müssen den XOR-Key enthalten
            List<byte> pfd = new List<byte>();
            // The key is written in plain form in front of the data, so the device can reverse the
            // XOR and read CRC and length from it.
            pfd.AddRange(xor);
            pfd.AddRange(binar.ToArray());

            return pfd.ToArray();
        }

        /// <summary>
        /// Konvertiert Intel-Hex Daten
        /// https://de.wikipedia.org/wiki/Motorola-Hex-Format
        /// https://de.wikipedia.org/wiki/Intel_HEX
        /// 
        /// :llaaaatt[dd...]cc
        ///    ||  |    || |-- Prüfsumme (Das Zweierkomplement berechnen)
        ///    ||  |    |-- Daten Feld nach Anzahl ll
        ///    ||  |--Datei Typ
        ///    |  --Startadresse
        ///    --Anzahl Datenbytes im Hexsatz
        ///    
        /// Dateitypen  
        /// tt Bedeutung
        /// 00	Datensatz
        /// 01	Dateiende (meist :00000001FF)
        /// 02	Segment-Base-Address (zur Angabe von Adressen über 64 kB. Die eigentliche Speicheradresse ergibt sich durch Shift um 4 Bits nach links und Addition zur Adresse im normalen Datensatz. Die Segment-Base-Address im :-File wird also effektiv mit 16 multipliziert.)
        /// 03	Startadresse
        /// 04	Extended Linear Address Record (Bytes 4 und 5 im Data Field bestimmen die oberen 16 Bits)
        /// 05	Execute-Start-Address-Record (Muss beim AVR 0000000300000000F8 lauten)
        /// </summary>
        /// <param name="data">Die zu konvertierenden Daten</param>
        private static List<byte> IntelHex2Binar(byte[] data)
        {
            // Höheren 16 Adressbits
            // z.B. 
            // 1000 0D94 14759 = Low Bits 16 bit = 14759, Highbits 16 bit = 0xD94 und Highbit << 4
            // Dazwischen ist alles 0
            uint highAdress = 0;

            List<byte> retAry = new List<byte>();
            string[] datLines;
            // Keine 0D sondern mit 0A getrennt
            datLines = System.Text.Encoding.ASCII.GetString(data).Replace("\r", String.Empty).Split('\n');
            for (int t = 0; t < datLines.Length; t++)
            {
                // Lines of ten characters or fewer, or without a leading colon, are skipped; the
                // shortest valid record has eleven.
                if (datLines[t].Length > 10 && datLines[t][0] == ':')
                {
                    byte byteCount = Convert.ToByte(datLines[t].Substring(1, 2), 16);
                    // The 16-bit offset is widened so adding the segment base cannot overflow.
                    UInt32 address = Convert.ToUInt16(datLines[t].Substring(3, 4), 16);
                    string codeDef = datLines[t].Substring(7, 2);

                    switch (codeDef)
                    {
                        case "00":  // Daten Records
                                    // Kommen die Daten in der richtigen Reihenfolge
                            if (address + highAdress == retAry.Count)
                            {
                                // Daten der Zeile hinzufügen
                                for (int n = 0; n < byteCount; n++)
                                {
                                    // Data bytes start at character 9, two hex digits each; the
                                    // trailing checksum is not verified.
                                    retAry.Add(Convert.ToByte(datLines[t].Substring(9 + 2 * n, 2), 16));
                                }
                            }
                            // A record whose address does not equal the current output length is
                            // silently discarded, so the image must be written contiguously from
                            // zero.
                            break;
                        case "01":
                            // EOF gefunden, Aktuelles Ergebnis zurückliefern
                            return retAry;

                        case "02":  // Segment-Adressfeld
                                    // Höhere Adresse umrechnen
                            highAdress = Convert.ToUInt32(Convert.ToUInt16(datLines[t].Substring(9, 4), 16)) << 4;
                            break;
                        default:
                            // Nothing
                            break;
                    }
                }
            }

            // Without an end-of-file record, everything parsed so far is returned.
            return retAry;
        }
    }
}
