#region using

using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Text;
using System.Threading.Tasks;
using BrilaTor.Helpers;
using BrilaTor.Interfaces;
using BrilaTor.Models.Decoders;
using BrilaTor.Translation;
using PriteDor.Interfaces.CommandStation;
using BrilaTor.Models.CommandStations.DrateViaProgrammer.Enums;
using PriteDor.Interfaces.Project;
using PriteDor.Interfaces.Project.Protocol;
using PriteDor.Interfaces.Project.Sound;
using BrilaTor.Files;
using BrilaTor.Models.DataStore;
using Xamarin.Forms;

#endregion // using

namespace PriteDor.Models.Implementions
{
    /// <summary>
    /// Normen SolderaSoundModul4.1 V1.5
    /// </summary>
    /// <seealso cref="ISoundStageAlternativeProcessing" />
    /// <seealso cref="IConfigurationVariables" />
    /// <seealso cref="ISoundVolumeControl" />
    /// <seealso cref="ISoundFader" />
    /// <seealso cref="IDecoderDetail" />
    /// <seealso cref="ISoundSpeedStep" />
    /// <seealso cref="ISoundTrigger" />
    /// <seealso cref="ISoundRandomizer" />
    public partial class SolderaSoundModul4_1 : INotifyPropertyChanged, IProject, IDecoder, IDecoderDetail, IProjectInformation, IRailcom, IFunctionKeys, IFunctionMappings, ISoundStageAlternativeProcessing, IConfigurationVariables, ISounds, ISoundVolumeControl, ISoundFader, ISoundSpeedStep, ISoundTrigger, ISoundRandomizer
    {
        #region public properties

        #region ISoundSpeedStep

