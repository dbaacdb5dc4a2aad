/*
 * Describes complex function mapping. IFunctionMappings reports whether complex mapping is
 * supported and enabled, converts a simple mapping asynchronously, and lists, adds and removes
 * IFunctionMapping entries. Each entry holds key lists for Ons and Offs, optional driving and
 * direction values, and three observable output lists: physical connectors, logical connectors and
 * sound slots.
 */
using BrilaTor.Enums;
using PriteDor.Models;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace PriteDor.Interfaces.Project
{
    #region Complex mapping

    /// <summary>
    /// Implements IComparable&lt;IFunctionMapping&gt;, so a list of mappings can be sorted with the
    /// default comparer; Index is read-only.
    /// </summary>
    public interface IFunctionMapping : System.ComponentModel.INotifyPropertyChanged, IComparable<IFunctionMapping>
    {
        int Index
        { get; }
        string Name
        { get; set; }

        bool CanRemove
        { get; }
        /// <summary>
        /// Remove and Truncate both report their outcome as a bool instead of returning nothing.
        /// </summary>
        bool Remove();
        bool Truncate();

        bool IsOnsMultiSelect
        { get; }

        IFunctionKey[] PossibleSwitchingFunctions
        { get; }

        #region on
        IFunctionMappingOns Ons
        { get; }
        ConfigurationVariable[] OnsCv
        { get; }
        #endregion

        #region off

        bool HasOffs
        { get; }
        IFunctionMappingOffs Offs
        { get; }
        ConfigurationVariable[] OffsCv
        { get; }

         bool HasShiftMode
        { get; }
        bool IsShiftMode
        { get; set; }
        ConfigurationVariable[] IsShiftModeCv
        { get; }
        #endregion


        #region driving

        bool HasDriving
        { get; }
        /// <summary>
        /// Nullable, so true, false and null are three distinct values, with null meaning no value
        /// is set for this entry.
        /// </summary>
        bool? Driving
        { get; set; }
        ConfigurationVariable[] DrivingCv
        { get; }

        #endregion

        #region direction

        bool HasDirection
        { get; }
        /// <summary>
        /// Nullable as well, so a mapping can leave its direction unset.
        /// </summary>
        eDirections? Direction
        { get; set; }
        ConfigurationVariable[] DirectionCv
        { get; }

        #endregion
         
        #region physical outs

        /// <summary>
        /// Each output kind pairs a Possible array with an observable list, and all three kinds
        /// share the single OutsCv array.
        /// </summary>
        eConnectorName[] PossibleOutsPhysical
        { get; }

        IFunctionMappingOutsPhysical OutsPhysical
        { get; }

        #endregion

        #region logical outs

        eConnectorName[] PossibleOutsLogical
        { get; }

        IFunctionMappingOutsLogical OutsLogical
        { get; }

        #endregion

        #region sound

        Sound.ISoundslot[] PossibleOutsSound
        { get; }

        IFunctionMappingOutsSound OutsSound
        { get; }

        #endregion

        #region Outs cv

        ConfigurationVariable[] OutsCv
        { get; }

        #endregion


        #region FunctionMappingInfo

        bool HasFunctionMappingInfo
        { get; }

        string FunctionMappingInfo
        { get; }

        #endregion

        #region Out sound flag

        /// <summary>
        /// A byte rather than a bool, so it can hold more than two states.
        /// </summary>
        byte OutSoundFlag
        { get; set; }
        ConfigurationVariable[] OutSoundFlagCv
        { get; }

        #endregion
    }

    /// <summary>
    /// GetList returns a byte array rather than the IFunctionKey items the list itself holds; Offs
    /// below has the same shape.
    /// </summary>
    public interface IFunctionMappingOns : System.Collections.Specialized.INotifyCollectionChanged, System.Collections.Generic.IList<IFunctionKey>
    {
        byte[] GetList();
    }

    public interface IFunctionMappingOffs : System.Collections.Specialized.INotifyCollectionChanged, System.Collections.Generic.IList<IFunctionKey>
    {
        byte[] GetList();
    }

    public interface IFunctionMappingOutsPhysical : System.Collections.Specialized.INotifyCollectionChanged, System.Collections.Generic.IList<eConnectorName>, System.Collections.Generic.IReadOnlyCollection<eConnectorName>
    {
        /// <summary>
        /// One Count for both base collections, so callers can read it without a cast.
        /// </summary>
        new int Count { get; }
        /// <summary>
        /// Physical and logical outs return eConnectorName values here, while OutsSound below
        /// returns bytes.
        /// </summary>
        eConnectorName[] GetList();
    }

    public interface IFunctionMappingOutsLogical : System.Collections.Specialized.INotifyCollectionChanged, System.Collections.Generic.IList<eConnectorName>, System.Collections.Generic.IReadOnlyCollection<eConnectorName>
    {
        /// <summary>
        /// One Count for both base collections, so callers can read it without a cast.
        /// </summary>
        new int Count { get; }
        eConnectorName[] GetList();
    }

    public interface IFunctionMappingOutsSound : System.Collections.Specialized.INotifyCollectionChanged, System.Collections.Generic.IList<Sound.ISoundslot>, System.Collections.Generic.IReadOnlyCollection<Sound.ISoundslot>
    {
        /// <summary>
        /// One Count for both base collections, so callers can read it without a cast.
        /// </summary>
        new int Count { get; }
        byte[] GetList();
    }
     

    public interface IFunctionMappings
    {

        #region complex mapping

        bool HasFunctionMapping
        { get; }

        #region convert simple to complex

        bool IsComplexMappingSupported
        { get; }
        bool IsComplexMappingEnabled
        { get; set; }
        ConfigurationVariable[] IsComplexMappingEnabledCv
        { get; }

        /// <summary>
        /// Asynchronous; the bool result is only available once the task is awaited.
        /// </summary>
        Task<bool> ConvertSimpleMappingToComplexMapping();
        #endregion

        bool CanAddFunctionMapping
        { get; }

        IFunctionMapping[] GetFunctionMappings();
        IFunctionMapping AddFunctionMapping();
        void RemoveFunctionMapping(IFunctionMapping functionMapping);
 		#region Mapping sound flag

        /// <summary>
        /// The only member of this region; the flag value itself is OutSoundFlag on each
        /// IFunctionMapping.
        /// </summary>
        bool HasMappingSoundFlag
        { get; }

        #endregion

        #endregion
    }

    #endregion
}
