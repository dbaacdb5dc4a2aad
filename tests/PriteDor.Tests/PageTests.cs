using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using BrilaTor.Interfaces;
using PriteDor.Interfaces.Project;
using PriteDor.Views.Common.Information;
using PriteDor.Views.Debugger;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using Xunit;

namespace PriteDor.Tests
{
    [Collection("Android host")]
    public class PageTests
    {
        /// <summary>An activity that starts Xamarin.Forms and loads the app, as MainActivity does.</summary>
        class FormsActivity : FormsAppCompatActivity
        {
            public void Load(Xamarin.Forms.Application application) => LoadApplication(application);
        }

        /// <summary>A device whose firmware the firmware page lists.</summary>
        class Device : IFirmware
        {
            public event PropertyChangedEventHandler PropertyChanged;
            public bool HasFirmwareUpdate => true;
            public KeyValuePair<string, string>[] FirmwareVersionCurrent { get; set; } = new KeyValuePair<string, string>[0];
            public bool IsFirmwareUpdateAvailable => false;
            public void CheckFirmwareUpdateAvailable() { }
            public string[] FirmwareUpdateAvailable { get; set; } = new string[0];
            public Task<bool> InstallFirmwareUpdate(IProgressState progressState, byte[] data = null) => Task.FromResult(false);
            public void Changed(string name) => PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
        }

        static IEnumerable<Element> Tree(Element element)
        {
            yield return element;
            foreach (Element child in ((IElementController)element).LogicalChildren)
                foreach (Element e in Tree(child))
                    yield return e;
        }

        static PriteDor.App OpenApp()
        {
            string device = Path.Combine(Path.GetTempPath(), "pritedor-pages-" + Guid.NewGuid().ToString("N"));
            Android.Runtime.AndroidSystem.Install(typeof(PriteDor.Droid.Resource).Assembly, AppContext.BaseDirectory, device);
            var activity = new FormsActivity();
            Xamarin.Forms.Forms.Init(activity, null);
            var app = new PriteDor.App();
            activity.Load(app);
            return app;
        }

        [Fact]
        public async Task XamlPageAndCodeBuiltPageShowTheirViewModels()
        {
            PriteDor.App app = OpenApp();
            INavigation navigation = app.MainPage.Navigation;

            // A page whose view is XAML: the web view shows the instruction view model's page.
            var instruction = new InstructionPage();
            await navigation.PushAsync(instruction);
            var webView = Tree(instruction).OfType<WebView>().Single();
            Assert.Same(instruction.ViewModel.HtmlContent, webView.Source);
            Assert.Contains("<html", ((HtmlWebViewSource)webView.Source).Html);
            Assert.Equal(instruction.ViewModel.Title, instruction.Title);

            // A page whose view is built in code: the rows follow the firmware the device reports.
            var firmwareDevice = new Device();
            var firmware = new FirmwarePage(firmwareDevice);
            await navigation.PushAsync(firmware);
            Assert.Same(firmware, (app.MainPage as NavigationPage).CurrentPage);
            Assert.DoesNotContain(Tree(firmware).OfType<Label>(), l => l.IsVisible && l.Text == "2.1.0");

            firmwareDevice.FirmwareVersionCurrent = new[] { new KeyValuePair<string, string>("Programmer", "2.1.0") };
            firmwareDevice.Changed("FirmwareCurrent");
            Android.Runtime.AndroidSystem.RunPending(TimeSpan.FromSeconds(1));

            var version = Tree(firmware).OfType<Label>().Single(l => l.Text == "2.1.0");
            Assert.True(((StackLayout)((StackLayout)version.Parent).Parent).IsVisible);
            Assert.Contains(Tree(firmware).OfType<Label>(), l => l.Text == "Programmer");
        }

