/*
 * Groups a decoder's connectors and the switches that span all of them. GetConnectors returns the
 * full IConnector array, while GetInputConnector1 and GetInputConnector2 each return a single
 * connector. The switches follow the Can or Has guard, value and ConfigurationVariable array
 * shape.
 */
using BrilaTor.Enums;
using PriteDor.Models;

namespace PriteDor.Interfaces.Project
{
	public interface IConnectors
	{
		bool HasConnectors { get; }
		IConnector[] GetConnectors();
		IConnector GetInputConnector1();
		IConnector GetInputConnector2();

		bool HasConnectorsLogicalSeparateConfiguration { get; }
		bool CanInterchangeFrontRearLights { get; }
		bool AreFrontRearLightsInterchanged { get; set; }
		ConfigurationVariable[] AreFrontRearLightsInterchangedCv { get; }

		/// <summary>
		/// The two Aux8 logic flags have no ConfigurationVariable array of their own, unlike the
		/// other switches here.
		/// </summary>
		bool HasAux8 { get; }
		bool UseAux8ConnectorForLogicOutput { get; set; }
		bool UseAux8ConnectorForLogicInput { get; set; }
		bool CanUseHighPwmFrequency { get; }
		bool UseHighPwmFrequency { get; set; }
		string UseHighPwmFrequencyText { get; }
		ConfigurationVariable[] UseHighPwmFrequencyCv { get; }
		bool CanUseSusiConnectorsAsLogicOutputs { get; }
		bool UseSusiConnectorsAsLogicOutputs { get; set; }
		ConfigurationVariable[] UseSusiConnectorsAsLogicOutputsCv { get; }
		bool CanUseSusiConnectorsAsLogicInputs { get; }
		bool UseSusiConnectorsAsLogicInputs { get; set; }
		ConfigurationVariable[] SusiConnectorsAsLogicInputsCv { get; }
		bool CanUseSusiConnectorsAsServos { get; }
		bool UseSusiConnectorsAsServos { get; set; }
		ConfigurationVariable[] UseSusiConnectorsAsServosCv { get; }

		/// <summary>
		/// The smoke-unit trigger is a byte with a uint Maximum and its own factory reset.
		/// </summary>
		bool HasSmokeUnitCalibrationWheelTrigger { get; }
		byte SmokeUnitCalibrationWheelTrigger { get; set; }
		uint SmokeUnitCalibrationWheelTriggerMaximum { get; }
		double SmokeUnitCalibrationWheelTriggerMultiplier { get; }
		ConfigurationVariable[] SmokeUnitCalibrationWheelTriggerCv { get; }
		void SmokeUnitCalibrationWheelTriggerFactoryReset();
	}
}
