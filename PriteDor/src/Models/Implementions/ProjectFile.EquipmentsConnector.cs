using System.Runtime.CompilerServices;

using BrilaTor.Enums;

namespace PriteDor.Models.Implementions
{
    public partial class ProjectFile
    {
        public partial class EquipmentsConnector : Interfaces.Project.IConnector, System.ComponentModel.INotifyPropertyChanged
        {
            #region AutoOff2
            #region AutoOff2TimeSpeedDependentStopEnabled
            /// <summary>
            /// Value to switch off addition speed dependent off time
            /// </summary>
            public bool AutoOff2TimeSpeedDependentStopEnabled
            {
                // While the decoder is being initialised its values are not yet valid, so the file
                // value is returned until initialisation ends; a missing file value reads as
                // false.
                get
                {
                    // Read active value from file
                    bool fileValue = Connector.AutoOff2TimeSpeedDependentStopEnabled.GetValueOrDefault();

                    // Read active information not available?
                    if (DecoderConnector == null || ProjectFile.IsInitDecoder)
                    {
                        // Return active value from file
                        return fileValue;
                    }

                    // Read value from decoder
                    bool decoderValue = DecoderConnector.AutoOff2TimeSpeedDependentStopEnabled;

                    // Return decoder value
                    return decoderValue;
                }
                // The file is always written first, so the project keeps the value even without a
                // connected decoder. This setter raises no PropertyChanged.
                set
                {
                    // Write to file
                    Connector.AutoOff2TimeSpeedDependentStopEnabled = value;

                    // Write to decoder if available
                    if (DecoderConnector != null)
                    {
                        DecoderConnector.AutoOff2TimeSpeedDependentStopEnabled = value;
                    }
                }
            }
            #endregion

            #region AutoOff2TimeSpeedDependentSlow
            /// <summary>
            /// Reports false without a decoder, so the slow option is hidden when only the file is
            /// edited.
            /// </summary>
            public bool HasAutoOff2TimeSpeedDependentSlow
            {
                get
                {
                    if (DecoderConnector == null) { return false; }

                    return DecoderConnector.HasAutoOff2TimeSpeedDependentSlow;
                }
            }
            /// <summary>
            /// Value to switch off addition speed dependent off time (only speeds below half max)
            /// </summary>
            public bool AutoOff2TimeSpeedDependentSlowEnabled
            {
                // Follows the same rule as the stop flag: the file value is used while there is no
                // decoder or while the decoder is initialising, otherwise the decoder value wins.
                get
                {
                    // Read active value from file
                    bool fileValue = Connector.AutoOff2TimeSpeedDependentSlowEnabled.GetValueOrDefault();

                    // Read active information not available?
                    if (DecoderConnector == null || ProjectFile.IsInitDecoder)
                    {
                        // Return active value from file
                        return fileValue;
                    }

                    // Read value from decoder
                    bool decoderValue = DecoderConnector.AutoOff2TimeSpeedDependentSlowEnabled;

                    // Return decoder value
                    return decoderValue;
                }
                set
                {
                    // Write to file
                    Connector.AutoOff2TimeSpeedDependentSlowEnabled = value;

                    // Write to decoder if available
                    if (DecoderConnector != null)
                    {
                        DecoderConnector.AutoOff2TimeSpeedDependentSlowEnabled = value;
                    }
                }
            }
            #endregion

            #region AutoOff2TimeSpeedDependentFast

            /// <summary>
            /// Reports false without a decoder, so the fast option is hidden when only the file is
            /// edited.
            /// </summary>
            public bool HasAutoOff2TimeSpeedDependentFast
            {
                get
                {
                    if (DecoderConnector == null) { return false; }

                    return DecoderConnector.HasAutoOff2TimeSpeedDependentFast;
                }
            }
            /// <summary>
            /// Value to switch off addition speed dependent off time
            /// </summary>
            public bool AutoOff2TimeSpeedDependentFastEnabled
            {
                get
                {
                    // Read active value from file
                    bool fileValue = Connector.AutoOff2TimeSpeedDependentFastEnabled.GetValueOrDefault();

                    // Read active information not available?
                    if (DecoderConnector == null || ProjectFile.IsInitDecoder)
                    {
                        // Return active value from file
                        return fileValue;
                    }

                    // Read value from decoder
                    bool decoderValue = DecoderConnector.AutoOff2TimeSpeedDependentFastEnabled;

                    // Return decoder value
                    return decoderValue;
                }
                set
                {
                    // Write to file
                    Connector.AutoOff2TimeSpeedDependentFastEnabled = value;

                    // Write to decoder if available
                    if (DecoderConnector != null)
                    {
                        DecoderConnector.AutoOff2TimeSpeedDependentFastEnabled = value;
                    }
                }
            }
            #endregion

