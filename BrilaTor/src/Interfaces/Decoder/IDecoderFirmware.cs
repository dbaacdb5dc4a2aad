/*
 * Internal contract exposing a decoder's firmware image as a read-only byte array.
 */
using BrilaTor.Enums;
using BrilaTor.Models.Abstracts;
using System.Security;
using System.Text;

namespace BrilaTor.Interfaces.Decoder
{
    internal interface IDecoderFirmware
    {
        byte[] DecoderFirmwareData { get; }
    }
}