        /// <summary>
        /// Nach V1 Decoder
        /// Aktuelle SpeedStep befindet sich in CV912 nach verarbeitung von Voranstehenden CV's
        /// für die Entsprechenden Schaltgeräusche
        /// </summary>
        /// <value>
        /// The sound speed step13.
        /// </value>
        public byte SoundSpeedStep13 
        {
            // The value is read from SUSI CV 912 in index 3, with a default of 81. When the CV has
            // no value yet, the getter returns 81, the same value the factory reset writes. Steps
            // 14 to 40 follow this pattern, each on the next CV up to 939.
            get { return DecoderInternal.GetSusiConfigurationVariable(3, 912, "13. Fahrstufe (für Schaltgeräusche)", "", 81).Value ?? 81; }
            // The setter writes straight into the CV object without checking the range. Any byte
            // from 0 to 255 is accepted, and nothing enforces that the steps keep rising.
            set { DecoderInternal.GetSusiConfigurationVariable(3, 912, "13. Fahrstufe (für Schaltgeräusche)", "", 81).Value = value; OnPropertyChanged(nameof(SoundSpeedStep13)); }
        }
        /// <summary>
        /// Nach V1 Decoder
        /// Aktuelle SpeedStep befindet sich in CV913 nach verarbeitung von Voranstehenden CV's
        /// für die Entsprechenden Schaltgeräusche
        /// </summary>
        /// <value>
        /// The sound speed step14.
        /// </value>
        public byte SoundSpeedStep14
        {
            get { return DecoderInternal.GetSusiConfigurationVariable(3, 913, "14. Fahrstufe (für Schaltgeräusche)", "", 88).Value ?? 88; }
            set { DecoderInternal.GetSusiConfigurationVariable(3, 913, "14. Fahrstufe (für Schaltgeräusche)", "", 88).Value = value; OnPropertyChanged(nameof(SoundSpeedStep14)); }
        }
        /// <summary>
        /// Nach V1 Decoder
        /// Aktuelle SpeedStep befindet sich in CV914 nach verarbeitung von Voranstehenden CV's
        /// für die Entsprechenden Schaltgeräusche
        /// </summary>
        /// <value>
        /// The sound speed step15.
        /// </value>
        public byte SoundSpeedStep15
        {
            get { return DecoderInternal.GetSusiConfigurationVariable(3, 914, "15. Fahrstufe (für Schaltgeräusche)", "", 94).Value ?? 94; }
            set { DecoderInternal.GetSusiConfigurationVariable(3, 914, "15. Fahrstufe (für Schaltgeräusche)", "", 94).Value = value; OnPropertyChanged(nameof(SoundSpeedStep15)); }
        }
        /// <summary>
        /// Nach V1 Decoder
        /// Aktuelle SpeedStep befindet sich in CV915 nach verarbeitung von Voranstehenden CV's
        /// für die Entsprechenden Schaltgeräusche
        /// </summary>
        /// <value>
        /// The sound speed step16.
        /// </value>
        public byte SoundSpeedStep16
        {
            get { return DecoderInternal.GetSusiConfigurationVariable(3, 915, "16. Fahrstufe (für Schaltgeräusche)", "", 100).Value ?? 100; }
            set { DecoderInternal.GetSusiConfigurationVariable(3, 915, "16. Fahrstufe (für Schaltgeräusche)", "", 100).Value = value; OnPropertyChanged(nameof(SoundSpeedStep16)); }
        }
        /// <summary>
        /// Nach V1 Decoder
        /// Aktuelle SpeedStep befindet sich in CV916 nach verarbeitung von Voranstehenden CV's
        /// für die Entsprechenden Schaltgeräusche
        /// </summary>
        /// <value>
        /// The sound speed step17.
        /// </value>
        public byte SoundSpeedStep17
        {
            get { return DecoderInternal.GetSusiConfigurationVariable(3, 916, "17. Fahrstufe (für Schaltgeräusche)", "", 106).Value ?? 106; }
            set { DecoderInternal.GetSusiConfigurationVariable(3, 916, "17. Fahrstufe (für Schaltgeräusche)", "", 106).Value = value; OnPropertyChanged(nameof(SoundSpeedStep17)); }
        }
        /// <summary>
        /// Nach V1 Decoder
        /// Aktuelle SpeedStep befindet sich in CV917 nach verarbeitung von Voranstehenden CV's
        /// für die Entsprechenden Schaltgeräusche
        /// </summary>
        /// <value>
        /// The sound speed step18.
        /// </value>
        public byte SoundSpeedStep18
        {
            get { return DecoderInternal.GetSusiConfigurationVariable(3, 917, "18. Fahrstufe (für Schaltgeräusche)", "", 112).Value ?? 112; }
            set { DecoderInternal.GetSusiConfigurationVariable(3, 917, "18. Fahrstufe (für Schaltgeräusche)", "", 112).Value = value; OnPropertyChanged(nameof(SoundSpeedStep18)); }
        }
        /// <summary>
        /// Nach V1 Decoder
        /// Aktuelle SpeedStep befindet sich in CV918 nach verarbeitung von Voranstehenden CV's
        /// für die Entsprechenden Schaltgeräusche
        /// </summary>
        /// <value>
        /// The sound speed step19.
        /// </value>
        public byte SoundSpeedStep19
        {
            get { return DecoderInternal.GetSusiConfigurationVariable(3, 918, "19. Fahrstufe (für Schaltgeräusche)", "", 119).Value ?? 119; }
            set { DecoderInternal.GetSusiConfigurationVariable(3, 918, "19. Fahrstufe (für Schaltgeräusche)", "", 119).Value = value; OnPropertyChanged(nameof(SoundSpeedStep19)); }
        }
        /// <summary>
        /// Nach V1 Decoder
        /// Aktuelle SpeedStep befindet sich in CV919 nach verarbeitung von Voranstehenden CV's
        /// für die Entsprechenden Schaltgeräusche
        /// </summary>
        /// <value>
        /// The sound speed step20.
        /// </value>
        public byte SoundSpeedStep20
        {
            get { return DecoderInternal.GetSusiConfigurationVariable(3, 919, "20. Fahrstufe (für Schaltgeräusche)", "", 125).Value ?? 125; }
            set { DecoderInternal.GetSusiConfigurationVariable(3, 919, "20. Fahrstufe (für Schaltgeräusche)", "", 125).Value = value; OnPropertyChanged(nameof(SoundSpeedStep20)); }
        }
        /// <summary>
        /// Nach V1 Decoder
        /// Aktuelle SpeedStep befindet sich in CV920 nach verarbeitung von Voranstehenden CV's
        /// für die Entsprechenden Schaltgeräusche
        /// </summary>
        /// <value>
        /// The sound speed step21.
        /// </value>
        public byte SoundSpeedStep21
        {
            get { return DecoderInternal.GetSusiConfigurationVariable(3, 920, "21. Fahrstufe (für Schaltgeräusche)", "", 131).Value ?? 131; }
            set { DecoderInternal.GetSusiConfigurationVariable(3, 920, "21. Fahrstufe (für Schaltgeräusche)", "", 131).Value = value; OnPropertyChanged(nameof(SoundSpeedStep21)); }
        }
        /// <summary>
        /// Nach V1 Decoder
        /// Aktuelle SpeedStep befindet sich in CV921 nach verarbeitung von Voranstehenden CV's
        /// für die Entsprechenden Schaltgeräusche
        /// </summary>
        /// <value>
        /// The sound speed step22.
        /// </value>
        public byte SoundSpeedStep22
        {
            get { return DecoderInternal.GetSusiConfigurationVariable(3, 921, "22. Fahrstufe (für Schaltgeräusche)", "", 137).Value ?? 137; }
            set { DecoderInternal.GetSusiConfigurationVariable(3, 921, "22. Fahrstufe (für Schaltgeräusche)", "", 137).Value = value; OnPropertyChanged(nameof(SoundSpeedStep22)); }
        }
        /// <summary>
        /// Nach V1 Decoder
        /// Aktuelle SpeedStep befindet sich in CV922 nach verarbeitung von Voranstehenden CV's
        /// für die Entsprechenden Schaltgeräusche
        /// </summary>
        /// <value>
        /// The sound speed step23.
        /// </value>
        public byte SoundSpeedStep23
        {
            get { return DecoderInternal.GetSusiConfigurationVariable(3, 922, "23. Fahrstufe (für Schaltgeräusche)", "", 144).Value ?? 144; }
            set { DecoderInternal.GetSusiConfigurationVariable(3, 922, "23. Fahrstufe (für Schaltgeräusche)", "", 144).Value = value; OnPropertyChanged(nameof(SoundSpeedStep23)); }
        }
        /// <summary>
        /// Nach V1 Decoder
        /// Aktuelle SpeedStep befindet sich in CV923 nach verarbeitung von Voranstehenden CV's
        /// für die Entsprechenden Schaltgeräusche
        /// </summary>
        /// <value>
        /// The sound speed step24.
        /// </value>
        public byte SoundSpeedStep24
        {
            get { return DecoderInternal.GetSusiConfigurationVariable(3, 923, "24. Fahrstufe (für Schaltgeräusche)", "", 150).Value ?? 150; }
            set { DecoderInternal.GetSusiConfigurationVariable(3, 923, "24. Fahrstufe (für Schaltgeräusche)", "", 150).Value = value; OnPropertyChanged(nameof(SoundSpeedStep24)); }
        }
        /// <summary>
        /// Nach V1 Decoder
        /// Aktuelle SpeedStep befindet sich in CV924 nach verarbeitung von Voranstehenden CV's
        /// für die Entsprechenden Schaltgeräusche
        /// </summary>
        /// <value>
        /// The sound speed step25.
        /// </value>
        public byte SoundSpeedStep25
        {
            get { return DecoderInternal.GetSusiConfigurationVariable(3, 924, "25. Fahrstufe (für Schaltgeräusche)", "", 156).Value ?? 156; }
            set { DecoderInternal.GetSusiConfigurationVariable(3, 924, "25. Fahrstufe (für Schaltgeräusche)", "", 156).Value = value; OnPropertyChanged(nameof(SoundSpeedStep25)); }
        }
        /// <summary>
        /// Nach V1 Decoder
        /// Aktuelle SpeedStep befindet sich in CV925 nach verarbeitung von Voranstehenden CV's
        /// für die Entsprechenden Schaltgeräusche
        /// </summary>
        /// <value>
        /// The sound speed step26.
        /// </value>
        public byte SoundSpeedStep26
        {
            get { return DecoderInternal.GetSusiConfigurationVariable(3, 925, "26. Fahrstufe (für Schaltgeräusche)", "", 162).Value ?? 162; }
            set { DecoderInternal.GetSusiConfigurationVariable(3, 925, "26. Fahrstufe (für Schaltgeräusche)", "", 162).Value = value; OnPropertyChanged(nameof(SoundSpeedStep26)); }
        }
        /// <summary>
        /// Nach V1 Decoder
        /// Aktuelle SpeedStep befindet sich in CV926 nach verarbeitung von Voranstehenden CV's
        /// für die Entsprechenden Schaltgeräusche
        /// </summary>
        /// <value>
        /// The sound speed step27.
        /// </value>
        public byte SoundSpeedStep27
        {
            get { return DecoderInternal.GetSusiConfigurationVariable(3, 926, "27. Fahrstufe (für Schaltgeräusche)", "", 168).Value ?? 168; }
            set { DecoderInternal.GetSusiConfigurationVariable(3, 926, "27. Fahrstufe (für Schaltgeräusche)", "", 168).Value = value; OnPropertyChanged(nameof(SoundSpeedStep27)); }
        }
        /// <summary>
        /// Nach V1 Decoder
        /// Aktuelle SpeedStep befindet sich in CV927 nach verarbeitung von Voranstehenden CV's
        /// für die Entsprechenden Schaltgeräusche
        /// </summary>
        /// <value>
        /// The sound speed step28.
        /// </value>
        public byte SoundSpeedStep28
        {
            get { return DecoderInternal.GetSusiConfigurationVariable(3, 927, "28. Fahrstufe (für Schaltgeräusche)", "", 175).Value ?? 175; }
            set { DecoderInternal.GetSusiConfigurationVariable(3, 927, "28. Fahrstufe (für Schaltgeräusche)", "", 175).Value = value; OnPropertyChanged(nameof(SoundSpeedStep28)); }
        }
        /// <summary>
        /// Nach V1 Decoder
        /// Aktuelle SpeedStep befindet sich in CV928 nach verarbeitung von Voranstehenden CV's
        /// für die Entsprechenden Schaltgeräusche
        /// </summary>
        /// <value>
        /// The sound speed step29.
        /// </value>
        public byte SoundSpeedStep29
        {
            get { return DecoderInternal.GetSusiConfigurationVariable(3, 928, "29. Fahrstufe (für Schaltgeräusche)", "", 181).Value ?? 181; }
            set { DecoderInternal.GetSusiConfigurationVariable(3, 928, "29. Fahrstufe (für Schaltgeräusche)", "", 181).Value = value; OnPropertyChanged(nameof(SoundSpeedStep29)); }
        }
        /// <summary>
        /// Nach V1 Decoder
        /// Aktuelle SpeedStep befindet sich in CV929 nach verarbeitung von Voranstehenden CV's
        /// für die Entsprechenden Schaltgeräusche
        /// </summary>
        /// <value>
        /// The sound speed step30.
        /// </value>
        public byte SoundSpeedStep30
        {
            get { return DecoderInternal.GetSusiConfigurationVariable(3, 929, "30. Fahrstufe (für Schaltgeräusche)", "", 187).Value ?? 187; }
            set { DecoderInternal.GetSusiConfigurationVariable(3, 929, "30. Fahrstufe (für Schaltgeräusche)", "", 187).Value = value; OnPropertyChanged(nameof(SoundSpeedStep30)); }
        }
        /// <summary>
        /// Nach V1 Decoder
        /// Aktuelle SpeedStep befindet sich in CV930 nach verarbeitung von Voranstehenden CV's
        /// für die Entsprechenden Schaltgeräusche
        /// </summary>
        /// <value>
        /// The sound speed step31.
        /// </value>
        public byte SoundSpeedStep31
        {
            get { return DecoderInternal.GetSusiConfigurationVariable(3, 930, "31. Fahrstufe (für Schaltgeräusche)", "", 193).Value ?? 193; }
            set { DecoderInternal.GetSusiConfigurationVariable(3, 930, "31. Fahrstufe (für Schaltgeräusche)", "", 193).Value = value; OnPropertyChanged(nameof(SoundSpeedStep31)); }
        }
        /// <summary>
        /// Nach V1 Decoder
        /// Aktuelle SpeedStep befindet sich in CV931 nach verarbeitung von Voranstehenden CV's
        /// für die Entsprechenden Schaltgeräusche
        /// </summary>
        /// <value>
        /// The sound speed step32.
        /// </value>
        public byte SoundSpeedStep32
        {
            get { return DecoderInternal.GetSusiConfigurationVariable(3, 931, "32. Fahrstufe (für Schaltgeräusche)", "", 200).Value ?? 200; }
            set { DecoderInternal.GetSusiConfigurationVariable(3, 931, "32. Fahrstufe (für Schaltgeräusche)", "", 200).Value = value; OnPropertyChanged(nameof(SoundSpeedStep32)); }
        }
        /// <summary>
        /// Nach V1 Decoder
        /// Aktuelle SpeedStep befindet sich in CV932 nach verarbeitung von Voranstehenden CV's
        /// für die Entsprechenden Schaltgeräusche
        /// </summary>
        /// <value>
        /// The sound speed step33.
        /// </value>
        public byte SoundSpeedStep33
        {
            get { return DecoderInternal.GetSusiConfigurationVariable(3, 932, "33. Fahrstufe (für Schaltgeräusche)", "", 206).Value ?? 206; }
            set { DecoderInternal.GetSusiConfigurationVariable(3, 932, "33. Fahrstufe (für Schaltgeräusche)", "", 206).Value = value; OnPropertyChanged(nameof(SoundSpeedStep33)); }
        }
        /// <summary>
        /// Nach V1 Decoder
        /// Aktuelle SpeedStep befindet sich in CV933 nach verarbeitung von Voranstehenden CV's
        /// für die Entsprechenden Schaltgeräusche
        /// </summary>
        /// <value>
        /// The sound speed step34.
        /// </value>
        public byte SoundSpeedStep34
        {
            get { return DecoderInternal.GetSusiConfigurationVariable(3, 933, "34. Fahrstufe (für Schaltgeräusche)", "", 212).Value ?? 212; }
            set { DecoderInternal.GetSusiConfigurationVariable(3, 933, "34. Fahrstufe (für Schaltgeräusche)", "", 212).Value = value; OnPropertyChanged(nameof(SoundSpeedStep34)); }
        }
        /// <summary>
        /// Nach V1 Decoder
        /// Aktuelle SpeedStep befindet sich in CV934 nach verarbeitung von Voranstehenden CV's
        /// für die Entsprechenden Schaltgeräusche
        /// </summary>
        /// <value>
        /// The sound speed step35.
        /// </value>
        public byte SoundSpeedStep35
        {
            get { return DecoderInternal.GetSusiConfigurationVariable(3, 934, "35. Fahrstufe (für Schaltgeräusche)", "", 218).Value ?? 218; }
            set { DecoderInternal.GetSusiConfigurationVariable(3, 934, "35. Fahrstufe (für Schaltgeräusche)", "", 218).Value = value; OnPropertyChanged(nameof(SoundSpeedStep35)); }
        }
        /// <summary>
        /// Nach V1 Decoder
        /// Aktuelle SpeedStep befindet sich in CV935 nach verarbeitung von Voranstehenden CV's
        /// für die Entsprechenden Schaltgeräusche
        /// </summary>
        /// <value>
        /// The sound speed step36.
        /// </value>
        public byte SoundSpeedStep36
        {
            get { return DecoderInternal.GetSusiConfigurationVariable(3, 935, "36. Fahrstufe (für Schaltgeräusche)", "", 224).Value ?? 224; }
            set { DecoderInternal.GetSusiConfigurationVariable(3, 935, "36. Fahrstufe (für Schaltgeräusche)", "", 224).Value = value; OnPropertyChanged(nameof(SoundSpeedStep36)); }
        }
        /// <summary>
        /// Nach V1 Decoder
        /// Aktuelle SpeedStep befindet sich in CV936 nach verarbeitung von Voranstehenden CV's
        /// für die Entsprechenden Schaltgeräusche
        /// </summary>
        /// <value>
        /// The sound speed step37.
        /// </value>
        public byte SoundSpeedStep37
        {
            get { return DecoderInternal.GetSusiConfigurationVariable(3, 936, "37. Fahrstufe (für Schaltgeräusche)", "", 231).Value ?? 231; }
            set { DecoderInternal.GetSusiConfigurationVariable(3, 936, "37. Fahrstufe (für Schaltgeräusche)", "", 231).Value = value; OnPropertyChanged(nameof(SoundSpeedStep37)); }
        }
        /// <summary>
        /// Nach V1 Decoder
        /// Aktuelle SpeedStep befindet sich in CV937 nach verarbeitung von Voranstehenden CV's
        /// für die Entsprechenden Schaltgeräusche
        /// </summary>
        /// <value>
        /// The sound speed step38.
        /// </value>
        public byte SoundSpeedStep38
        {
            get { return DecoderInternal.GetSusiConfigurationVariable(3, 937, "38. Fahrstufe (für Schaltgeräusche)", "", 237).Value ?? 237; }
            set { DecoderInternal.GetSusiConfigurationVariable(3, 937, "38. Fahrstufe (für Schaltgeräusche)", "", 237).Value = value; OnPropertyChanged(nameof(SoundSpeedStep38)); }
        }
        /// <summary>
        /// Nach V1 Decoder
        /// Aktuelle SpeedStep befindet sich in CV938 nach verarbeitung von Voranstehenden CV's
        /// für die Entsprechenden Schaltgeräusche
        /// </summary>
        /// <value>
        /// The sound speed step39.
        /// </value>
        public byte SoundSpeedStep39
        {
            get { return DecoderInternal.GetSusiConfigurationVariable(3, 938, "39. Fahrstufe (für Schaltgeräusche)", "", 243).Value ?? 243; }
            set { DecoderInternal.GetSusiConfigurationVariable(3, 938, "39. Fahrstufe (für Schaltgeräusche)", "", 243).Value = value; OnPropertyChanged(nameof(SoundSpeedStep39)); }
        }
        /// <summary>
        /// Nach V1 Decoder
        /// Aktuelle SpeedStep befindet sich in CV939 nach verarbeitung von Voranstehenden CV's
        /// für die Entsprechenden Schaltgeräusche
        /// </summary>
        /// <value>
        /// The sound speed step40.
        /// </value>
        public byte SoundSpeedStep40
        {
            get { return DecoderInternal.GetSusiConfigurationVariable(3, 939, "40. Fahrstufe (für Schaltgeräusche)", "", 249).Value ?? 249; }
            set { DecoderInternal.GetSusiConfigurationVariable(3, 939, "40. Fahrstufe (für Schaltgeräusche)", "", 249).Value = value; OnPropertyChanged(nameof(SoundSpeedStep40)); }
        }

