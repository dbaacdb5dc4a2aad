/*
 * Exposes localized label text as static read-only properties, each bound to one fixed resource
 * key of the form "label.<name>". Every getter passes its key and the shared resourceCulture to
 * the shared ResourceManager, so the culture set there decides the language of all labels at once.
 * The properties store nothing: each read runs a fresh lookup, so a change of culture shows on the
 * next read of any label. Each property name is its key with the dot after "label" turned into an
 * underscore, and the two must stay in step with the stored resource names.
 */
namespace BrilaTor.Translation
{
    internal partial class TranslationResource
    {
        /// <summary>
        /// The getter hands its key and resourceCulture to ResourceManager.GetString. When that
        /// culture is null, GetString uses the calling thread's current UI culture, so the same
        /// property can yield different text on two threads with different UI cultures.
        /// </summary>
        internal static string label_motorControlDynamicPeriodIIMaximumSpeed {
            get {
                // If the requested culture's resources lack this key, the lookup walks the culture
                // fallback chain, for example de-AT, then de, then the neutral resources. It
                // returns null only when even the neutral set has no entry under this name.
                return ResourceManager.GetString("label.motorControlDynamicPeriodIIMaximumSpeed", resourceCulture);
            }
        }
        
        /// <summary>
        /// Lookup is by exact name. Unless IgnoreCase is switched on for the ResourceManager, a key
        /// that differs only in letter case, such as
        /// "label.motorcontrolDynamicPeriodIMinimumSpeed", finds nothing and the property returns
        /// null.
        /// </summary>
        internal static string label_motorControlDynamicPeriodIMinimumSpeed {
            get {
                return ResourceManager.GetString("label.motorControlDynamicPeriodIMinimumSpeed", resourceCulture);
            }
        }
        
        /// <summary>
        /// The key text after "label." is copied from the stored resource name as it stands.
        /// Renaming this property does not rename the resource, so a change to one side without the
        /// other makes the lookup return null.
        /// </summary>
        internal static string label_motorControlEmkCutout {
            get {
                return ResourceManager.GetString("label.motorControlEmkCutout", resourceCulture);
            }
        }
        
        /// <summary>
        /// This key and the next one share the prefix "label.motorControlFixedPeriod", but they are
        /// separate entries. A translation can supply one without the other, and only the absent
        /// one falls back to the neutral text.
        /// </summary>
        internal static string label_motorControlFixedPeriod {
            get {
                return ResourceManager.GetString("label.motorControlFixedPeriod", resourceCulture);
            }
        }
        
        /// <summary>
        /// The key spells "Periode" where the previous key spells "Period", and each is matched
        /// literally. Making the two spellings agree in code alone would send this getter to a name
        /// the resource file does not hold.
        /// </summary>
        internal static string label_motorControlFixedPeriodeDuration {
            get {
                return ResourceManager.GetString("label.motorControlFixedPeriodeDuration", resourceCulture);
            }
        }
        
        /// <summary>
        /// A key's length has no effect on the result. Only exact equality with the stored name
        /// matters, so even a long descriptive key must be reproduced character for character.
        /// </summary>
        internal static string label_motorControlFlatteningCharacteristicCurveNearTargetSpeed {
            get {
                return ResourceManager.GetString("label.motorControlFlatteningCharacteristicCurveNearTargetSpeed", resourceCulture);
            }
        }
        
        /// <summary>
        /// The returned text is plain label content. No value such as a voltage is read or held
        /// here, and GetString does no formatting, so any number shown beside the label has to come
        /// from the caller.
        /// </summary>
        internal static string label_motorControlIncreaseMinimumControlVoltage {
            get {
                return ResourceManager.GetString("label.motorControlIncreaseMinimumControlVoltage", resourceCulture);
            }
        }
        
        /// <summary>
        /// Each property reads its key again on every access instead of keeping the first result.
        /// Text cached by a caller does not follow a later culture change, while reading the
        /// property again does.
        /// </summary>
        internal static string label_motorControlKickPulse {
            get {
                return ResourceManager.GetString("label.motorControlKickPulse", resourceCulture);
            }
        }
        
        /// <summary>
        /// The name stands as it is stored. Lookup treats it as an opaque string, so the single
        /// capital after "motorControl" has no meaning to the ResourceManager.
        /// </summary>
        internal static string label_motorControlKPeriod {
            get {
                return ResourceManager.GetString("label.motorControlKPeriod", resourceCulture);
            }
        }
        
        /// <summary>
        /// Keys in the "motorControl" group are independent entries that share only a prefix.
        /// Nothing groups them at run time, so a screen listing them must read each property by
        /// name.
        /// </summary>
        internal static string label_motorControlMeasurementOffsetMotorBEMF {
            get {
                return ResourceManager.GetString("label.motorControlMeasurementOffsetMotorBEMF", resourceCulture);
            }
        }
        
        /// <summary>
        /// The getter returns only label text. Limits such as a minimum length are not stored or
        /// enforced here; they belong to whatever edits the underlying setting.
        /// </summary>
        internal static string label_motorControlMinimumPwmPacketLength {
            get {
                return ResourceManager.GetString("label.motorControlMinimumPwmPacketLength", resourceCulture);
            }
        }
        
        /// <summary>
        /// "Adaptiv" is part of the stored name exactly as written. A lookup under any other
        /// spelling of that word yields null, and this property carries no fallback text of its
        /// own.
        /// </summary>
        internal static string label_motorControlMinMaxAdaptivEnabled {
            get {
                return ResourceManager.GetString("label.motorControlMinMaxAdaptivEnabled", resourceCulture);
            }
        }
        
