using System.Collections.Generic;
using System.Text.RegularExpressions;

namespace BrilaTor.Models.CommandStations.Esu.Platform2
{
    /// <summary>
    /// One answer block of the station: the header line ("&lt;REPLY ...&gt;" or "&lt;EVENT id&gt;"),
    /// the body lines and the "&lt;END code (text)&gt;" footer.
    /// </summary>
    public abstract class iResponseMessage
    {
        public string Header { get; set; } = string.Empty;
        public string Message { get; set; } = string.Empty;
        public string Footer { get; set; } = string.Empty;

        /// <summary>
        /// Splits each body line "1000 name[\"Loco\"] func[0, 1]" into a dictionary: the empty key
        /// holds the object id, every other key its bracketed values (quotes removed).
        /// </summary>
        public Dictionary<string, string[]>[] parseMessage()
        {
            List<Dictionary<string, string[]>> result = new List<Dictionary<string, string[]>>();
            if (string.IsNullOrEmpty(Message))
                return result.ToArray();
            foreach (string rawLine in Message.Split('\n'))
            {
                string line = rawLine.Trim();
                if (line.Length == 0)
                    continue;
                Dictionary<string, string[]> entry = new Dictionary<string, string[]>();
                int space = line.IndexOf(' ');
                entry[""] = new string[] { space < 0 ? line : line.Substring(0, space) };
                string rest = space < 0 ? string.Empty : line.Substring(space + 1);
                foreach (Match match in Regex.Matches(rest, @"(\w+)(?:\[((?:""[^""]*""|[^\]])*)\])?"))
                {
                    List<string> values = new List<string>();
                    if (match.Groups[2].Success)
                    {
                        foreach (Match value in Regex.Matches(match.Groups[2].Value, @"""([^""]*)""|([^,]+)"))
                            values.Add(value.Groups[1].Success ? value.Groups[1].Value : value.Groups[2].Value.Trim());
                    }
                    entry[match.Groups[1].Value] = values.ToArray();
                }
                result.Add(entry);
            }
            return result.ToArray();
        }

        public override string ToString()
        {
            return Header + "\n" + Message + "\n" + Footer;
        }
    }

    /// <summary>Answer to a command (header "&lt;REPLY ...&gt;").</summary>
    public class ResponseMessageCommand : iResponseMessage
    {
    }

    /// <summary>Message the station sends on its own (header "&lt;EVENT id&gt;").</summary>
    public class ResponseMessageEvent : iResponseMessage
    {
    }
}
