/*
 * Declares two printable document sources, both with a nullable title. The PDF one gives a
 * Xamarin.Forms View. The web one gives an HtmlWebViewSource and supports INotifyPropertyChanged.
 */
using System.ComponentModel;
using Xamarin.Forms;

namespace PriteDor.Interfaces.Common
{
    public interface IPrintDocumentPdfView
    {
        public string? Title { get; }
        public View? DocumentContent { get; }
    }

    public interface IPrintDocumentWebView : INotifyPropertyChanged
    {
        public string? Title { get; }
        public HtmlWebViewSource? DocumentContent { get; }
    }
}