        /// <summary>
        /// When resourceCulture names a culture with no satellite resources at all, GetString falls
        /// back to the neutral resources. This label then appears in the neutral language instead
        /// of failing.
        /// </summary>
        internal static string label_motorControlMotorType {
            get {
                return ResourceManager.GetString("label.motorControlMotorType", resourceCulture);
            }
        }
        
        internal static string label_motorControlOffset {
            get {
                return ResourceManager.GetString("label.motorControlOffset", resourceCulture);
            }
        }
        
        internal static string label_motorControlOffsetFastPushDown {
            get {
                return ResourceManager.GetString("label.motorControlOffsetFastPushDown", resourceCulture);
            }
        }
        
        internal static string label_motorControlPid {
            get {
                return ResourceManager.GetString("label.motorControlPid", resourceCulture);
            }
        }
        
        /// <summary>
        /// The one-letter suffix is the only difference between this key and its siblings. A caller
        /// choosing among them at run time must branch over the three properties, because no
        /// indexed accessor exists.
        /// </summary>
        internal static string label_motorControlPidD {
            get {
                return ResourceManager.GetString("label.motorControlPidD", resourceCulture);
            }
        }
        
        internal static string label_motorControlPidI {
            get {
                return ResourceManager.GetString("label.motorControlPidI", resourceCulture);
            }
        }
        
        internal static string label_motorControlPidP {
            get {
                return ResourceManager.GetString("label.motorControlPidP", resourceCulture);
            }
        }
        
        /// <summary>
        /// Four keys cover each pairing of Falling or Rising with Analog or Digital. For example, a
        /// rising limit in digital mode reads label_motorControlProportionalRisingLimitDigital, and
        /// each of the four resolves on its own.
        /// </summary>
        internal static string label_motorControlProportionalFallingLimitAnalog {
            get {
                return ResourceManager.GetString("label.motorControlProportionalFallingLimitAnalog", resourceCulture);
            }
        }
        
        internal static string label_motorControlProportionalFallingLimitDigital {
            get {
                return ResourceManager.GetString("label.motorControlProportionalFallingLimitDigital", resourceCulture);
            }
        }
        
        /// <summary>
        /// The rising and falling variants are not derived from one another. Translating "Falling"
        /// does not supply "Rising", so each of the four entries needs its own text in every
        /// language that should show it.
        /// </summary>
        internal static string label_motorControlProportionalRisingLimitAnalog {
            get {
                return ResourceManager.GetString("label.motorControlProportionalRisingLimitAnalog", resourceCulture);
            }
        }
        
        internal static string label_motorControlProportionalRisingLimitDigital {
            get {
                return ResourceManager.GetString("label.motorControlProportionalRisingLimitDigital", resourceCulture);
            }
        }
        
        internal static string label_motorControlSlowerAutomaticAdaptationOfParameterP {
            get {
                return ResourceManager.GetString("label.motorControlSlowerAutomaticAdaptationOfParameterP", resourceCulture);
            }
        }
        
        /// <summary>
        /// The name stands as stored. The base key and its Lower and Upper hysteresis variants
        /// below resolve independently, in the same way as the other prefixed groups.
        /// </summary>
        internal static string label_motorControlSx {
            get {
                return ResourceManager.GetString("label.motorControlSx", resourceCulture);
            }
        }
        
        internal static string label_motorControlSxLowerHysteresis {
            get {
                return ResourceManager.GetString("label.motorControlSxLowerHysteresis", resourceCulture);
            }
        }
        
        internal static string label_motorControlSxUpperHysteresis {
            get {
                return ResourceManager.GetString("label.motorControlSxUpperHysteresis", resourceCulture);
            }
        }
        
        /// <summary>
        /// Every getter in this class follows one pattern: a fixed string key plus the shared
        /// culture. Adding a label means adding a stored resource under "label.&lt;name&gt;" and a
        /// property whose return uses exactly that key.
        /// </summary>
        internal static string label_newFunctionMapping {
            get {
                return ResourceManager.GetString("label.newFunctionMapping", resourceCulture);
            }
        }
        
        /// <summary>
        /// The text comes back exactly as stored. Whether it is shown, and when, depends on the
        /// caller; the property itself has no knowledge of which devices are present.
        /// </summary>
        internal static string label_noCommandStationsAvailable {
            get {
                return ResourceManager.GetString("label.noCommandStationsAvailable", resourceCulture);
            }
        }
        
        internal static string label_noCvChanges {
            get {
                return ResourceManager.GetString("label.noCvChanges", resourceCulture);
            }
        }
        
        /// <summary>
        /// An entry whose stored value is the empty string yields the empty string, not null.
        /// Callers that test for null to detect a missing translation will not catch an empty
        /// value.
        /// </summary>
        internal static string label_notificationIsEmpty {
            get {
                return ResourceManager.GetString("label.notificationIsEmpty", resourceCulture);
            }
        }
        
        /// <summary>
        /// "label.off" and "label.on" are the shortest keys here, and they are two separate
        /// entries. A culture can translate one and not the other, and the untranslated one then
        /// shows the neutral text.
        /// </summary>
        internal static string label_off {
            get {
                return ResourceManager.GetString("label.off", resourceCulture);
            }
        }
        
        internal static string label_on {
            get {
                return ResourceManager.GetString("label.on", resourceCulture);
            }
        }
        
        /// <summary>
        /// Like every property here, this getter has no setter. Label text changes only through the
        /// resource files or through the culture passed to the lookup.
        /// </summary>
        internal static string label_openProject {
            get {
                return ResourceManager.GetString("label.openProject", resourceCulture);
            }
        }
        