        [Fact]
        public async Task FirmwarePageOffersTheInstallAsSoonAsANewerVersionIsFound()
        {
            PriteDor.App app = OpenApp();
            var firmwareDevice = new Device { FirmwareVersionCurrent = new[] { new KeyValuePair<string, string>("Programmer", "2.1.0") }, FirmwareUpdateAvailable = new[] { "2.1.0" } };
            var firmware = new FirmwarePage(firmwareDevice);
            await app.MainPage.Navigation.PushAsync(firmware);
            Assert.DoesNotContain(firmware.ToolbarInstallUpdate, firmware.ToolbarItems);

            // The check finds 2.2.0: the page shown offers its install.
            firmwareDevice.FirmwareUpdateAvailable = new[] { "2.2.0" };
            firmwareDevice.Changed("FirmwareUpdateAvailable");
            Android.Runtime.AndroidSystem.RunPending(TimeSpan.FromSeconds(1));
            Assert.Contains(firmware.ToolbarInstallUpdate, firmware.ToolbarItems);
        }

        [Fact]
        public void LabelControlSetDisabledIsDisabled()
        {
            if (!(Xamarin.Forms.Application.Current is PriteDor.App))
                OpenApp();
            var label = new PriteDor.Controls.PropertyLabelControl();

            label.SetValue(PriteDor.Controls.PropertyLabelControl.IsEnabledProperty, false);

            Assert.False(label.IsEnabled);
        }

        [Fact]
        public void TextControlCommitsAKeyTypedWhileItCommits()
        {
            if (!(Xamarin.Forms.Application.Current is PriteDor.App))
                OpenApp();
            var text = new PriteDor.Controls.PropertyTextControl();
            bool writing = false, typed = false;
            text.PropertyChanged += (s, e) => writing |= e.PropertyName == "Value";
            // The key comes while the automatic write commits "2", after the write.
            text.ViewModel.PropertyChanged += (s, e) =>
            {
                if (writing && !typed && e.PropertyName == "TextValue") { typed = true; text.ViewModel.TextValue = "22"; }
            };

            text.ViewModel.TextValue = "2";

            Android.Runtime.AndroidSystem.Loop(() => text.Value == "22", TimeSpan.FromSeconds(3));
            Assert.Equal("22", text.Value);
        }

        [Fact]
        public void TextControlBoundToANullNameShowsItsSaveIcon()
        {
            if (!(Xamarin.Forms.Application.Current is PriteDor.App))
                OpenApp();
            var text = new PriteDor.Controls.PropertyTextControl { HasSaveButton = true };

            text.SetBinding(PriteDor.Controls.PropertyTextControl.ValueProperty, new Binding("Name", source: new { Name = (string)null }));

            Assert.Null(text.ViewModel.Value);
            Assert.EndsWith("ic_save_black.png", text.ViewModel.SaveButtonIcon);
            text.ViewModel.TextValue = "Sensor";
            Assert.EndsWith("ic_save_red.png", text.ViewModel.SaveButtonIcon);
        }

        [Fact]
        public void TextAndNumericControlsWriteTypedTextOnTheMainThread()
        {
            if (!(Xamarin.Forms.Application.Current is PriteDor.App))
                OpenApp();
            var text = new PriteDor.Controls.PropertyTextControl();
            var numeric = new PriteDor.Controls.PropertyNumericControl();
            System.Threading.Thread writtenOn = null, numericWrittenOn = null;
            text.PropertyChanged += (s, e) => { if (e.PropertyName == "Value") writtenOn = System.Threading.Thread.CurrentThread; };
            numeric.PropertyChanged += (s, e) => { if (e.PropertyName == "Value") numericWrittenOn = System.Threading.Thread.CurrentThread; };

            text.ViewModel.TextValue = "2";
            numeric.ViewModel.TextValue = "7";

            Android.Runtime.AndroidSystem.Loop(() => writtenOn != null && numericWrittenOn != null, TimeSpan.FromSeconds(3));
            Assert.Equal("2", text.Value);
            Assert.Same(Android.Runtime.AndroidSystem.MainThread, writtenOn);
            Assert.Equal(7, numeric.Value);
            Assert.Same(Android.Runtime.AndroidSystem.MainThread, numericWrittenOn);
        }
    }
}
