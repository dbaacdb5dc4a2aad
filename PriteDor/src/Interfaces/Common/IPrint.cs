/*
 * Prints a WebViewControl asynchronously and returns a bool result.
 */
using PriteDor.Controls;
using System.Threading.Tasks;

namespace PriteDor.Interfaces.Common
{
    public interface IPrint
    {
        public Task<bool> PrintWebView(WebViewControl viewToPrint);
    }
}