        /// <summary>
        /// The measuring-car keys share the "drateViaMeasureCar" prefix exactly as stored. The
        /// prefix is part of the lookup key, and the getter treats it as opaque text.
        /// </summary>
        internal static string label_drateViaMeasureCarAddress {
            // The getter itself behaves like every other one: a single GetString call with the
            // fixed key and the shared culture, with no extra handling for this group.
            get {
                return ResourceManager.GetString("label.drateViaMeasureCarAddress", resourceCulture);
            }
        }
        
        internal static string label_drateViaMeasureCarBattery {
            get {
                return ResourceManager.GetString("label.drateViaMeasureCarBattery", resourceCulture);
            }
        }
        
        internal static string label_drateViaMeasureCarDistance {
            get {
                return ResourceManager.GetString("label.drateViaMeasureCarDistance", resourceCulture);
            }
        }
        
        internal static string label_drateViaMeasureCarFirmware {
            get {
                return ResourceManager.GetString("label.drateViaMeasureCarFirmware", resourceCulture);
            }
        }
        
        internal static string label_drateViaMeasureCarGrade {
            get {
                return ResourceManager.GetString("label.drateViaMeasureCarGrade", resourceCulture);
            }
        }
        
        /// <summary>
        /// This key and label_drateViaMeasureCarLocoAddressAuto below differ only by the trailing
        /// "Auto". Both must exist under their exact names, because neither is a prefix match for
        /// the other.
        /// </summary>
        internal static string label_drateViaMeasureCarLocoAddress {
            get {
                return ResourceManager.GetString("label.drateViaMeasureCarLocoAddress", resourceCulture);
            }
        }
        
        internal static string label_drateViaMeasureCarLocoAddressAuto {
            get {
                return ResourceManager.GetString("label.drateViaMeasureCarLocoAddressAuto", resourceCulture);
            }
        }
        
        internal static string label_drateViaMeasureCarLocoSpeed {
            get {
                return ResourceManager.GetString("label.drateViaMeasureCarLocoSpeed", resourceCulture);
            }
        }
        
        internal static string label_drateViaMeasureCarRadius {
            get {
                return ResourceManager.GetString("label.drateViaMeasureCarRadius", resourceCulture);
            }
        }
        
        internal static string label_drateViaMeasureCarSlope {
            get {
                return ResourceManager.GetString("label.drateViaMeasureCarSlope", resourceCulture);
            }
        }
        
        internal static string label_drateViaMeasureCarSpeed {
            get {
                return ResourceManager.GetString("label.drateViaMeasureCarSpeed", resourceCulture);
            }
        }
        
        /// <summary>
        /// Time, speed and voltage labels here return text only. Any unit shown must be part of the
        /// stored string or be added by the caller, since nothing here appends one.
        /// </summary>
        internal static string label_drateViaMeasureCarTime {
            get {
                return ResourceManager.GetString("label.drateViaMeasureCarTime", resourceCulture);
            }
        }
        
        internal static string label_drateViaMeasureCarVoltage {
            get {
                return ResourceManager.GetString("label.drateViaMeasureCarVoltage", resourceCulture);
            }
        }
        
        /// <summary>
        /// Fallback works per key, not per resource set. A culture that defines this entry shows
        /// it, even when most other labels in the same view come from the neutral resources.
        /// </summary>
        internal static string label_pleaseSelect {
            get {
                return ResourceManager.GetString("label.pleaseSelect", resourceCulture);
            }
        }
        
        internal static string label_powerBatteryChargingEnabled {
            get {
                return ResourceManager.GetString("label.powerBatteryChargingEnabled", resourceCulture);
            }
        }
        
        internal static string label_powerBatteryFastCharging {
            get {
                return ResourceManager.GetString("label.powerBatteryFastCharging", resourceCulture);
            }
        }
        
        internal static string label_powerLostBatteryTimeout {
            get {
                return ResourceManager.GetString("label.powerLostBatteryTimeout", resourceCulture);
            }
        }
        
        /// <summary>
        /// Four keys share "label.powerLostBatteryTimeout". The base key and the Active,
        /// Information and Value variants carry no parent–child link at run time; each is looked up
        /// by its full name.
        /// </summary>
        internal static string label_powerLostBatteryTimeoutActive {
            get {
                return ResourceManager.GetString("label.powerLostBatteryTimeoutActive", resourceCulture);
            }
        }
        
        /// <summary>
        /// An informational text may be longer than a typical label, but it passes through
        /// unchanged. GetString does not wrap, trim or substitute placeholders.
        /// </summary>
        internal static string label_powerLostBatteryTimeoutInformation {
            get {
                return ResourceManager.GetString("label.powerLostBatteryTimeoutInformation", resourceCulture);
            }
        }
        
        internal static string label_powerLostBatteryTimeoutValue {
            get {
                return ResourceManager.GetString("label.powerLostBatteryTimeoutValue", resourceCulture);
            }
        }
        
        internal static string label_powerLostDataTimeout {
            get {
                return ResourceManager.GetString("label.powerLostDataTimeout", resourceCulture);
            }
        }
        
        internal static string label_powerLostFunctionStateRecover {
            get {
                return ResourceManager.GetString("label.powerLostFunctionStateRecover", resourceCulture);
            }
        }
        
        internal static string label_powerManagementBatteryChargingOffset {
            get {
                return ResourceManager.GetString("label.powerManagementBatteryChargingOffset", resourceCulture);
            }
        }
        
        internal static string label_powerManagementSpeedRecover {
            get {
                return ResourceManager.GetString("label.powerManagementSpeedRecover", resourceCulture);
            }
        }
        
        /// <summary>
        /// Each print label is fetched when its property is read. A page assembled after a culture
        /// switch uses the new language for every property read from then on, while strings
        /// captured earlier keep the old language.
        /// </summary>
        internal static string label_printAddress {
            get {
                return ResourceManager.GetString("label.printAddress", resourceCulture);
            }
        }
        
