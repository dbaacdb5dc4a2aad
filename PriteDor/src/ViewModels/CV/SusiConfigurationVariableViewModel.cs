/*
 * A view model that reads and writes one configuration variable through an ISusi object and shows
 * its value in decimal, in hexadecimal and as eight bit colors. The read and write commands parse
 * the two text entries into bytes, await the ISusi call, and store the result in the private
 * CvValue. The CvValue setter raises change notifications for the decimal, hex and bit properties,
 * and the decimal, hex and toggle paths all write back into that same byte, so every view stays in
 * step. The enabled flag is mirrored into CurrentObject on each set, and any assignment to
 * IsLoaded switches it off.
 */
using BrilaTor.Translation;
using PriteDor.Interfaces.CommandStation;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;

namespace PriteDor.ViewModels.CV
{
    public class SusiConfigurationVariableViewModel : BaseViewModel
    {
        public ISusi CurrentObject { get; private set; }
        private bool isSusiEnabled;
        private string cv124Entry = "0";
        private string cvIndex = "1";
        private Byte cvValue;

        /// <summary>
        /// Erstellt SuSi Operationen
        /// </summary>
        /// <param name="currentObject"></param>
        public SusiConfigurationVariableViewModel(ISusi currentObject)
        {
            CurrentObject = currentObject;
            // The field is set directly rather than through IsSusiEnabled, so constructing the
            // view model does not write the flag back to CurrentObject.
            isSusiEnabled = CurrentObject.IsSusiEnabled;
            ReadCvCommand = new Command(() => { ExecuteReadCvCommand(); });
            WriteCvCommand = new Command(() => { ExecuteWriteCvCommand(); });
            CvValueBin0ToggleCommand = new Command(() => { ExecuteCvValueBin0ToggleCommand(); });
            CvValueBin1ToggleCommand = new Command(() => { ExecuteCvValueBin1ToggleCommand(); });
            CvValueBin2ToggleCommand = new Command(() => { ExecuteCvValueBin2ToggleCommand(); });
            CvValueBin3ToggleCommand = new Command(() => { ExecuteCvValueBin3ToggleCommand(); });
            CvValueBin4ToggleCommand = new Command(() => { ExecuteCvValueBin4ToggleCommand(); });
            CvValueBin5ToggleCommand = new Command(() => { ExecuteCvValueBin5ToggleCommand(); });
            CvValueBin6ToggleCommand = new Command(() => { ExecuteCvValueBin6ToggleCommand(); });
            CvValueBin7ToggleCommand = new Command(() => { ExecuteCvValueBin7ToggleCommand(); });
            Title = Translation.GetTranslation("title.cvEditSusi", false);
            // The command parameter is cast to a nullable KeyValuePair, so binding a parameter of
            // any other type throws InvalidCastException when the command runs.
            ToggleSusiStateCommand = new Command((args) => ExecuteToggleSusiStateCommand((KeyValuePair<object, string>?)args));
        }

        public override bool IsLoaded
        {
            get => base.IsLoaded;
            // Assigning IsLoaded, whether true or false, first disables Susi through the property,
            // which also writes false to CurrentObject.
            set
            {
                IsSusiEnabled = false;
                base.IsLoaded = value;
            }
        }

        #region ReadCv
        public ICommand ReadCvCommand { get; private set; }
        /// <summary>
        /// As async void, the command returns before the read finishes; CvValue is updated later,
        /// when the awaited call completes or fails.
        /// </summary>
        private async void ExecuteReadCvCommand()
        {
            // The "0" prefix makes an empty entry parse as 0; text that is not a number from 0 to
            // 255 throws and shows 0, as a failed read does.
            try
            {
                var cv = byte.Parse("0" + Cv124Entry);
                var cvIndex = byte.Parse("0" + CvIndex);
                // An index of 0, which is also what an empty entry parses to, is raised to 1 for
                // reading; the write path passes the parsed index through unchanged.
                if (cvIndex == 0) cvIndex = 1;
                CvValue = await CurrentObject.SusiConfigurationVariableRead(cv, cvIndex);
            }
            catch (Exception)
            {
                CvValue = 0;
            }
        }

        public ICommand WriteCvCommand { get; private set; }
        private async void ExecuteWriteCvCommand()
        {
            // The write result replaces the shown value; a failed write, or an entry that is not a
            // number from 0 to 255 (nothing is written then), shows 0, as a failed read does.
            try
            {
                var cv = byte.Parse("0" + Cv124Entry);
                var cvIndex = byte.Parse("0" + CvIndex);
                // Concatenating "0" with the byte gives its decimal text, for example 42 becomes
                // "042", which parses back to 42, so the current value is what gets written.
                byte writeValue = (byte)int.Parse("0" + CvValue);
                CvValue = await CurrentObject.SusiConfigurationVariableWrite(cv, cvIndex, writeValue);
            }
            catch (Exception)
            {
                CvValue = 0;
            }
        }
        #endregion ReadCv

