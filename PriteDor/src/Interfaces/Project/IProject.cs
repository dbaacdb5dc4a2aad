using System;
using System.ComponentModel;
using System.Threading.Tasks;

using BrilaTor.Models.DataStore;

namespace PriteDor.Interfaces.Project
{
    /// <summary>
    ///     Interface of the project. It containing all settings for all available projects.
    /// </summary>
    public interface IProject : INotifyPropertyChanged
    {
        /// <summary>
        ///     Indicates if the current SolderaArticle of the project supports file save state.
        /// </summary>
        bool HasFileSaveState { get; }

        /// <summary>
        ///     Indicates if the file save state is true the data where successfully saved on the Soldera device without
        ///     Smart Programmer usage. False when a communication failure happens during the save
        ///     process of after previous save processes.
        /// </summary>
        /// <remarks>The UI provider must react on the file save state and update the UI.</remarks>
        bool FileSaveState { get; set; }

        /// <summary>
        ///     This event is raised when the file save state is changed. The UI provider must react on this event.
        /// </summary>
        event EventHandler<EventArgs> FileSaveStateChanged;

        /// <summary>
        /// This method react on a file save operation.
        /// </summary>
        /// <returns>True when the file save operation was successful and false in all other cases.</returns>
        Task<bool> OnFileSaveCommand();
    }
}