        /// <summary>
        /// Writes the factory defaults for speed steps 1 to 40. Each setter writes its own CV and
        /// raises its own change notification. Steps 13 to 40 map to CV 912 to 939 in index 3. The
        /// values rise by about 6 per step, from 7 to 249, which keeps them inside the byte range.
        /// </summary>
        public void SoundSpeedStepsFactoryReset()
        {
            SoundSpeedStep1 = 7;
            SoundSpeedStep2 = 13;
            SoundSpeedStep3 = 19;
            SoundSpeedStep4 = 25;
            SoundSpeedStep5 = 32;
            SoundSpeedStep6 = 38;
            SoundSpeedStep7 = 44;
            SoundSpeedStep8 = 50;
            SoundSpeedStep9 = 56;
            SoundSpeedStep10 = 63;
            SoundSpeedStep11 = 69;
            SoundSpeedStep12 = 75;
            // Each default here must match the fallback in that step's getter, so that a reset
            // value and an unread value look the same.
            SoundSpeedStep13 = 81;
            SoundSpeedStep14 = 88;
            SoundSpeedStep15 = 94;
            SoundSpeedStep16 = 100;
            SoundSpeedStep17 = 106;
            SoundSpeedStep18 = 112;
            SoundSpeedStep19 = 119;
            SoundSpeedStep20 = 125;
            SoundSpeedStep21 = 131;
            SoundSpeedStep22 = 137;
            SoundSpeedStep23 = 144;
            SoundSpeedStep24 = 150;
            SoundSpeedStep25 = 156;
            SoundSpeedStep26 = 162;
            SoundSpeedStep27 = 168;
            SoundSpeedStep28 = 175;
            SoundSpeedStep29 = 181;
            SoundSpeedStep30 = 187;
            SoundSpeedStep31 = 193;
            SoundSpeedStep32 = 200;
            SoundSpeedStep33 = 206;
            SoundSpeedStep34 = 212;
            SoundSpeedStep35 = 218;
            SoundSpeedStep36 = 224;
            SoundSpeedStep37 = 231;
            SoundSpeedStep38 = 237;
            SoundSpeedStep39 = 243;
            SoundSpeedStep40 = 249;
        }
        #endregion // ISoundSpeedStep


