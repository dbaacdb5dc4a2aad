using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using Xamarin.Forms;

namespace PriteDor.Views.Common.Information
{
    /// <summary>
    /// An entry of the information menu: it opens a page (TargetType) or a link (TargetLink); the
    /// active entry is drawn in the colours the left menu uses for its active item.
    /// </summary>
    public class InfoMasterDetailPageMenuItem : INotifyPropertyChanged
    {
        private bool isActive = false;

        public string Title { get; set; }

        public Type TargetType { get; set; }

        public string TargetLink { get; set; }

        public bool IsActive
        {
            get => isActive;
            set
            {
                isActive = value;
                OnPropertyChanged();
                OnPropertyChanged(nameof(TextColor));
                OnPropertyChanged(nameof(BackgroundColor));
            }
        }

        public Color TextColor => IsActive ? (Color)Application.Current.Resources["BackgroundPrimary"] : (Color)Application.Current.Resources["LabelActive"];

        public Color BackgroundColor => IsActive ? (Color)Application.Current.Resources["LabelInactive"] : (Color)Application.Current.Resources["BackgroundPrimary"];

        public bool IsChevronShown => Device.RuntimePlatform == Device.iOS && Device.Idiom == TargetIdiom.Phone;

        public event PropertyChangedEventHandler PropertyChanged;

        void OnPropertyChanged([CallerMemberName] string propertyName = "")
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
