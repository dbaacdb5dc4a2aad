/*
 * Event handlers for the main page. They pass the save and store-changes toolbar commands to the
 * current object, recolor those toolbar icons from its state, and keep the search result
 * visibility flag in step. The search result row template is built in code. The save handlers
 * treat the current object as IProject and the store handlers as IDecoder, so each pair expects
 * that interface.
 */
using BrilaTor.Enums;
using BrilaTor.Files;
using PriteDor.Interfaces.Project;
using PriteDor.ViewModels;
using System;
using System.ComponentModel;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PriteDor.Views
{
    public partial class MainPage : ContentPage
    {
        void OnSearchTerm(object sender, PropertyChangedEventArgs e)
        {
            // Show Tthe Search Result view ?
            ViewModel.SearchResultNotVisible = !SearchViewModel.SearchResultVisible;
        }

        private void OnFileSaveCommandEvent( object sender, EventArgs e )
            => ( ViewModel.CurrentObject as IProject ).OnFileSaveCommand();

        /// <summary>
        /// The save icon is black when FileSaveState is true and red when it is false; it follows
        /// the state only when this handler runs after a change.
        /// </summary>
        private void OnFileSaveStateEvent( object sender, EventArgs e )
            => (ToolbarItemSave.IconImageSource ) = MaterialDesignIcon.GetMaterialDesignIconPath( MaterialDesignIcon.MaterialDesignIconCategory.content, "save", ( ViewModel.CurrentObject as IProject ).FileSaveState ? BrilaTor.Enums.eIconColor.black : BrilaTor.Enums.eIconColor.red );


        private void OnStoreChangesCommandEvent( object sender, EventArgs e )
            => ( ViewModel.CurrentObject as IDecoder ).OnStoreChangesCommand();

        /// <summary>
        /// Same black/red rule as the save icon, using StoreChangesState and the file_download
        /// icon.
        /// </summary>
        private void OnStoreChangesStateEvent( object sender, EventArgs e )
            => ( ToolbarItemWrite.IconImageSource ) = MaterialDesignIcon.GetMaterialDesignIconPath( MaterialDesignIcon.MaterialDesignIconCategory.file, "file_download", ( ViewModel.CurrentObject as IDecoder ).StoreChangesState ? BrilaTor.Enums.eIconColor.black : BrilaTor.Enums.eIconColor.red );

        private Color GetLabelActiveColor()
        {
            // Page resources are checked first; otherwise the application resources are indexed
            // directly, so the key must exist there.
            if( Resources != null && Resources.TryGetValue( "LabelActive", out object value ) )
                return (Color)value;
            return (Color)Application.Current.Resources[ "LabelActive" ];
        }

        private DataTemplate CreateSearchResultItemTemplate()
            => new DataTemplate( () =>
            {
                var icon = new Image
                {
                    VerticalOptions = LayoutOptions.Start,
                    Margin = new Thickness( 5 )
                };
                // Bindings resolve by name against each item's binding context: Icon, Title and
                // Search.
                icon.SetBinding( Image.SourceProperty, "Icon" );

                var title = new Label
                {
                    LineBreakMode = LineBreakMode.NoWrap,
                    TextColor = GetLabelActiveColor(),
                    FontSize = Device.GetNamedSize( NamedSize.Small, typeof( Label ) )
                };
                title.SetBinding( Label.TextProperty, "Title" );

                var search = new Label
                {
                    LineBreakMode = LineBreakMode.NoWrap,
                    TextColor = GetLabelActiveColor(),
                    FontSize = Device.GetNamedSize( NamedSize.Micro, typeof( Label ) )
                };
                search.SetBinding( Label.TextProperty, "Search" );

                // The title sits above the search text, to the right of the icon.
                var textStack = new StackLayout { Orientation = StackOrientation.Vertical };
                textStack.Children.Add( title );
                textStack.Children.Add( search );

                var rowStack = new StackLayout
                {
                    Padding = new Thickness( 10 ),
                    Orientation = StackOrientation.Horizontal
                };
                rowStack.Children.Add( icon );
                rowStack.Children.Add( textStack );

                return new ViewCell { View = rowStack };
            } );
    }
}
