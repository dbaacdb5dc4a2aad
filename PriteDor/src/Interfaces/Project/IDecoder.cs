/*
 * Wraps a BrilaTor decoder with a store-changes flag, an event for its changes, and an
 * asynchronous command returning bool.
 */
using System;
using System.ComponentModel;
using System.Threading.Tasks;
using BrilaTor.Interfaces.Decoder;

namespace PriteDor.Interfaces.Project
{
	public interface IDecoder : INotifyPropertyChanged
	{
		BrilaTor.Interfaces.Decoder.IDecoder Decoder { get; }
		bool HasStoreChangesState { get; }
		bool StoreChangesState { get; set; }
		event EventHandler<EventArgs> StoreChangesStateChanged;
		Task<bool> OnStoreChangesCommand();
	}
}
