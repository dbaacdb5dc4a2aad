namespace PriteDor.Models
{
    /// <summary>
    /// One entry of the side menu list: a pressable LeftMenuItem or a LeftMenuSeparator.
    /// </summary>
    public interface ILeftMenuItem
    {
        bool IsChevronShown { get; }
    }
}
