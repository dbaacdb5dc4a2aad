/*
 * Exposes a decoder connector's second effect output as typed properties, and maps each one onto
 * bytes in the EffectA, EffectB, FlagsB, Param1B and Param2B configuration variables. Every read
 * falls back to DefaultValue when Value is null, and every setter raises change notifications for
 * the properties that read the same bits. FlagsB is a bitfield shared by the AutoOff2 properties:
 * bits 0-1 hold direction, bits 2-4 hold the stop, slow and fast speed stages, and bit 5 holds
 * re-on, while all writes preserve bits 6-7. Effect parameter metadata comes from an
 * AuxiliaryEffectInformation lookup that is cached and dropped whenever the effect code is set.
 */
using System;
using BrilaTor.Enums;
using BrilaTor.Extensions;
using BrilaTor.Models.Decoders;
using PriteDor.Interfaces.Project;
using PriteDor.Interfaces.Project.BrakeControl;
using PriteDor.Interfaces.Project.Effects;
using PriteDor.Interfaces.Project.MotorControlTheory;
using PriteDor.Interfaces.Project.Protocol;
using PriteDor.Interfaces.Project.Sound;

namespace PriteDor.Models.Implementions
{
	public partial class DrateViaDecoderXP5_1: BaseDecoder, IFunctionKeyEventTrigger1
	{
		public new partial class DrateViaDecoderXP5_1Connector: BaseDecoder.BaseDecoderConnector
		{
			/// <summary>
			/// Stored in EffectA as codes 20-23, which map to indexes 1-4. Any other code reads as
			/// 0, so EffectA = 22 gives 3 and EffectA = 15 gives 0.
			/// </summary>
			public override byte ExtendedBlinkGeneratorIndex
			{
				get
				{
					var value = EffectAConfigurationVariable.Value ?? EffectAConfigurationVariable.DefaultValue;
					switch (value)
					{
						case 20:
							return 1;
						case 21:
							return 2;
						case 22:
							return 3;
						case 23:
							return 4;
					}

					return 0;
				}
				set
				{
					// Drops the cached effect information because the EffectA code may change.
					auxiliaryEffects = null;
					switch (value)
					{
						case 1:
							EffectAConfigurationVariable.Value = 20;
							break;
						case 2:
							EffectAConfigurationVariable.Value = 21;
							break;
						case 3:
							EffectAConfigurationVariable.Value = 22;
							break;
						case 4:
							EffectAConfigurationVariable.Value = 23;
							break;
						// An index outside 1-4 clears EffectA only when it currently holds a code
						// in 20-23. That turns the extended blink off without overwriting an
						// unrelated effect code such as 15.
						default:
							if (Array.IndexOf(new byte[] { 20, 21, 22, 23 }, EffectAConfigurationVariable.Value) > -1)
							{
								EffectAConfigurationVariable.Value = 0;
							}
							break;
					}

					// LightEffect is notified as well, because the same EffectA code also decides
					// which effect LightEffect reports.
					OnPropertyChanged(nameof(LightEffect));
					OnPropertyChanged(nameof(ExtendedBlinkGeneratorIndex));
				}
			}

			public override bool HasAutoOff2 => true;

			public override bool IsAutoOff2TimeEnabled
			{
				// Auto-off counts as enabled when any of bits 0-4 is set, covering both direction
				// bits and all three speed stages. For example, FlagsB 0x24 gives 0x24 & 31 = 4,
				// which reads as enabled.
				get => ((FlagsBConfigurationVariable.Value ?? FlagsBConfigurationVariable.DefaultValue) & 31) > 0;
				set
				{
					// The write happens only on a real change, so enabling something already
					// enabled keeps a narrower existing setting such as a single direction.
					if (value != IsAutoOff2TimeEnabled)
					{
						if (value)
						{
							// Enabling sets bits 0-4 together, which gives both directions and all
							// speed stages.
							FlagsBConfigurationVariable.Value = (byte)((FlagsBConfigurationVariable.Value ?? FlagsBConfigurationVariable.DefaultValue) | 31);
						}
						else
						{
							// Disabling keeps only bits 6-7, so bit 5 (re-on) is cleared too. For
							// example, 0xE5 becomes 0xC0.
							FlagsBConfigurationVariable.Value = (byte)((FlagsBConfigurationVariable.Value ?? FlagsBConfigurationVariable.DefaultValue) & 192);
						}
					}

					// All the dependent properties decode the same FlagsB bits, so all of them are
					// renotified.
					OnPropertyChanged(nameof(IsAutoOff2TimeEnabled));
					OnPropertyChanged(nameof(AutoOff2TimeDirectional));
					OnPropertyChanged(nameof(AutoOff2TimeSpeedDependentStopEnabled));
					OnPropertyChanged(nameof(AutoOff2TimeSpeedDependentSlowEnabled));
					OnPropertyChanged(nameof(AutoOff2TimeSpeedDependentFastEnabled));
					OnPropertyChanged(nameof(AutoOff2TimeReOn));
				}
			}

			public override ConfigurationVariable[] IsAutoOff2TimeEnabledCv => new[] { new ConfigurationVariable(FlagsBConfigurationVariable, true) };

			public override eDirections? AutoOff2TimeDirectional
			{
				get
				{
					// Bits 0-1 decode as 2 for forward only and 1 for backward only. Both 3 (both
					// directions) and 0 (auto-off disabled) read as null.
					switch ((FlagsBConfigurationVariable.Value ?? FlagsBConfigurationVariable.DefaultValue) & 3)
					{
						case 2:
							return eDirections.Forward;
						case 1:
							return eDirections.Backward;
					}

					return null;
				}
				set
				{
					// Null sets both direction bits, meaning both directions, and leaves the other
					// bits untouched.
					if (value == null)
					{
						FlagsBConfigurationVariable.Value = (byte)((FlagsBConfigurationVariable.Value ?? FlagsBConfigurationVariable.DefaultValue) | 3);
					}
					else if (value == eDirections.Forward)
					{
						// Mask 252 clears both direction bits before one is set, so switching from
						// backward (1) to forward yields 2 rather than 3. An eDirections value
						// other than Forward or Backward writes nothing.
						FlagsBConfigurationVariable.Value = (byte)(((FlagsBConfigurationVariable.Value ?? FlagsBConfigurationVariable.DefaultValue) & 252) | 2);
					}
					else if (value == eDirections.Backward)
					{
						FlagsBConfigurationVariable.Value = (byte)(((FlagsBConfigurationVariable.Value ?? FlagsBConfigurationVariable.DefaultValue) & 252) | 1);
					}

					OnPropertyChanged(nameof(AutoOff2TimeDirectional));
					// A change of direction bits can change whether bits 0-4 are non-zero, so
					// IsAutoOff2TimeEnabled is renotified.
					OnPropertyChanged(nameof(IsAutoOff2TimeEnabled));
				}
			}

			public override ConfigurationVariable[] AutoOff2TimeDirectionalCv { get; }

			public override bool AutoOff2TimeSpeedDependentStopEnabled
			{
				// Bit 2 (value 4) marks the stop stage.
				get => ((FlagsBConfigurationVariable.Value ?? FlagsBConfigurationVariable.DefaultValue) & 4) > 0;
				set
				{
					if (value)
					{
						FlagsBConfigurationVariable.Value = (byte)((FlagsBConfigurationVariable.Value ?? FlagsBConfigurationVariable.DefaultValue) | 4);
					}
					else if (((FlagsBConfigurationVariable.Value ?? FlagsBConfigurationVariable.DefaultValue) & 24) > 0)
					{
						FlagsBConfigurationVariable.Value = (byte)((FlagsBConfigurationVariable.Value ?? FlagsBConfigurationVariable.DefaultValue) & 251);
					}

					OnPropertyChanged(nameof(AutoOff2TimeSpeedDependentStopEnabled));
					OnPropertyChanged(nameof(IsAutoOff2TimeEnabled));
				}
			}

			public override bool AutoOff2TimeSpeedDependentSlowEnabled
			{
				// Bit 3 (value 8) marks the slow stage.
				get => ((FlagsBConfigurationVariable.Value ?? FlagsBConfigurationVariable.DefaultValue) & 8) > 0;
				set
				{
					if (value)
					{
						FlagsBConfigurationVariable.Value = (byte)((FlagsBConfigurationVariable.Value ?? FlagsBConfigurationVariable.DefaultValue) | 8);
					}
					else if (((FlagsBConfigurationVariable.Value ?? FlagsBConfigurationVariable.DefaultValue) & 20) > 0)
					{
						FlagsBConfigurationVariable.Value = (byte)((FlagsBConfigurationVariable.Value ?? FlagsBConfigurationVariable.DefaultValue) & 247);
					}

					OnPropertyChanged(nameof(AutoOff2TimeSpeedDependentSlowEnabled));
					OnPropertyChanged(nameof(IsAutoOff2TimeEnabled));
				}
			}

			public override bool AutoOff2TimeSpeedDependentFastEnabled
			{
				// Bit 4 (value 16) marks the fast stage.
				get => ((FlagsBConfigurationVariable.Value ?? FlagsBConfigurationVariable.DefaultValue) & 16) > 0;
				set
				{
					if (value)
					{
						FlagsBConfigurationVariable.Value = (byte)((FlagsBConfigurationVariable.Value ?? FlagsBConfigurationVariable.DefaultValue) | 16);
					}
					else if (((FlagsBConfigurationVariable.Value ?? FlagsBConfigurationVariable.DefaultValue) & 12) > 0)
					{
						FlagsBConfigurationVariable.Value = (byte)((FlagsBConfigurationVariable.Value ?? FlagsBConfigurationVariable.DefaultValue) & 239);
					}

					OnPropertyChanged(nameof(AutoOff2TimeSpeedDependentFastEnabled));
					OnPropertyChanged(nameof(IsAutoOff2TimeEnabled));
				}
			}

			public override ConfigurationVariable[] AutoOff2TimeSpeedDependentCv { get; }


			public override bool AutoOff2TimeReOn
			{
				// Bit 5 (value 32) holds re-on. It sits outside the 0-4 mask, so it does not
				// affect IsAutoOff2TimeEnabled.
				get => ((FlagsBConfigurationVariable.Value ?? FlagsBConfigurationVariable.DefaultValue) & 32) > 0;
				set
				{
					if (value)
					{
						FlagsBConfigurationVariable.Value = (byte)((FlagsBConfigurationVariable.Value ?? FlagsBConfigurationVariable.DefaultValue) | 32);
					}
					else
					{
						FlagsBConfigurationVariable.Value = (byte)((FlagsBConfigurationVariable.Value ?? FlagsBConfigurationVariable.DefaultValue) & 223);
					}

					OnPropertyChanged(nameof(AutoOff2TimeReOn));
				}

			}

			public override ConfigurationVariable[] AutoOff2TimeReOnCv { get; }

			public override bool HasAutoOff2Time { get; }

			public override void AutoOff2TimeFactoryReset()
			{
			}

			public override bool HasLightEffect2 => true;

			/// <summary>
			/// The second output offers the same effect list as the first.
			/// </summary>
			public override eConnectorEffect[] PossibleLightEffects2 => PossibleLightEffects;

			public override eConnectorEffect LightEffect2
			{
				get
				{
					// EffectB codes 20-23 all read as WelderFlicker, and any unlisted code reads
					// as None.
					switch (EffectBConfigurationVariable.Value ?? EffectBConfigurationVariable.DefaultValue)
					{
						case 1:
							return eConnectorEffect.NonDimmable;
						case 2:
							return eConnectorEffect.DimmableFront;
						case 3:
							return eConnectorEffect.LightSweepFront;
						case 4:
							return eConnectorEffect.BlinkAFront;
						case 10:
							return eConnectorEffect.BlinkInverseFrontA;
						case 11:
							return eConnectorEffect.EndOfTrainA;
						case 12:
							return eConnectorEffect.Beacons;
						case 13:
							return eConnectorEffect.SoundActuator;
						case 14:
							return eConnectorEffect.Lightning;
						case 15:
							return eConnectorEffect.Flicker;
						case 16:
							return eConnectorEffect.MarsLight;
						case 17:
							return eConnectorEffect.FireboxFlicker;
						case 18:
							return eConnectorEffect.NeonLightOn;
						case 20:
						case 21:
						case 22:
						case 23:
							return eConnectorEffect.WelderFlicker;
						case 30:
							return eConnectorEffect.SpotlightFront;
						case 31:
							return eConnectorEffect.Fade;
						case 32:
							return eConnectorEffect.NeonLightOff;
						case 34:
							return eConnectorEffect.FadeLEDStep2;
						case 38:
							return eConnectorEffect.RandomFlickering;
						default:
							return eConnectorEffect.None;
					}
				}
				set
				{
					// Clears the cache so that AuxiliaryEffects2 is looked up again for the new
					// EffectB code.
					auxiliaryEffects2 = null;
					switch (value)
					{
						case eConnectorEffect.None:
							EffectBConfigurationVariable.Value = 0x00;
							break;
						case eConnectorEffect.NonDimmable:
							EffectBConfigurationVariable.Value = 0x01;
							break;
						case eConnectorEffect.DimmableFront:
							EffectBConfigurationVariable.Value = 0x02;
							break;
						case eConnectorEffect.LightSweepFront:
							EffectBConfigurationVariable.Value = 0x03;
							break;
						case eConnectorEffect.BlinkAFront:
							EffectBConfigurationVariable.Value = 0x04;
							break;
						case eConnectorEffect.BlinkInverseFrontA:
							EffectBConfigurationVariable.Value = 0x0a;
							break;
						case eConnectorEffect.EndOfTrainA:
							EffectBConfigurationVariable.Value = 0x0b;
							break;
						case eConnectorEffect.Beacons:
							EffectBConfigurationVariable.Value = 0x0c;
							break;
						case eConnectorEffect.SoundActuator:
							EffectBConfigurationVariable.Value = 0x0d;
							break;
						case eConnectorEffect.Lightning:
							EffectBConfigurationVariable.Value = 0x0e;
							break;
						case eConnectorEffect.Flicker:
							EffectBConfigurationVariable.Value = 0x0f;
							break;
						case eConnectorEffect.MarsLight:
							EffectBConfigurationVariable.Value = 0x10;
							break;
						case eConnectorEffect.FireboxFlicker:
							EffectBConfigurationVariable.Value = 0x11;
							break;
						case eConnectorEffect.NeonLightOn:
							EffectBConfigurationVariable.Value = 0x12;
							break;
						// Code 0x14 (20) is written only when EffectB does not already hold a
						// welder code, so an existing code of 21, 22 or 23 is kept.
						case eConnectorEffect.WelderFlicker:
							if (LightEffect2 != eConnectorEffect.WelderFlicker)
							{
								EffectBConfigurationVariable.Value = 0x14;
							}

							OnPropertyChanged(nameof(ExtendedBlinkGeneratorIndex));
							break;
						case eConnectorEffect.SpotlightFront:
							EffectBConfigurationVariable.Value = 0x1e;
							break;
						case eConnectorEffect.Fade:
							EffectBConfigurationVariable.Value = 0x1f;
							break;
						case eConnectorEffect.NeonLightOff:
							EffectBConfigurationVariable.Value = 0x20;
							break;
						case eConnectorEffect.FadeLEDStep2:
							EffectBConfigurationVariable.Value = 0x22;
							break;
						case eConnectorEffect.RandomFlickering:
							EffectBConfigurationVariable.Value = 0x26;
							break;
					}

					// An enum value missing from the switch leaves EffectB unchanged, but the
					// notifications below are still raised.
					OnPropertyChanged(nameof(LightEffect2));
					OnPropertyChanged(nameof(LightEffect2));
					// The effect code decides whether parameters exist, so the parameter
					// availability flags are renotified.
					OnPropertyChanged(nameof(HasCurrentLightEffect2Parameter1));
					OnPropertyChanged(nameof(HasCurrentLightEffect2Parameter2));
				}
			}

			public override ConfigurationVariable[] LightEffect2Cv => new []{ new ConfigurationVariable(EffectBConfigurationVariable, true) };

			/// <summary>
			/// Looked up lazily from the current EffectB code and kept until the LightEffect2
			/// setter clears it. When the lookup returns null, the parameter properties below fall
			/// back to defaults.
			/// </summary>
			public AuxiliaryEffectInformation AuxiliaryEffects2 => auxiliaryEffects2 ?? (auxiliaryEffects2 = AuxiliaryEffectInformation.GetAuxiliaryEffectInformation(EffectBConfigurationVariable.Value ?? EffectBConfigurationVariable.DefaultValue));

			/// <summary>
			/// Parameter 1 of the second output is described by the Pwm2 fields and stored in
			/// Param1B.
			/// </summary>
			public override bool HasCurrentLightEffect2Parameter1 => AuxiliaryEffects2 != null && AuxiliaryEffects2.HasPwm2;

			public override string CurrentLightEffect2Parameter1Translation => AuxiliaryEffects2 != null ? AuxiliaryEffects2.Pwm2Translation : string.Empty;

			/// <summary>
			/// Without effect information the range falls back to 0-1, the multiplier to 1.0 and
			/// the CV list to null.
			/// </summary>
			public override double CurrentLightEffect2Parameter1Minimum => AuxiliaryEffects2 == null ? 0 : AuxiliaryEffects2.Pwm2Min;

			public override double CurrentLightEffect2Parameter1Maximum => AuxiliaryEffects2 == null ? 1 : AuxiliaryEffects2.Pwm2Max;

			public override double CurrentLightEffect2Parameter1
			{
				// Reads as 0 when the effect has no information, whatever Param1B holds.
				get => AuxiliaryEffects2 != null ? Param1BConfigurationVariable.Value ?? Param1BConfigurationVariable.DefaultValue : 0;
				set
				{
					if (AuxiliaryEffects2 != null)
					{
						// The cast drops any fraction, so 12.7 is stored as 12. Without effect
						// information the write is skipped, but the notification is still raised.
						Param1BConfigurationVariable.Value = (byte)value;
					}

					OnPropertyChanged(nameof(CurrentLightEffect2Parameter1));
				}
			}

			public override double CurrentLightEffect2Parameter1Multiplier => AuxiliaryEffects2 != null ? AuxiliaryEffects2.Pwm2Factor : 1.0;

			public override ConfigurationVariable[] CurrentLightEffect2Parameter1Cv => AuxiliaryEffects2 != null ? new[] { new ConfigurationVariable(Param1BConfigurationVariable, true) } : null;

			/// <summary>
			/// Parameter 2 of the second output is described by the Pwm3 fields and stored in
			/// Param2B.
			/// </summary>
			public override bool HasCurrentLightEffect2Parameter2 => AuxiliaryEffects2 != null && AuxiliaryEffects2.HasPwm3;

			public override string CurrentLightEffect2Parameter2Translation => AuxiliaryEffects2 != null ? AuxiliaryEffects2.Pwm3Translation : string.Empty;

			public override double CurrentLightEffect2Parameter2Minimum => AuxiliaryEffects2 == null ? 0 : AuxiliaryEffects2.Pwm3Min;

			public override double CurrentLightEffect2Parameter2Maximum => AuxiliaryEffects2 == null ? 1 : AuxiliaryEffects2.Pwm3Max;

			public override double CurrentLightEffect2Parameter2
			{
				get => AuxiliaryEffects2 != null ? Param2BConfigurationVariable.Value ?? Param2BConfigurationVariable.DefaultValue : 0;
				set
				{
					if (AuxiliaryEffects2 != null)
					{
						// The cast drops any fraction. Without effect information the write is
						// skipped, but the notification is still raised.
						Param2BConfigurationVariable.Value = (byte)value;
					}

					OnPropertyChanged(nameof(CurrentLightEffect2Parameter2));
				}
			}

			public override double CurrentLightEffect2Parameter2Multiplier => AuxiliaryEffects2 != null ? AuxiliaryEffects2.Pwm3Factor : 1.0;

			public override ConfigurationVariable[] CurrentLightEffect2Parameter2Cv => AuxiliaryEffects2 != null ? new[] { new ConfigurationVariable(Param2BConfigurationVariable, true) } : null;

			public override bool HasTurnOnEffect2 => true;

			/// <summary>
			/// The second output offers the same turn-on effects as the first.
			/// </summary>
			public override eConnectorTurnOnEffect[] PossibleTurnOnEffects2 => PossibleTurnOnEffects;

		}

	}
}
