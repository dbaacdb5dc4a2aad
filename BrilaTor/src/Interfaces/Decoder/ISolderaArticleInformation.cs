/*
 * Exposes a read-only article number (string), version (int) and a SolderaProductInformation
 * object.
 */
using BrilaTor.Models.DataStore;

namespace BrilaTor.Interfaces.Decoder
{
    public interface ISolderaArticleInformation
    {
        string SolderaArticleNumber { get; }
        int SolderaArticleVersion { get; }

        SolderaProductInformation SolderaArticleInformation { get; }
    }
}
