using System.Threading.Tasks;

namespace PriteDor.Models.Implementions
{
    /// <summary>
    /// The ProgrammerBoard as the app shows it: the shared command-station behaviour of
    /// BaseCommandStation over the library's board, with the station kept in its own type.
    /// </summary>
    public class SolderaProgrammerBoard : BaseCommandStation
    {
        /// <summary>
        /// The library board this adapter drives.
        /// </summary>
        public new BrilaTor.Models.CommandStations.SolderaProgrammerBoard.SolderaProgrammerBoard CommandStation { get; private set; }

        public SolderaProgrammerBoard(BrilaTor.Models.CommandStations.SolderaProgrammerBoard.SolderaProgrammerBoard commandStation) : base(commandStation)
        {
            CommandStation = commandStation;
        }

        /// <summary>
        /// The board's track is on in PowerMode 2 (RailCom) or 4 (NMRA) and off in 0, as the board
        /// reports its state.
        /// </summary>
        public override bool TrackPowerState
        {
            get => CommandStation.PowerMode != 0;
            set => CommandStation.PowerMode = value ? (ushort)(CommandStation.IsUsingRailcom ? 2 : 4) : (ushort)0;
        }

        /// <summary>
        /// The board keeps no configuration to save.
        /// </summary>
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
