using PriteDor.Interfaces;
using PriteDor.Interfaces.Project;
using PriteDor.Interfaces.Project.BrakeControl;
using PriteDor.Interfaces.Project.Effects;
using PriteDor.Interfaces.Project.MotorControlTheory;
using PriteDor.Interfaces.Project.Sound;
using System;
using System.Linq;

namespace PriteDor.Models.Implementions
{
    public partial class ProjectFile : IProject
    {
        /// <summary>
        /// gets or sets the speed step 6 value. 
        /// This is for easy access of IDCC, RailCom, Selectrix, mfx and DC specific properties. 
        /// </summary>
        public byte SpeedStep6
        {
            // When the list has no entry at index 5, this returns the default 14 and does not
            // store it, so reading never grows the list or marks the project changed.
            get
            {
                return File.Behavior.SpeedSteps.Count > 5 ? File.Behavior.SpeedSteps[5].Value : (byte)14;
            }
            // Writing first grows the list to at least 7 entries, then stores at index 5, then
            // passes the value to the decoder if there is one; the project keeps the value even
            // when no decoder is attached.
            set
            {
                // add the non existing entries
                while (File.Behavior.SpeedSteps.Count < 7)
                {
                    // Padding uses 0, not the getter defaults. For example, setting step 6 on an
                    // empty list leaves steps 1 to 5 and step 7 stored as 0, so step 7 then reads
                    // 0 instead of its default 18.
                    File.Behavior.SpeedSteps.Add(0);
                }

                // assign value
                File.Behavior.SpeedSteps[5] = value;

                // sync value to children
                if (DecoderInternal is IEngineBase decoder)
                {
                    decoder.SpeedStep6 = value;
                }
            }
        }

        /// <summary>
        /// gets or sets the speed step 7 value. 
        /// This is for easy access of IDCC, RailCom, Selectrix, mfx and DC specific properties. 
        /// </summary>
        public byte SpeedStep7
        {
            // The default 18 is used only while the list has fewer than 7 entries. Once any later
            // step has been set, the padded 0 is returned instead.
            get
            {
                return File.Behavior.SpeedSteps.Count > 6 ? File.Behavior.SpeedSteps[6].Value : (byte)18;
            }
            // The list is grown to 8 entries before index 6 is written. The decoder is updated
            // only after the project copy, so both hold the same value.
            set
            {
                // add the non existing entries
                while (File.Behavior.SpeedSteps.Count < 8)
                {
                    File.Behavior.SpeedSteps.Add(0);
                }

                // assign value
                File.Behavior.SpeedSteps[6] = value;

                // sync value to children
                if (DecoderInternal is IEngineBase decoder)
                {
                    decoder.SpeedStep7 = value;
                }
            }
        }

        /// <summary>
        /// gets or sets the speed step 8 value. 
        /// This is for easy access of IDCC, RailCom, Selectrix, mfx and DC specific properties. 
        /// </summary>
        public byte SpeedStep8
        {
            // The default 23 applies only while the list has fewer than 8 entries.
            get
            {
                return File.Behavior.SpeedSteps.Count > 7 ? File.Behavior.SpeedSteps[7].Value : (byte)23;
            }
            // This grows the list to at least 9 entries before writing index 7. A decoder that is
            // not an IEngineBase never receives the value.
            set
            {
                // add the non existing entries
                while (File.Behavior.SpeedSteps.Count < 9)
                {
                    File.Behavior.SpeedSteps.Add(0);
                }

                // assign value
                File.Behavior.SpeedSteps[7] = value;

                // sync value to children
                if (DecoderInternal is IEngineBase decoder)
                {
                    decoder.SpeedStep8 = value;
                }
            }
        }

