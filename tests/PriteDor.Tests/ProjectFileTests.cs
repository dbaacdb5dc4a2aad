using System;
using System.IO;
using System.Linq;
using BrilaTor.Enums;
using BrilaTor.Files;
using BrilaTor.Models.Abstracts;
using PriteDor.Interfaces.Project.Protocol;
using PriteDor.Models.Implementions;
using SQLite;
using Xunit;

namespace PriteDor.Tests
{
    public class ProjectFileTests
    {
        // The app opens its SQLite database before a project is made (the decoder's stored details).
        static ProjectFileTests()
        {
            string path = Path.Combine(Path.GetTempPath(), "pritedor-project-" + Guid.NewGuid().ToString("N") + ".db3");
            BrilaTor.Models.App.DatabaseConnect(new SQLiteAsyncConnection(path)).Wait();
        }

        private static byte? Cv(ProjectFile project, ushort index)
        {
            return ((iDecoder)project.Decoder).GetConfigurationVariable(0, 0, index).Value;
        }

        [Fact]
        public void AddressSetThroughTheProjectGoesIntoTheDecodersCv1()
        {
            // As the create page does: an empty project file for the chosen model.
            var project = new ProjectFile(new LocomotiveProgrammingFile(eDecoderModel.Soldera56126));
            IDcc dcc = project;

            dcc.ShortDccAddress = 42;

            Assert.Equal((byte?)42, Cv(project, 1));
        }

        [Fact]
        public void ChangingThePlugRebuildsTheDecoderWithTheProjectsSettings()
        {
            var project = new ProjectFile(new LocomotiveProgrammingFile(eDecoderModel.Soldera56126));
            ((IDcc)project).ShortDccAddress = 42;
            var before = project.Decoder;

            project.ConnectorPlug = eConnectorPlug.NMRA_PluX22;

            Assert.NotSame(before, project.Decoder);
            Assert.Equal((byte?)42, Cv(project, 1));
        }

        [Fact]
        public void FunctionDecoderProjectWithFourConnectorsAtMostGetsThe46212()
        {
            var small = new ProjectFile(new LocomotiveProgrammingFile(eDecoderModel.Soldera56126));
            var file = new LocomotiveProgrammingFile(eDecoderModel.Soldera56126);
            for (int i = 0; i < 5; i++)
                file.Connectors.Add(new LocomotiveProgrammingFile.Connector());
            var large = new ProjectFile(file);

            Assert.IsType<SolderaFunctionDecoder46212>(small.DecoderInternal);
            Assert.IsType<SolderaFunctionDecoder56124>(large.DecoderInternal);
        }

        [Fact]
        public void Xp51ServoMovedToAnotherOutputIsOnlyOnThatOutput()
        {
            var project = Xp51Project();

            project.Servo1MappedToConnector = eConnectorPhysical.AUX1;
            project.Servo1MappedToConnector = eConnectorPhysical.AUX2;

            Assert.Same(eConnectorPhysical.AUX2, ((PriteDor.Interfaces.Project.Effects.IServo1)project.DecoderInternal).Servo1MappedToConnector);
        }

        [Fact]
        public void Xp51CouplingOutputSetToLightIsALightOutput()
        {
            var project = Xp51Project();
            var aux4 = ((PriteDor.Interfaces.Project.IConnectors)project.DecoderInternal).GetConnectors().Single(c => c.Name == eConnectorPhysical.AUX4);

            aux4.IsConnectorTypeCoupling = true;
            aux4.IsConnectorTypeLight = true;

            Assert.True(aux4.IsConnectorTypeLight);
        }

        [Fact]
        public void Xp51LoadControlStaysOnWhenItsZeroOffsetIsSetOrReset()
        {
            var project = Xp51Project();
            var decoder = (PriteDor.Interfaces.Project.Sound.ILoadControl)project.DecoderInternal;

            project.LoadControlZeroOffsetSlow = 20;
            project.IsLoadControlEnabled = true;
            Assert.Equal((byte)20, decoder.LoadControlZeroOffsetSlow);
            project.LoadControlZeroOffsetSlow = 30;
            Assert.True(decoder.IsLoadControlEnabled);

            // The page's reset puts the offsets back and leaves the switch as it is.
            project.LoadControlZeroOffsetFactoryReset();
            Assert.True(decoder.IsLoadControlEnabled);
            Assert.Equal((byte)0, decoder.LoadControlZeroOffsetSlow);
        }

        [Fact]
        public void Aux8SetAsLogicOutputOrInputLeavesTheHighPwmFrequencyAlone()
        {
            Xp51Project(); // stores the catalogue's decoder models, the 4.1 on PluX22 among them
            var file = new LocomotiveProgrammingFile(eDecoderModel.Soldera4_1);
            file.Information.Plug = eConnectorPlug.NMRA_PluX22;
            var project = new ProjectFile(file);
            Assert.True(project.HasAux8);

            project.UseAux8ConnectorForLogicOutput = true;
            Assert.False(project.UseHighPwmFrequency);

            project.UseAux8ConnectorForLogicInput = true;
            Assert.False(project.UseAux8ConnectorForLogicOutput);
        }