        internal static string label_printFunctionKeyCondition {
            get {
                return ResourceManager.GetString("label.printFunctionKeyCondition", resourceCulture);
            }
        }
        
        internal static string label_printFunctionKeyName {
            get {
                return ResourceManager.GetString("label.printFunctionKeyName", resourceCulture);
            }
        }
        
        internal static string label_printFunctionKeyNumber {
            get {
                return ResourceManager.GetString("label.printFunctionKeyNumber", resourceCulture);
            }
        }
        
        internal static string label_printFunctionKeyOutput {
            get {
                return ResourceManager.GetString("label.printFunctionKeyOutput", resourceCulture);
            }
        }
        
        /// <summary>
        /// "label.printFunctionKeys" differs from the singular "printFunctionKey…" keys around it
        /// by one letter. Exact matching keeps them apart, so each needs its own entry.
        /// </summary>
        internal static string label_printFunctionKeys {
            get {
                return ResourceManager.GetString("label.printFunctionKeys", resourceCulture);
            }
        }
        
        internal static string label_printFunctionKeySymbol {
            get {
                return ResourceManager.GetString("label.printFunctionKeySymbol", resourceCulture);
            }
        }
        
        internal static string label_printHardware {
            get {
                return ResourceManager.GetString("label.printHardware", resourceCulture);
            }
        }
        
        internal static string label_printName {
            get {
                return ResourceManager.GetString("label.printName", resourceCulture);
            }
        }
        
        /// <summary>
        /// Label text and project data are separate. This getter returns only the caption; the
        /// project's own name or values are supplied elsewhere and are never translated here.
        /// </summary>
        internal static string label_printProject {
            get {
                return ResourceManager.GetString("label.printProject", resourceCulture);
            }
        }
        
        internal static string label_printSerial {
            get {
                return ResourceManager.GetString("label.printSerial", resourceCulture);
            }
        }
        
        internal static string label_printSoftware {
            get {
                return ResourceManager.GetString("label.printSoftware", resourceCulture);
            }
        }
        
        /// <summary>
        /// The returned string is a caption. It does not format or hold any date, so
        /// culture-dependent date formatting has to be handled wherever the value itself is shown.
        /// </summary>
        internal static string label_productionDate {
            get {
                return ResourceManager.GetString("label.productionDate", resourceCulture);
            }
        }
        
        internal static string label_programDecoder {
            get {
                return ResourceManager.GetString("label.programDecoder", resourceCulture);
            }
        }
        
        internal static string label_projectName {
            get {
                return ResourceManager.GetString("label.projectName", resourceCulture);
            }
        }
        
        /// <summary>
        /// The base key and the channel and name variants that follow are independent. Reading this
        /// property does not load or check the related keys.
        /// </summary>
        internal static string label_railcom {
            get {
                return ResourceManager.GetString("label.railcom", resourceCulture);
            }
        }
        
        /// <summary>
        /// The digit in "railcomChannel1" is part of the key text. This entry, its "AutoOff"
        /// variant and "railcomChannel2" are three unrelated names as far as the lookup is
        /// concerned.
        /// </summary>
        internal static string label_railcomChannel1 {
            get {
                return ResourceManager.GetString("label.railcomChannel1", resourceCulture);
            }
        }
        
        internal static string label_railcomChannel1AutoOff {
            get {
                return ResourceManager.GetString("label.railcomChannel1AutoOff", resourceCulture);
            }
        }
        
        internal static string label_railcomChannel2 {
            get {
                return ResourceManager.GetString("label.railcomChannel2", resourceCulture);
            }
        }
        
        internal static string label_railcomName {
            get {
                return ResourceManager.GetString("label.railcomName", resourceCulture);
            }
        }
        
        internal static string label_railcomPlus {
            get {
                return ResourceManager.GetString("label.railcomPlus", resourceCulture);
            }
        }
        
        /// <summary>
        /// Seven keys share the prefix "label.resetAdvancedCv". No collection of them is exposed,
        /// so a list of reset options has to reference each property in turn.
        /// </summary>
        internal static string label_resetAdvancedCvBasis {
            get {
                return ResourceManager.GetString("label.resetAdvancedCvBasis", resourceCulture);
            }
        }
        
        internal static string label_resetAdvancedCvBlinkGenerators {
            get {
                return ResourceManager.GetString("label.resetAdvancedCvBlinkGenerators", resourceCulture);
            }
        }
        
        internal static string label_resetAdvancedCvFunctionMapping {
            get {
                return ResourceManager.GetString("label.resetAdvancedCvFunctionMapping", resourceCulture);
            }
        }
        
        internal static string label_resetAdvancedCvLocoProcessor {
            get {
                return ResourceManager.GetString("label.resetAdvancedCvLocoProcessor", resourceCulture);
            }
        }
        
        /// <summary>
        /// Like its siblings, this option label resolves on its own. A culture lacking only this
        /// entry shows it in the neutral language next to translated neighbours.
        /// </summary>
        internal static string label_resetAdvancedCvNoOptions {
            get {
                return ResourceManager.GetString("label.resetAdvancedCvNoOptions", resourceCulture);
            }
        }
        
        internal static string label_resetAdvancedCvRailcom {
            get {
                return ResourceManager.GetString("label.resetAdvancedCvRailcom", resourceCulture);
            }
        }
        
        internal static string label_resetAdvancedCvSound {
            get {
                return ResourceManager.GetString("label.resetAdvancedCvSound", resourceCulture);
            }
        }
        
        internal static string label_searchingSmartProgrammers {
            get {
                return ResourceManager.GetString("label.searchingSmartProgrammers", resourceCulture);
            }
        }
        
