/*
 * A menu entry that only ever reports itself as a separator; its chevron flag stays false because
 * nothing sets it.
 */
namespace PriteDor.Models
{
    public class LeftMenuSeparator : ILeftMenuItem
    {
        public bool IsSeparator
        {
            get
            {
                return true;
            }
        }
        public bool IsChevronShown
        {
            get; private set;
        }
    }
}
