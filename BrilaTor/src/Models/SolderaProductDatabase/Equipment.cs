using BrilaTor.Enums;
using BrilaTor.Files;
using BrilaTor.Models.Abstracts;
using BrilaTor.Models.Decoders;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using System.Collections.Generic;
using System.Linq;
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace BrilaTor.Models.SolderaProductDatabase
{
    /// <summary>
    /// A piece of equipment of a product (a light, a smoke unit...) and the auxiliaries that drive
    /// it. Bound to connectors, it follows them through a <see cref="Cars.Equipment"/> whose
    /// conditions come from the auxiliaries' modes, compared case-insensitively: "and" and
    /// "andnot" need the output on or off, "ornot" and "not" are satisfied by the output being
    /// off, any other text by it being on.
    /// </summary>
    public class Equipment : INotifyPropertyChanged
    {
        [JsonProperty(PropertyName = "type")]
        [JsonConverter(typeof(StringEnumConverter))]
        public eEquipmentType Type { get; set; }

        [JsonProperty(PropertyName = "graphic")]
        public Graphic Graphic { get; set; }

        [JsonProperty(PropertyName = "auxiliaries")]
        [JsonConverter(typeof(LocomotiveProgrammingFile.EquipmentDictionaryConverter))]
        public Dictionary<eConnectorName, string> Auxilaries { get; set; } = new Dictionary<eConnectorName, string>();

        private Cars.Equipment boundEquipment;

        /// <summary>
        /// Off until the equipment is bound.
        /// </summary>
        [JsonIgnore]
        public eConnectorState State
        {
            get { return boundEquipment == null ? eConnectorState.Off : boundEquipment.State; }
        }

        /// <summary>
        /// Binds to the car's connectors of the listed auxiliaries.
        /// </summary>
        public void BindToCar(iCar car)
        {
            List<Connector> connectors = new List<Connector>();
            foreach (eConnectorName key in Auxilaries.Keys)
            {
                Connector connector = car.GetConnectorByName(key);
                if (connector != null)
                {
                    connectors.Add(connector);
                }
            }
            Bind(car, connectors.ToArray());
        }

        /// <summary>
        /// Binds to those of the connectors whose physical name is a listed auxiliary; an
        /// auxiliary without a connector gives a condition that never holds.
        /// </summary>
        public void BindToConnectors(Connector[] connectors)
        {
            Bind(null, connectors);
        }

        private void Bind(iCar car, Connector[] connectors)
        {
            List<Cars.Equipment.Condition> conditions = new List<Cars.Equipment.Condition>();
            foreach (eConnectorName key in Auxilaries.Keys)
            {
                Connector connector = connectors.FirstOrDefault(c => key.Equals(c.NamePhysical));
                switch ((Auxilaries[key] ?? string.Empty).ToLower())
                {
                    case "and":
                        conditions.Add(Cars.Equipment.ConditionAnd.ConditionConnectorOn(connector));
                        break;
                    case "andnot":
                        conditions.Add(Cars.Equipment.ConditionAnd.ConditionConnectorOff(connector));
                        break;
                    case "ornot":
                    case "not":
                        conditions.Add(Cars.Equipment.ConditionOr.ConditionConnectorOff(connector));
                        break;
                    default:
                        conditions.Add(Cars.Equipment.ConditionOr.ConditionConnectorOn(connector));
                        break;
                }
            }

            if (boundEquipment != null)
            {
                boundEquipment.PropertyChanged -= BoundEquipment_PropertyChanged;
            }
            boundEquipment = new Cars.Equipment(car, conditions.ToArray(), Type);
            boundEquipment.PropertyChanged += BoundEquipment_PropertyChanged;
            OnPropertyChanged(nameof(State));
        }

        private void BoundEquipment_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(State))
            {
                OnPropertyChanged(nameof(State));
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;
        protected void OnPropertyChanged([CallerMemberName] string propertyName = "")
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