            /// <summary>
            /// Configuration variables to read or write <see cref="AutoOff2TimeSpeedDependentFastEnabled"/> / <see cref="AutoOff2TimeSpeedDependentSlowEnabled"/> / <see cref="AutoOff2TimeSpeedDependentStopEnabled"/>
            /// </summary>
            public ConfigurationVariable[] AutoOff2TimeSpeedDependentCv
            {
                // All three speed dependent flags share this one set of configuration variables,
                // so writing one flag can touch the CVs of the others. Null without a decoder.
                get
                {
                    if (DecoderConnector == null) { return null; }

                    return DecoderConnector.AutoOff2TimeSpeedDependentCv;
                }
            }

            #region AutoOff2TimeReOn
            /// <summary>
            /// Reports false without a decoder, so the re-on option is hidden when only the file is
            /// edited.
            /// </summary>
            public bool HasAutoOff2TimeReOn
            {
                get
                {
                    if (DecoderConnector == null) { return false; }

                    return DecoderConnector.HasAutoOff2TimeReOn;
                }
            }
            public bool AutoOff2TimeReOn
            {
                // An unset file value reads as false.
                get
                {
                    // Read active value from file
                    bool fileValue = Connector.AutoOff2TimeReOn.GetValueOrDefault();

                    // Read active information not available?
                    if (DecoderConnector == null || ProjectFile.IsInitDecoder)
                    {
                        // Return active value from file
                        return fileValue;
                    }

                    // Read value from decoder
                    bool decoderValue = DecoderConnector.AutoOff2TimeReOn;

                    // Return decoder value
                    return decoderValue;
                }
                set
                {
                    // Write to file
                    Connector.AutoOff2TimeReOn = value;

                    // Write to decoder if available
                    if (DecoderConnector != null)
                    {
                        DecoderConnector.AutoOff2TimeReOn = value;
                    }
                }
            }

            /// <summary>
            /// Configuration variables to read or write <see cref="AutoOff2TimeReOn"/>
            /// </summary>
            public ConfigurationVariable[] AutoOff2TimeReOnCv
            {
                get
                {
                    if (DecoderConnector == null) { return null; }

                    return DecoderConnector.AutoOff2TimeReOnCv;
                }
            }

            #endregion

            #region AutoOff2Time

            /// <summary>
            /// Value to switch off to switch off addition speed dependent off time (only speeds below half max)
            /// </summary>
            public uint AutoOff2Time
            {
                // An unset file value reads as 6, the same value AutoOff2TimeFactoryReset writes.
                // The stored int is cast to uint, so a negative stored value would wrap to a very
                // large number.
                get
                {
                    // Read active value from file
                    uint fileValue = (uint)Connector.AutoOff2Time.GetValueOrDefault(6);

                    // Read active information not available?
                    if (DecoderConnector == null || ProjectFile.IsInitDecoder)
                    {
                        // Return active value from file
                        return fileValue;
                    }

                    // Read value from decoder
                    uint decoderValue = DecoderConnector.AutoOff2Time;

                    // Return decoder value
                    return decoderValue;
                }
                // The int cast means values above int.MaxValue are stored as negative numbers in
                // the file.
                set
                {
                    // Write to file
                    Connector.AutoOff2Time = (int)value;

                    // Write to decoder if available
                    if (DecoderConnector != null)
                    {
                        DecoderConnector.AutoOff2Time = value;
                    }
                }
            }


            /// <summary>
            /// The maximum speed of <see cref="AutoOff2Time"/>
            /// </summary>
            public uint AutoOff2TimeMaximum => DecoderConnector == null ? 1 : DecoderConnector.AutoOff2TimeMaximum;

            /// <summary>
            /// The multiplier of <see cref="AutoOff2Time"/>
            /// </summary>
            public double AutoOff2TimeMultiplier => DecoderConnector == null ? 1 : DecoderConnector.AutoOff2TimeMultiplier;


