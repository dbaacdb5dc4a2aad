/*
 * Reads a decoder's details asynchronously from an optional string, with an optional
 * CancellationTokenSource, and the result may be null.
 */
using System.Threading;
using System.Threading.Tasks;

namespace PriteDor.Interfaces.CommandStation
{
    public interface IDecoderDetails
    {
        public Task<IDecoderDetail?> ReadDecoderDetail(string? data, CancellationTokenSource? cancellationTokenSource = null);
    }
}
