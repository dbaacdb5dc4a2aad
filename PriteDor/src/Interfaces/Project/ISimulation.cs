using System.ComponentModel;
using System.Threading;
using BrilaTor.Models.Cars;
using BrilaTor.Models.Decoders;

namespace PriteDor.Interfaces.Project
{
    /// <summary>
    /// Runs a simulation of the article. The start and cancel members control a run, and speed
    /// changes are raised through PropertyChanged.
    /// </summary>
    public interface ISimulation : INotifyPropertyChanged
    {
        // === General ===

        // --- Has simulation ---
        bool HasSimulation { get; }


        // === Running control ===

        CancellationTokenSource SimulationStart();
        /// <summary>
        /// Stops the run started by SimulationStart.
        /// </summary>
        void SimulationCancel();


        // === Speed ===

        // --- Has simulation speed ---

        bool HasSimulationSpeed { get; }


        // --- Simulation speed ---

        Speed SimulationSpeed { get; set; }


        // --- Current  simulation speed ---

        Speed SimulationSpeedCurrent { get; }


        // === Functions ===

        // --- Car function keys ---

        Function[] GetCarFunctionKeys();


        // --- Car connectors ---

        Connector[] GetCarConnectors();

        /// <summary>
        /// Selects the article whose function keys and connectors are simulated.
        /// </summary>
        string SolderaArticleNumber { get; set; }
    }
}
