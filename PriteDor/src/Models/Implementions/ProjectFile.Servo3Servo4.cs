/*
 * Exposes the settings for a third and a fourth servo as properties. Each property reads and
 * writes a field of File.Behavior and passes the value on to DecoderInternal when that object
 * implements IServo3 or IServo4. Getters for stored settings read only the project file and put a
 * fixed default in place of null, so they work even without a matching decoder. Capability flags
 * (Has…), configuration-variable lists (…Cv), the lists of allowed values and the maxima come only
 * from the decoder. When the decoder lacks the interface, these fall back to false, null, an empty
 * array or a fixed number. For each servo, three value-source switches share one string field, so
 * at most one of them can read true at a time.
 */
using System;
using System.ComponentModel;
using System.IO;
using Newtonsoft.Json;
using BrilaTor.Enums;
using PriteDor.Interfaces.Project.Effects;
using PriteDor.Interfaces.Project.BrakeControl;
using PriteDor.Interfaces.Project.MotorControlTheory;
using PriteDor.Interfaces.Project.Protocol;
using PriteDor.Interfaces.Project.Sound;
using Xamarin.Essentials;

namespace PriteDor.Models.Implementions
{
	/// <summary>
	/// Das aktuelle Projekt
	/// </summary>
	public partial class ProjectFile : INotifyPropertyChanged
	{

        #region Servo3 base

        /// <summary>
        /// Resolves the function key for servo 3 by matching its stored number against the keys
        /// from GetFunctionKeys. It returns the key object, not the number.
        /// </summary>
        public PriteDor.Interfaces.Project.IFunctionKey Servo3MappedToFunctionKey
        {
            get
            {
                foreach (PriteDor.Interfaces.Project.IFunctionKey curKey in this.GetFunctionKeys())
                {
                    // When Servo3FunctionKey is null, the search looks for number 9. A project
                    // with nothing stored therefore still reports key 9 whenever GetFunctionKeys
                    // contains it. The first key whose Number matches is returned.
                    if (curKey.Number.Equals(this.File.Behavior.Servo3FunctionKey ?? 9))
                        return (curKey);
                }

                // Reached only when no key has the searched number. For example, a stored 12 with
                // no key numbered 12 in GetFunctionKeys gives null.
                return (null);
            }

            set
            {
                // Assigning null stores null. Because the getter falls back to 9, reading the
                // property afterwards returns key 9 rather than null whenever such a key exists.
                if (value == null)
                    this.File.Behavior.Servo3FunctionKey = null;
                else
                    this.File.Behavior.Servo3FunctionKey = value.Number;

                // The file is written before the decoder is touched, so a project whose decoder is
                // not an IServo3 still keeps the mapping. The decoder receives the key object
                // itself, not its number.
                if (this.DecoderInternal is PriteDor.Interfaces.Project.Effects.IServo3)
                    ((PriteDor.Interfaces.Project.Effects.IServo3)this.DecoderInternal).Servo3MappedToFunctionKey = value;
            }
        }

        /// <summary>
        /// Lists the configuration variables behind the servo 3 function-key mapping. It is null
        /// when DecoderInternal is not an IServo3, so callers must check for null.
        /// </summary>
        public ConfigurationVariable[] Servo3MappedToFunctionKeyCv
        {
            get
            {
                // The is test guards the cast on the return line. Every Cv accessor here repeats
                // this test and yields null when the decoder lacks the interface.
                if (!(this.DecoderInternal is PriteDor.Interfaces.Project.Effects.IServo3))
                    return (null);

                return (((PriteDor.Interfaces.Project.Effects.IServo3)this.DecoderInternal).Servo3MappedToFunctionKeyCv);
            }
        }

        /// <summary>
        /// Reports only what the decoder supports. It does not depend on whether File.Behavior
        /// holds a connector for servo 3.
        /// </summary>
        public bool HasServo3MappedToConnector
        {
            get
            {
                if (!(this.DecoderInternal is PriteDor.Interfaces.Project.Effects.IServo3))
                    return (false);

                return (((PriteDor.Interfaces.Project.Effects.IServo3)this.DecoderInternal).HasServo3MappedToConnector);
            }
        }

