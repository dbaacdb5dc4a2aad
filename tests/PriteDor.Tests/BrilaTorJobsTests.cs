using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using BrilaTor.Enums;
using BrilaTor.Files;
using BrilaTor.Models.Cars;
using BrilaTor.Models.CommandStations;
using BrilaTor.Models.CommandStations.DrateViaProgrammer;
using BrilaTor.Models.CommandStations.DrateViaProgrammer.Enums;
using BrilaTor.Models.DataStore;
using ICSharpCode.SharpZipLib.Tar;
using SQLite;
using Xunit;
using static BrilaTor.Models.CommandStations.DrateViaProgrammer.DrateViaProgrammer;

namespace PriteDor.Tests
{
    public class BrilaTorJobsTests
    {
        // The app opens its SQLite database before anything else (settings, language, product data).
        static BrilaTorJobsTests()
        {
            string path = Path.Combine(Path.GetTempPath(), "brilator-" + Guid.NewGuid().ToString("N") + ".db3");
            BrilaTor.Models.App.DatabaseConnect(new SQLiteAsyncConnection(path)).Wait();
        }

        [Fact]
        public async Task LocomotiveOnTheVirtualStationTakesSpeedFunctionsAndCvReads()
        {
            var station = new VirtualCommandStation();
            var locomotive = new Locomotive(station, "3");
            station.Cars.Add(locomotive);
            var decoder = locomotive.Decoder;
            Speed reported = null;
            decoder.LocomotiveSpeedChanged += (s, e) => reported = e.NewValue;
            bool? lightSwitched = null;
            locomotive.SetFunctionState += (s, e) => lightSwitched = e.Value;

            locomotive.Speed = new Speed(20, eDirections.Forward);
            decoder.GetFunction(0).State = true;
            // The decoder holds 14 in CV 29, whose factory value is 6: the virtual station answers a read with the latter.
            decoder.SetConfigurationVariableStorage(0, 0, 29, 14, 6);
            var cv29 = decoder.GetConfigurationVariable(0, 0, 29);
            bool read = await cv29.Read();

            Assert.Equal(new Speed(20, eDirections.Forward), reported);
            Assert.Equal(new Speed(20, eDirections.Forward), decoder.CurrentSpeed);
            Assert.True(lightSwitched);
            Assert.True(decoder.GetFunction(0).State);
            Assert.True(read);
            Assert.Equal((byte?)6, cv29.Value);
        }

        [Fact]
        public async Task ManufacturerImportedFromTheWebServiceReadsBackFromTheDatabase()
        {
            NmraManufacturer.CreateFromWebserviceManufacturer(new BrilaTor.Models.SolderaProductDatabase.Manufacturer { Id = 151, Name = "Test", Country = "DE", UpdatedAt = "2024-01-01" });
            var read = await NmraManufacturer.GetNmraManufacturer(151);
            Assert.Equal("Test", read.Name);
            Assert.Equal("DE", read.Country);
            Assert.Null(await NmraManufacturer.GetNmraManufacturer(152));
        }

        static byte[] Firmware(byte major, byte minor, byte patch)
        {
            var image = new byte[700];
            for (int i = 0; i < 0x80; i++) image[i] = (byte)(i * 7);
            image[644] = (byte)(major ^ image[644 % 0x80]);
            image[645] = (byte)(minor ^ image[645 % 0x80]);
            image[646] = (byte)(patch ^ image[646 % 0x80]);
            return image;
        }

        [Fact]
        public void FirmwareBundleGivesEachImageWithItsVersion()
        {
            var bundle = new MemoryStream();
            using (var tar = new TarOutputStream(bundle, Encoding.ASCII) { IsStreamOwner = false })
            {
                foreach (var (name, data) in new[] { ("MAIN.PFD", Firmware(1, 2, 3)), ("SUB.HEX", Firmware(4, 5, 6)) })
                {
                    var entry = TarEntry.CreateTarEntry(name);
                    entry.Size = data.Length;
                    tar.PutNextEntry(entry);
                    tar.Write(data, 0, data.Length);
                    tar.CloseEntry();
                }
            }
            var files = SolderaDecoderFirmwareFile.Load(bundle.ToArray());
            Assert.Equal(2, files.Length);
            var versions = new Dictionary<string, string>();
            foreach (var f in files) versions[f.Name] = f.Version;
            Assert.Equal("1.2.3.0", versions["MAIN"]);
            Assert.Equal("4.5.6.0", versions["SUB"]);
        }

