/*
 * Defines the collections that hold one simple function mapping's inputs and outputs: the function
 * keys that switch it, and the physical and logical connectors it drives. Each collection is an
 * ObservableCollection, so adding or removing entries raises change notifications. Each one
 * exposes GetList, which copies its contents into an array in collection order. The
 * physical-output collection passes direction-disable queries and changes to its owning mapping's
 * Decoder, while the logical-output collection reports direction disabling as unsupported.
 */
using BrilaTor;
using BrilaTor.Enums;
using PriteDor.Interfaces.CommandStation;
using PriteDor.Interfaces.Project;
using PriteDor.Interfaces.Project.BrakeControl;
using PriteDor.Interfaces.Project.Effects;
using PriteDor.Interfaces.Project.MotorControlTheory;
using PriteDor.Interfaces.Project.Protocol;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Resources;

namespace PriteDor.Models.Implementions
{
    public partial class ZendalixIntelliDrive : BaseDecoder, IDirectCurrent, IRailcom, IMfx, ISelectrix, IMM, IFunctionKeys, IFunctionKeyManipulation, IIntellimatic, IABC, IDC, IConstantBrakingDistance, IShuntingTango,
        IConnectors, IAdvancedConnectorSettings,IBlinkGenerator1, IFade, IEnergySavingLamp, INeonLight, IFireboxesFlicker, IExtendedBlinkGenerators, ICoupling, ISmokeUnit, IServo1, IServo2, 
        IBaseControlTheory, IDynamicPeriode, IAnalog, ISX, IPID, IEngineDirectCurrent, ILissy, IFunctionMappings, IErrorLog, IDecoderDetail, INotifyPropertyChanged, ISimulation, IPowerManagement, IReset, IEngineSpeedRate2, IEngineSpeedRate3
    {
        public partial class ZendalixIntelliDriveFunctionSimpleMapping : IFunctionMapping, INotifyPropertyChanged, IComparable<IFunctionMapping>
        {
            /// <summary>
            /// Holds the function keys that switch the mapping; GetList passes on only each key's
            /// Number, not the key objects.
            /// </summary>
            public class ZendalixIntelliDriveFunctionSimpleMappingOns : ObservableCollection<IFunctionKey>, IFunctionMappingOns
            {
                public byte[] GetList()
                {
                    // Collects one byte per key in collection order, so keys numbered 0, 3 and 5
                    // yield the array {0, 3, 5}; an empty collection yields an empty array.
                    List<byte> list = new List<byte>();
                    using (IEnumerator<IFunctionKey> enumerator = GetEnumerator())
                    {
                        while (enumerator.MoveNext())
                        {
                            IFunctionKey s = enumerator.Current;
                            list.Add(s.Number);
                        }
                    }
                    return list.ToArray();
                }
            }
        }

        public class ZendalixIntelliDriveFunctionMappingOutsPhysical : ObservableCollection<eConnectorName>, IFunctionMappingOutsPhysical
        {
            public ZendalixIntelliDriveFunctionSimpleMapping FunctionSimpleMapping { get; private set; }
            List<eConnectorPhysical> list = new List<eConnectorPhysical>();
            /// <summary>
            /// Keeps the owning mapping so that the direction-disable calls can reach its Decoder;
            /// it must be set to a mapping whose Decoder is non-null before IsDisabledInDirection
            /// or SetDisabledInDirection is called.
            /// </summary>
            public ZendalixIntelliDriveFunctionMappingOutsPhysical(ZendalixIntelliDriveFunctionSimpleMapping ZendalixIntelliDriveFunctionSimpleMapping)
            {
                FunctionSimpleMapping = ZendalixIntelliDriveFunctionSimpleMapping;
            }

            public bool CanDisableDirection(eConnectorName connector)
            {
                var allowed = new[]
                {
                    eConnectorPhysical.AUX1,
                    eConnectorPhysical.AUX2,
                    eConnectorPhysical.AUX3,
                    eConnectorPhysical.AUX4,
                    eConnectorPhysical.AUX5,
                    eConnectorPhysical.AUX6,
                    eConnectorPhysical.AUX7,
                };

                return Array.IndexOf(allowed, connector) > -1;
            }

            public bool? IsDisabledInDirection(eConnectorName connector)
            {
                // The per-direction state is stored on the decoder, not in this collection, so the
                // result is the decoder's current value and may be null.
                return FunctionSimpleMapping.Decoder.IsConnectorDisabledInDirection(connector);
            }

            public void SetDisabledInDirection(eConnectorName connector, bool? value)
            {
                // Writes straight through to the decoder, passing a null value on unchanged; this
                // collection keeps no copy of the setting.
                FunctionSimpleMapping.Decoder.SetConnectorDisabledInDirection(connector, value);
            }

            public eConnectorName[] GetList()
            {
                // Builds a snapshot, so later additions or removals do not change an array already
                // returned, and an empty collection gives an empty array.
                List<eConnectorName> list = new List<eConnectorName>();
                using (IEnumerator<eConnectorName> enumerator = GetEnumerator())
                {
                    while (enumerator.MoveNext())
                    {
                        eConnectorName s = enumerator.Current;
                        list.Add(s);
                    }
                }
                return list.ToArray();
            }
        }

        /// <summary>
        /// Logical outputs offer no direction disabling: CanDisableDirection always returns false,
        /// IsDisabledInDirection always returns null and SetDisabledInDirection does nothing with
        /// its arguments.
        /// </summary>
        public class ZendalixIntelliDriveFunctionMappingOutsLogical : ObservableCollection<eConnectorName>, IFunctionMappingOutsLogical
        {
            public ZendalixIntelliDriveFunctionSimpleMapping FunctionSimpleMapping { get; private set; }
            List<eConnectorLogical> list = new List<eConnectorLogical>();

            public ZendalixIntelliDriveFunctionMappingOutsLogical(ZendalixIntelliDriveFunctionSimpleMapping ZendalixIntelliDriveFunctionSimpleMapping)
            {
                FunctionSimpleMapping = ZendalixIntelliDriveFunctionSimpleMapping;
            }

            public bool CanDisableDirection(eConnectorName connector)
            {
                return false;
            }

            public bool? IsDisabledInDirection(eConnectorName connector)
            {
                // Null means that no direction state exists for logical outputs; it is neither
                // enabled nor disabled.
                return null;
            }

            public void SetDisabledInDirection(eConnectorName connector, bool? value)
            {
            }

            public eConnectorName[] GetList()
            {
                // Makes the same in-order snapshot copy as the physical collection's GetList, so
                // the caller gets an array that is separate from the collection.
                List<eConnectorName> list = new List<eConnectorName>();
                using (IEnumerator<eConnectorName> enumerator = GetEnumerator())
                {
                    while (enumerator.MoveNext())
                    {
                        eConnectorName s = enumerator.Current;
                        list.Add(s);
                    }
                }
                return list.ToArray();
            }
        }
    }
}