        internal static string label_settingsApplicationShowSettings {
            get {
                return ResourceManager.GetString("label.settingsApplicationShowSettings", resourceCulture);
            }
        }
        
        /// <summary>
        /// The key ends with the short suffix "Dev" as stored. It is matched exactly and has no
        /// link to label_settingsApplicationShowSettings above.
        /// </summary>
        internal static string label_settingsApplicationUpdateDev {
            get {
                return ResourceManager.GetString("label.settingsApplicationUpdateDev", resourceCulture);
            }
        }
        
        internal static string label_settingsDirectionChangeDirect {
            get {
                return ResourceManager.GetString("label.settingsDirectionChangeDirect", resourceCulture);
            }
        }
        
        internal static string label_settingsEditPspSettings {
            get {
                return ResourceManager.GetString("label.settingsEditPspSettings", resourceCulture);
            }
        }
        
        internal static string label_settingsEmergencyUpdate {
            get {
                return ResourceManager.GetString("label.settingsEmergencyUpdate", resourceCulture);
            }
        }
        
        /// <summary>
        /// The base key and its Psp, Sql and Web variants are four entries. Translating the base
        /// entry does not provide text for the variants.
        /// </summary>
        internal static string label_settingsLogLevel {
            get {
                return ResourceManager.GetString("label.settingsLogLevel", resourceCulture);
            }
        }
        
        internal static string label_settingsLogLevelPsp {
            get {
                return ResourceManager.GetString("label.settingsLogLevelPsp", resourceCulture);
            }
        }
        
        internal static string label_settingsLogLevelSql {
            get {
                return ResourceManager.GetString("label.settingsLogLevelSql", resourceCulture);
            }
        }
        
        internal static string label_settingsLogLevelWeb {
            get {
                return ResourceManager.GetString("label.settingsLogLevelWeb", resourceCulture);
            }
        }
        
        /// <summary>
        /// The key text is a fixed literal. Settings values of the application never take part in
        /// the lookup; only the key and resourceCulture decide which string comes back.
        /// </summary>
        internal static string label_settingsProjectFileFullCache {
            get {
                return ResourceManager.GetString("label.settingsProjectFileFullCache", resourceCulture);
            }
        }
        
        internal static string label_settingsProjectFilterDefault {
            get {
                return ResourceManager.GetString("label.settingsProjectFilterDefault", resourceCulture);
            }
        }
        
        internal static string label_settingsPspConnector {
            get {
                return ResourceManager.GetString("label.settingsPspConnector", resourceCulture);
            }
        }
        
        internal static string label_settingsPspExtensions {
            get {
                return ResourceManager.GetString("label.settingsPspExtensions", resourceCulture);
            }
        }
        
        internal static string label_settingsPspFirmware {
            get {
                return ResourceManager.GetString("label.settingsPspFirmware", resourceCulture);
            }
        }
        
        internal static string label_settingsPspName {
            get {
                return ResourceManager.GetString("label.settingsPspName", resourceCulture);
            }
        }
        
        internal static string label_settingsSendExceptionLog {
            get {
                return ResourceManager.GetString("label.settingsSendExceptionLog", resourceCulture);
            }
        }
        
        internal static string label_settingsShowCvInfoBox {
            get {
                return ResourceManager.GetString("label.settingsShowCvInfoBox", resourceCulture);
            }
        }
        
        internal static string label_settingsShowWarningOnProgMode {
            get {
                return ResourceManager.GetString("label.settingsShowWarningOnProgMode", resourceCulture);
            }
        }
        
        internal static string label_settingsSmallButtonSize {
            get {
                return ResourceManager.GetString("label.settingsSmallButtonSize", resourceCulture);
            }
        }
        
        internal static string label_settingsSmartProgrammerConnectDirect {
            get {
                return ResourceManager.GetString("label.settingsSmartProgrammerConnectDirect", resourceCulture);
            }
        }
        
        internal static string label_settingsWriteCvDirect {
            get {
                return ResourceManager.GetString("label.settingsWriteCvDirect", resourceCulture);
            }
        }
        
        /// <summary>
        /// This key keeps its own underscore after "XP5". The underscore in the property name
        /// between "label" and "settings" stands for the dot, so the name alone cannot show which
        /// underscores were dots.
        /// </summary>
        internal static string label_settingsXP5_1MfxCalibration {
            get {
                return ResourceManager.GetString("label.settingsXP5_1MfxCalibration", resourceCulture);
            }
        }
        
        /// <summary>
        /// Eight keys share the "shuntingTango" prefix. As elsewhere, there is no shared lookup for
        /// the group, and each property is read and resolved separately.
        /// </summary>
        internal static string label_shuntingTango {
            get {
                return ResourceManager.GetString("label.shuntingTango", resourceCulture);
            }
        }
        
        internal static string label_shuntingTangoActive {
            get {
                return ResourceManager.GetString("label.shuntingTangoActive", resourceCulture);
            }
        }
        
        internal static string label_shuntingTangoLeadingTime {
            get {
                return ResourceManager.GetString("label.shuntingTangoLeadingTime", resourceCulture);
            }
        }
        
        internal static string label_shuntingTangoPressingTime {
            get {
                return ResourceManager.GetString("label.shuntingTangoPressingTime", resourceCulture);
            }
        }
        
        /// <summary>
        /// The "RemovingConnectTime" and "RemovingDisconnectTime" keys differ only by "Dis". Exact
        /// matching keeps them distinct, and a typo in either resolves to null instead of to its
        /// sibling.
        /// </summary>
        internal static string label_shuntingTangoRemovingConnectTime {
            get {
                return ResourceManager.GetString("label.shuntingTangoRemovingConnectTime", resourceCulture);
            }
        }
        
