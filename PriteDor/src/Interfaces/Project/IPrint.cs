/*
 * Declares two print outputs, a web view and a PDF, each guarded by its own capability flag and
 * obtained through a getter returning the matching document interface.
 */
using System.Diagnostics.CodeAnalysis;

using PriteDor.Interfaces.Common;

namespace PriteDor.Interfaces.Project
{
    [SuppressMessage("ReSharper", "UnusedMemberInSuper.Global")]
    [SuppressMessage("ReSharper", "StyleCop.SA1649")]
    public interface IPrint
    {
        // === General ===

        // --- Has Print as WebView ---

        bool HasPrintAsWebView { get; }
        IPrintDocumentWebView GetPrintWebview();


        // --- Has Print as PDF ---

        bool HasPrintAsPdf { get; }
        IPrintDocumentPdfView GetPrintPdf();
    }
}
