// Stand-in for the SOLDERA ProgrammerBoard (the USB board BrilaTor's SolderaProgrammerBoard talks to through the app's
// ProgrammerBoardSerial) with one decoder on its track. It speaks the protocol as the library writes and parses it: a
// frame is STX, upper-case hex, ETX. "01" asks for the state and gets "01SS" (SS: bit 0 track power, bit 1 RailCom);
// "00SS" sets that state (no answer); "0F" is the factory reset (no answer); "21IIIIVV" writes the value VV into the CV
// at index IIII (the CV's number less one; CV31/CV32 select the page and bank of CV 257-512) and is answered with its
// echo; "22IIII" reads that CV and is answered with the request, "0" and the value (ReadCV takes the digits after the
// seventh character). A CV the decoder lacks gets no answer (no acknowledge), as does everything on an empty or
// unpowered track.
// A drive frame (state digit, "0", the address in four decimal digits, the speed byte and eight function nibbles) gets
// no answer. It keeps the state and the decoder's CVs in memory, offers itself on a pseudo-terminal (the USB serial
// port; it prints the ANDROID_USB_DEVICES entry) and logs each request as "> ..." and each answer as "< ...".
//
//   ProgrammerBoard [DECODER_FILE]
//
// DECODER_FILE: the decoder on the track in the SmartProgrammer stand-in's form (stubs/SmartProgrammer/decoders): one
// CV a line, "CV=value" or "PAGE.BANK.CV=value" for a CV 257-512 behind CV31/CV32; "FIRST-LAST" in any part gives a
// range; '#' starts a comment. Without it the track is empty.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;
using SmartProgrammer;

namespace ProgrammerBoard
{
    class Board
    {
        readonly Dictionary<int, byte> cvs = new Dictionary<int, byte>();
        byte status;

        public Board(string decoderFile)
        {
            if (decoderFile == null)
                return;
            cvs = DecoderFile.Read(decoderFile);
        }

        /// <summary>The memory cell a CV number names; CVs 257-512 lie behind the page (CV31) and bank (CV32).</summary>
        int Cell(int cv) => cv > 256 && cv <= 512 ? DecoderFile.Paged(cvs.GetValueOrDefault(31), cvs.GetValueOrDefault(32), cv - 257) : cv;

        /// <summary>The decoder answers only while the track is powered (state bit 0).</summary>
        bool Powered => (status & 0x01) != 0;

        /// <summary>A request frame's text; returns the answer's text, or null for none.</summary>
        public string Request(string text)
        {
            Console.WriteLine("> " + text);
            string answer = null;
            lock (this)
            {
                if (text == "01")
                    answer = "01" + status.ToString("X2");
                else if (text.Length == 4 && text.StartsWith("00"))
                    status = (byte)(byte.Parse(text.Substring(2), NumberStyles.HexNumber) & 0x03);
                else if (text == "0F")
                    status = 0;
                else if (text.Length == 8 && text.StartsWith("21") && Powered && cvs.ContainsKey(Cell(int.Parse(text.Substring(2, 4), NumberStyles.HexNumber) + 1)))
                {
                    cvs[Cell(int.Parse(text.Substring(2, 4), NumberStyles.HexNumber) + 1)] = byte.Parse(text.Substring(6), NumberStyles.HexNumber);
                    answer = text;
                }
                else if (text.Length == 6 && text.StartsWith("22") && Powered && cvs.TryGetValue(Cell(int.Parse(text.Substring(2), NumberStyles.HexNumber) + 1), out byte value))
                    answer = text + "0" + value.ToString("X2");
            }
            if (answer != null)
                Console.WriteLine("< " + answer);
            return answer;
        }
    }

    static class Program
    {
        static void Main(string[] args)
        {
            string decoderFile = args.FirstOrDefault();
            var board = new Board(decoderFile);
            // The USB serial port: a pseudo-terminal in raw mode, whose device file the app opens.
            int master = Pty.Open(out string devicePath);
            Console.WriteLine($"ProgrammerBoard, decoder: {decoderFile ?? "none"}");
            Console.WriteLine($"ANDROID_USB_DEVICES=0403:6015:{devicePath}");

            Pty.ReadFrames(master, text =>
            {
                string answer = board.Request(text);
                if (answer != null)
                    Pty.Write(master, Encoding.ASCII.GetBytes("\u0002" + answer + "\u0003"));
            });
        }
    }
}
