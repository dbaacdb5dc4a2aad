/*
 * Four icon colours numbered 0 to 3: black, grey, white, red.
 */
namespace BrilaTor.Enums
{
    public enum eIconColor
    {
        black,
        grey,
        white,
        red,
    }
}