        public eConnectorName Servo3MappedToConnector
        {
            get
            {
                // An unset connector reads as eConnectorPhysical.None.
                return (this.File.Behavior.Servo3MappedConnector ?? eConnectorPhysical.None);
            }

            // Writes the file, then an IServo3 decoder. This setter raises no PropertyChanged
            // event.
            set
            {
                this.File.Behavior.Servo3MappedConnector = value;

                if (this.DecoderInternal is PriteDor.Interfaces.Project.Effects.IServo3)
                    ((PriteDor.Interfaces.Project.Effects.IServo3)this.DecoderInternal).Servo3MappedToConnector = value;
            }
        }

        public ConfigurationVariable[] Servo3MappedToConnectorCv
        {
            get
            {
                if (!(this.DecoderInternal is PriteDor.Interfaces.Project.Effects.IServo3))
                    return (null);

                return (((PriteDor.Interfaces.Project.Effects.IServo3)this.DecoderInternal).Servo3MappedToConnectorCv);
            }
        }

        /// <summary>
        /// Falls back to an empty array rather than null, so the result can be enumerated without a
        /// decoder. Servo3PossibleRailComConsumption returns null in the same situation.
        /// </summary>
        public eConnectorName[] Servo3PossibleMappedToConnector
        {
            get
            {
                if (!(this.DecoderInternal is PriteDor.Interfaces.Project.Effects.IServo3))
                    return (new eConnectorName[] {});

                return (((PriteDor.Interfaces.Project.Effects.IServo3)this.DecoderInternal).Servo3PossibleMappedToConnector);
            }
        }

        /// <summary>
        /// Virtual, like the other value-source members, so a derived project type can replace the
        /// decoder query.
        /// </summary>
        public virtual bool HasServo3ValueByConnectorState
        {
            get
            {
                if (!(this.DecoderInternal is PriteDor.Interfaces.Project.Effects.IServo3))
                    return (false);

                return (((PriteDor.Interfaces.Project.Effects.IServo3)this.DecoderInternal).HasServo3ValueByConnectorState);
            }
        }

        /// <summary>
        /// One of three modes held in the single string Servo3ValueBy: "connector", "consumption"
        /// or "dcc_analog_channel". Each getter compares that string, so only the mode written last
        /// reads true. If the string holds anything else, all three read false.
        /// </summary>
        public virtual bool IsServo3ValueByConnectorStateEnabled
        {
            get
            {
                return (this.File.Behavior.Servo3ValueBy.Equals("connector"));
            }

            set
            {
                // Assigning false changes neither the file nor the decoder. The mode switches only
                // when one of the sibling properties is set to true. The change notification is
                // raised in both cases.
                if (value)
                {
                    this.File.Behavior.Servo3ValueBy = "connector";

                    if (this.DecoderInternal is PriteDor.Interfaces.Project.Effects.IServo3)
                        ((PriteDor.Interfaces.Project.Effects.IServo3)this.DecoderInternal).IsServo3ValueByConnectorStateEnabled = true;
                }

                // Only this property's name is announced. The two sibling mode properties may just
                // have turned false, but they get no event from here.
                this.OnPropertyChanged("IsServo3ValueByConnectorStateEnabled");
            }
        }

        public virtual ConfigurationVariable[] IsServo3ValueByConnectorStateEnabledCv
        {
            get
            {
                if (!(this.DecoderInternal is PriteDor.Interfaces.Project.Effects.IServo3))
                    return (null);

                return (((PriteDor.Interfaces.Project.Effects.IServo3)this.DecoderInternal).IsServo3ValueByConnectorStateEnabledCv);
            }
        }

