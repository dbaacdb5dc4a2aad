using System.Collections.Generic;
using System.ComponentModel;
using Xamarin.Forms;
using ConfigurationVariable = PriteDor.Models.ConfigurationVariable;

namespace PriteDor.ViewModels
{
    /// <summary>
    /// Info line under a Property*Control: the configuration variables behind one setting, as the
    /// text each ConfigurationVariable gives (empty while the CV info box is switched off).
    /// isName: the setting spreads over whole bytes (a name or a key list), so each CV shows its
    /// full byte. IsHide lets a page hide the line while the setting it belongs to is off.
    /// </summary>
    public class ConfigurationVariableViewModel : INotifyPropertyChanged
    {
        private bool isHide = false;

        public ConfigurationVariable[] ConfigurationVariables { get; private set; }

        public bool IsName { get; private set; }

        public ConfigurationVariableViewModel(ConfigurationVariable[] cv = null, bool isName = false)
        {
            ConfigurationVariables = cv;
            IsName = isName;
            // A CV's changed value changes the line ("CV x.y: v (CV = n)").
            foreach (ConfigurationVariable variable in cv ?? new ConfigurationVariable[0])
                if (variable != null)
                    variable.PropertyChanged += (sender, e) => { PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(Title))); PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(IsVisible))); };
        }

        public string Title
        {
            get
            {
                if (ConfigurationVariables == null)
                    return string.Empty;

                List<string> lines = new List<string>();
                foreach (ConfigurationVariable cv in ConfigurationVariables)
                {
                    string text = cv?.ToString(IsName);
                    if (!string.IsNullOrEmpty(text))
                        lines.Add(text);
                }
                return string.Join("\n", lines);
            }
        }

        public bool IsHide
        {
            get => isHide;
            set
            {
                isHide = value;
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(IsHide)));
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(IsVisible)));
            }
        }

        public bool IsVisible => !IsHide && !string.IsNullOrEmpty(Title);

        public event PropertyChangedEventHandler PropertyChanged;

        public LineBreakMode LineBreakMode => IsName ? LineBreakMode.WordWrap : LineBreakMode.TailTruncation;
    }
}