        /// <summary>
        /// gets or sets the speed step 9 value. 
        /// This is for easy access of IDCC, RailCom, Selectrix, mfx and DC specific properties. 
        /// </summary>
        public byte SpeedStep9
        {
            // The default 28 applies only while the list has fewer than 9 entries.
            get
            {
                return File.Behavior.SpeedSteps.Count > 8 ? File.Behavior.SpeedSteps[8].Value : (byte)28;
            }
            // This grows the list to at least 10 entries before writing index 8. Earlier missing
            // steps become 0.
            set
            {
                // add the non existing entries
                while (File.Behavior.SpeedSteps.Count < 10)
                {
                    File.Behavior.SpeedSteps.Add(0);
                }

                // assign value
                File.Behavior.SpeedSteps[8] = value;

                // sync value to children
                if (DecoderInternal is IEngineBase decoder)
                {
                    decoder.SpeedStep9 = value;
                }
            }
        }

        /// <summary>
        /// gets or sets the speed step 10 value. 
        /// This is for easy access of IDCC, RailCom, Selectrix, mfx and DC specific properties. 
        /// </summary>
        public byte SpeedStep10
        {
            // The default 35 applies only while the list has fewer than 10 entries.
            get
            {
                return File.Behavior.SpeedSteps.Count > 9 ? File.Behavior.SpeedSteps[9].Value : (byte)35;
            }
            // This grows the list to at least 11 entries before writing index 9. Earlier missing
            // steps become 0.
            set
            {
                // add the non existing entries
                while (File.Behavior.SpeedSteps.Count < 11)
                {
                    File.Behavior.SpeedSteps.Add(0);
                }

                // assign value
                File.Behavior.SpeedSteps[9] = value;

                // sync value to children
                if (DecoderInternal is IEngineBase decoder)
                {
                    decoder.SpeedStep10 = value;
                }
            }
        }

        /// <summary>
        /// gets or sets the speed step 11 value. 
        /// This is for easy access of IDCC, RailCom, Selectrix, mfx and DC specific properties. 
        /// </summary>
        public byte SpeedStep11
        {
            // The default 40 applies only while the list has fewer than 11 entries.
            get
            {
                return File.Behavior.SpeedSteps.Count > 10 ? File.Behavior.SpeedSteps[10].Value : (byte)40;
            }
            // This grows the list to at least 12 entries before writing index 10. Earlier missing
            // steps become 0.
            set
            {
                // add the non existing entries
                while (File.Behavior.SpeedSteps.Count < 12)
                {
                    File.Behavior.SpeedSteps.Add(0);
                }

                // assign value
                File.Behavior.SpeedSteps[10] = value;

                // sync value to children
                if (DecoderInternal is IEngineBase decoder)
                {
                    decoder.SpeedStep11 = value;
                }
            }
        }

        /// <summary>
        /// gets or sets the speed step 12 value. 
        /// This is for easy access of IDCC, RailCom, Selectrix, mfx and DC specific properties. 
        /// </summary>
        public byte SpeedStep12
        {
            // The default 47 applies only while the list has fewer than 12 entries.
            get
            {
                return File.Behavior.SpeedSteps.Count > 11 ? File.Behavior.SpeedSteps[11].Value : (byte)47;
            }
            // This grows the list to at least 13 entries before writing index 11. Earlier missing
            // steps become 0.
            set
            {
                // add the non existing entries
                while (File.Behavior.SpeedSteps.Count < 13)
                {
                    File.Behavior.SpeedSteps.Add(0);
                }

                // assign value
                File.Behavior.SpeedSteps[11] = value;

                // sync value to children
                if (DecoderInternal is IEngineBase decoder)
                {
                    decoder.SpeedStep12 = value;
                }
            }
        }

        /// <summary>
        /// gets or sets the speed step 13 value. 
        /// This is for easy access of IDCC, RailCom, Selectrix, mfx and DC specific properties. 
        /// </summary>
        public byte SpeedStep13
        {
            // The default 54 applies only while the list has fewer than 13 entries.
            get
            {
                return File.Behavior.SpeedSteps.Count > 12 ? File.Behavior.SpeedSteps[12].Value : (byte)54;
            }
            // This grows the list to at least 14 entries before writing index 12. Earlier missing
            // steps become 0.
            set
            {
                // add the non existing entries
                while (File.Behavior.SpeedSteps.Count < 14)
                {
                    File.Behavior.SpeedSteps.Add(0);
                }

                // assign value
                File.Behavior.SpeedSteps[12] = value;

                // sync value to children
                if (DecoderInternal is IEngineBase decoder)
                {
                    decoder.SpeedStep13 = value;
                }
            }
        }