        /// <summary>
        /// Capability flag from the decoder. It is false without an IServo3, even if Servo3ValueBy
        /// already holds "consumption".
        /// </summary>
        public virtual bool HasServo3ValueByRailComConsumption
        {
            get
            {
                if (!(this.DecoderInternal is PriteDor.Interfaces.Project.Effects.IServo3))
                    return (false);

                return (((PriteDor.Interfaces.Project.Effects.IServo3)this.DecoderInternal).HasServo3ValueByRailComConsumption);
            }
        }

        public virtual bool IsServo3ValueByRailComConsumptionEnabled
        {
            get
            {
                return (this.File.Behavior.Servo3ValueBy.Equals("consumption"));
            }

            set
            {
                // Same pattern as the connector mode. True overwrites Servo3ValueBy with
                // "consumption" and tells an IServo3 decoder; false only raises the notification.
                if (value)
                {
                    this.File.Behavior.Servo3ValueBy = "consumption";

                    if (this.DecoderInternal is PriteDor.Interfaces.Project.Effects.IServo3)
                        ((PriteDor.Interfaces.Project.Effects.IServo3)this.DecoderInternal).IsServo3ValueByRailComConsumptionEnabled = true;
                }

                this.OnPropertyChanged("IsServo3ValueByRailComConsumptionEnabled");
            }
        }

        public virtual ConfigurationVariable[] IsServo3ValueByRailComConsumptionEnabledCv
        {
            get
            {
                if (!(this.DecoderInternal is PriteDor.Interfaces.Project.Effects.IServo3))
                    return (null);

                return (((PriteDor.Interfaces.Project.Effects.IServo3)this.DecoderInternal).IsServo3ValueByRailComConsumptionEnabledCv);
            }
        }

        /// <summary>
        /// Reading casts File.Behavior.Servo3ValueByConsumption to eConnectorLogical. Writing
        /// stores the enum value as given.
        /// </summary>
        public virtual eConnectorLogical Servo3ValueByRailComConsumption
        {
            get
            {
                return ((eConnectorLogical)this.File.Behavior.Servo3ValueByConsumption);
            }

            set
            {
                // Writes the file, then the decoder, and only then raises PropertyChanged, so
                // listeners see both stores already updated.
                this.File.Behavior.Servo3ValueByConsumption = value;

                if (this.DecoderInternal is PriteDor.Interfaces.Project.Effects.IServo3)
                    ((PriteDor.Interfaces.Project.Effects.IServo3)this.DecoderInternal).Servo3ValueByRailComConsumption = value;

                this.OnPropertyChanged("Servo3ValueByRailComConsumption");
            }
        }

        /// <summary>
        /// Returns null, not an empty array, when DecoderInternal is not an IServo3. Code that
        /// enumerates it must check for null first.
        /// </summary>
        public virtual eConnectorLogical[] Servo3PossibleRailComConsumption
        {
            get
            {
                if (!(this.DecoderInternal is PriteDor.Interfaces.Project.Effects.IServo3))
                    return (null);

                return (((PriteDor.Interfaces.Project.Effects.IServo3)this.DecoderInternal).Servo3PossibleRailComConsumption);
            }
        }

        public virtual ConfigurationVariable[] Servo3ValueByRailComConsumptionCv
        {
            get
            {
                if (!(this.DecoderInternal is PriteDor.Interfaces.Project.Effects.IServo3))
                    return (null);

                return (((PriteDor.Interfaces.Project.Effects.IServo3)this.DecoderInternal).Servo3ValueByRailComConsumptionCv);
            }
        }

        /// <summary>
        /// Capability flag for the DCC analog channel source. It is false without an IServo3
        /// decoder.
        /// </summary>
        public virtual bool HasServo3ValueByDccAnalogChannel
        {
            get
            {
                if (!(this.DecoderInternal is PriteDor.Interfaces.Project.Effects.IServo3))
                    return (false);

                return (((PriteDor.Interfaces.Project.Effects.IServo3)this.DecoderInternal).HasServo3ValueByDccAnalogChannel);
            }
        }