        #region Commands

        public ICommand ToggleSusiStateCommand { get; set; }
        private async void ExecuteToggleSusiStateCommand(KeyValuePair<object, string>? device)
        {
            // The selection logic and the IsSusiEnabled update run on a thread-pool thread, so the
            // property change notification is raised from that thread.
            await Task.Run(() =>
            {
                object selectedDevice = null;
                if (CurrentObject.SusiSelectedDevice != null)
                {
                    selectedDevice = CurrentObject.SusiSelectedDevice.Value.Key;
                }

                // Choosing the device that is already selected flips the enabled flag; choosing
                // another device, or any device while none is selected, selects it and enables.
                // For example, with A selected, choosing A toggles, and choosing B selects B and
                // sets the flag to true.
                if (selectedDevice != null && selectedDevice.Equals(device.Value.Key))
                {
                    IsSusiEnabled = !IsSusiEnabled;
                }
                else
                {
                    CurrentObject.SusiSelectedDevice = device;
                    IsSusiEnabled = true;
                }
                return IsSusiEnabled;
            });
        }

        #endregion Commands

        #region Properties

        public bool IsSusiEnabled
        {
            get => isSusiEnabled;
            set
            {
                // CurrentObject is written before SetProperty, so it is updated even when the
                // value is unchanged and no notification is raised.
                CurrentObject.IsSusiEnabled = value;
                SetProperty(ref isSusiEnabled, value);
            }
        }

        public string Cv124Entry
        {
            get => cv124Entry;
            set { SetProperty(ref cv124Entry, value); }
        }
        public string CvIndex
        {
            get { return cvIndex; }
            set { SetProperty(ref cvIndex, value); }
        }

