using System.ComponentModel;

namespace PriteDor.Interfaces.Project
{
    /// <summary>
    /// Identifies the project and the article and version it targets; changes are raised through
    /// PropertyChanged.
    /// </summary>
    public interface IProjectInformation : INotifyPropertyChanged
    {
        // === General ===

        // === All ===

        // --- Project name ---

        string ProjectName { get; set; }


        // --- Soldera article number ---

        string SolderaArticleNumber { get; set; }

        // --- Soldera article version ---

        int SolderaArticleVersion { get; set; }
    }
}
