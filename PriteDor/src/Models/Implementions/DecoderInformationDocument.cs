using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Net;
using System.Text;

using BrilaTor.Enums;

using PriteDor.Interfaces.Common;

using Xamarin.Forms;

namespace PriteDor.Models
{
    /// <summary>
    /// Printable summary of a decoder project: header, connectors, function keys with the outputs
    /// they switch, and sound slots. Rendered as HTML for the web view or as a Forms view.
    /// </summary>
    public class DecoderInformationDocument
    {
        public string Title { get; set; }
        public string Project { get; set; }
        public string Name { get; set; }
        public ushort Address { get; set; }
        public string Serial { get; set; }
        public string Hardware { get; set; }
        public string Software { get; set; }

        public List<DocumentConnector> Connectors { get; } = new List<DocumentConnector>();
        public List<DocumentFunction> Functions { get; } = new List<DocumentFunction>();
        public List<DocumentSoundslot> Soundslots { get; } = new List<DocumentSoundslot>();

        public class DocumentConnector
        {
            public eConnectorName Name { get; set; }
            public string Description { get; set; }
        }

        public class DocumentFunction
        {
            public byte Number { get; set; }
            public string Name { get; set; }
            public bool IsAnalog { get; set; }
            public bool IsMoment { get; set; }
            public bool IsInverse { get; set; }
            public string IconPath { get; set; }
            public List<DocumentFunctionOutput> FunctionOutputs { get; } = new List<DocumentFunctionOutput>();
        }

        public class DocumentFunctionOutput
        {
            public List<byte> KeysOn { get; } = new List<byte>();
            public List<byte> KeysOff { get; } = new List<byte>();
            public bool? IsDriving { get; set; }
            public eDirections? IsDirection { get; set; }
            public List<eConnectorName> Logics { get; } = new List<eConnectorName>();
            public List<eConnectorName> Connectors { get; } = new List<eConnectorName>();
            public List<byte> Sounds { get; } = new List<byte>();

            public override string ToString()
            {
                var parts = new List<string>();
                parts.AddRange(Connectors.Select(c => c.ToString()));
                parts.AddRange(Logics.Select(c => c.ToString()));
                parts.AddRange(Sounds.Select(s => "Sound " + s));
                var text = string.Join(", ", parts);
                if (KeysOn.Count > 0) text += " | +F" + string.Join(" +F", KeysOn);
                if (KeysOff.Count > 0) text += " | -F" + string.Join(" -F", KeysOff);
                if (IsDriving.HasValue) text += IsDriving.Value ? " | driving" : " | standing";
                if (IsDirection.HasValue) text += " | " + IsDirection.Value;
                return text;
            }
        }

        public class DocumentSoundslot
        {
            public byte Number { get; set; }
            public string Name { get; set; }
        }

        private IEnumerable<KeyValuePair<string, string>> HeaderLines()
        {
            yield return new KeyValuePair<string, string>("Name", Name);
            yield return new KeyValuePair<string, string>("Address", Address.ToString());
            if (!string.IsNullOrEmpty(Project)) yield return new KeyValuePair<string, string>("Project", Project);
            if (!string.IsNullOrEmpty(Serial)) yield return new KeyValuePair<string, string>("Serial", Serial);
            if (!string.IsNullOrEmpty(Hardware)) yield return new KeyValuePair<string, string>("Hardware", Hardware);
            if (!string.IsNullOrEmpty(Software)) yield return new KeyValuePair<string, string>("Software", Software);
        }

        public IPrintDocumentWebView RenderHTML()
        {
            string Encode(string s) => WebUtility.HtmlEncode(s ?? string.Empty);
            var html = new StringBuilder();
            html.Append("<html><head><meta charset=\"utf-8\"/><title>").Append(Encode(Title)).Append("</title></head><body>");
            html.Append("<h1>").Append(Encode(Title)).Append("</h1><table>");
            foreach (var line in HeaderLines())
                html.Append("<tr><th>").Append(Encode(line.Key)).Append("</th><td>").Append(Encode(line.Value)).Append("</td></tr>");
            html.Append("</table>");

            html.Append("<h2>Connectors</h2><table>");
            foreach (var c in Connectors)
                html.Append("<tr><td>").Append(Encode(c.Name.ToString())).Append("</td><td>").Append(Encode(c.Description)).Append("</td></tr>");
            html.Append("</table>");

            html.Append("<h2>Functions</h2><table>");
            foreach (var f in Functions)
            {
                html.Append("<tr><td>");
                if (!string.IsNullOrEmpty(f.IconPath)) html.Append("<img src=\"").Append(Encode(f.IconPath)).Append("\" width=\"24\"/>");
                html.Append("</td><td>F").Append(f.Number).Append("</td><td>").Append(Encode(f.Name)).Append("</td><td>");
                if (f.IsMoment) html.Append("moment ");
                if (f.IsInverse) html.Append("inverse ");
                if (f.IsAnalog) html.Append("analog");
                html.Append("</td><td>").Append(string.Join("<br/>", f.FunctionOutputs.Select(o => Encode(o.ToString())))).Append("</td></tr>");
            }
            html.Append("</table>");

            if (Soundslots.Count > 0)
            {
                html.Append("<h2>Sounds</h2><table>");
                foreach (var s in Soundslots)
                    html.Append("<tr><td>").Append(s.Number).Append("</td><td>").Append(Encode(s.Name)).Append("</td></tr>");
                html.Append("</table>");
            }
            html.Append("</body></html>");

            return new WebViewDocument(Title, new HtmlWebViewSource { Html = html.ToString() });
        }

        public IPrintDocumentPdfView RenderPDF()
        {
            var layout = new StackLayout();
            layout.Children.Add(new Label { Text = Title, FontAttributes = FontAttributes.Bold });
            foreach (var line in HeaderLines())
                layout.Children.Add(new Label { Text = $"{line.Key}: {line.Value}" });
            foreach (var c in Connectors)
                layout.Children.Add(new Label { Text = $"{c.Name}: {c.Description}" });
            foreach (var f in Functions)
            {
                layout.Children.Add(new Label { Text = $"F{f.Number} {f.Name}" });
                foreach (var o in f.FunctionOutputs)
                    layout.Children.Add(new Label { Text = "    " + o });
            }
            foreach (var s in Soundslots)
                layout.Children.Add(new Label { Text = $"{s.Number}: {s.Name}" });

            return new PdfViewDocument(Title, new ScrollView { Content = layout });
        }

        private class WebViewDocument : IPrintDocumentWebView
        {
            public WebViewDocument(string title, HtmlWebViewSource content)
            {
                Title = title;
                DocumentContent = content;
            }

            public string Title { get; }
            public HtmlWebViewSource DocumentContent { get; }

            public event PropertyChangedEventHandler PropertyChanged;
        }

        private class PdfViewDocument : IPrintDocumentPdfView
        {
            public PdfViewDocument(string title, View content)
            {
                Title = title;
                DocumentContent = content;
            }

            public string Title { get; }
            public View DocumentContent { get; }
        }
    }
}
