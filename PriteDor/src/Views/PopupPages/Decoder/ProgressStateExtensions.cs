using System.Runtime.CompilerServices;
using BrilaTor.Interfaces;
using PriteDor.Exceptions;
using PriteDor.Views.PopupPages.Decoder;
using Rg.Plugins.Popup.Extensions;
using Xamarin.Forms;

namespace PriteDor
{
    /// <summary>
    /// The informations a job reports through its IProgressState go to the ProgressState popup
    /// kept for that progress state; Show puts the popup on screen. The latest text also becomes
    /// the progress state's Message, which the HUD of the job shows.
    /// </summary>
    public static class ProgressStateExtensions
    {
        private static readonly ConditionalWeakTable<IProgressState, ProgressState> pages = new ConditionalWeakTable<IProgressState, ProgressState>();

        private static ProgressState GetPage(IProgressState progressState)
        {
            return pages.GetValue(progressState, _ => new ProgressState());
        }

        public static void AddInformation(this IProgressState progressState, string key, ProgressState.eMessageType messageType, string message)
        {
            GetPage(progressState).AddInformation(key, messageType, message);
            progressState.Message = message;
        }

        public static void AddInformation(this IProgressState progressState, ExceptionInformation exceptionInformation)
        {
            GetPage(progressState).AddInformation(exceptionInformation);
            progressState.Message = exceptionInformation.Message;
        }

        public static void ChangeState(this IProgressState progressState, string key, ProgressState.eStateType state)
        {
            GetPage(progressState).ChangeState(key, state);
        }

        public static void Show(this IProgressState progressState)
        {
            var page = GetPage(progressState);
            Device.BeginInvokeOnMainThread(async () =>
            {
                await Application.Current.MainPage.Navigation.PushPopupAsync(page);
            });
        }
    }
}
