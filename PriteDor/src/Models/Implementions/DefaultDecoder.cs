/*
 * Concrete decoder with only BaseDecoder's behaviour, built from a wrapped decoder.
 */
using BrilaTor.Models.Abstracts;

namespace PriteDor.Models.Implementions
{
    public class DefaultDecoder : BaseDecoder
    {
        public DefaultDecoder(iDecoder decoder) : base(decoder)
        {
        }
    }
}