        [Fact]
        public void ProgrammerMessageGoesOutAsHexTextAndAReplyGivesCodeAndPayload()
        {
            var request = new DrateViaProgrammerMessage(eDrateViaProgrammerCommands.DccConfigurationVariablePomModeRead, new byte[] { 0x00, 0x1D });
            Assert.Equal("011002001D", Encoding.ASCII.GetString(request.Data));
            var reply = DrateViaProgrammerMessage.FromByteArray(request.Data);
            Assert.Equal(eDrateViaProgrammerCommands.DccConfigurationVariablePomModeRead, reply.Command);
            Assert.Equal(eDrateViaProgrammerResponseCodes.NoError, reply.ResponseCode);
            Assert.Equal(new byte[] { 0x1D }, reply.Parameter);
            Assert.Null(DrateViaProgrammerMessage.FromByteArray(Encoding.ASCII.GetBytes("011000")));
        }

        [Fact]
        public void HexFirmwareBecomesAKeyedImageOfItsContiguousBytes()
        {
            // Two data records, the second after a gap (dropped), then the end record.
            byte[] hex = Encoding.ASCII.GetBytes(":0400000001020304F2\n:0200100055AA00\n:00000001FF\n");
            byte[] pfd = DrateViaProgrammerHex2Pfd.Hex2Pfd(hex);

            Assert.Equal(128 + 256, pfd.Length);
            Assert.Equal(new byte[] { 0, 0, 4 }, pfd[4..7]);
            for (int i = 0; i < 256; i++)
                Assert.Equal(i < 4 ? (byte)(i + 1) : (byte)0xFF, (byte)(pfd[128 + i] ^ pfd[i % 128]));
        }
        [Fact]
        public async Task SoundFileGivesItsFormatAndOneWithoutSamplesIsRefused()
        {
            // RIFF/WAVE: a 16-byte fmt chunk (PCM, mono, 22050 Hz, 8 bit) and a data chunk of 8 samples.
            var fmt = new List<byte> { 1, 0, 1, 0 };
            fmt.AddRange(BitConverter.GetBytes(22050));
            fmt.AddRange(BitConverter.GetBytes(22050));
            fmt.AddRange(new byte[] { 1, 0, 8, 0 });
            var wave = new List<byte>(Encoding.ASCII.GetBytes("RIFF\0\0\0\0WAVEfmt \x10\0\0\0"));
            wave.AddRange(fmt);
            var withoutData = wave.ToArray();
            wave.AddRange(Encoding.ASCII.GetBytes("data\x08\0\0\0"));
            wave.AddRange(new byte[8]);

            var audio = await RiffWaveAudio.CreateFromData(wave.ToArray(), "horn.wav");
            var format = Assert.IsType<RiffWaveAudio.FormatChunk>(audio.Chunks[0]);
            Assert.Equal(22050, format.SampleRate);
            Assert.Equal(8, format.BitsPerSample);
            Assert.Equal(8, audio.Chunks[1].Length);
            Assert.Null(await RiffWaveAudio.CreateFromData(withoutData.Concat(new byte[8]).ToArray()));
        }

        [Fact]
        public async Task SoundFileWithAnOddLengthChunkBeforeItsSamplesIsRead()
        {
            // RIFF/WAVE: fmt (PCM, mono, 8000 Hz, 8 bit), a 3-byte "note" chunk with its pad byte, then 4 samples.
            var wave = new List<byte>(Encoding.ASCII.GetBytes("RIFF\0\0\0\0WAVEfmt \x10\0\0\0"));
            wave.AddRange(new byte[] { 1, 0, 1, 0, 0x40, 0x1F, 0, 0, 0x40, 0x1F, 0, 0, 1, 0, 8, 0 });
            wave.AddRange(Encoding.ASCII.GetBytes("note\x03\0\0\0abc\0data\x04\0\0\0"));
            wave.AddRange(new byte[] { 1, 2, 3, 4 });

            var audio = await RiffWaveAudio.CreateFromData(wave.ToArray(), "bell.wav");
            var data = Assert.IsType<RiffWaveAudio.DataChunk>(Assert.Single(audio.Chunks, c => c.Header == "data"));
            Assert.Equal(new byte[] { 1, 2, 3, 4 }, data.Data);
        }

