/*
 * Provides display names for the extended blink generators of this decoder model, caching them in
 * extendedBlinkGeneratorNames. A lookup tries the cache first, then the dataStore's Data list
 * under a DataKeys member built from the index, and finally a translated default. Setting a name
 * replaces the cache entry and the matching Data entry, so later lookups and the stored Data
 * agree.
 */
using Newtonsoft.Json;
using BrilaTor.Enums;
using BrilaTor.Models.DataStore;
using BrilaTor.Models.Decoders;
using BrilaTor.Translation;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using static BrilaTor.Models.DataStore.Decoder;

namespace BrilaTor.Models.Decoders.DecoderModels
{
    public partial class ZendalixIntelliDrive : Abstracts.iDecoder
    {
        #region FUNKTIONS
        #region SPECIFIC
        /// <summary>
        /// A resolved name is cached even when it is a default, so later Data changes made
        /// elsewhere are not seen until SetExtendedBlinkGeneratorName replaces the entry.
        /// </summary>
        public string GetExtendedBlinkGeneratorName(byte generatorIndex)
        {

            if (this.extendedBlinkGeneratorNames.ContainsKey(generatorIndex) == false)
            {
                // Load Value from DataStore
                if (this.dataStore != null)
                {
                    try
                    {
                        // The index is formatted with two digits, for example 3 gives
                        // "ExtendesBlinkGenerator03Name", which must match a DataKeys member.
                        System.Enum.TryParse(string.Format("ExtendesBlinkGenerator{0:00}Name", generatorIndex), out DataKeys key);
                        // Any exception here, for example Data being null because nothing was ever
                        // stored, is swallowed, and the default below is used.
                        foreach (DataKeyStringPair keyvaluepair in this.dataStore.Data)
                        {
                            if (keyvaluepair.Key == key)
                            {
                                this.extendedBlinkGeneratorNames.Add(generatorIndex, keyvaluepair.Value);
                                break;
                            }
                        }
                    }
                    catch (Exception)
                    { }
                }

                // Use default value
                if (this.extendedBlinkGeneratorNames.ContainsKey(generatorIndex) == false)
                {
                    // Indexes 0 to 7 get translated effect names; any other index gets a numbered
                    // name one higher, for example 9 gives "Blink 10".
                    switch (generatorIndex)
                    {
                        case 0:
                            this.extendedBlinkGeneratorNames.Add(generatorIndex, Translation.Translation.GetTranslation("eConnectorEffect.MarsLight"));
                            break;
                        case 1:
                            this.extendedBlinkGeneratorNames.Add(generatorIndex, Translation.Translation.GetTranslation("eConnectorEffect.GyroLight"));
                            break;
                        case 2:
                            this.extendedBlinkGeneratorNames.Add(generatorIndex, Translation.Translation.GetTranslation("eConnectorEffect.OscillatingHeadlight"));
                            break;
                        case 3:
                            this.extendedBlinkGeneratorNames.Add(generatorIndex, Translation.Translation.GetTranslation("eConnectorEffect.StakatoLight"));
                            break;
                        case 4:
                            this.extendedBlinkGeneratorNames.Add(generatorIndex, Translation.Translation.GetTranslation("eConnectorEffect.DitchLight"));
                            break;
                        case 5:
                            this.extendedBlinkGeneratorNames.Add(generatorIndex, Translation.Translation.GetTranslation("eConnectorEffect.RotaryBeacon"));
                            break;
                        case 6:
                            this.extendedBlinkGeneratorNames.Add(generatorIndex, Translation.Translation.GetTranslation("eConnectorEffect.SingleStrobeRepeating"));
                            break;
                        case 7:
                            this.extendedBlinkGeneratorNames.Add(generatorIndex, Translation.Translation.GetTranslation("eConnectorEffect.DoubleStrobeRepeating"));
                            break;
                        default:
                            this.extendedBlinkGeneratorNames.Add(generatorIndex, string.Format("Blink {0}", generatorIndex + 1));
                            break;
                    }
                }
            }
            return this.extendedBlinkGeneratorNames[generatorIndex];
        }

        public void SetExtendedBlinkGeneratorName(byte generatorIndex, string name)
        {
            // Remove on a missing key does nothing, so the Remove and Add pair works for both new
            // and existing indexes.
            this.extendedBlinkGeneratorNames.Remove(generatorIndex);
            this.extendedBlinkGeneratorNames.Add(generatorIndex, name);

            if (this.dataStore != null)
            {
                try
                {
                    System.Enum.TryParse(string.Format("ExtendesBlinkGenerator{0:00}Name", generatorIndex), out DataKeys key);
                    foreach (DataKeyStringPair keyvaluepair in this.dataStore.Data)
                    {
                        if (keyvaluepair.Key == key)
                        {
                            // The loop breaks right after removing, because continuing to
                            // enumerate a modified collection would throw.
                            this.dataStore.Data.Remove(keyvaluepair);
                            break;
                        }
                    }
                    // The new pair is appended at the end, so its position in Data changes. The
                    // removal and the add each raise a change notification on Data.
                    this.dataStore.Data.Add(new DataKeyStringPair(key, name));
                }
                catch (Exception)
                { }
            }
        }
        #endregion
        #endregion
    }
}
