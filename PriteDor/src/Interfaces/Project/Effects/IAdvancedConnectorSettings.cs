namespace PriteDor.Interfaces.Project.Effects
{
    /// <summary>
    /// Marks a decoder whose connectors offer the advanced connector settings.
    /// </summary>
    public interface IAdvancedConnectorSettings
    {
    }
}