        public virtual bool IsServo3ValueByDccAnalogChannelEnabled
        {
            get
            {
                return (this.File.Behavior.Servo3ValueBy.Equals("dcc_analog_channel"));
            }

            set
            {
                if (value)
                {
                    // Writes the third possible mode string. A later true on the connector or
                    // consumption property replaces it, and this getter then reads false.
                    this.File.Behavior.Servo3ValueBy = "dcc_analog_channel";

                    if (this.DecoderInternal is PriteDor.Interfaces.Project.Effects.IServo3)
                        ((PriteDor.Interfaces.Project.Effects.IServo3)this.DecoderInternal).IsServo3ValueByDccAnalogChannelEnabled = true;
                }

                this.OnPropertyChanged("IsServo3ValueByDccAnalogChannelEnabled");
            }
        }

        public virtual ConfigurationVariable[] IsServo3ValueByDccAnalogChannelEnabledCv
        {
            get
            {
                if (!(this.DecoderInternal is PriteDor.Interfaces.Project.Effects.IServo3))
                    return (null);

                return (((PriteDor.Interfaces.Project.Effects.IServo3)this.DecoderInternal).IsServo3ValueByDccAnalogChannelEnabledCv);
            }
        }

        /// <summary>
        /// An unset channel reads as 0. As a byte, the channel is limited to 0 through 255.
        /// </summary>
        public virtual byte Servo3ValueByDccAnalogChannel
        {
            get
            {
                return (this.File.Behavior.Servo3ValueByDccAnalogChannel ?? 0);
            }

            set
            {
                // Stores the channel whether or not the DCC analog channel mode is currently
                // enabled. Selecting the mode and choosing the channel are independent settings.
                this.File.Behavior.Servo3ValueByDccAnalogChannel = value;

                if (this.DecoderInternal is PriteDor.Interfaces.Project.Effects.IServo3)
                    ((PriteDor.Interfaces.Project.Effects.IServo3)this.DecoderInternal).Servo3ValueByDccAnalogChannel = value;

                this.OnPropertyChanged("Servo3ValueByDccAnalogChannel");
            }
        }


        /// <summary>
        /// Configuration variables for the channel number. It is null without an IServo3 decoder.
        /// </summary>
        public virtual ConfigurationVariable[] Servo3ValueByDccAnalogChannelCv
        {
            get
            {
                if (!(this.DecoderInternal is PriteDor.Interfaces.Project.Effects.IServo3))
                    return (null);

                return (((PriteDor.Interfaces.Project.Effects.IServo3)this.DecoderInternal).Servo3ValueByDccAnalogChannelCv);
            }
        }

        #endregion

        #region Servo4 base

        /// <summary>
        /// Servo 4 support is decided only by the decoder. It is false when DecoderInternal is not
        /// an IServo4, and otherwise whatever that decoder reports.
        /// </summary>
        public bool HasServo4
        {
            get
            {
                if (!(this.DecoderInternal is PriteDor.Interfaces.Project.Effects.IServo4))
                    return (false);

                return (((PriteDor.Interfaces.Project.Effects.IServo4)this.DecoderInternal).HasServo4);
            }
        }

        public byte Servo4PositionA
        {
            get
            {
                // An unset position A reads as 20.
                return (this.File.Behavior.Servo4PositionA ?? 20);
            }

            set
            {
                // The byte is stored as given. This setter does not check it against
                // Servo4PositionAMaximum.
                this.File.Behavior.Servo4PositionA = value;

                if (this.DecoderInternal is PriteDor.Interfaces.Project.Effects.IServo4)
                    ((PriteDor.Interfaces.Project.Effects.IServo4)this.DecoderInternal).Servo4PositionA = value;
            }
        }

        public ConfigurationVariable[] Servo4PositionACv
        {
            get
            {
                if (!(this.DecoderInternal is PriteDor.Interfaces.Project.Effects.IServo4))
                    return (null);

                return (((PriteDor.Interfaces.Project.Effects.IServo4)this.DecoderInternal).Servo4PositionACv);
            }
        }

