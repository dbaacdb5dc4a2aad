/*
 * Wraps any model object for a naming page, exposing a project name and a RailCom locomotive name
 * only when the object implements the matching interface, and empty strings or false otherwise.
 * Setters change the model only once IsLoaded is true. The RailCom name setter does its work on a
 * background task. When the object is a decoder attached to a DrateViaProgrammer station, it also
 * writes the changed configuration variables and shows a progress HUD until the station's query
 * stack drains. Whenever that task runs, it ends by raising the change notification back on the
 * main thread.
 */
using BrilaTor.Models;
using PriteDor.Interfaces.Project;
using PriteDor.Interfaces.Project.Protocol;
using System;
using System.Text;
using System.Threading.Tasks;
using Xamarin.Forms;
using PT = BrilaTor.Translation.Translation;

namespace PriteDor.ViewModels.Information
{
    public class NameViewModel : BaseViewModel
    {
        #region Binded Properties

        /// <summary>
        /// Typed as object so any model can be passed; each property tests for the interface it
        /// needs each time it is read.
        /// </summary>
        public object CurrentObject { get; private set; }

        #endregion Binded Properties

        #region Constructors

        public NameViewModel(object currentObject) : base()
        {
            CurrentObject = currentObject;

            Title = PT.GetTranslation("title.locomotiveName");
        }

        #endregion Constructors

        #region Binded Properties

        public string ProjectName
        {
            get
            {
                if(CurrentObject is IProjectInformation propInfo)
                    return propInfo.ProjectName;
                return "";
            }
            set
            {
                // Stored trimmed, so " Loco 1 " becomes "Loco 1"; before loading only the
                // notification below fires, so the binding re-reads the model's value.
                if (IsLoaded && CurrentObject is IProjectInformation propInfo)
                    propInfo.ProjectName = value.Trim();

                OnPropertyChanged();
            }
        }

        public bool HasRailCom
        {
            get
            {
                // Objects without IRailcom report no RailCom support.
                if (!(CurrentObject is IRailcom RailCommObj))
                    return false;
                return RailCommObj.HasRailcom;
            }
        }

        public string RailComName
        {
            get
            {
                if(CurrentObject is IRailcom RailCommObj)
                    return RailCommObj.RailComLocomotiveName;
                return "";
            }
            set
            {
                if (IsLoaded)
                {

                    // When loaded but the object lacks IRailcom or RailCom support, nothing is
                    // stored and no notification fires.
                    if (CurrentObject is IRailcom RailCommObj && RailCommObj.HasRailcom)
                    {
                        Task.Run(async () =>
                        {
                            bool done = false;

                            // Only this decoder and command station combination takes the
                            // write-and-wait path; any other RailCom object just gets the trimmed
                            // name below.
                            if (CurrentObject is Models.Implementions.BaseDecoder baseDecoderObj
                            && baseDecoderObj.Decoder is BrilaTor.Models.Abstracts.iDecoder decoderObj
                            && decoderObj.Car.CommandStation is BrilaTor.Models.CommandStations.DrateViaProgrammer.DrateViaProgrammer)
                            {
                                Device.BeginInvokeOnMainThread(() =>
                                {
                                    BrilaTor.Models.App.OnShowHud(this, new BrilaTor.EventArgs.ShowHudEventArgs { HudType = BrilaTor.EventArgs.ShowHudEventArgs.eHudType.Progress, Message = PT.GetTranslation("process.writingCV") });
                                });
                                // Gives the HUD a short moment to appear before the write starts.
                                await Task.Delay(300);

                                // Set before the write, so the direct assignment below is skipped
                                // even if the write throws.
                                done = true;
                                try
                                {
                                RailCommObj.RailComLocomotiveName = value.Trim();
                                await decoderObj.WriteChangedConfigurationVariables();
                                await Task.Delay(1000);
                                // Polls every 300 ms until the programmer reports no pending CV
                                // queries; the loop has no time limit, so the HUD stays up while
                                // the stack is non-empty.
                                while (true)
                                {
                                    if ((baseDecoderObj.Decoder.Car.CommandStation as BrilaTor.Models.CommandStations.DrateViaProgrammer.DrateViaProgrammer).CvQueryStackCount == 0)
                                        break;
                                    await Task.Delay(300);
                                }
                                }
                                catch (Exception ex)
                                {
                                    System.Diagnostics.Debug.WriteLine(ex);
                                }
                                finally
                                {
                                    // Runs after an exception as well, so the HUD shown above is
                                    // removed on both outcomes.
                                    Device.BeginInvokeOnMainThread(() =>
                                    {
                                        BrilaTor.Models.App.OnRemoveHud(this, new System.EventArgs());
                                    });
                                }
                                await Task.Delay(300);
                            }

                            if (!done)
                                RailCommObj.RailComLocomotiveName = value.Trim();

                            // Raised on the main thread because this code runs on a pool thread
                            // and Xamarin.Forms bindings must be updated from the UI thread.
                            Device.BeginInvokeOnMainThread(() =>
                            {
                                OnPropertyChanged("RailComName");
                            });
                        });
                    }
                } else
                {
                    // Before loading nothing is written; the notification makes the view re-read
                    // the model's current name.
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        OnPropertyChanged("RailComName");
                    });
                }
            }
        }

        #endregion Binded Properties
    }
}
