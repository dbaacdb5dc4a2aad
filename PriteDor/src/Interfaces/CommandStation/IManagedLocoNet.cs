namespace PriteDor.Interfaces.CommandStation
{
    /// <summary>
    /// A command station that manages its LocoNet devices; the left menu offers the entry for it.
    /// </summary>
    public interface IManagedLocoNet
    {
    }
}