        /// <summary>
        /// The byte stays private; the view reaches it only through the decimal, hex and bit
        /// properties. Notifications are raised only when the value actually changes, so setting
        /// the same value does nothing.
        /// </summary>
        private Byte CvValue
        {
            get { return cvValue; }
            set
            {
                if (cvValue != value)
                {
                    cvValue = value;
                    OnPropertyChanged(nameof(CvValueDec));
                    OnPropertyChanged(nameof(CvValueHex));
                    OnPropertyChanged(nameof(CvValueBin0));
                    OnPropertyChanged(nameof(CvValueBin1));
                    OnPropertyChanged(nameof(CvValueBin2));
                    OnPropertyChanged(nameof(CvValueBin3));
                    OnPropertyChanged(nameof(CvValueBin4));
                    OnPropertyChanged(nameof(CvValueBin5));
                    OnPropertyChanged(nameof(CvValueBin6));
                    OnPropertyChanged(nameof(CvValueBin7));
                }
            }
        }
        public string CvValueDec
        {
            get { return CvValue.ToString(); }
            set
            {
                byte val = 0;
                // Text that is not a whole number from 0 to 255, such as "300" or "abc", is
                // ignored and the stored value stays as it was.
                if (byte.TryParse(value, out val))
                {
                    CvValue = val;
                }
            }
        }
        public string CvValueHex
        {
            get { return CvValue.ToString("X2"); }
            set
            {
                byte val = 0;
                // HexNumber accepts plain hex digits, so "1F" gives 31, but a "0x" prefix makes
                // the parse fail and the input is ignored.
                if (byte.TryParse(value, NumberStyles.HexNumber, null, out val))
                {
                    CvValue = val;
                }
            }
        }
        public ICommand CvValueBin0ToggleCommand { get; private set; }
        public ICommand CvValueBin1ToggleCommand { get; private set; }
        public ICommand CvValueBin2ToggleCommand { get; private set; }
        public ICommand CvValueBin3ToggleCommand { get; private set; }
        public ICommand CvValueBin4ToggleCommand { get; private set; }
        public ICommand CvValueBin5ToggleCommand { get; private set; }
        public ICommand CvValueBin6ToggleCommand { get; private set; }
        public ICommand CvValueBin7ToggleCommand { get; private set; }
        /// <summary>
        /// Each bit color tests one mask, from 1 for bit 0 up to 128 for bit 7, and picks the true
        /// or false color from ConfigurationVariableViewModel.
        /// </summary>
        public Color CvValueBin0 { get { return (CvValue & 1) > 0 ? ConfigurationVariableViewModel.CvValueBinColorTrue : ConfigurationVariableViewModel.CvValueBinColorFalse; } }
        private void ExecuteCvValueBin0ToggleCommand()
        {
            if ((CvValue & 1) > 0)
            {
                // The complement of 1 << 0 is the int -2; the unchecked cast turns it into 0xFE,
                // which clears only bit 0. For example, 0x05 & 0xFE gives 0x04.
                CvValue &= unchecked((Byte)~(1 << 0));
            }
            else
            {
                // The compound OR on a byte compiles because the constant fits in a byte. For
                // example, 0x04 | 1 gives 0x05.
                CvValue |= 1 << 0;
            }
            // The CvValue setter has already notified all eight bit colors when the value changed;
            // this call raises this bit's notification once more.
            OnPropertyChanged(nameof(CvValueBin0));
        }
        public Color CvValueBin1 { get { return (CvValue & 2) > 0 ? ConfigurationVariableViewModel.CvValueBinColorTrue : ConfigurationVariableViewModel.CvValueBinColorFalse; } }
        private void ExecuteCvValueBin1ToggleCommand()
        {
            if ((CvValue & 2) > 0)
            {
                // Here the unchecked cast gives 0xFD, which clears bit 1. For example, 0x03
                // becomes 0x01.
                CvValue &= unchecked((Byte)~(1 << 1));
            }
            else
            {
                CvValue |= 1 << 1;
            }
            OnPropertyChanged(nameof(CvValueBin1));
        }
        public Color CvValueBin2 { get { return (CvValue & 4) > 0 ? ConfigurationVariableViewModel.CvValueBinColorTrue : ConfigurationVariableViewModel.CvValueBinColorFalse; } }
        private void ExecuteCvValueBin2ToggleCommand()
        {
            if ((CvValue & 4) > 0)
            {
                CvValue &= unchecked((Byte)~(1 << 2));
            }
            else
            {
                CvValue |= 1 << 2;
            }
            OnPropertyChanged(nameof(CvValueBin2));
        }
        public Color CvValueBin3 { get { return (CvValue & 8) > 0 ? ConfigurationVariableViewModel.CvValueBinColorTrue : ConfigurationVariableViewModel.CvValueBinColorFalse; } }
        private void ExecuteCvValueBin3ToggleCommand()
        {
            if ((CvValue & 8) > 0)
            {
                // Here the mask is 0xF7, which clears bit 3. For example, 0x0F becomes 0x07.
                CvValue &= unchecked((Byte)~(1 << 3));
            }
            else
            {
                CvValue |= 1 << 3;
            }
            OnPropertyChanged(nameof(CvValueBin3));
        }
        public Color CvValueBin4 { get { return (CvValue & 16) > 0 ? ConfigurationVariableViewModel.CvValueBinColorTrue : ConfigurationVariableViewModel.CvValueBinColorFalse; } }
        private void ExecuteCvValueBin4ToggleCommand()
        {
            if ((CvValue & 16) > 0)
            {
                CvValue &= unchecked((Byte)~(1 << 4));
            }
            else
            {
                CvValue |= 1 << 4;
            }
            OnPropertyChanged(nameof(CvValueBin4));
        }
        public Color CvValueBin5 { get { return (CvValue & 32) > 0 ? ConfigurationVariableViewModel.CvValueBinColorTrue : ConfigurationVariableViewModel.CvValueBinColorFalse; } }
        private void ExecuteCvValueBin5ToggleCommand()
        {
            if ((CvValue & 32) > 0)
            {
                // Here the mask is 0xDF, which clears bit 5. For example, 0x20 becomes 0x00.
                CvValue &= unchecked((Byte)~(1 << 5));
            }
            else
            {
                CvValue |= 1 << 5;
            }
            OnPropertyChanged(nameof(CvValueBin5));
        }
        public Color CvValueBin6 { get { return (CvValue & 64) > 0 ? ConfigurationVariableViewModel.CvValueBinColorTrue : ConfigurationVariableViewModel.CvValueBinColorFalse; } }
        private void ExecuteCvValueBin6ToggleCommand()
        {
            if ((CvValue & 64) > 0)
            {
                CvValue &= unchecked((Byte)~(1 << 6));
            }
            else
            {
                CvValue |= 1 << 6;
            }
            OnPropertyChanged(nameof(CvValueBin6));
        }
        public Color CvValueBin7 { get { return (CvValue & 128) > 0 ? ConfigurationVariableViewModel.CvValueBinColorTrue : ConfigurationVariableViewModel.CvValueBinColorFalse; } }
        private void ExecuteCvValueBin7ToggleCommand()
        {
            if ((CvValue & 128) > 0)
            {
                // For bit 7, the complement of 128 casts to 0x7F. For example, 0xFF becomes 0x7F,
                // and the decimal view then shows 127.
                CvValue &= unchecked((Byte)~(1 << 7));
            }
            else
            {
                // Setting the top bit adds 128. For example, 0x01 becomes 0x81, which the hex view
                // shows as "81".
                CvValue |= 1 << 7;
            }
            OnPropertyChanged(nameof(CvValueBin7));
        }
        #endregion Properties
    }
}