        /// <summary>A new XP5.1 project on PluX22, once the decoder models of the library's offline snapshot are stored
        /// (as the app's first start does).</summary>
        private static ProjectFile Xp51Project()
        {
            foreach (var model in BrilaTor.Helpers.AsyncHelpers.RunSync(BrilaTor.Files.OfflineData.Init).DecoderModels)
                BrilaTor.Models.DataStore.DecoderModel.CreateFromWebserviceDecoderModel(model);
            var file = new LocomotiveProgrammingFile(eDecoderModel.SolderaXP5_1);
            file.Information.Plug = eConnectorPlug.NMRA_PluX22;
            return new ProjectFile(file);
        }

        [Fact]
        public void SoundslotAddedToTheProjectIsRemovedAgain()
        {
            var project = new ProjectFile(new LocomotiveProgrammingFile(eDecoderModel.SolderaXP5_1S));
            var kept = project.AddSoundslot(null);
            var removed = project.AddSoundslot(null);

            project.RemoveSoundslot(removed);

            Assert.Equal(new[] { kept.Id }, project.GetSoundslots().Select(s => s.Id));
        }

        [Fact]
        public void RailComFactoryResetsPutBackTheirOwnDefaults()
        {
            var project = Xp51Project();
            project.IsRailcomChannel1AutoOffEnabled = true;

            project.IsRailcomChannel1AutoOffEnabledFactoryReset();

            Assert.True(project.IsRailcomChannel1Enabled);
            Assert.False(project.IsRailcomChannel1AutoOffEnabled);
            Assert.False(((IRailcom)project.DecoderInternal).IsRailcomChannel1AutoOffEnabled);

            // A steam locomotive product whose RailCom icon default is another number than its type's.
            project.File.SolderaProduct = Newtonsoft.Json.JsonConvert.DeserializeObject<BrilaTor.Models.SolderaProductDatabase.Product>(
                "{\"cvs\": {\"RailComLocomotiveType\": 32, \"RailComLocomotiveIcon\": 5}}");
            project.RailComLocomotiveTypeFactoryReset();
            Assert.Equal(BrilaTor.Enums.RailCom.eEsuLocoType.Steam, project.RailComLocomotiveType);
        }

        [Fact]
        public void RailComRealSpeedFactorResetPutsBackTheFactorAndLeavesRailComPlus()
        {
            var project = Xp51Project();
            project.IsRailcomPlusEnabled = false;
            project.RailcomRealSpeedFactor = 77;

            project.RailcomRealSpeedFactorFactoryReset();

            // The file takes the decoder's default back, as the other resets read theirs back.
            Assert.False(project.IsRailcomPlusEnabled);
            Assert.NotEqual((byte)77, project.RailcomRealSpeedFactor);
            Assert.Equal(((IRailcom)project.DecoderInternal).RailcomRealSpeedFactor, project.RailcomRealSpeedFactor);
        }

        [Fact]
        public void DcBrakeContrariwiseFactoryResetPutsBackItsOwnDefault()
        {
            var project = new ProjectFile(new LocomotiveProgrammingFile(eDecoderModel.SolderaXP5_1S));
            project.IsDcBrakeContrariwiseDirection = false;
            // A product whose factory DC brake is on against the direction of travel only.
            project.File.SolderaProduct = Newtonsoft.Json.JsonConvert.DeserializeObject<BrilaTor.Models.SolderaProductDatabase.Product>(
                "{\"cvs\": {\"IsDcBrakeInDirection\": false, \"IsDcBrakeContrariwiseDirection\": true}}");

            project.IsDcBrakeContrariwiseDirectionFactoryReset();

            Assert.True(project.IsDcBrakeContrariwiseDirection);
        }

        [Fact]
        public void SoundModuleTransitionPointedAtAMacroReportsTheMacro()
        {
            var project = new ProjectFile(new LocomotiveProgrammingFile(eDecoderModel.SolderaSoundModul_4_1));
            TransitionPointedAtAMacroReportsTheMacro(project, part => ((SolderaSoundModul4_1.SoundslotPart)part).SoundslotStage);
        }

        /// <summary>A transition between two stages of a new sound slot, pointed at a macro, reads back the macro.</summary>
        internal static void TransitionPointedAtAMacroReportsTheMacro(ProjectFile project,
            Func<PriteDor.Interfaces.Project.Sound.ISoundslotPart, BrilaTor.Models.Decoders.DecoderModels.DrateViaDecoder4_1Soundslot.Stage> stageOf)
        {
            var soundslot = ((PriteDor.Interfaces.Project.ISounds)project.DecoderInternal).AddSoundslot(1);
            var source = soundslot.AddSoundslotPart(null, PriteDor.Interfaces.Project.Sound.eSoundslotPartType.Stage);
            var target = soundslot.AddSoundslotPart(null, PriteDor.Interfaces.Project.Sound.eSoundslotPartType.Stage);
            var macro = soundslot.AddSoundslotPart(null, PriteDor.Interfaces.Project.Sound.eSoundslotPartType.Macro);
            var sourceStage = stageOf(source);
            var targetStage = stageOf(target);
            sourceStage.Transitions.Add(new BrilaTor.Models.Decoders.DecoderModels.DrateViaDecoder4_1Soundslot.Transition(ref sourceStage, ref targetStage));
            var transition = Assert.Single(source.GetRedirectConditions());

            transition.Destination = macro;

            Assert.Equal(PriteDor.Interfaces.Project.Sound.eSoundslotPartType.Macro, transition.Destination.SoundslotPartType);
            Assert.Equal(macro.Id, transition.Destination.Id);
        }

