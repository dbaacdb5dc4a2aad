namespace PriteDor.Interfaces.CommandStation
{
    /// <summary>
    /// A command station that manages its boosters; the left menu offers the entry for it.
    /// </summary>
    public interface IManagedBooster
    {
    }
}