        internal static string label_shuntingTangoRemovingDisconnectTime {
            get {
                return ResourceManager.GetString("label.shuntingTangoRemovingDisconnectTime", resourceCulture);
            }
        }
        
        internal static string label_shuntingTangoRemovingTime {
            get {
                return ResourceManager.GetString("label.shuntingTangoRemovingTime", resourceCulture);
            }
        }
        
        internal static string label_shuntingTangoSpeedLevel {
            get {
                return ResourceManager.GetString("label.shuntingTangoSpeedLevel", resourceCulture);
            }
        }
        
        internal static string label_soundAdvancedSettings {
            get {
                return ResourceManager.GetString("label.soundAdvancedSettings", resourceCulture);
            }
        }
        
        /// <summary>
        /// Only caption text is returned here. No cylinder count is read, validated or held, and
        /// GetString substitutes no number into the string.
        /// </summary>
        internal static string label_soundAdvancedSettingsCountCylinders {
            get {
                return ResourceManager.GetString("label.soundAdvancedSettingsCountCylinders", resourceCulture);
            }
        }
        
        internal static string label_soundAdvancedSettingsCountGears {
            get {
                return ResourceManager.GetString("label.soundAdvancedSettingsCountGears", resourceCulture);
            }
        }
        
        internal static string label_soundAdvancedSettingsCouplingEnabled {
            get {
                return ResourceManager.GetString("label.soundAdvancedSettingsCouplingEnabled", resourceCulture);
            }
        }
        
        internal static string label_soundAdvancedSettingsDriveHoldEnabled {
            get {
                return ResourceManager.GetString("label.soundAdvancedSettingsDriveHoldEnabled", resourceCulture);
            }
        }
        
        internal static string label_soundAdvancedSettingsDriveLockAnalogEnabled {
            get {
                return ResourceManager.GetString("label.soundAdvancedSettingsDriveLockAnalogEnabled", resourceCulture);
            }
        }
        
        internal static string label_soundAdvancedSettingsDriveLockEnabled {
            get {
                return ResourceManager.GetString("label.soundAdvancedSettingsDriveLockEnabled", resourceCulture);
            }
        }
        
        internal static string label_soundAdvancedSettingsDriveSlowEnabled {
            get {
                return ResourceManager.GetString("label.soundAdvancedSettingsDriveSlowEnabled", resourceCulture);
            }
        }
        
        internal static string label_soundAdvancedSettingsDriveStopEnabled {
            get {
                return ResourceManager.GetString("label.soundAdvancedSettingsDriveStopEnabled", resourceCulture);
            }
        }
        
        internal static string label_soundAdvancedSettingsUseWheelSensor {
            get {
                return ResourceManager.GetString("label.soundAdvancedSettingsUseWheelSensor", resourceCulture);
            }
        }
        
        internal static string label_soundDefaultVolume {
            get {
                return ResourceManager.GetString("label.soundDefaultVolume", resourceCulture);
            }
        }
        
        /// <summary>
        /// The base key and its Attack and Release variants, like the NoiseGate group further down,
        /// are separate entries. Each one is translated and falls back on its own.
        /// </summary>
        internal static string label_soundDucking {
            get {
                return ResourceManager.GetString("label.soundDucking", resourceCulture);
            }
        }
        
        internal static string label_soundDuckingAttack {
            get {
                return ResourceManager.GetString("label.soundDuckingAttack", resourceCulture);
            }
        }
        
        internal static string label_soundDuckingRelease {
            get {
                return ResourceManager.GetString("label.soundDuckingRelease", resourceCulture);
            }
        }
        
        internal static string label_soundGlobalVolume {
            get {
                return ResourceManager.GetString("label.soundGlobalVolume", resourceCulture);
            }
        }
        
        internal static string label_soundLoadControlIsEnabled {
            get {
                return ResourceManager.GetString("label.soundLoadControlIsEnabled", resourceCulture);
            }
        }
        
        /// <summary>
        /// A threshold label returns text without a value or unit. Ranges for the threshold are
        /// enforced, if at all, by whatever edits that setting, not by this accessor.
        /// </summary>
        internal static string label_soundLoadControlPeakLoadThreshold {
            get {
                return ResourceManager.GetString("label.soundLoadControlPeakLoadThreshold", resourceCulture);
            }
        }
        
        internal static string label_soundLoadControlPeakLoadTime {
            get {
                return ResourceManager.GetString("label.soundLoadControlPeakLoadTime", resourceCulture);
            }
        }
        
        internal static string label_soundLoadControlSensitivityGradient {
            get {
                return ResourceManager.GetString("label.soundLoadControlSensitivityGradient", resourceCulture);
            }
        }
        
        internal static string label_soundLoadControlZeroHysteresis {
            get {
                return ResourceManager.GetString("label.soundLoadControlZeroHysteresis", resourceCulture);
            }
        }
        
        internal static string label_soundLoadControlZeroOffsetFast {
            get {
                return ResourceManager.GetString("label.soundLoadControlZeroOffsetFast", resourceCulture);
            }
        }
        
        internal static string label_soundLoadControlZeroOffsetSlow {
            get {
                return ResourceManager.GetString("label.soundLoadControlZeroOffsetSlow", resourceCulture);
            }
        }
        
        internal static string label_soundNoiseGate {
            get {
                return ResourceManager.GetString("label.soundNoiseGate", resourceCulture);
            }
        }
        
        internal static string label_soundNoiseGateAttack {
            get {
                return ResourceManager.GetString("label.soundNoiseGateAttack", resourceCulture);
            }
        }
        
        internal static string label_soundNoiseGateRelease {
            get {
                return ResourceManager.GetString("label.soundNoiseGateRelease", resourceCulture);
            }
        }
        