        /// <summary>
        /// gets or sets the speed step 14 value. 
        /// This is for easy access of IDCC, RailCom, Selectrix, mfx and DC specific properties. 
        /// </summary>
        public byte SpeedStep14
        {
            // The default 63 applies only while the list has fewer than 14 entries.
            get
            {
                return File.Behavior.SpeedSteps.Count > 13 ? File.Behavior.SpeedSteps[13].Value : (byte)63;
            }
            // This grows the list to at least 15 entries before writing index 13. Earlier missing
            // steps become 0.
            set
            {
                // add the non existing entries
                while (File.Behavior.SpeedSteps.Count < 15)
                {
                    File.Behavior.SpeedSteps.Add(0);
                }

                // assign value
                File.Behavior.SpeedSteps[13] = value;

                // sync value to children
                if (DecoderInternal is IEngineBase decoder)
                {
                    decoder.SpeedStep14 = value;
                }
            }
        }

        /// <summary>
        /// gets or sets the speed step 15 value. 
        /// This is for easy access of IDCC, RailCom, Selectrix, mfx and DC specific properties. 
        /// </summary>
        public byte SpeedStep15
        {
            // The default 71 applies only while the list has fewer than 15 entries.
            get
            {
                return File.Behavior.SpeedSteps.Count > 14 ? File.Behavior.SpeedSteps[14].Value : (byte)71;
            }
            // This grows the list to at least 16 entries before writing index 14. Earlier missing
            // steps become 0.
            set
            {
                // add the non existing entries
                while (File.Behavior.SpeedSteps.Count < 16)
                {
                    File.Behavior.SpeedSteps.Add(0);
                }

                // assign value
                File.Behavior.SpeedSteps[14] = value;

                // sync value to children
                if (DecoderInternal is IEngineBase decoder)
                {
                    decoder.SpeedStep15 = value;
                }
            }
        }

        /// <summary>
        /// gets or sets the speed step 16 value. 
        /// This is for easy access of IDCC, RailCom, Selectrix, mfx and DC specific properties. 
        /// </summary>
        public byte SpeedStep16
        {
            // The default 79 applies only while the list has fewer than 16 entries.
            get
            {
                return File.Behavior.SpeedSteps.Count > 15 ? File.Behavior.SpeedSteps[15].Value : (byte)79;
            }
            // This grows the list to at least 17 entries before writing index 15. Earlier missing
            // steps become 0.
            set
            {
                // add the non existing entries
                while (File.Behavior.SpeedSteps.Count < 17)
                {
                    File.Behavior.SpeedSteps.Add(0);
                }

                // assign value
                File.Behavior.SpeedSteps[15] = value;

                // sync value to children
                if (DecoderInternal is IEngineBase decoder)
                {
                    decoder.SpeedStep16 = value;
                }
            }
        }

        /// <summary>
        /// gets or sets the speed step 17 value. 
        /// This is for easy access of IDCC, RailCom, Selectrix, mfx and DC specific properties. 
        /// </summary>
        public byte SpeedStep17
        {
            // The default 86 applies only while the list has fewer than 17 entries.
            get
            {
                return File.Behavior.SpeedSteps.Count > 16 ? File.Behavior.SpeedSteps[16].Value : (byte)86;
            }
            // This grows the list to at least 18 entries before writing index 16. Earlier missing
            // steps become 0.
            set
            {
                // add the non existing entries
                while (File.Behavior.SpeedSteps.Count < 18)
                {
                    File.Behavior.SpeedSteps.Add(0);
                }

                // assign value
                File.Behavior.SpeedSteps[16] = value;

                // sync value to children
                if (DecoderInternal is IEngineBase decoder)
                {
                    decoder.SpeedStep17 = value;
                }
            }
        }

