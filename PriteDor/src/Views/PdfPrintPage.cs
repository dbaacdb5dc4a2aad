using PriteDor.Interfaces.Common;
using System;
using Xamarin.Forms;

namespace PriteDor.Views
{
    /// <summary>
    /// Shows a document that an IPrint object gives as a Forms view (GetPrintPdf), scrollable, under
    /// the document's title. The print command shows the loading HUD before pushing this page;
    /// the page removes it once it appears, as WebViewPrintPage does.
    /// </summary>
    public class PdfPrintPage : ContentPage
    {
        public IPrintDocumentPdfView ViewModel { get; }

        public PdfPrintPage(IPrintDocumentPdfView document)
        {
            BindingContext = ViewModel = document;
            Title = document.Title;
            BackgroundColor = (Color)Application.Current.Resources["BackgroundPrimary"];
            Content = new ScrollView
            {
                Padding = new Thickness(15),
                Orientation = ScrollOrientation.Both,
                Content = document.DocumentContent
            };
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();

            Device.BeginInvokeOnMainThread(delegate
            {
                BrilaTor.Models.App.OnRemoveHud(this, new EventArgs());
            });
        }
    }
}
