using System.IO;
using System.Text;
using BrilaTor.Enums;
using BrilaTor.Files;
using BrilaTor.Translation;
using Xunit;

namespace PriteDor.Tests
{
    public class LocomotiveProgrammingFileTests
    {
        // Saves the way ProjectFile does (the UTF-8 bytes of Json) and opens the way the app does
        // (LoadFromSteam on the file's stream).
        private static LocomotiveProgrammingFile SaveAndOpen(LocomotiveProgrammingFile file)
        {
            using (var stream = new MemoryStream(Encoding.UTF8.GetBytes(file.Json)))
            {
                return LocomotiveProgrammingFile.LoadFromSteam(stream);
            }
        }

        [Fact]
        public void ChangedProjectReadsBackTheSame()
        {
            var file = new LocomotiveProgrammingFile(eDecoderModel.SolderaXP5_1);
            file.Information.Type = eDecoderModel.SolderaXP5_1S;
            file.Information.Plug = eConnectorPlug.NMRA_NEM652;
            file.Behavior.Address = 1234;
            file.Behavior.IsRailcomEnabled = false;
            file.Behavior.SpeedSteps.Add(42);
            file.Behavior.Sound.VolumeDefault = 180;
            file.Behavior.MotorControlTheory.PIDConstantP = 7;
            file.Behavior.SmokeUnitConnector = eConnectorPhysical.AUX1;
            file.Connectors.Add(new LocomotiveProgrammingFile.Connector() { NamePhysical = eConnectorPhysical.AUX1, Name = new TranslationDictionary("{\"en\":\"Headlight\"}"), Dim1 = 50 });
            file.Functions.Add(3, new LocomotiveProgrammingFile.Function(3) { IsMoment = true });
            var mapping = new LocomotiveProgrammingFile.Mapping() { Index = 1 };
            mapping.Ons.Add(3);
            mapping.OutsPhysical.Add(eConnectorPhysical.AUX1);
            file.Mappings.Add(mapping);
            file.Soundsamples.Add(5, new LocomotiveProgrammingFile.Soundsample() { Id = 5, Name = "horn", Data = new byte[] { 1, 2, 3 } });

            var read = SaveAndOpen(file);

            Assert.NotNull(read);
            Assert.Equal(eDecoderModel.SolderaXP5_1S, read.Information.Type);
            Assert.Equal(eConnectorPlug.NMRA_NEM652, read.Information.Plug);
            Assert.Equal((ushort?)1234, read.Behavior.Address);
            Assert.False(read.Behavior.IsRailcomEnabled);
            Assert.Equal(new byte?[] { 42 }, read.Behavior.SpeedSteps);
            Assert.Equal((byte?)180, read.Behavior.Sound.VolumeDefault);
            Assert.Equal((byte?)7, read.Behavior.MotorControlTheory.PIDConstantP);
            Assert.Equal(eConnectorPhysical.AUX1, read.Behavior.SmokeUnitConnector);
            var connector = Assert.Single(read.Connectors);
            Assert.Equal(eConnectorPhysical.AUX1, connector.NamePhysical);
            Assert.Equal("Headlight", connector.Name["en"]);
            Assert.Equal((byte?)50, connector.Dim1);
            Assert.True(read.Functions[3].IsMoment);
            Assert.Equal(3, read.Functions[3].No);
            var readMapping = Assert.Single(read.Mappings);
            Assert.Equal(new byte[] { 3 }, readMapping.Ons);
            Assert.Equal(eConnectorPhysical.AUX1, Assert.Single(readMapping.OutsPhysical));
            Assert.Equal(new byte[] { 1, 2, 3 }, read.Soundsamples[5].Data);
        }

        [Fact]
        public void BrokenFileOpensAsNothing()
        {
            using (var stream = new MemoryStream(Encoding.UTF8.GetBytes("{\"Information\": {\"Type\": ")))
            {
                Assert.Null(LocomotiveProgrammingFile.LoadFromSteam(stream));
            }
        }
    }
}