        /// <summary>
        /// Without an IServo4 decoder the maximum is 255, the top of the byte range used by
        /// Servo4PositionA. Otherwise the decoder supplies it as a uint.
        /// </summary>
        public uint Servo4PositionAMaximum
        {
            get
            {
                if (!(this.DecoderInternal is PriteDor.Interfaces.Project.Effects.IServo4))
                    return (255);

                return (((PriteDor.Interfaces.Project.Effects.IServo4)this.DecoderInternal).Servo4PositionAMaximum);
            }
        }

        public byte Servo4PositionB
        {
            get
            {
                // An unset position B reads as 200. A fresh project therefore has A at 20 and B at
                // 200.
                return (this.File.Behavior.Servo4PositionB ?? 200);
            }

            set
            {
                this.File.Behavior.Servo4PositionB = value;

                if (this.DecoderInternal is PriteDor.Interfaces.Project.Effects.IServo4)
                    ((PriteDor.Interfaces.Project.Effects.IServo4)this.DecoderInternal).Servo4PositionB = value;
            }
        }

        public ConfigurationVariable[] Servo4PositionBCv
        {
            get
            {
                if (!(this.DecoderInternal is PriteDor.Interfaces.Project.Effects.IServo4))
                    return (null);

                return (((PriteDor.Interfaces.Project.Effects.IServo4)this.DecoderInternal).Servo4PositionBCv);
            }
        }

        /// <summary>
        /// Same fallback of 255 as for position A when no IServo4 decoder is present.
        /// </summary>
        public uint Servo4PositionBMaximum
        {
            get
            {
                if (!(this.DecoderInternal is PriteDor.Interfaces.Project.Effects.IServo4))
                    return (255);

                return (((PriteDor.Interfaces.Project.Effects.IServo4)this.DecoderInternal).Servo4PositionBMaximum);
            }
        }

        public byte Servo4Speed
        {
            get
            {
                // An unset speed reads as 30.
                return (this.File.Behavior.Servo4Speed ?? 30);
            }

            set
            {
                // Like the position setters, it stores the raw byte and raises no PropertyChanged
                // event.
                this.File.Behavior.Servo4Speed = value;

                if (this.DecoderInternal is PriteDor.Interfaces.Project.Effects.IServo4)
                    ((PriteDor.Interfaces.Project.Effects.IServo4)this.DecoderInternal).Servo4Speed = value;
            }
        }

        public ConfigurationVariable[] Servo4SpeedCv
        {
            get
            {
                if (!(this.DecoderInternal is PriteDor.Interfaces.Project.Effects.IServo4))
                    return (null);

                return (((PriteDor.Interfaces.Project.Effects.IServo4)this.DecoderInternal).Servo4SpeedCv);
            }
        }

        /// <summary>
        /// Falls back to a factor of 0.1 when no IServo4 decoder is present. Otherwise the decoder
        /// supplies its own factor.
        /// </summary>
        public double Servo4SpeedMultiplier
        {
            get
            {
                if (!(this.DecoderInternal is PriteDor.Interfaces.Project.Effects.IServo4))
                    return (0.1d);

                return (((PriteDor.Interfaces.Project.Effects.IServo4)this.DecoderInternal).Servo4SpeedMultiplier);
            }
        }

        /// <summary>
        /// Without an IServo4 decoder the speed maximum is 255. Otherwise the decoder provides the
        /// limit.
        /// </summary>
        public uint Servo4SpeedMaximum
        {
            get
            {
                if (!(this.DecoderInternal is PriteDor.Interfaces.Project.Effects.IServo4))
                    return (255);

                return (((PriteDor.Interfaces.Project.Effects.IServo4)this.DecoderInternal).Servo4SpeedMaximum);
            }
        }