        /// <summary>A programmer link whose sends fail, as when the board was unplugged.</summary>
        class UnpluggedConnection : IDrateViaProgrammerConnection
        {
            public string Identifier { get; } = Guid.NewGuid().ToString("N");
            public Task<bool> Connect() => Task.FromResult(true);
            public Task<bool> Disconnect() => Task.FromResult(true);
            public Task<bool> Send(byte[] data, bool withPrefix = true) => Task.FromException<bool>(new IOException("unplugged"));
            public uint? Baudrate { get; set; }
            public event EventHandler<EventArgs> Connected;
            public event EventHandler<EventArgs> Disconnected;
            public event EventHandler<DrateViaProgrammerReceiveDataEventArgs> ReceiveData;
            public void RaiseConnected() => Connected?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>A programmer board on which no decoder answers: every awaited request gets the empty answer.</summary>
        class SilentBoard : BrilaTor.Interfaces.ISolderaProgrammerBoardHardware
        {
            public string Id { get; } = Guid.NewGuid().ToString("N");
            public Task<bool> Connect() => Task.FromResult(true);
            public Task<bool> Disconnect() => Task.FromResult(true);
            public bool IsConnected => true;
            public void Send(string command, string data = null) { }
            public Task<string> Send(string command, string data = null, int timeout = 10) => Task.FromResult("");
            public event EventHandler<EventArgs> Connected { add { } remove { } }
            public event EventHandler<EventArgs> Disconnected { add { } remove { } }
        }

        [Fact]
        public async Task ProgrammerBoardWithNoDecoderOnItsTrackDetectsNoLocomotive()
        {
            var board = new BrilaTor.Models.CommandStations.SolderaProgrammerBoard.SolderaProgrammerBoard(new SilentBoard());

            Assert.Null(await board.DetectLocomotive());
        }

        [Fact]
        public async Task ProgrammerCommandWhoseSendFailsCompletesAndTheQueueGoesOn()
        {
            var connection = new UnpluggedConnection();
            var programmer = new BrilaTor.Models.CommandStations.DrateViaProgrammer.DrateViaProgrammer(connection, new DeviceInformation("SmartProgrammer", "1", "1.5", "1.0"));
            connection.RaiseConnected();
            var first = programmer.ExecuteCommand(eDrateViaProgrammerCommands.InternalGetConfiguration, new byte[0]);
            var second = programmer.ExecuteCommand(eDrateViaProgrammerCommands.InternalGetConfiguration, new byte[0]);
            var both = Task.WhenAll(first, second);
            Assert.Same(both, await Task.WhenAny(both, Task.Delay(5000)));
            Assert.Empty(await first);
        }

        [Fact]
        public async Task TemplateGivesItsFileTheBatteryTimesAndPacketTimeoutOfItsCvs()
        {
            // A function decoder template as the product service sends it, already loaded.
            var product = Newtonsoft.Json.JsonConvert.DeserializeObject<BrilaTor.Models.SolderaProductDatabase.Product>(
                "{\"number\":[\"90001\"],\"version\":1,\"decoder_generation\":\"41\",\"category\":{\"id\":3},\"is_function\":true," +
                "\"cvs\":{\"Address\":3,\"PacketTimeout\":5,\"PowerManagementStartUpTime\":20,\"PowerManagementMaxTime\":40}," +
                "\"auxiliaries\":[],\"mappings\":[],\"equipments\":[],\"functionkeys\":{}}");
            product.IsFullyLoaded = true;

            var behavior = (await product.ToLocomotiveProgrammingFile()).Behavior;

            Assert.Equal((byte?)5, behavior.PacketTimeout);
            Assert.Equal((byte?)20, behavior.PowerLostBatteryTimeout);
            Assert.Equal((byte?)40, behavior.PowerBatteryChargingOffset);
        }
    }
}
