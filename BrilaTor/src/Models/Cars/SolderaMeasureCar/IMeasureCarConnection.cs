/*
 * Measure-car link contract: a connection type, a name, and async connect, disconnect and raw-byte
 * send, each returning bool. There is also a receive event plus a public raiser whose data
 * defaults to null.
 */
using System;
using System.Threading.Tasks;

namespace BrilaTor.Models.Cars.SolderaMeasureCar
{
    public interface IMeasureCarConnection
    {
        eMeasureCarConnectionType ConnectionType { get; }
        string Name { get; }

        Task<bool> Connect();

        Task<bool> Disconnect();

        bool IsConnected { get; }

        Task<bool> SendCommand(byte[] data);

        event EventHandler<MeasureCarConnectionReceiveDataEventArgs> MeasureCarConnectionReceiveData;
        void OnMeasureCarConnectionReceiveData(byte[] data = null);
    }
}