        #region ISoundSpeedCurve

        /// <summary>
        /// There is no squeal curve on this module. The value always reads 0, and the setter only
        /// raises a change notification without storing anything.
        /// </summary>
        public bool HasSoundSpeedCurveSqueal { get; } = false;

        public ushort SoundSpeedCurveSqueal
        {
            get => 0;
            set => OnPropertyChanged(nameof(SoundSpeedCurveSqueal));
        }

        /// <summary>
        /// This array is never assigned, so it stays null.
        /// </summary>
        public ConfigurationVariable[] SoundSpeedCurveSquealCv { get; }

        public void SoundSpeedCurveSquealFactoryReset()
        {
        }
        #endregion // ISoundSpeedCurve


        #region ISoundBrakeNoise

        /// <summary>
        /// There is no brake noise on this module. The value always reads 0, and writes are ignored
        /// apart from the change notification.
        /// </summary>
        public bool HasSoundSpeedBrakeNoise  { get; } = false;

        public ushort SoundSpeedBrakeNoise
        {
            get => 0;
            set => OnPropertyChanged(nameof(SoundSpeedBrakeNoise));
        }

        /// <summary>
        /// This array is never assigned, so it stays null.
        /// </summary>
        public ConfigurationVariable[] SoundSpeedBrakeNoiseCv { get; }

