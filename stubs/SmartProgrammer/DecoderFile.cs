// The decoder file of the programmer stand-ins (stubs/SmartProgrammer, and stubs/ProgrammerBoard, which compiles this
// file too): one CV a line, "CV=value" or "PAGE.BANK.CV=value" for a CV 257-512 behind CV31/CV32; "FIRST-LAST" in any
// part gives a range; '#' starts a comment.
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace SmartProgrammer
{
    static class DecoderFile
    {
        /// <summary>The file's CVs by memory cell: CV 1-1024 by number, CV 257-512 behind a page and bank by Paged.</summary>
        public static Dictionary<int, byte> Read(string path)
        {
            var cvs = new Dictionary<int, byte>();
            foreach (string raw in File.ReadAllLines(path))
            {
                string line = raw.Split('#')[0].Trim();
                if (line.Length == 0)
                    continue;
                string[] pair = line.Split('=');
                int[][] at = pair[0].Split('.').Select(Range).ToArray();
                foreach (int page in at.Length == 3 ? at[0] : new[] { 0 })
                    foreach (int bank in at.Length == 3 ? at[1] : new[] { 0 })
                        foreach (int cv in at[^1])
                            cvs[at.Length == 3 ? Paged(page, bank, cv - 257) : cv] = byte.Parse(pair[1].Trim());
            }
            return cvs;
        }

        static int[] Range(string text)
        {
            int[] r = text.Split('-').Select(t => int.Parse(t.Trim())).ToArray();
            return Enumerable.Range(r[0], r[^1] - r[0] + 1).ToArray();
        }

        /// <summary>The memory cell of the CV at offset (0-255) behind page (CV31) and bank (CV32).</summary>
        public static int Paged(int page, int bank, int offset) => 0x10000 + (page << 16) + (bank << 8) + offset;
    }
}
