/*
 * IEquipments offers a Has flag, arrays of equipment and connectors, and a shared base image. Each
 * IEquipment reports an image, a type and a connector state and implements property-change
 * notification. Test auxiliaries are set and cleared by connector name.
 */
using PriteDor.Models;
using BrilaTor.Models.SolderaProductDatabase;
using BrilaTor.Enums;
using System;

namespace PriteDor.Interfaces.Project
{
    public interface IEquipment: System.ComponentModel.INotifyPropertyChanged
    {

        Graphic Image
        { get; }

        eEquipmentType Type
        { get; }
        eConnectorState State
        { get; }

    }
    public interface IEquipments
    {
        bool HasEquipments
        { get; }

        IEquipment[] GetEquipments(); 
        IConnector[] GetEquipmentConnectors();

        Graphic EquipmentsBaseImage
        { get; }
         
        void SetTestEquipmentAuxiliary(eConnectorName connector);
        void ClearTestEquipmentAuxiliary(eConnectorName connector);
    }



}
