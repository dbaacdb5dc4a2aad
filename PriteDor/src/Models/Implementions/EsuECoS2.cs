using BrilaTor.Models.CommandStations.Esu;

namespace PriteDor.Models.Implementions
{
    /// <summary>
    /// Thin wrapper that keeps the station typed as an ECoS 2 while the shared behaviour comes from
    /// EsuPlatform2Base.
    /// </summary>
    public class EsuECoS2 : EsuPlatform2Base
    {
        /// <summary>
        /// CommandStation, welches aktuell in der App bearbeitet wird 
        /// </summary>
        public BrilaTor.Models.CommandStations.Esu.EsuECoS2 CommandStation { get; private set; }

        /// <summary>
        /// Konstruktor für ein neues EsuECoS2
        /// </summary>
        /// <param name="commandStation"></param>
        public EsuECoS2(BrilaTor.Models.CommandStations.Esu.EsuECoS2 commandStation) : base(commandStation)
        {
            // Keeps the concrete type so callers avoid casting the instance held by the base
            // class.
            this.CommandStation = commandStation;
        }
    }
}