            /// <summary>
            /// Configuration variables to read or write <see cref="AutoOff2Time"/>
            /// </summary>
            public ConfigurationVariable[] AutoOff2TimeCv
            {
                get
                {
                    if (DecoderConnector == null) { return null; }

                    return DecoderConnector.AutoOff2TimeCv;
                }
            }
            #endregion
            #endregion

            /// <summary>
            /// AutoOffTime is declared in another part of this class. The value 6 is written
            /// through its setter, so the reset reaches the decoder when one is connected.
            /// </summary>
            public void AutoOffTimeFactoryReset()
            {
                AutoOffTime = 6;
            }

            /// <summary>
            /// Writes 6 through the AutoOff2Time setter, so both the file and any connected decoder
            /// receive it.
            /// </summary>
            public void AutoOff2TimeFactoryReset()
            {
                AutoOff2Time = 6;
            }

            #region DecoderParameterA1
            /// <summary>
            /// DecoderParameterA1, A2, B1 and B2 live only in the file and are never sent to the
            /// decoder from here. An unset value reads as 0.
            /// </summary>
            public byte DecoderParameterA1
            {
                get
                {
                    return Connector.DecoderParameterA1.GetValueOrDefault();
                }
                set
                {
                    Connector.DecoderParameterA1 = value;
                    OnPropertyChanged();
                }
            }
            #endregion

            #region DecoderParameterA2
            /// <summary>
            /// Also holds ConnectorInputTriggerTimeout as a byte.
            /// </summary>
            public byte DecoderParameterA2
            {
                get
                {
                    return Connector.DecoderParameterA2.GetValueOrDefault();
                }
                set
                {
                    Connector.DecoderParameterA2 = value;
                    OnPropertyChanged();
                }
            }
            #endregion

            #region DecoderParameterB1
            public byte DecoderParameterB1
            {
                get
                {
                    return Connector.DecoderParameterB1.GetValueOrDefault();
                }
                set
                {
                    Connector.DecoderParameterB1 = value;
                    OnPropertyChanged();
                }
            }
            #endregion

            #region DecoderParameterB2
            public byte DecoderParameterB2
            {
                get
                {
                    return Connector.DecoderParameterB2.GetValueOrDefault();
                }
                set
                {
                    Connector.DecoderParameterB2 = value;
                    OnPropertyChanged();
                }
            }
            #endregion

            #region ConnectorInputUsing
            /// <summary>
            /// Returns if the decoder type suppports <see cref="ConnectorInputUsing"/>
            /// </summary>
            public virtual bool HasConnectorInputUsing
            { get => DecoderConnector == null ? false : DecoderConnector.HasConnectorInputUsing; }

            /// <summary>
            /// The input type for connector input
            /// </summary>
            public virtual eConnectorInputUsing ConnectorInputUsing { get => default; set => OnPropertyChanged(); }

            /// <summary>
            /// The possible <see cref="Interfaces.Project.IConnector.ConnectorInputUsing"/> of current configured decoder
            /// </summary>
            public virtual eConnectorInputUsing[] ConnectorInputUsings
            { get => DecoderConnector == null ? new eConnectorInputUsing[0] : DecoderConnector.ConnectorInputUsings; }

            /// <summary>
            /// The configuration variable of <see cref="Interfaces.Project.IConnector.ConnectorInputUsing"/>
            /// </summary>
            public virtual ConfigurationVariable[] ConnectorInputUsingCv
            { get => DecoderConnector == null ? null! : DecoderConnector.ConnectorInputTriggerCv; }
            #endregion

            #region ConnectorInputPullUpPullDown
            /// <summary>
            /// Returns if the decoder type suppports <see cref="ConnectorInputPullUpPullDown"/>
            /// </summary>
            public virtual bool HasConnectorInputPullUpPullDown
            { get => DecoderConnector == null ? false : DecoderConnector.HasConnectorInputPullUpPullDown; }

            /// <summary>
            /// Pull up or pull down active for the connector input
            /// </summary>
            public virtual eConnectorInputPullUpPullDown ConnectorInputPullUpPullDown { get => default; set => OnPropertyChanged(); }