        /// <summary>
        /// gets or sets the speed step 18 value. 
        /// This is for easy access of IDCC, RailCom, Selectrix, mfx and DC specific properties. 
        /// </summary>
        public byte SpeedStep18
        {
            // The default 98 applies only while the list has fewer than 18 entries.
            get
            {
                return File.Behavior.SpeedSteps.Count > 17 ? File.Behavior.SpeedSteps[17].Value : (byte)98;
            }
            // This grows the list to at least 19 entries before writing index 17. Earlier missing
            // steps become 0.
            set
            {
                // add the non existing entries
                while (File.Behavior.SpeedSteps.Count < 19)
                {
                    File.Behavior.SpeedSteps.Add(0);
                }

                // assign value
                File.Behavior.SpeedSteps[17] = value;

                // sync value to children
                if (DecoderInternal is IEngineBase decoder)
                {
                    decoder.SpeedStep18 = value;
                }
            }
        }

        /// <summary>
        /// gets or sets the speed step 19 value. 
        /// This is for easy access of IDCC, RailCom, Selectrix, mfx and DC specific properties. 
        /// </summary>
        public byte SpeedStep19
        {
            // The default 108 applies only while the list has fewer than 19 entries.
            get
            {
                return File.Behavior.SpeedSteps.Count > 18 ? File.Behavior.SpeedSteps[18].Value : (byte)108;
            }
            // This grows the list to at least 20 entries before writing index 18. Earlier missing
            // steps become 0.
            set
            {
                // add the non existing entries
                while (File.Behavior.SpeedSteps.Count < 20)
                {
                    File.Behavior.SpeedSteps.Add(0);
                }

                // assign value
                File.Behavior.SpeedSteps[18] = value;

                // sync value to children
                if (DecoderInternal is IEngineBase decoder)
                {
                    decoder.SpeedStep19 = value;
                }
            }
        }

        /// <summary>
        /// gets or sets the speed step 20 value. 
        /// This is for easy access of IDCC, RailCom, Selectrix, mfx and DC specific properties. 
        /// </summary>
        public byte SpeedStep20
        {
            // The default 120 applies only while the list has fewer than 20 entries.
            get
            {
                return File.Behavior.SpeedSteps.Count > 19 ? File.Behavior.SpeedSteps[19].Value : (byte)120;
            }
            // This grows the list to at least 21 entries before writing index 19. Earlier missing
            // steps become 0.
            set
            {
                // add the non existing entries
                while (File.Behavior.SpeedSteps.Count < 21)
                {
                    File.Behavior.SpeedSteps.Add(0);
                }

                // assign value
                File.Behavior.SpeedSteps[19] = value;

                // sync value to children
                if (DecoderInternal is IEngineBase decoder)
                {
                    decoder.SpeedStep20 = value;
                }
            }
        }

        /// <summary>
        /// gets or sets the speed step 21 value. 
        /// This is for easy access of IDCC, RailCom, Selectrix, mfx and DC specific properties. 
        /// </summary>
        public byte SpeedStep21
        {
            // The default 132 applies only while the list has fewer than 21 entries.
            get
            {
                return File.Behavior.SpeedSteps.Count > 20 ? File.Behavior.SpeedSteps[20].Value : (byte)132;
            }
            // This grows the list to at least 22 entries before writing index 20. Earlier missing
            // steps become 0.
            set
            {
                // add the non existing entries
                while (File.Behavior.SpeedSteps.Count < 22)
                {
                    File.Behavior.SpeedSteps.Add(0);
                }

                // assign value
                File.Behavior.SpeedSteps[20] = value;

                // sync value to children
                if (DecoderInternal is IEngineBase decoder)
                {
                    decoder.SpeedStep21 = value;
                }
            }
        }

