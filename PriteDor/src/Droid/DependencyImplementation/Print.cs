/*
 * Prints the page shown in a WebViewControl by passing the Android WebView that the renderer
 * stored in PlatformControl to the system print service.
 */
using Android.Webkit;
using PriteDor.Interfaces.Common;
using PriteDor.Controls;
using System;
using Android.Print;
using Xamarin.Forms;
using System.Threading.Tasks;

[assembly: Xamarin.Forms.Dependency(typeof(PriteDor.Droid.DependencyImplementation.Print))]
namespace PriteDor.Droid.DependencyImplementation
{
    public class Print : IPrint
    {
        public async Task<bool> PrintWebView(WebViewControl viewToPrint)
        {
            try
            {
                // The job name is the title shown in the system print queue.
                PrintManager printManager = (PrintManager)Forms.Context.GetSystemService(Android.Content.Context.PrintService);
                // If the renderer has not yet set PlatformControl, view is null and the adapter
                // call throws, so the method returns false.
                Android.Webkit.WebView view = (Android.Webkit.WebView)viewToPrint.PlatformControl;
                printManager.Print("SOLDERA SmartProgrammer", view.CreatePrintDocumentAdapter(), null);

                await Task.Delay(1);
                // True only means the job was handed to the print service, not that printing
                // finished.
                return true;
            }
            catch (Exception)
            {
                return false;
            }

        }
    }
}
