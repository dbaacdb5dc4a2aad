using BrilaTor.Enums;
using BrilaTor.Interfaces.Decoder;
using BrilaTor.Models.Abstracts;
using BrilaTor.Translation;
using System.Linq;

namespace BrilaTor.Models.Decoders
{
    /// <summary>
    /// One line of a decoder's function mapping: the outputs and sound slots it switches and the
    /// conditions (function keys, driving, direction) that must all hold for it.
    /// </summary>
    public class FunctionMapping
    {
        public FunctionMapping(Condition[] conditions, Connector[] connectors, Connector[] connectorsPhysical, iSoundSlot[] soundslots)
        {
            Conditions = conditions ?? new Condition[0];
            Connectors = (connectors ?? new Connector[0]).Where(c => c != null).ToArray();
            ConnectorsPhysical = (connectorsPhysical ?? new Connector[0]).Where(c => c != null).ToArray();
            Soundslots = (soundslots ?? new iSoundSlot[0]).Where(s => s != null).ToArray();
            Name = new TranslationDictionary(string.Join(" ", Conditions.Select(c => c.ToString())));
        }

        public Condition[] Conditions { get; }
        public Connector[] Connectors { get; }
        public Connector[] ConnectorsPhysical { get; }
        public iSoundSlot[] Soundslots { get; }
        public TranslationDictionary Name { get; set; }

        public bool IsActive => Conditions.All(c => c.IsFulfilled);

        public class Condition
        {
            private readonly Function function;
            private readonly IDecoder decoder;
            private readonly eDirections direction;

            private Condition(eFunctionMappingConditionType type, Function function, IDecoder decoder, eDirections direction = eDirections.Any)
            {
                Type = type;
                this.function = function;
                this.decoder = decoder;
                this.direction = direction;
            }

            public eFunctionMappingConditionType Type { get; }
            public Function Function => function;

            public static Condition ConditionFunctionOn(Function function) => new Condition(eFunctionMappingConditionType.On, function, null);
            public static Condition ConditionFunctionOff(Function function) => new Condition(eFunctionMappingConditionType.Off, function, null);
            public static Condition ConditionDriving(IDecoder decoder, bool isDriving) => new Condition(isDriving ? eFunctionMappingConditionType.DrivingTrue : eFunctionMappingConditionType.DrivingFalse, null, decoder);
            public static Condition ConditionDirection(IDecoder decoder, eDirections direction) => new Condition(direction == eDirections.Backward ? eFunctionMappingConditionType.DirectionBackward : eFunctionMappingConditionType.DirectionForward, null, decoder, direction);

            public bool IsFulfilled
            {
                get
                {
                    switch (Type)
                    {
                        case eFunctionMappingConditionType.On: return function != null && function.State;
                        case eFunctionMappingConditionType.Off: return function != null && !function.State;
                        case eFunctionMappingConditionType.DrivingTrue: return decoder?.CurrentSpeed != null && decoder.CurrentSpeed.Step > 0;
                        case eFunctionMappingConditionType.DrivingFalse: return decoder?.CurrentSpeed == null || decoder.CurrentSpeed.Step == 0;
                        case eFunctionMappingConditionType.DirectionForward: return decoder?.CurrentSpeed != null && decoder.CurrentSpeed.Direction == eDirections.Forward;
                        default: return decoder?.CurrentSpeed != null && decoder.CurrentSpeed.Direction == eDirections.Backward;
                    }
                }
            }

            public override string ToString()
            {
                switch (Type)
                {
                    case eFunctionMappingConditionType.On: return function?.ToString();
                    case eFunctionMappingConditionType.Off: return "!" + function?.ToString();
                    default: return Type.ToString();
                }
            }
        }
    }
}
