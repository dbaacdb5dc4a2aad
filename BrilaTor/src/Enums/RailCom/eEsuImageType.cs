/*
 * Two image types, numbered 0 and 1 in declaration order.
 */
namespace BrilaTor.Enums.RailCom
{
    public enum eEsuImageType : int
    {
        IMAGE_TYPE_INT,
        IMAGE_TYPE_USER,
    }
}