        public void SoundSpeedBrakeNoiseFactoryReset()
        {
        }
        #endregion // ISoundBrakeNoise
        #region IInformation

        #region IFirmware
        /// <summary>
        /// Reports that updates are supported. Whether one is actually available is decided by
        /// IsFirmwareUpdateAvailable.
        /// </summary>
        public bool HasFirmwareUpdate => true;

        /// <summary>
        /// Gets the firmware sound configuration variable.
        /// </summary>
        /// <value>The firmware sound configuration variable.</value>
        protected ConfigurationVariableSusi FirmwareSoundConfigurationVariable
        {
            get
            {
                if (firmwareSoundConfigurationVariable is null)
                {
                    firmwareSoundConfigurationVariable = DecoderInternal.GetSusiConfigurationVariable(0, 901, "Versionsnummer", "", 0); 
                }
                return firmwareSoundConfigurationVariable;
            }
        }

        /// <summary>
        /// Gets the firmware sound sub configuration variable.
        /// </summary>
        /// <value>The firmware sound sub configuration variable.</value>
        protected ConfigurationVariableSusi FirmwareSoundSubConfigurationVariable
        {
            get
            {
                if (firmwareSoundSubConfigurationVariable is null)
                {
                    firmwareSoundSubConfigurationVariable = DecoderInternal.GetSusiConfigurationVariable(1, 901, "Unterversionsnummer", "", 0);
                }
                return firmwareSoundSubConfigurationVariable;
            }
        }

