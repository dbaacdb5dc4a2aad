/*
 * Byte connector type: Output 0, Input 1, and None taking 2.
 */
namespace BrilaTor.Enums
{
    public enum eConnectorType : byte
    {
        Output          = 0,
        Input           = 1,
        None,
    }
}
