/*
 * Builds the page's visual tree in code: a vertical scroll view holding a search bar, a
 * search-result list and a wrap layout of icon buttons. The search bar, list and button grid take
 * their visibility from binding-context properties. Each button built by CreateButton instead
 * binds visibility and command to the page's own ViewModel property.
 */
#pragma warning disable CS0108
#pragma warning disable CS0114

using BrilaTor.Enums;
using BrilaTor.Files;
using BrilaTor.Translation;
using PriteDor.Controls;
using PriteDor.Layouts;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PriteDor.Views
{
    public partial class MainPage : ContentPage
    {
        private Xamarin.Forms.ContentPage page;
        private SearchBar SearchBarSearchTerm;
        private ListView ListViewSearchResult;

        private void InitializeComponent()
        {
            page = this;
            SearchBarSearchTerm = new SearchBar();
            ListViewSearchResult = new ListView(ListViewCachingStrategy.RecycleElement);

            this.SetBinding(Page.TitleProperty, "Title");

            var scrollView = new ScrollView
            {
                Padding = new Thickness(0, 0, 12, 0),
                Orientation = ScrollOrientation.Vertical,
                BackgroundColor = GetColor("BackgroundPrimary")
            };

            var stackLayout = new StackLayout
            {
                Orientation = StackOrientation.Vertical,
                Spacing = 15,
                Margin = new Thickness(5),
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.Start
            };

            SearchBarSearchTerm.SetBinding(VisualElement.IsVisibleProperty, "HasSearchBar");
            SearchBarSearchTerm.BackgroundColor = GetColor("LabelActive");
            SearchBarSearchTerm.SetBinding(SearchBar.TextProperty, "SearchTerm");
            SearchBarSearchTerm.Placeholder = (string)(new TranslateExtension { TranslationKey = "placeholder.findSetting" }).ProvideValue(null);
            SearchBarSearchTerm.TextColor = GetColor("TextActive");
            SearchBarSearchTerm.PlaceholderColor = GetColor("TextInactive");
            SearchBarSearchTerm.WidthRequest = 500;
            SearchBarSearchTerm.HorizontalOptions = LayoutOptions.Center;
            stackLayout.Children.Add(SearchBarSearchTerm);

            ListViewSearchResult.SetBinding(VisualElement.IsVisibleProperty, "SearchResultVisible");
            ListViewSearchResult.SetBinding(ItemsView<Cell>.ItemsSourceProperty, "LeftMenuItems");
            ListViewSearchResult.HasUnevenRows = true;
            ListViewSearchResult.SeparatorColor = Color.WhiteSmoke;
            ListViewSearchResult.ItemSelected += ListViewSearchResult_ItemSelected;
            ListViewSearchResult.ItemTemplate = new DataTemplate(new SearchResultTemplate { root = this }.LoadDataTemplate);
            stackLayout.Children.Add(ListViewSearchResult);

            var wrapLayout = new WrapLayout
            {
                Margin = new Thickness(10)
            };
            wrapLayout.SetBinding(VisualElement.IsVisibleProperty, "SearchResultNotVisible");

            wrapLayout.Children.Add(CreateButton("IsButtonThrottleVisible", "throttle", MaterialDesignIcon.MaterialDesignIconCategory.notification, "network_check", "OpenThrottleCommand"));
            wrapLayout.Children.Add(CreateButton("IsButtonInformationVisible", "information", MaterialDesignIcon.MaterialDesignIconCategory.action, "info", "ShowInformationCommand"));
            wrapLayout.Children.Add(CreateButton("IsButtonEngineVisible", "engine", MaterialDesignIcon.MaterialDesignIconCategory.action, "perm_data_setting", "EditEngineParameterCommand"));
            wrapLayout.Children.Add(CreateButton("IsButtonEquipmentVisible", "equipment", MaterialDesignIcon.MaterialDesignIconCategory.editor, "highlight", "EditEquipmentCommand"));
            wrapLayout.Children.Add(CreateButton("IsButtonMappingsVisible", "functionMapping", MaterialDesignIcon.MaterialDesignIconCategory.maps, "directions", "EditFunctionMappingsCommand"));
            wrapLayout.Children.Add(CreateButton("IsButtonFunctionKeysVisible", "functionkey", MaterialDesignIcon.MaterialDesignIconCategory.action, "touch_app", "EditFunctionKeysCommand"));
            wrapLayout.Children.Add(CreateButton("IsButtonSoundVisible", "sound", MaterialDesignIcon.MaterialDesignIconCategory.av, "volume_up", "EditSoundCommand"));
            wrapLayout.Children.Add(CreateButton("IsButtonAnalogConfigurationVisible", "analog_configuration", MaterialDesignIcon.MaterialDesignIconCategory.action, "view_stream", "EditAnalogConfigurationCommand"));
            wrapLayout.Children.Add(CreateButton("IsButtonConfigurationVariableVisible", "cv", MaterialDesignIcon.MaterialDesignIconCategory.image, "tune", "ShowConfigurationVariableCommand"));
            wrapLayout.Children.Add(CreateButton("IsButtonManagedObjectsVisible", "managedObjects", MaterialDesignIcon.MaterialDesignIconCategory.action, "view_carousel", "ShowManagedObjectsCommand"));
            wrapLayout.Children.Add(CreateButton("IsButtonShuttleVisible", "automaticMode", MaterialDesignIcon.MaterialDesignIconCategory.social, "share", "OpenAutomaticModeCommand"));
            wrapLayout.Children.Add(CreateButton("IsButtonDebuggerVisible", "debugger", MaterialDesignIcon.MaterialDesignIconCategory.action, "assignment_late", "ShowDebuggerCommand"));
            wrapLayout.Children.Add(CreateButton("IsButtonDrateViaMeasureCarVisible", "solderaMeasureCar", MaterialDesignIcon.MaterialDesignIconCategory.action, "settings_overscan", "ShowDrateViaMeasureCarCommand"));
            wrapLayout.Children.Add(CreateButton("IsButtonIntellimaticVisible", "intellimatic", MaterialDesignIcon.MaterialDesignIconCategory.action, "view_day", "EditIntellimaticCommand"));
            wrapLayout.Children.Add(CreateButton("IsButtonPrintVisible", "print", MaterialDesignIcon.MaterialDesignIconCategory.action, "print", "PrintCommand"));

            stackLayout.Children.Add(wrapLayout);
            scrollView.Content = stackLayout;
            Content = scrollView;
        }

        private ButtonFrameControl CreateButton(string visibleProperty, string translationKey, MaterialDesignIcon.MaterialDesignIconCategory iconCategory, string iconName, string commandProperty)
        {
            var button = new ButtonFrameControl();
            // With the page itself as binding source, the path "ViewModel.X" resolves through the
            // page's ViewModel property rather than through its BindingContext.
            button.SetBinding(VisualElement.IsVisibleProperty, new Binding("ViewModel." + visibleProperty, source: this));
            button.SetValue(ButtonFrameControl.TranslationKeyProperty, translationKey);

            var icon = new MaterialDesignIconExtension
            {
                IconCategory = iconCategory,
                IconName = iconName,
                IconColor = eIconColor.white
            };
            button.Icon = (string)((IMarkupExtension)icon).ProvideValue(null);

            button.SetBinding(ButtonFrameControl.CommandProperty, new Binding("ViewModel." + commandProperty, source: this));
            return button;
        }

        private static Color GetColor(string key)
        {
            // A resource under this key that is not a Color fails the cast here.
            return (Color)Application.Current.Resources[key];
        }
    }
}