        /// <summary>
        /// Capability flag for swapping the positions. It is false without an IServo4 decoder.
        /// </summary>
        public bool HasServo4PositionsSwapped
        {
            get
            {
                if (!(this.DecoderInternal is PriteDor.Interfaces.Project.Effects.IServo4))
                    return (false);

                return (((PriteDor.Interfaces.Project.Effects.IServo4)this.DecoderInternal).HasServo4PositionsSwapped);
            }
        }

        public bool IsServo4PositionsSwapped
        {
            get
            {
                // An unset flag reads as false.
                return (this.File.Behavior.Servo4PositionsSwapped ?? false);
            }

            set
            {
                // Only the flag is stored and forwarded. Servo4PositionA and Servo4PositionB keep
                // their values here.
                this.File.Behavior.Servo4PositionsSwapped = value;

                if (this.DecoderInternal is PriteDor.Interfaces.Project.Effects.IServo4)
                    ((PriteDor.Interfaces.Project.Effects.IServo4)this.DecoderInternal).IsServo4PositionsSwapped = value;
            }
        }

        public ConfigurationVariable[] IsServo4PositionsSwappedCv
        {
            get
            {
                if (!(this.DecoderInternal is PriteDor.Interfaces.Project.Effects.IServo4))
                    return (null);

                return (((PriteDor.Interfaces.Project.Effects.IServo4)this.DecoderInternal).IsServo4PositionsSwappedCv);
            }
        }

        /// <summary>
        /// Capability flag for mapping servo 4 to a function key. It is false without an IServo4
        /// decoder.
        /// </summary>
        public bool HasServo4MappedToFunctionKey
        {
            get
            {
                if (!(this.DecoderInternal is PriteDor.Interfaces.Project.Effects.IServo4))
                    return (false);

                return (((PriteDor.Interfaces.Project.Effects.IServo4)this.DecoderInternal).HasServo4MappedToFunctionKey);
            }
        }

        public PriteDor.Interfaces.Project.IFunctionKey Servo4MappedToFunctionKey
        {
            get
            {
                foreach (PriteDor.Interfaces.Project.IFunctionKey curKey in this.GetFunctionKeys())
                {
                    // Same lookup as for servo 3, with 9 as the fallback when Servo4FunctionKey is
                    // unset. If neither servo has a stored key, both properties resolve to the
                    // same key object numbered 9.
                    if (curKey.Number.Equals(this.File.Behavior.Servo4FunctionKey ?? 9))
                        return (curKey);
                }

                return (null);
            }

            set
            {
                // Null clears the stored number. The getter then falls back to 9 again, as it does
                // for servo 3.
                if (value == null)
                    this.File.Behavior.Servo4FunctionKey = null;
                else
                    this.File.Behavior.Servo4FunctionKey = value.Number;

                // The file is written first. The decoder receives the key object only if it
                // implements IServo4.
                if (this.DecoderInternal is PriteDor.Interfaces.Project.Effects.IServo4)
                    ((PriteDor.Interfaces.Project.Effects.IServo4)this.DecoderInternal).Servo4MappedToFunctionKey = value;
            }
        }

        public ConfigurationVariable[] Servo4MappedToFunctionKeyCv
        {
            get
            {
                if (!(this.DecoderInternal is PriteDor.Interfaces.Project.Effects.IServo4))
                    return (null);

                return (((PriteDor.Interfaces.Project.Effects.IServo4)this.DecoderInternal).Servo4MappedToFunctionKeyCv);
            }
        }

        public bool HasServo4MappedToConnector
        {
            get
            {
                if (!(this.DecoderInternal is PriteDor.Interfaces.Project.Effects.IServo4))
                    return (false);

                return (((PriteDor.Interfaces.Project.Effects.IServo4)this.DecoderInternal).HasServo4MappedToConnector);
            }
        }

