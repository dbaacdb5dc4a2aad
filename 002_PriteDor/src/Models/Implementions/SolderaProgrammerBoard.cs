using System.Threading.Tasks;
using BrilaTor.Enums;

namespace PriteDor.Models.Implementions
{
    /// <summary>
    /// The programmer board as the app edits it: its programming track is switched on and off,
    /// and it keeps no configuration to save.
    /// </summary>
    public class SolderaProgrammerBoard : BaseCommandStation
    {
        /// <summary>
        /// CommandStation, welches aktuell in der App bearbeitet wird
        /// </summary>
        public new BrilaTor.Models.CommandStations.SolderaProgrammerBoard.SolderaProgrammerBoard CommandStation { get; private set; }

        public SolderaProgrammerBoard(BrilaTor.Models.CommandStations.SolderaProgrammerBoard.SolderaProgrammerBoard commandStation) : base(commandStation)
        {
            this.CommandStation = commandStation;
            HasTrackPowerState = true;
            commandStation.PowerModeChanged += (sender, e) => OnPowerModeChanged(e);
        }

        /// <summary>
        /// The board powers its track in mode 2 (with RailCom) or 4 (NMRA), as its status reply
        /// tells; 0 is off.
        /// </summary>
        public override bool TrackPowerState
        {
            get => CommandStation.PowerMode != (ushort)eCommandStationPowerMode.PowerOff;
            set => CommandStation.PowerMode = value
                ? (ushort)(CommandStation.IsUsingRailcom ? eCommandStationPowerMode.TrackDigitalMain : eCommandStationPowerMode.TrackDigitalProg)
                : (ushort)eCommandStationPowerMode.PowerOff;
        }

        public override bool ConfigurationSaveState
        {
            get => false;
            set { }
        }

        public override Task<bool> SaveCurrentConfiguration()
        {
            return Task.FromResult(false);
        }
    }
}
