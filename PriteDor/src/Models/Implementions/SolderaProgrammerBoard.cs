using System;
using System.Threading.Tasks;
using BrilaTor.Enums;
using BrilaTor.Models.Cars;
using PriteDor.Interfaces.CommandStation;

namespace PriteDor.Models.Implementions
{
    /// <summary>
    /// The programmer board as the app edits it: its programming track is switched on and off,
    /// and it keeps no configuration to save. It reads and writes the CVs of the decoder on its programming track.
    /// </summary>
    public class SolderaProgrammerBoard : BaseCommandStation, IConfigurationVariable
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

        public bool HasConfigurationVariableMainMode => false;
        public bool HasConfigurationVariableProgMode => true;
        public bool HasConfigurationVariableXpomMode => false;

        /// <summary>
        /// The CV of the decoder on the track, as the library's board reads CV 1 in DetectLocomotive: through the
        /// unknown decoder of a locomotive at address 3, the track switched on first.
        /// </summary>
        private BrilaTor.Models.Decoders.ConfigurationVariable ProgModeConfigurationVariable(byte cv31, byte cv32, ushort index, byte? value = null)
        {
            TrackPowerState = true;
            return new BrilaTor.Models.Decoders.ConfigurationVariable(new BrilaTor.Models.Decoders.UnknowDecoder(new Locomotive(CommandStation, "3")), cv31, cv32, index, value);
        }

        /// <summary>
        /// The value read; 0 when the read fails, as the programmer's adapter answers.
        /// </summary>
        public async Task<byte> ReadConfigurationVariableProgMode(byte cv31, byte cv32, ushort index)
        {
            var configurationVariable = ProgModeConfigurationVariable(cv31, cv32, index);
            return await configurationVariable.Read() ? configurationVariable.Value ?? 0 : (byte)0;
        }

        /// <summary>
        /// The value written; 0 when the board reports no write, as the programmer's adapter answers.
        /// </summary>
        public async Task<byte> WriteConfigurationVariableProgMode(byte cv31, byte cv32, ushort index, byte value)
        {
            return await ProgModeConfigurationVariable(cv31, cv32, index, value).Write() ? value : (byte)0;
        }

        public Task<byte> ReadConfigurationVariableMainMode(ushort address, byte cv31, byte cv32, ushort index) => throw new NotSupportedException();
        public Task<byte> WriteConfigurationVariableMainMode(ushort address, byte cv31, byte cv32, ushort index, byte value) => throw new NotSupportedException();
        public Task<byte[]> ReadConfigurationVariableXpomMode(ushort address, byte cv31, byte cv32, byte index) => throw new NotSupportedException();
        public Task<byte[]> WriteConfigurationVariableXpomMode(ushort address, byte cv31, byte cv32, byte index, byte[] values) => throw new NotSupportedException();
    }
}