        public eConnectorName Servo4MappedToConnector
        {
            get
            {
                // An unset connector reads as eConnectorPhysical.None.
                return (this.File.Behavior.Servo4MappedConnector ?? eConnectorPhysical.None);
            }

            set
            {
                // Writes the file, then an IServo4 decoder. No PropertyChanged event is raised.
                this.File.Behavior.Servo4MappedConnector = value;

                if (this.DecoderInternal is PriteDor.Interfaces.Project.Effects.IServo4)
                    ((PriteDor.Interfaces.Project.Effects.IServo4)this.DecoderInternal).Servo4MappedToConnector = value;
            }
        }

        public ConfigurationVariable[] Servo4MappedToConnectorCv
        {
            get
            {
                if (!(this.DecoderInternal is PriteDor.Interfaces.Project.Effects.IServo4))
                    return (null);

                return (((PriteDor.Interfaces.Project.Effects.IServo4)this.DecoderInternal).Servo4MappedToConnectorCv);
            }
        }

        public eConnectorName[] Servo4PossibleMappedToConnector
        {
            get
            {
                // Empty array without an IServo4 decoder, so the list can still be enumerated.
                if (!(this.DecoderInternal is PriteDor.Interfaces.Project.Effects.IServo4))
                    return (new eConnectorName[] { });

                return (((PriteDor.Interfaces.Project.Effects.IServo4)this.DecoderInternal).Servo4PossibleMappedToConnector);
            }
        }

        public virtual bool HasServo4ValueByConnectorState
        {
            get
            {
                if (!(this.DecoderInternal is PriteDor.Interfaces.Project.Effects.IServo4))
                    return (false);

                return (((PriteDor.Interfaces.Project.Effects.IServo4)this.DecoderInternal).HasServo4ValueByConnectorState);
            }
        }

        /// <summary>
        /// The same three mode strings as servo 3, kept in Servo4ValueBy. The two servos choose
        /// their value source independently.
        /// </summary>
        public virtual bool IsServo4ValueByConnectorStateEnabled
        {
            get
            {
                return (this.File.Behavior.Servo4ValueBy.Equals("connector"));
            }

            set
            {
                // Assigning false leaves Servo4ValueBy and the decoder unchanged but still raises
                // the notification.
                if (value)
                {
                    this.File.Behavior.Servo4ValueBy = "connector";

                    if (this.DecoderInternal is PriteDor.Interfaces.Project.Effects.IServo4)
                        ((PriteDor.Interfaces.Project.Effects.IServo4)this.DecoderInternal).IsServo4ValueByConnectorStateEnabled = true;
                }

                this.OnPropertyChanged("IsServo4ValueByConnectorStateEnabled");
            }
        }

        public virtual ConfigurationVariable[] IsServo4ValueByConnectorStateEnabledCv
        {
            get
            {
                if (!(this.DecoderInternal is PriteDor.Interfaces.Project.Effects.IServo4))
                    return (null);

                return (((PriteDor.Interfaces.Project.Effects.IServo4)this.DecoderInternal).IsServo4ValueByConnectorStateEnabledCv);
            }
        }

        public virtual bool HasServo4ValueByRailComConsumption
        {
            get
            {
                if (!(this.DecoderInternal is PriteDor.Interfaces.Project.Effects.IServo4))
                    return (false);

                return (((PriteDor.Interfaces.Project.Effects.IServo4)this.DecoderInternal).HasServo4ValueByRailComConsumption);
            }
        }

        public virtual bool IsServo4ValueByRailComConsumptionEnabled
        {
            get
            {
                // Reads true only while Servo4ValueBy equals "consumption". Setting the connector
                // or DCC analog channel mode to true makes it false again.
                return (this.File.Behavior.Servo4ValueBy.Equals("consumption"));
            }

            set
            {
                if (value)
                {
                    this.File.Behavior.Servo4ValueBy = "consumption";

                    if (this.DecoderInternal is PriteDor.Interfaces.Project.Effects.IServo4)
                        ((PriteDor.Interfaces.Project.Effects.IServo4)this.DecoderInternal).IsServo4ValueByRailComConsumptionEnabled = true;
                }

                this.OnPropertyChanged("IsServo4ValueByRailComConsumptionEnabled");
            }
        }

