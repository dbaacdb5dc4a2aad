using BrilaTor.Translation;
using PriteDor.Interfaces.Project;
using System.Windows.Input;
using Xamarin.Forms;

namespace PriteDor.ViewModels.Information
{
    /// <summary>
    /// Shows the decoder's error memory as text, one message a line, and clears it.
    /// </summary>
    public class ErrorLogViewModel : BaseViewModel
    {
        public IErrorLog CurrentObject { get; private set; }

        public ErrorLogViewModel(IErrorLog currentObject)
        {
            CurrentObject = currentObject;
            Title = Translation.GetTranslation("label.errorMemory", false);

            ClearErrorLogCommand = new Command(OnClearErrorLogCommand);
        }

        public bool HasErrors => CurrentObject.HasErrorLog;

        public bool HasNoErrors => !HasErrors;

        public string ErrorLogMessages => string.Join("\n", CurrentObject.LastErrorMessages ?? new string[0]);

        public ICommand ClearErrorLogCommand { get; }
        void OnClearErrorLogCommand()
        {
            CurrentObject.ResetErrorLog();
            OnPropertyChanged(nameof(HasErrors));
            OnPropertyChanged(nameof(HasNoErrors));
            OnPropertyChanged(nameof(ErrorLogMessages));
        }
    }
}