        /// <summary>
        /// gets or sets the speed step 22 value. 
        /// This is for easy access of IDCC, RailCom, Selectrix, mfx and DC specific properties. 
        /// </summary>
        public byte SpeedStep22
        {
            // The default 147 applies only while the list has fewer than 22 entries.
            get
            {
                return File.Behavior.SpeedSteps.Count > 21 ? File.Behavior.SpeedSteps[21].Value : (byte)147;
            }
            // This grows the list to at least 23 entries before writing index 21. Earlier missing
            // steps become 0.
            set
            {
                // add the non existing entries
                while (File.Behavior.SpeedSteps.Count < 23)
                {
                    File.Behavior.SpeedSteps.Add(0);
                }

                // assign value
                File.Behavior.SpeedSteps[21] = value;

                // sync value to children
                if (DecoderInternal is IEngineBase decoder)
                {
                    decoder.SpeedStep22 = value;
                }
            }
        }

        /// <summary>
        /// gets or sets the speed step 23 value. 
        /// This is for easy access of IDCC, RailCom, Selectrix, mfx and DC specific properties. 
        /// </summary>
        public byte SpeedStep23
        {
            // The default 162 applies only while the list has fewer than 23 entries.
            get
            {
                return File.Behavior.SpeedSteps.Count > 22 ? File.Behavior.SpeedSteps[22].Value : (byte)162;
            }
            // This grows the list to at least 24 entries before writing index 22. Earlier missing
            // steps become 0.
            set
            {
                // add the non existing entries
                while (File.Behavior.SpeedSteps.Count < 24)
                {
                    File.Behavior.SpeedSteps.Add(0);
                }

                // assign value
                File.Behavior.SpeedSteps[22] = value;

                // sync value to children
                if (DecoderInternal is IEngineBase decoder)
                {
                    decoder.SpeedStep23 = value;
                }
            }
        }

        /// <summary>
        /// gets or sets the speed step 24 value. 
        /// This is for easy access of IDCC, RailCom, Selectrix, mfx and DC specific properties. 
        /// </summary>
        public byte SpeedStep24
        {
            // The default 178 applies only while the list has fewer than 24 entries.
            get
            {
                return File.Behavior.SpeedSteps.Count > 23 ? File.Behavior.SpeedSteps[23].Value : (byte)178;
            }
            // This grows the list to at least 25 entries before writing index 23. Earlier missing
            // steps become 0.
            set
            {
                // add the non existing entries
                while (File.Behavior.SpeedSteps.Count < 25)
                {
                    File.Behavior.SpeedSteps.Add(0);
                }

                // assign value
                File.Behavior.SpeedSteps[23] = value;

                // sync value to children
                if (DecoderInternal is IEngineBase decoder)
                {
                    decoder.SpeedStep24 = value;
                }
            }
        }

        /// <summary>
        /// gets or sets the speed step 25 value. 
        /// This is for easy access of IDCC, RailCom, Selectrix, mfx and DC specific properties. 
        /// </summary>
        public byte SpeedStep25
        {
            // The default 195 applies only while the list has fewer than 25 entries.
            get
            {
                return File.Behavior.SpeedSteps.Count > 24 ? File.Behavior.SpeedSteps[24].Value : (byte)195;
            }
            // This grows the list to at least 26 entries before writing index 24. Earlier missing
            // steps become 0.
            set
            {
                // add the non existing entries
                while (File.Behavior.SpeedSteps.Count < 26)
                {
                    File.Behavior.SpeedSteps.Add(0);
                }

                // assign value
                File.Behavior.SpeedSteps[24] = value;

                // sync value to children
                if (DecoderInternal is IEngineBase decoder)
                {
                    decoder.SpeedStep25 = value;
                }
            }
        }

        /// <summary>
        /// gets or sets the speed step 26 value. 
        /// This is for easy access of IDCC, RailCom, Selectrix, mfx and DC specific properties. 
        /// </summary>
        public byte SpeedStep26
        {
            // The default 213 applies only while the list has fewer than 26 entries.
            get
            {
                return File.Behavior.SpeedSteps.Count > 25 ? File.Behavior.SpeedSteps[25].Value : (byte)213;
            }
            // This grows the list to at least 27 entries before writing index 25. Earlier missing
            // steps become 0.
            set
            {
                // add the non existing entries
                while (File.Behavior.SpeedSteps.Count < 27)
                {
                    File.Behavior.SpeedSteps.Add(0);
                }

                // assign value
                File.Behavior.SpeedSteps[25] = value;

                // sync value to children
                if (DecoderInternal is IEngineBase decoder)
                {
                    decoder.SpeedStep26 = value;
                }
            }
        }

