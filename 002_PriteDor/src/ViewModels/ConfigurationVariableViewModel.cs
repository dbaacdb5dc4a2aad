using System.Collections.Generic;
using Xamarin.Forms;
using ConfigurationVariable = PriteDor.Models.ConfigurationVariable;

namespace PriteDor.ViewModels
{
    /// <summary>
    /// Info line under a Property*Control: the configuration variables behind one setting, as the
    /// text each ConfigurationVariable gives (empty while the CV info box is switched off).
    /// isName: the setting spreads over whole bytes (a name or a key list), so each CV shows its
    /// full byte.
    /// </summary>
    public class ConfigurationVariableViewModel
    {
        public ConfigurationVariable[] ConfigurationVariables { get; private set; }

        public bool IsName { get; private set; }

        public ConfigurationVariableViewModel(ConfigurationVariable[] cv = null, bool isName = false)
        {
            ConfigurationVariables = cv;
            IsName = isName;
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

        public bool IsVisible => !string.IsNullOrEmpty(Title);

        public LineBreakMode LineBreakMode => IsName ? LineBreakMode.WordWrap : LineBreakMode.TailTruncation;
    }
}