        [Fact]
        public void NoiseGateAndDuckingAttackKeepTheirOwnValuesThroughSaveAndReload()
        {
            var project = new ProjectFile(new LocomotiveProgrammingFile(eDecoderModel.SolderaXP5_1S));
            project.SoundNoiseGateAttack = 10;
            project.SoundDuckingAttack = 20;

            // Saved as the app saves it (the file's JSON) and opened again.
            var reloaded = new ProjectFile(LocomotiveProgrammingFile.LoadFromSteam(new MemoryStream(System.Text.Encoding.UTF8.GetBytes(project.File.Json))));

            Assert.Equal((ushort)10, reloaded.SoundNoiseGateAttack);
            Assert.Equal((ushort)20, reloaded.SoundDuckingAttack);
        }

        [Fact]
        public void IntellimaticProgramAddedToAProjectWithoutAProgramListIsListed()
        {
            var file = new LocomotiveProgrammingFile(eDecoderModel.Soldera4_1) { Intellimatic = null };
            var project = new ProjectFile(file);

            project.AddIntellimaticProgram();

            Assert.Equal("Programm 1", Assert.Single(project.GetIntellimaticPrograms()).Name);
        }

        [Fact]
        public void PeakLoadTimeResetPutsBackTheDefault100()
        {
            var project = new ProjectFile(new LocomotiveProgrammingFile(eDecoderModel.SolderaXP5_1S));
            Assert.Equal((byte)100, project.LoadControlPeakLoadTime);
            project.LoadControlPeakLoadTime = 30;

            project.LoadControlPeakLoadTimeFactoryReset();

            Assert.Equal((byte?)100, project.File.Behavior.Sound.LoadControlPeakLoadTime);
        }

        [Fact]
        public void SoundslotReplacedWithATemplateListsTheTemplatesStage()
        {
            var project = new ProjectFile(new LocomotiveProgrammingFile(eDecoderModel.SolderaXP5_1S));
            var soundslot = new ProjectFile.Soundslot(project, new LocomotiveProgrammingFile.Soundslot());
            Assert.Empty(soundslot.GetSoundslotParts());
            var template = new BrilaTor.Models.SolderaProductDatabase.Soundtemplate
            {
                SoundsamplesDecrypted = new BrilaTor.Models.SolderaProductDatabase.Soundsample[0],
                Variables = new BrilaTor.Models.SolderaProductDatabase.Soundtemplate.SoundslotVariable[0],
                Stages = new[] { new BrilaTor.Models.SolderaProductDatabase.Soundtemplate.SoundslotStage { Id = 1 } },
                Macros = new BrilaTor.Models.SolderaProductDatabase.Soundtemplate.SoundslotMacro[0],
            };

            Assert.True(soundslot.ReplaceWithTemplate(template).Result);

            Assert.Equal((ushort)1, Assert.Single(soundslot.GetSoundslotParts()).Id);
        }

        [Fact]
        public void Xp51SoundslotRecordKeepsPlayIfDriveNoiseApartFromRandomAtDriveNoise()
        {
            var decoder = (BrilaTor.Models.Decoders.DecoderModels.DrateViaDecoderXP5_1)Xp51Project().Decoder;
            var slot = new BrilaTor.Models.Decoders.DecoderModels.DrateViaDecoderXP5_1Soundslot(1, null, decoder);
            uint position = 0;
            slot.DecoderDataPositionSet(ref position);

            // Played only with the drive noise: flags2 bit 3, and no random play at the drive noise (flags3 bit 2).
            slot.PlayIfDriveNoise = true;
            Assert.Equal(0b00001000, slot.DecoderDataSlot[1]);
            Assert.Equal(0, slot.DecoderDataSlot[19]);

            slot.PlayIfDriveNoise = false;
            slot.IsRandomAtDriveNoise = true;
            Assert.Equal(0, slot.DecoderDataSlot[1]);
            Assert.Equal(0b00000100, slot.DecoderDataSlot[19]);
        }

        [Fact]
        public void Xp51WithoutSoundHasNoSoundslotOfAnId()
        {
            var decoder = (PriteDor.Models.Implementions.DrateViaDecoderXP5_1)Xp51Project().DecoderInternal;

            Assert.Null(decoder.GetSoundslot(1));
        }
    }
}