        /// <summary>
        /// gets or sets the speed step 27 value. 
        /// This is for easy access of IDCC, RailCom, Selectrix, mfx and DC specific properties. 
        /// </summary>
        public byte SpeedStep27
        {
            // The default 233 applies only while the list has fewer than 27 entries.
            get
            {
                return File.Behavior.SpeedSteps.Count > 26 ? File.Behavior.SpeedSteps[26].Value : (byte)233;
            }
            // This grows the list to at least 28 entries before writing index 26. Earlier missing
            // steps become 0.
            set
            {
                // add the non existing entries
                while (File.Behavior.SpeedSteps.Count < 28)
                {
                    File.Behavior.SpeedSteps.Add(0);
                }

                // assign value
                File.Behavior.SpeedSteps[26] = value;

                // sync value to children
                if (DecoderInternal is IEngineBase decoder)
                {
                    decoder.SpeedStep27 = value;
                }
            }
        }

        /// <summary>
        /// gets or sets the speed step 28 value. 
        /// This is for easy access of IDCC, RailCom, Selectrix, mfx and DC specific properties. 
        /// </summary>
        public byte SpeedStep28
        {
            // The default 255 is the top of the byte range and applies only while the list has
            // fewer than 28 entries.
            get
            {
                return File.Behavior.SpeedSteps.Count > 27 ? File.Behavior.SpeedSteps[27].Value : (byte)255;
            }
            // This grows the list to at least 29 entries before writing index 27. Setting only
            // this step on an empty project stores 0 for steps 1 to 27, so their getters no longer
            // return the defaults.
            set
            {
                // add the non existing entries
                while (File.Behavior.SpeedSteps.Count < 29)
                {
                    File.Behavior.SpeedSteps.Add(0);
                }

                // assign value
                File.Behavior.SpeedSteps[27] = value;

                // sync value to children
                if (DecoderInternal is IEngineBase decoder)
                {
                    decoder.SpeedStep28 = value;
                }
            }
        }

        /// <summary>
        /// Unlike the step values, the configuration variables for steps 1 to 25 come only from the
        /// attached decoder and are not kept in the project file. Steps 1 to 5 have variables here
        /// but no value property in this class.
        /// </summary>
        public ConfigurationVariable[] SpeedStep1Cv
        {
            get
            {
                // This returns null whenever there is no decoder or the decoder is not an
                // IEngineBase, so callers must check for null before indexing the array.
                return DecoderInternal is IEngineBase decoder ? decoder.SpeedStep1Cv : null;
            }
        }

        public ConfigurationVariable[] SpeedStep2Cv
        {
            get
            {
                // This returns null when the decoder is missing or is not an IEngineBase.
                return DecoderInternal is IEngineBase decoder ? decoder.SpeedStep2Cv : null;
            }
        }

        public ConfigurationVariable[] SpeedStep3Cv
        {
            get
            {
                // This returns null when the decoder is missing or is not an IEngineBase.
                return DecoderInternal is IEngineBase decoder ? decoder.SpeedStep3Cv : null;
            }
        }

        public ConfigurationVariable[] SpeedStep4Cv
        {
            get
            {
                // This returns null when the decoder is missing or is not an IEngineBase.
                return DecoderInternal is IEngineBase decoder ? decoder.SpeedStep4Cv : null;
            }
        }

        public ConfigurationVariable[] SpeedStep5Cv
        {
            get
            {
                // This returns null when the decoder is missing or is not an IEngineBase.
                return DecoderInternal is IEngineBase decoder ? decoder.SpeedStep5Cv : null;
            }
        }

        public ConfigurationVariable[] SpeedStep6Cv
        {
            get
            {
                // These are the decoder's variables for the value held in SpeedStep6. They reflect
                // the decoder and not the stored project list, and this returns null without an
                // IEngineBase decoder.
                return DecoderInternal is IEngineBase decoder ? decoder.SpeedStep6Cv : null;
            }
        }

