/*
 * Declares eight single-property interfaces, Share1 through Share8. Each exposes one readable and
 * writable byte named like its interface. A type can implement any subset of them.
 */
using System.Text;

namespace BrilaTor.Interfaces.Decoder.IShare
{
    public interface Share1
    {
        byte Share1 { get; set; }
    }
    public interface Share2
    {
        byte Share2 { get; set; }
    }
    public interface Share3
    {
        byte Share3 { get; set; }
    }
    public interface Share4
    {
        byte Share4 { get; set; }
    }
    public interface Share5
    {
        byte Share5 { get; set; }
    }
    public interface Share6
    {
        byte Share6 { get; set; }
    }
    public interface Share7
    {
        byte Share7 { get; set; }
    }
    public interface Share8
    {
        byte Share8 { get; set; }
    }
}
