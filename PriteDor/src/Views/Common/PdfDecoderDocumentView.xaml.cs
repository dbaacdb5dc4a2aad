/*
 * Shows a DecoderInformationDocument by binding a XAML content view to it and exposing the view's
 * Document element as DocumentContent.
 */
using PriteDor.Models;
using PriteDor.ViewModels.Common;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PriteDor.Views.Common
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DecoderInformationDocumentView : ContentView
    {
        DecoderInformationDocument ViewModel { get; }

        public View DocumentContent { get => Document; }

        public DecoderInformationDocumentView(DecoderInformationDocument pdfDocument)
        {
            // The document is both ViewModel and binding context, set before InitializeComponent
            // so the XAML bindings have it when they are created.
            BindingContext = ViewModel = pdfDocument;
            InitializeComponent();

            foreach (DecoderInformationDocument.DocumentFunction function in ViewModel.Functions)
            {
            }
        }
    }
}
