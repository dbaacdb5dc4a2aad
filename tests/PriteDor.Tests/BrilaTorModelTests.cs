using BrilaTor.Enums;
using BrilaTor.Models.Cars;
using BrilaTor.Models.CommandStations;
using BrilaTor.Models.Decoders;
using System.Globalization;
using Xunit;

namespace PriteDor.Tests
{
    public class BrilaTorModelTests
    {
        [Fact]
        public void WritingANibbleOfACvKeepsTheOtherBitsAndMarksTheChangeAsPending()
        {
            // The app reads the language from its database at start; here it is set directly.
            BrilaTor.Translation.Translation.Language = new CultureInfo("de");
            // A locomotive as the project file builds it, offline on the virtual command station.
            var locomotive = new Locomotive(new VirtualCommandStation(), "3");
            var decoder = locomotive.Decoder;
            decoder.SetConfigurationVariableStorage(0, 0, 49, 0x35);

            var highNibble = decoder.GetConfigurationVariable(0, 0, 49, eConfigurationVariableType.HighNib);
            highNibble.Value = 0xA;

            var storage = decoder.GetConfigurationVariableStorage(0, 0, 49);
            Assert.Equal((byte?)0xA5, storage.Temporary);
            Assert.Equal((byte?)0x35, storage.Decoder);
            Assert.Equal((byte?)0x5, decoder.GetConfigurationVariable(0, 0, 49, eConfigurationVariableType.LowNib).Value);
            Assert.True(highNibble.IsValueChanged);

            // Saving the value the decoder already holds drops the pending change.
            decoder.SaveConfigurationVariableStorage(0, 0, 49, 0x35);
            Assert.False(highNibble.IsValueChanged);

            // A whole-byte kind listed beside the plain CV (the address on CV 1) takes the whole value.
            decoder.SetConfigurationVariableStorage(0, 0, 1, 3);
            decoder.GetConfigurationVariable(0, 0, 1, eConfigurationVariableType.Address).Value = 5;
            Assert.Equal((byte?)5, decoder.GetConfigurationVariableStorage(0, 0, 1).Temporary);
        }

        [Fact]
        public void WritingANibbleOfAnUnreadCvKeepsTheOtherBitsOfItsDefault()
        {
            BrilaTor.Translation.Translation.Language = new CultureInfo("de");
            var decoder = new Locomotive(new VirtualCommandStation(), "3").Decoder;
            // Not read from the decoder yet: only the factory value 0x35 is known.
            decoder.SetConfigurationVariableStorageDefault(0, 0, 49, 0x35);

            decoder.GetConfigurationVariable(0, 0, 49, eConfigurationVariableType.HighNib).Value = 0xA;

            Assert.Equal((byte?)0xA5, decoder.GetConfigurationVariableStorage(0, 0, 49).Temporary);
        }

        [Fact]
        public void SoundDecoder41ArticleVersionKeepsTheArticleNumber()
        {
            BrilaTor.Translation.Translation.Language = new CultureInfo("de");
            // As the write page builds the decoder it writes a 4.1 Sound project into.
            var decoder = new BrilaTor.Models.Decoders.DecoderModels.DrateViaDecoder4_1Sound(new Locomotive(new VirtualCommandStation(), "3"), null);

            decoder.SetSolderaArticleNumber("12345678");
            decoder.SetSolderaArticleVersion(258);

            Assert.Equal((byte?)56, decoder.GetSusiConfigurationVariable(2, 936).Value);
            Assert.Equal((byte?)78, decoder.GetSusiConfigurationVariable(2, 937).Value);
            Assert.Equal((byte?)1, decoder.GetSusiConfigurationVariable(2, 938).Value);
            Assert.Equal((byte?)2, decoder.GetSusiConfigurationVariable(2, 939).Value);
        }
    }
}