        /// <summary>
        /// The version is shown as "&lt;main&gt;.&lt;sub&gt;", for example "1.5". A CV without a
        /// read value shows its default 0.
        /// </summary>
        public KeyValuePair<string, string>[] FirmwareVersionCurrent => new[]
        {
            new KeyValuePair<string, string>
            (
                Translation.GetTranslation("label.updateSoundProcessor"),
                string.Format("{0}", $"{FirmwareSoundConfigurationVariable.Value ?? FirmwareSoundConfigurationVariable.DefaultValue}" + "." + $"{FirmwareSoundSubConfigurationVariable.Value ?? FirmwareSoundSubConfigurationVariable.DefaultValue}")
            )
        };

        public void CheckFirmwareUpdateAvailable()
        {
            try
            {
                // Runs in the background without being awaited, so this method returns before the
                // lookup ends. The catch below only covers starting the task; an exception inside
                // LoadFirmware stays on the unobserved task.
                Task.Run(() => 
                {
                    return LoadFirmware();
                });
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Loads the firmware.
        /// </summary>
        /// <returns>Task&lt;System.Boolean&gt;.</returns>
        private async Task<bool> LoadFirmware()
        {
            if (availableFirmware is null)
            {
                // The lookup runs only once per instance while it succeeds. A null result leaves
                // the field null, so the next caller tries again.
                availableFirmware = await SoftwareVersion.GetSoftwareVersion("cb4a0545-3261-c82d-a60d-000000032510");
            }
            // FirmwareUpdateAvailable is set only when a published version was found. On failure
            // it keeps its previous value, which may be null.
            if (availableFirmware is not null)
            {
                FirmwareUpdateAvailable = new[]
                {
                    availableFirmware is null ? string.Empty : availableFirmware.Version
                };
            }
            return true;
        }

        public string[] FirmwareUpdateAvailable
        {
            get => firmwareUpdateAvailable;
            set => SetProperty(ref firmwareUpdateAvailable, value);
        }

        /// <summary>
        /// Returns a task that completes with false as soon as the decoder rejects the update. With
        /// data given, those bytes are sent as they are; without data, the published firmware is
        /// used.
        /// </summary>
        public Task<bool> InstallFirmwareUpdate(eDrateViaProgrammerSusiPowerDevice? device, IProgressState progressState = null, byte[] data = null)
        {
            var response = new TaskCompletionSource<bool>();

            // The completion source is completed inside this task. An exception thrown by
            // LoadFirmware or UpdateSoundFirmware completes the returned task with false.
            Task.Run(async () =>
            {
              try
              {
                if (data is null)
                {
                    if (availableFirmware is null)
                    {
                        await LoadFirmware();
                    }
                    // If no published firmware can be found, nothing is sent to the decoder. The
                    // task then completes with false.
                    if (availableFirmware is not null)
                    {
                        if (!await DecoderInternal.UpdateSoundFirmware(device, progressState))
                        {
                            response.SetResult(false);
                            return;
                        }
                    }
                    else
                    {
                        response.SetResult(false);
                        return;
                    }
                }
                else
                {
                    if (!await DecoderInternal.UpdateSoundFirmware(device, progressState, data)) 
                    {
                        response.SetResult(false);
                        return;
                    }
                }
                // The progress message is set only after a successful update, and only when a
                // progress state was passed in.
                if (progressState is not null)
                {
                    progressState.Message = Translation.GetTranslation("progress.finish");
                }
                response.SetResult(true);
                return;
              }
              catch (Exception)
              {
                  response.TrySetResult(false);
              }
            });

            return response.Task;
        }

        public bool IsFirmwareUpdateAvailable
        {
            get
            {
                // The result is cached after the first evaluation, including a false result from a
                // failed lookup. A firmware lookup or CV read that lands after the first access
                // does not change this property.
                if (!isFirmwareUpdateAvailable.HasValue)
                {
                    // Set to false before the lookup, so that if the download fails or throws,
                    // later reads return false instead of retrying.
                    isFirmwareUpdateAvailable = false;
                    if (availableFirmware is null)
                    {
                        // Blocks the calling thread until the download finishes. When this getter
                        // is read from a binding on the UI thread, the UI waits for the network
                        // call to complete.
                        AsyncHelpers.RunSync(async () =>
                        {
                            return await LoadFirmware();
                        });
                    }
                    if (availableFirmware is not null)
                    {
                        isFirmwareUpdateAvailable = new Version(availableFirmware.Version) > new Version($"{FirmwareSoundConfigurationVariable.Value ?? FirmwareSoundConfigurationVariable.DefaultValue}" + "." + $"{FirmwareSoundSubConfigurationVariable.Value ?? FirmwareSoundSubConfigurationVariable.DefaultValue}" + ".0.0");
                    }
                }
                return isFirmwareUpdateAvailable.Value;
            }
        }

        /// <summary>
        /// Returns the release notes only when the published version is newer than the decoder's
        /// version. In every other case it returns an empty string, never null.
        /// </summary>
        public virtual string FirmwareUpdateInformation
        {
            get
            {
                if (IsFirmwareUpdateAvailable)
                {
                    if (availableFirmware is not null)
                    {
                        return availableFirmware.ReleaseNotes.Translation;
                    }
                }
                return string.Empty;
            }
        }

        #endregion

        #endregion

        #region IConfigurationVariables
        /// <summary>
        /// Reports that this module has no configuration variable list, even though it reads
        /// individual CVs internally.
        /// </summary>
        public bool HasConfigurationVariables => false;
        #endregion

        #region IFileSaveState

        public bool HasFileSaveState => true;

        public bool FileSaveState
        {
            get => fileSaveState;
            set => SetProperty(ref fileSaveState, value);
        }

        /// <summary>
        /// Shows a wait popup, builds the project file off the UI thread, hides the popup, then
        /// asks the platform to save the JSON as UTF-8 bytes under ProjectName. Returns false when
        /// no IFileAccess service is registered.
        /// </summary>
        public async Task<bool> OnFileSaveCommand()
        {
            #region Wait for msgbox closed

            Device.BeginInvokeOnMainThread(() =>
            {
                if (App.WaitPopup is null)
                {
                    App.WaitPopup = new SolderaLocoProgrammer.Controls.WaitPopup();
                }
                if (!App.WaitPopup.IsVisible)
                {
                    App.WaitPopup.Show(BrilaTor.Translation.Translation.GetTranslation("label.projectCreation"));
                }
            });
            // The popup is shown through the main-thread queue. This delay gives it time to appear
            // before the file is built.
            await Task.Delay(300);

            #endregion

            LocomotiveProgrammingFile file = null;
            // GetLocomotiveProgrammingFile runs on a worker thread, so the UI keeps drawing the popup while the
            // file is created.
            await Task.Run(() => file = GetLocomotiveProgrammingFile());

            #region close waiting window

            // App.WaitPopup was assigned in the first main-thread block, which is queued earlier
            // on the same thread. Because of that ordering it is not null here.
            Device.BeginInvokeOnMainThread(() =>
            {
                if (App.WaitPopup.IsVisible)
                {
                    App.WaitPopup.Hide();
                }
            });
            // Lets the popup finish closing before the platform save dialog opens.
            await Task.Delay(300);

            #endregion

            IFileAccess fileAccess = DependencyService.Get<IFileAccess>();

            return fileAccess is not null
                ? await fileAccess.SaveDataToFile(BrilaTor.Models.FilePickerOptions.ProjectFileSave, Encoding.UTF8.GetBytes(file.Json), ProjectName)
                : false;
        }


        #endregion /// IFileSaveState

        #region IStoreChangesState
        public bool HasStoreChangesState => true;

        public bool StoreChangesState
        {
            get => storeChangesState;
            set => SetProperty(ref storeChangesState, value);
        }

        #endregion

        #endregion // public properties
    }
}
