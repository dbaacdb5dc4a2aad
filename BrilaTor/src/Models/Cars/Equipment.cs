using BrilaTor.Enums;
using BrilaTor.EventArgs;
using BrilaTor.Models.Abstracts;
using BrilaTor.Models.Decoders;
using System;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;

namespace BrilaTor.Models.Cars
{
    /// <summary>
    /// A visible part of a car (light, smoke unit, coupling...) switched by connectors. It is on
    /// when every AND condition holds and, if there are OR conditions, at least one of them holds.
    /// </summary>
    public class Equipment : INotifyPropertyChanged
    {
        private eConnectorState state = eConnectorState.Off;
        private byte[] image;

        public Equipment(iCar car, Condition[] conditions, eEquipmentType type)
        {
            Car = car;
            Conditions = conditions ?? new Condition[0];
            Type = type;
            foreach (var condition in Conditions)
            {
                if (condition.Connector != null)
                    condition.Connector.StateChanged += Connector_StateChanged;
            }
            Update();
        }

        public iCar Car { get; }
        public Condition[] Conditions { get; }
        public eEquipmentType Type { get; }
        public byte[] Image { get => image; set { image = value; OnPropertyChanged(); } }

        public eConnectorState State => state;

        private void Connector_StateChanged(object sender, ConnectorStateChangedEventArgs e)
        {
            Update();
        }

        private void Update()
        {
            var and = Conditions.OfType<ConditionAnd>().ToArray();
            var or = Conditions.OfType<ConditionOr>().ToArray();
            bool isOn = Conditions.Length > 0 && and.All(c => c.IsFulfilled) && (or.Length == 0 || or.Any(c => c.IsFulfilled));
            eConnectorState newState = isOn ? eConnectorState.On : eConnectorState.Off;
            if (newState != state)
            {
                eConnectorState oldState = state;
                state = newState;
                OnPropertyChanged(nameof(State));
                StateChanged?.Invoke(this, new EquipmentStateChangedEventArgs(this, oldState, newState));
            }
        }

        public event EventHandler<EquipmentStateChangedEventArgs> StateChanged;

        public event PropertyChangedEventHandler PropertyChanged;
        protected void OnPropertyChanged([CallerMemberName] string propertyName = "")
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>A connector that must be on (or off).</summary>
        public abstract class Condition
        {
            protected Condition(Connector connector, bool mustBeOn)
            {
                Connector = connector;
                MustBeOn = mustBeOn;
            }

            public Connector Connector { get; }
            public bool MustBeOn { get; }

            public bool IsFulfilled => Connector != null && ((Connector.State != eConnectorState.Off) == MustBeOn);
        }

        public class ConditionAnd : Condition
        {
            public ConditionAnd(Connector connector, bool mustBeOn) : base(connector, mustBeOn) { }
            public static ConditionAnd ConditionConnectorOn(Connector connector) => new ConditionAnd(connector, true);
            public static ConditionAnd ConditionConnectorOff(Connector connector) => new ConditionAnd(connector, false);
        }

        public class ConditionOr : Condition
        {
            public ConditionOr(Connector connector, bool mustBeOn) : base(connector, mustBeOn) { }
            public static ConditionOr ConditionConnectorOn(Connector connector) => new ConditionOr(connector, true);
            public static ConditionOr ConditionConnectorOff(Connector connector) => new ConditionOr(connector, false);
        }
    }
}