            /// <summary>
            /// The possible <see cref="Interfaces.Project.IConnector.ConnectorInputPullUpPullDown"/> of current configured decoder
            /// </summary>
            public virtual eConnectorInputPullUpPullDown[] ConnectorInputPullUpPullDowns
            { get => DecoderConnector == null ? new eConnectorInputPullUpPullDown[0] : DecoderConnector.ConnectorInputPullUpPullDowns; }

            /// <summary>
            /// The configuration variable of <see cref="Interfaces.Project.IConnector.ConnectorInputPullUpPullDown"/>
            /// </summary>
            public virtual ConfigurationVariable[] ConnectorInputPullUpPullDownCv
            { get => DecoderConnector == null ? null! : DecoderConnector.ConnectorInputTriggerCv; }
            #endregion

            #region ConnectorInputTrigger
            /// <summary>
            /// Returns if the decoder type suppports <see cref="ConnectorInputTrigger"/>
            /// </summary>
            public virtual bool HasConnectorInputTrigger
            { get => DecoderConnector == null ? false : DecoderConnector.HasConnectorInputTrigger; }

            /// <summary>
            /// Type of trigger for input ConnectorIn mode
            /// </summary>
            public virtual eConnectorInputTrigger ConnectorInputTrigger { get => default; set => OnPropertyChanged(); }

            /// <summary>
            /// The possible <see cref="Interfaces.Project.IConnector.ConnectorInputTrigger"/> of current configured decoder
            /// </summary>
            public virtual eConnectorInputTrigger[] ConnectorInputTriggers
            { get => DecoderConnector == null ? new eConnectorInputTrigger[0] : DecoderConnector.ConnectorInputTriggers; }

            /// <summary>
            /// The configuration variable of <see cref="Interfaces.Project.IConnector.ConnectorInputTrigger"/>
            /// </summary>
            public virtual ConfigurationVariable[] ConnectorInputTriggerCv
            { get => DecoderConnector == null ? null! : DecoderConnector.ConnectorInputTriggerCv; }
            #endregion

            #region ConnectorInputTriggerTimeout
            /// <summary>
            /// Returns if the decoder type suppports <see cref="ConnectorInputTriggerTimeout"/>
            /// </summary>
            public virtual bool HasConnectorInputTriggerTimeout
            { get => DecoderConnector == null ? false : DecoderConnector.HasConnectorInputTriggerTimeout; }

            /// <summary>
            /// Timeout for trigger, cancel action an function 6
            /// </summary>
            public virtual int ConnectorInputTriggerTimeout { get => DecoderParameterA2; set { DecoderParameterA2 = (byte)value;
                        // The byte cast above truncates the file copy, so a timeout of 300 is
                        // stored as 44 while the decoder receives 300.
                        if (DecoderConnector != null)
                        {
                            DecoderConnector.ConnectorInputTriggerTimeout = value;
                        }
                        // PropertyChanged fires twice: once for DecoderParameterA2 inside its
                        // setter and once here for ConnectorInputTriggerTimeout.
                        OnPropertyChanged();
                    } }

            /// <summary>
            /// The maximum speed of <see cref="ConnectorInputTriggerTimeout"/>
            /// </summary>
            public virtual int ConnectorInputTriggerTimeoutMaximum
            { get => DecoderConnector == null ? 1 : DecoderConnector.ConnectorInputTriggerTimeoutMaximum; }

            /// <summary>
            /// The multiplier of <see cref="ConnectorInputTriggerTimeout"/>
            /// </summary>
            public virtual double ConnectorInputTriggerTimeoutMultiplier
            { get => DecoderConnector == null ? 1 : DecoderConnector.ConnectorInputTriggerTimeoutMultiplier; }

            /// <summary>
            /// The configuration variable of <see cref="Interfaces.Project.IConnector.ConnectorInputTriggerTimeout"/>
            /// </summary>
            public virtual ConfigurationVariable[] ConnectorInputTriggerTimeoutCv
            { get => DecoderConnector == null ? null! : DecoderConnector.ConnectorInputTriggerTimeoutCv; }
            #endregion

            #region NotifyPropertyChanged

            /// <summary>
            /// Only the DecoderParameter properties and the ConnectorInput setters raise this
            /// event; the AutoOff2 setters do not.
            /// </summary>
            public event System.ComponentModel.PropertyChangedEventHandler? PropertyChanged;

            protected void OnPropertyChanged([CallerMemberName] string propertyName = "") => PropertyChanged?.Invoke(this, new(propertyName));
            #endregion
        }
    }
}
