using System;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using BrilaTor.Enums;
using BrilaTor.Files;
using BrilaTor.Models.Abstracts;
using PriteDor.Interfaces.Project.Protocol;
using PriteDor.Models.Implementions;
using PriteDor.Views.Information;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using Xunit;

namespace PriteDor.Tests
{
    [Collection("Android host")]
    public class ViewModelTests
    {
        class FormsActivity : FormsAppCompatActivity
        {
            public void Load(Xamarin.Forms.Application application) => LoadApplication(application);
        }

        static PriteDor.App OpenApp()
        {
            string device = Path.Combine(Path.GetTempPath(), "pritedor-viewmodels-" + Guid.NewGuid().ToString("N"));
            Android.Runtime.AndroidSystem.Install(typeof(PriteDor.Droid.Resource).Assembly, AppContext.BaseDirectory, device);
            var activity = new FormsActivity();
            Xamarin.Forms.Forms.Init(activity, null);
            var app = new PriteDor.App();
            activity.Load(app);
            return app;
        }

        static byte? Cv(ProjectFile project, ushort index) => ((iDecoder)project.Decoder).GetConfigurationVariable(0, 0, index).Value;

        [Fact]
        public async Task AddressPageWritesTheTypedAddressIntoTheProjectAndResetsIt()
        {
            PriteDor.App app = OpenApp();
            var project = new ProjectFile(new LocomotiveProgrammingFile(eDecoderModel.Soldera56126));
            var page = new AddressPage(project);
            await app.MainPage.Navigation.PushAsync(page);

            // Typed on the page: 200 is a long address, kept in the project file and in the decoder's CV17/CV18.
            page.ViewModel.DccAddress = "200";
            Assert.True(((IDcc)project).HasLongDccAddress);
            Assert.Equal((ushort)200, project.File.Behavior.Address);
            Assert.Equal(200, ((Cv(project, 17) & 0x3F) << 8) | Cv(project, 18));

            // 12000 is above the longest address: 9999 is stored.
            page.ViewModel.DccAddress = "12000";
            Assert.Equal("9999", page.ViewModel.DccAddress);

            // The reset button: without a product default the address goes back to short address 3.
            page.ViewModel.FactoryResetCommand.Execute(null);
            Assert.False(((IDcc)project).HasLongDccAddress);
            Assert.Equal("3", page.ViewModel.DccAddress);
            Assert.Equal((byte?)3, Cv(project, 1));
        }

        [Fact]
        public void EventLogShowsAnEntryAppendedWhileItIsOpen()
        {
            if (!(Xamarin.Forms.Application.Current is PriteDor.App))
                OpenApp();
            var log = new PriteDor.ViewModels.Debugger.LogViewModel();

            PriteDor.Models.Log.AppendLogEntry(PriteDor.Models.LogEntry.LogEntryType.Information, "written while open");

            Assert.Equal("written while open", log.Entries.Last().Message);
        }
    }
}
