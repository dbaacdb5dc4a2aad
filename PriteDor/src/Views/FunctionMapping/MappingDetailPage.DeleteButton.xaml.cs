/*
 * Handles the page's delete button by running the view model's delete-mapping command on a
 * thread-pool task.
 */
using PriteDor.ViewModels;
using Rg.Plugins.Popup.Extensions;
using System;
using System.Net.Http;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PriteDor.Views.FunctionMapping
{
    public partial class MappingDetailPage : ContentPage
    {
        void deleteButton_Clicked(object sender, EventArgs e)
        {
            // The click handler returns at the lambda's first await without waiting for the
            // deletion; the true argument is ignored by this parameterless lambda.
            new Command(async () =>
            {
                await Task.Run(() =>
                {
                    ViewModel.DeleteMappingCommand.Execute(null);
                });
            }).Execute(true);
        }
    }
}