        public virtual ConfigurationVariable[] IsServo4ValueByRailComConsumptionEnabledCv
        {
            get
            {
                if (!(this.DecoderInternal is PriteDor.Interfaces.Project.Effects.IServo4))
                    return (null);

                return (((PriteDor.Interfaces.Project.Effects.IServo4)this.DecoderInternal).IsServo4ValueByRailComConsumptionEnabledCv);
            }
        }

        public virtual eConnectorLogical Servo4ValueByRailComConsumption
        {
            get
            {
                // Casts the stored value to eConnectorLogical on read. The setter stores the enum
                // value directly.
                return ((eConnectorLogical)this.File.Behavior.Servo4ValueByConsumption);
            }

            set
            {
                // Writes the file, then the decoder, and raises PropertyChanged last.
                this.File.Behavior.Servo4ValueByConsumption = value;

                if (this.DecoderInternal is PriteDor.Interfaces.Project.Effects.IServo4)
                    ((PriteDor.Interfaces.Project.Effects.IServo4)this.DecoderInternal).Servo4ValueByRailComConsumption = value;

                this.OnPropertyChanged("Servo4ValueByRailComConsumption");
            }
        }

        /// <summary>
        /// Returns null, not an empty array, when DecoderInternal is not an IServo4.
        /// </summary>
        public virtual eConnectorLogical[] Servo4PossibleRailComConsumption
        {
            get
            {
                if (!(this.DecoderInternal is PriteDor.Interfaces.Project.Effects.IServo4))
                    return (null);

                return (((PriteDor.Interfaces.Project.Effects.IServo4)this.DecoderInternal).Servo4PossibleRailComConsumption);
            }
        }

        public virtual ConfigurationVariable[] Servo4ValueByRailComConsumptionCv
        {
            get
            {
                if (!(this.DecoderInternal is PriteDor.Interfaces.Project.Effects.IServo4))
                    return (null);

                return (((PriteDor.Interfaces.Project.Effects.IServo4)this.DecoderInternal).Servo4ValueByRailComConsumptionCv);
            }
        }

        public virtual bool HasServo4ValueByDccAnalogChannel
        {
            get
            {
                if (!(this.DecoderInternal is PriteDor.Interfaces.Project.Effects.IServo4))
                    return (false);

                return (((PriteDor.Interfaces.Project.Effects.IServo4)this.DecoderInternal).HasServo4ValueByDccAnalogChannel);
            }
        }

        public virtual bool IsServo4ValueByDccAnalogChannelEnabled
        {
            get
            {
                // Reads true only while Servo4ValueBy equals "dcc_analog_channel".
                return (this.File.Behavior.Servo4ValueBy.Equals("dcc_analog_channel"));
            }

            set
            {
                if (value)
                {
                    // True writes the mode string and informs an IServo4 decoder. Whether false or
                    // true, only this property's change is announced.
                    this.File.Behavior.Servo4ValueBy = "dcc_analog_channel";

                    if (this.DecoderInternal is PriteDor.Interfaces.Project.Effects.IServo4)
                        ((PriteDor.Interfaces.Project.Effects.IServo4)this.DecoderInternal).IsServo4ValueByDccAnalogChannelEnabled = true;
                }

                this.OnPropertyChanged("IsServo4ValueByDccAnalogChannelEnabled");
            }
        }

        /// <summary>
        /// Configuration variables behind the DCC analog channel mode of servo 4. It is null
        /// without an IServo4 decoder.
        /// </summary>
        public virtual ConfigurationVariable[] IsServo4ValueByDccAnalogChannelEnabledCv
        {
            get
            {
                if (!(this.DecoderInternal is PriteDor.Interfaces.Project.Effects.IServo4))
                    return (null);

                return (((PriteDor.Interfaces.Project.Effects.IServo4)this.DecoderInternal).IsServo4ValueByDccAnalogChannelEnabledCv);
            }
        }
        #endregion

        }
}