        internal static string label_soundNoiseGateThresholdClose {
            get {
                return ResourceManager.GetString("label.soundNoiseGateThresholdClose", resourceCulture);
            }
        }
        
        internal static string label_soundNoiseGateThresholdOpen {
            get {
                return ResourceManager.GetString("label.soundNoiseGateThresholdOpen", resourceCulture);
            }
        }
        
        internal static string label_soundPitching {
            get {
                return ResourceManager.GetString("label.soundPitching", resourceCulture);
            }
        }
        
        internal static string label_soundPitchMax {
            get {
                return ResourceManager.GetString("label.soundPitchMax", resourceCulture);
            }
        }
        
        internal static string label_soundPitchMin {
            get {
                return ResourceManager.GetString("label.soundPitchMin", resourceCulture);
            }
        }
        
        internal static string label_soundRandomizer {
            get {
                return ResourceManager.GetString("label.soundRandomizer", resourceCulture);
            }
        }
        
        internal static string label_soundRandomMax {
            get {
                return ResourceManager.GetString("label.soundRandomMax", resourceCulture);
            }
        }
        
        internal static string label_soundRandomMin {
            get {
                return ResourceManager.GetString("label.soundRandomMin", resourceCulture);
            }
        }
        
        /// <summary>
        /// The "soundslot" keys use a lower-case "slot". With default case-sensitive lookup, a key
        /// written "soundSlot…" would not find these entries.
        /// </summary>
        internal static string label_soundslotName {
            get {
                return ResourceManager.GetString("label.soundslotName", resourceCulture);
            }
        }
        
        internal static string label_soundslotTemplateSearch {
            get {
                return ResourceManager.GetString("label.soundslotTemplateSearch", resourceCulture);
            }
        }
        
        /// <summary>
        /// Placeholder text comes back unchanged. It is not combined with the search label above,
        /// so a view that shows both must read both properties.
        /// </summary>
        internal static string label_soundslotTemplateSearchPlaceholder {
            get {
                return ResourceManager.GetString("label.soundslotTemplateSearchPlaceholder", resourceCulture);
            }
        }
        
        internal static string label_soundSpeedBrakeNoise {
            get {
                return ResourceManager.GetString("label.soundSpeedBrakeNoise", resourceCulture);
            }
        }
        
        internal static string label_soundSpeedCurveSqueal {
            get {
                return ResourceManager.GetString("label.soundSpeedCurveSqueal", resourceCulture);
            }
        }
        
        /// <summary>
        /// The unsuffixed key and the eight keys ending in 1 to 8 are nine separate entries. To
        /// show the third one, a caller reads label_soundStageAlternativeProcessing3; nothing links
        /// the digit to an index.
        /// </summary>
        internal static string label_soundStageAlternativeProcessing {
            get {
                return ResourceManager.GetString("label.soundStageAlternativeProcessing", resourceCulture);
            }
        }
        
        internal static string label_soundStageAlternativeProcessing1 {
            get {
                return ResourceManager.GetString("label.soundStageAlternativeProcessing1", resourceCulture);
            }
        }
        
        internal static string label_soundStageAlternativeProcessing2 {
            get {
                return ResourceManager.GetString("label.soundStageAlternativeProcessing2", resourceCulture);
            }
        }
        
        internal static string label_soundStageAlternativeProcessing3 {
            get {
                return ResourceManager.GetString("label.soundStageAlternativeProcessing3", resourceCulture);
            }
        }
        
        internal static string label_soundStageAlternativeProcessing4 {
            get {
                return ResourceManager.GetString("label.soundStageAlternativeProcessing4", resourceCulture);
            }
        }
        
        internal static string label_soundStageAlternativeProcessing5 {
            get {
                return ResourceManager.GetString("label.soundStageAlternativeProcessing5", resourceCulture);
            }
        }
        
        internal static string label_soundStageAlternativeProcessing6 {
            get {
                return ResourceManager.GetString("label.soundStageAlternativeProcessing6", resourceCulture);
            }
        }
        
        internal static string label_soundStageAlternativeProcessing7 {
            get {
                return ResourceManager.GetString("label.soundStageAlternativeProcessing7", resourceCulture);
            }
        }
        
        /// <summary>
        /// The number series ends at 8 in this class. A ninth stage would need both a new stored
        /// resource and a new property, because the getters hold fixed keys and cannot be indexed.
        /// </summary>
        internal static string label_soundStageAlternativeProcessing8 {
            get {
                return ResourceManager.GetString("label.soundStageAlternativeProcessing8", resourceCulture);
            }
        }
        
        internal static string label_soundSteamCalibrationWheelTrigger {
            get {
                return ResourceManager.GetString("label.soundSteamCalibrationWheelTrigger", resourceCulture);
            }
        }
        
        internal static string label_soundStorageUsage {
            get {
                return ResourceManager.GetString("label.soundStorageUsage", resourceCulture);
            }
        }
        
        internal static string label_soundTrigger {
            get {
                return ResourceManager.GetString("label.soundTrigger", resourceCulture);
            }
        }
        
        internal static string label_soundTriggerGain {
            get {
                return ResourceManager.GetString("label.soundTriggerGain", resourceCulture);
            }
        }
        
        internal static string label_soundTriggerOffset {
            get {
                return ResourceManager.GetString("label.soundTriggerOffset", resourceCulture);
            }
        }
        
        internal static string label_soundVolume {
            get {
                return ResourceManager.GetString("label.soundVolume", resourceCulture);
            }
        }
        
