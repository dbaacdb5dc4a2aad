/*
 * Holds a new locomotive programming file created for a given decoder model and lets the user set
 * its address and name before the main page opens with it. The Address and Name setters write to
 * the file only while IsLoaded is true. GoToMainFormCommand wraps the file in a ProjectFile,
 * pushes a MainPage and then removes the earlier pages.
 */
using BrilaTor.Models;
using BrilaTor.Translation;
using PriteDor.Models.Implementions;
using PriteDor.Views;
using System;

using System.Collections.Generic;
using System.Globalization;

using System.Windows.Input;
using BrilaTor.Files;
using Xamarin.Forms;
using BrilaTor.Enums;

namespace PriteDor.ViewModels.Create
{
    public class BeginWithoutTemplateViewModel : BaseViewModel
    {
        public LocomotiveProgrammingFile ProgrammingFile { get; private set; }

        public BeginWithoutTemplateViewModel(eDecoderModel decoderType)
        {
            this.ProgrammingFile = new LocomotiveProgrammingFile(decoderType);
            GoToMainFormCommand = new Command(() => ExecuteGoToMainFormCommand());

            this.Title = Translation.GetTranslation("title.createWithoutTemplate");
        }

        public ICommand GoToMainFormCommand { get; private set; }
        /// <summary>
        /// After the push, the page just below the top is removed until two pages remain. For
        /// example, a stack of root, A, B and Main loses B and then A, so going back from Main
        /// returns to the root.
        /// </summary>
        private async void ExecuteGoToMainFormCommand()
        {
            await Application.Current.MainPage.Navigation.PushAsync(new MainPage(new ProjectFile(this.ProgrammingFile)));

            while (Application.Current.MainPage.Navigation.NavigationStack.Count > 2)
            {
                Application.Current.MainPage.Navigation.RemovePage(Application.Current.MainPage.Navigation.NavigationStack[Application.Current.MainPage.Navigation.NavigationStack.Count - 2]);
            }
        }       
        public string Address
        {
            // Shows 3 while no address is set, and that default is not written back to the file.
            get { return (this.ProgrammingFile.Behavior.Address ?? 3).ToString(); }
            set
            {
                if (this.IsLoaded)
                {
                    ushort address = 0;
                    // Text that is not a whole number from 0 to 65535, such as "70000" or "abc",
                    // is ignored, and the previous address stays.
                    if (ushort.TryParse(value, out address))
                    {
                        this.ProgrammingFile.Behavior.Address = address;
                    }
                }
            }
        }
        public string Name
        {
            get { return this.ProgrammingFile.Behavior.LocomotiveName; }
            set
            {
                if (this.IsLoaded)
                {
                    // The file name is stored only under the app's language code (the key the
                    // project's name is read under), replacing names in any other language.
                    Dictionary<string, string> Name = new Dictionary<string, string>();
                    Name.Add(Translation.Language.TwoLetterISOLanguageName.ToLower(), value);
                    this.ProgrammingFile.Information.Name = Name;
                    // The same text is kept as the behavior's locomotive name, which is what the
                    // getter reads back.
                    this.ProgrammingFile.Behavior.LocomotiveName = value;
                }
            }
        }
    }
}
