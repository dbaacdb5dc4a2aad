using BrilaTor.Models.CommandStations.Esu;

namespace PriteDor.Models.Implementions
{
    /// <summary>
    /// Thin wrapper that keeps the station typed as a DrateViaBox while the shared behaviour
    /// comes from EsuPlatform2Base.
    /// </summary>
    public class DrateViaBox : EsuPlatform2Base
    {
        /// <summary>
        /// CommandStation, welches aktuell in der App bearbeitet wird 
        /// </summary>
        public BrilaTor.Models.CommandStations.Esu.DrateViaBox CommandStation { get; private set; }

        /// <summary>
        /// Konstruktor für ein neues DrateViaBox
        /// </summary>
        /// <param name="commandStation"></param>
        public DrateViaBox(BrilaTor.Models.CommandStations.Esu.DrateViaBox commandStation) : base(commandStation)
        {
            // Keeps the concrete type so callers avoid casting the instance held by the base
            // class.
            this.CommandStation = commandStation;
        }
    }
}