        /// <summary>
        /// This key and label_soundVolumeIsControlByPotentiometer below differ only by "Is". Each
        /// is a separate entry, and neither falls back to the other when missing.
        /// </summary>
        internal static string label_soundVolumeControlByPotentiometer {
            get {
                return ResourceManager.GetString("label.soundVolumeControlByPotentiometer", resourceCulture);
            }
        }
        
        /// <summary>
        /// The three step keys end in the digits 1 to 3 as plain text. A caller that maps a step
        /// number to a label has to choose among the three properties.
        /// </summary>
        internal static string label_soundVolumeControlStep1 {
            get {
                return ResourceManager.GetString("label.soundVolumeControlStep1", resourceCulture);
            }
        }
        
        internal static string label_soundVolumeControlStep2 {
            get {
                return ResourceManager.GetString("label.soundVolumeControlStep2", resourceCulture);
            }
        }
        
        internal static string label_soundVolumeControlStep3 {
            get {
                return ResourceManager.GetString("label.soundVolumeControlStep3", resourceCulture);
            }
        }
        
        internal static string label_soundVolumeIsControlByPotentiometer {
            get {
                return ResourceManager.GetString("label.soundVolumeIsControlByPotentiometer", resourceCulture);
            }
        }
        
        internal static string label_soundVolumeMax {
            get {
                return ResourceManager.GetString("label.soundVolumeMax", resourceCulture);
            }
        }
        
        internal static string label_soundVolumeMin {
            get {
                return ResourceManager.GetString("label.soundVolumeMin", resourceCulture);
            }
        }
        
        /// <summary>
        /// The text returned here does not change any volume setting. Reading this or any other
        /// property has no side effect beyond the resource lookup.
        /// </summary>
        internal static string label_soundVolumeMute {
            get {
                return ResourceManager.GetString("label.soundVolumeMute", resourceCulture);
            }
        }
        
        internal static string label_speedFactor {
            get {
                return ResourceManager.GetString("label.speedFactor", resourceCulture);
            }
        }
        
        /// <summary>
        /// This class defines the unsuffixed key plus the variants ending in 2 and 3, but none
        /// ending in 1. Code mapping a number to one of these properties has to treat the
        /// unsuffixed key as its own case.
        /// </summary>
        internal static string label_speedFactorAcceleration {
            get {
                return ResourceManager.GetString("label.speedFactorAcceleration", resourceCulture);
            }
        }
        
        internal static string label_speedFactorAcceleration2 {
            get {
                return ResourceManager.GetString("label.speedFactorAcceleration2", resourceCulture);
            }
        }
        
        internal static string label_speedFactorAcceleration3 {
            get {
                return ResourceManager.GetString("label.speedFactorAcceleration3", resourceCulture);
            }
        }
        
        internal static string label_speedFactorAccelerationActive {
            get {
                return ResourceManager.GetString("label.speedFactorAccelerationActive", resourceCulture);
            }
        }
        
        internal static string label_speedFactorAccelerationValue {
            get {
                return ResourceManager.GetString("label.speedFactorAccelerationValue", resourceCulture);
            }
        }
        
        internal static string label_speedFactorAdjustAcceleration {
            get {
                return ResourceManager.GetString("label.speedFactorAdjustAcceleration", resourceCulture);
            }
        }
        
        internal static string label_speedFactorAdjustDeceleration {
            get {
                return ResourceManager.GetString("label.speedFactorAdjustDeceleration", resourceCulture);
            }
        }
        
        /// <summary>
        /// Combined labels like this one are stored as a single entry. Their text is not built by
        /// joining the speed-factor and brake labels, so each language needs its own wording.
        /// </summary>
        internal static string label_speedFactorAndBrake {
            get {
                return ResourceManager.GetString("label.speedFactorAndBrake", resourceCulture);
            }
        }
        
        internal static string label_speedFactorCorrection {
            get {
                return ResourceManager.GetString("label.speedFactorCorrection", resourceCulture);
            }
        }
        
        /// <summary>
        /// The backward and forward correction labels are separate entries. A culture with only one
        /// of them shows the other in the neutral language.
        /// </summary>
        internal static string label_speedFactorCorrectionBackwardValue {
            get {
                return ResourceManager.GetString("label.speedFactorCorrectionBackwardValue", resourceCulture);
            }
        }
        
        internal static string label_speedFactorCorrectionForwardValue {
            get {
                return ResourceManager.GetString("label.speedFactorCorrectionForwardValue", resourceCulture);
            }
        }
        
        internal static string label_speedFactorDeceleration {
            get {
                return ResourceManager.GetString("label.speedFactorDeceleration", resourceCulture);
            }
        }
        
        /// <summary>
        /// The deceleration series mirrors the acceleration one, with an unsuffixed key, 2 and 3
        /// and no key ending in 1. Each entry resolves independently of its acceleration
        /// counterpart.
        /// </summary>
        internal static string label_speedFactorDeceleration2 {
            get {
                return ResourceManager.GetString("label.speedFactorDeceleration2", resourceCulture);
            }
        }
        
        internal static string label_speedFactorDeceleration3 {
            get {
                return ResourceManager.GetString("label.speedFactorDeceleration3", resourceCulture);
            }
        }
        
        internal static string label_speedFactorDecelerationActive {
            get {
                return ResourceManager.GetString("label.speedFactorDecelerationActive", resourceCulture);
            }
        }
        
        internal static string label_speedFactorDecelerationValue {
            get {
                return ResourceManager.GetString("label.speedFactorDecelerationValue", resourceCulture);
            }
        }
        
        internal static string label_speedFactorSmoothAccelerationValue {
            get {
                // The result of GetString is returned as is, so a null from a missing key reaches
                // the caller unchanged. Any control that cannot show null has to guard against it.
                return ResourceManager.GetString("label.speedFactorSmoothAccelerationValue", resourceCulture);
            }
        }
    }
}