        public ConfigurationVariable[] SpeedStep7Cv
        {
            get
            {
                return DecoderInternal is IEngineBase decoder ? decoder.SpeedStep7Cv : null;
            }
        }

        public ConfigurationVariable[] SpeedStep8Cv
        {
            get
            {
                return DecoderInternal is IEngineBase decoder ? decoder.SpeedStep8Cv : null;
            }
        }

        public ConfigurationVariable[] SpeedStep9Cv
        {
            get
            {
                return DecoderInternal is IEngineBase decoder ? decoder.SpeedStep9Cv : null;
            }
        }

        public ConfigurationVariable[] SpeedStep10Cv
        {
            get
            {
                // This returns null when the decoder is missing or is not an IEngineBase.
                return DecoderInternal is IEngineBase decoder ? decoder.SpeedStep10Cv : null;
            }
        }

        public ConfigurationVariable[] SpeedStep11Cv
        {
            get
            {
                return DecoderInternal is IEngineBase decoder ? decoder.SpeedStep11Cv : null;
            }
        }

        public ConfigurationVariable[] SpeedStep12Cv
        {
            get
            {
                return DecoderInternal is IEngineBase decoder ? decoder.SpeedStep12Cv : null;
            }
        }

        public ConfigurationVariable[] SpeedStep13Cv
        {
            get
            {
                return DecoderInternal is IEngineBase decoder ? decoder.SpeedStep13Cv : null;
            }
        }

        public ConfigurationVariable[] SpeedStep14Cv
        {
            get
            {
                return DecoderInternal is IEngineBase decoder ? decoder.SpeedStep14Cv : null;
            }
        }

        public ConfigurationVariable[] SpeedStep15Cv
        {
            get
            {
                // This returns null when the decoder is missing or is not an IEngineBase.
                return DecoderInternal is IEngineBase decoder ? decoder.SpeedStep15Cv : null;
            }
        }

        public ConfigurationVariable[] SpeedStep16Cv
        {
            get
            {
                return DecoderInternal is IEngineBase decoder ? decoder.SpeedStep16Cv : null;
            }
        }

        public ConfigurationVariable[] SpeedStep17Cv
        {
            get
            {
                return DecoderInternal is IEngineBase decoder ? decoder.SpeedStep17Cv : null;
            }
        }

        public ConfigurationVariable[] SpeedStep18Cv
        {
            get
            {
                return DecoderInternal is IEngineBase decoder ? decoder.SpeedStep18Cv : null;
            }
        }

        public ConfigurationVariable[] SpeedStep19Cv
        {
            get
            {
                return DecoderInternal is IEngineBase decoder ? decoder.SpeedStep19Cv : null;
            }
        }

        public ConfigurationVariable[] SpeedStep20Cv
        {
            get
            {
                // This returns null when the decoder is missing or is not an IEngineBase.
                return DecoderInternal is IEngineBase decoder ? decoder.SpeedStep20Cv : null;
            }
        }

        public ConfigurationVariable[] SpeedStep21Cv
        {
            get
            {
                return DecoderInternal is IEngineBase decoder ? decoder.SpeedStep21Cv : null;
            }
        }

        public ConfigurationVariable[] SpeedStep22Cv
        {
            get
            {
                return DecoderInternal is IEngineBase decoder ? decoder.SpeedStep22Cv : null;
            }
        }

        public ConfigurationVariable[] SpeedStep23Cv
        {
            get
            {
                return DecoderInternal is IEngineBase decoder ? decoder.SpeedStep23Cv : null;
            }
        }

        public ConfigurationVariable[] SpeedStep24Cv
        {
            get
            {
                return DecoderInternal is IEngineBase decoder ? decoder.SpeedStep24Cv : null;
            }
        }

        public ConfigurationVariable[] SpeedStep25Cv
        {
            get
            {
                // This is the last step that exposes configuration variables here, and steps 26 to
                // 28 have value properties only. It returns null without an IEngineBase decoder.
                return DecoderInternal is IEngineBase decoder ? decoder.SpeedStep25Cv : null;
            }
        }
    }
}
