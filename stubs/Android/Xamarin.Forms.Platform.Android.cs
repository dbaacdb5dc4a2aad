// Stand-in for Xamarin.Forms.Platform.Android (the Android backend of Xamarin.Forms): Forms.Init with the
// platform services Xamarin.Forms asks for, FormsAppCompatActivity.LoadApplication, and the renderer bases the
// app derives from. The "screen" is the element tree itself; AndroidScreen writes the current page as text.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Xamarin.Forms.Internals;

namespace Xamarin.Forms
{
    /// <summary>Stand-in: Xamarin.Forms' Android start (Forms.Init).</summary>
    public static class Forms
    {
        public static bool IsInitialized { get; private set; }

        [Obsolete("Context is obsolete as of version 2.5. Please use a local context instead.")]
        public static Context Context { get; private set; }

        public static void Init(Context activity, Bundle bundle)
        {
            Context = activity;
            if (IsInitialized)
                return;
            Device.PlatformInvalidator = (IPlatformInvalidate)(Device.PlatformServices = new Xamarin.Forms.Platform.Android.AndroidPlatformServices());
            Device.Info = new Xamarin.Forms.Platform.Android.AndroidDeviceInfo();
            Device.SetIdiom(TargetIdiom.Phone);
            DependencyService.Register<ISystemResourcesProvider, Xamarin.Forms.Platform.Android.ResourcesProvider>();
            Registrar.RegisterAll(new[] { typeof(ExportRendererAttribute) });
            IsInitialized = true;
        }
    }
}

namespace Xamarin.Forms
{
    /// <summary>Stand-in: names the renderer of an element type (assembly attribute).</summary>
    [AttributeUsage(AttributeTargets.Assembly, AllowMultiple = true)]
    public sealed class ExportRendererAttribute : HandlerAttribute
    {
        public ExportRendererAttribute(Type handler, Type target) : base(handler, target) { }
    }
}

namespace Xamarin.Forms.Platform.Android
{
    /// <summary>Stand-in: the Android activity that hosts a Xamarin.Forms application.</summary>
    public class FormsAppCompatActivity : AndroidX.AppCompat.App.AppCompatActivity
    {
        Application application;
        bool started, paused;

        public static int TabLayoutResource { get; set; }
        public static int ToolbarResource { get; set; }

        /// <summary>Shows the application's main page on this activity and follows it as it changes.</summary>
        protected void LoadApplication(Application application)
        {
            this.application = application ?? throw new ArgumentNullException(nameof(application));
            Xamarin.Forms.Application.SetCurrentApplication(application);
            AndroidScreen.Show(application);
        }

        /// <summary>The back button goes to the pages first; the activity closes when none takes it.</summary>
        public override void OnBackPressed()
        {
            if (!AndroidScreen.Back())
                base.OnBackPressed();
        }

        protected override void OnStart()
        {
            base.OnStart();
            if (!started && application != null)
            {
                started = true;
                application.SendStart();
            }
        }

        protected override void OnPause()
        {
            base.OnPause();
            paused = true;
            application?.SendSleep();
        }

        protected override void OnResume()
        {
            base.OnResume();
            if (paused)
            {
                paused = false;
                application?.SendResume();
            }
        }
    }

    /// <summary>Stand-in: the screen of the device. It shows the application's page (appearing, renderers) and writes it as text.</summary>
    public static class AndroidScreen
    {
        static Application shown;

        public static Application Application => shown;

        /// <summary>The page in front: the top popup, else the top modal page, else the main page's current page.</summary>
        public static Page CurrentPage => Front().LastOrDefault();

        /// <summary>Popups shown above the pages, the latest last (the layer Rg.Plugins.Popup adds to the activity's
        /// window): they leave Forms' navigation and modal stacks alone, so the pages beneath neither disappear nor appear.</summary>
        static readonly List<Page> popups = new List<Page>();

        public static void ShowPopup(Page popup)
        {
            popup.Parent = shown;
            lock (popups)
                popups.Add(popup);
            Realize(popup);
        }

        public static void HidePopup(Page popup)
        {
            bool removed;
            lock (popups)
                removed = popups.Remove(popup);
            if (removed)
                popup.SendDisappearing();
        }

        /// <summary>The pages from the shown root (main page or top modal page) down to the page in front, then the top popup.</summary>
        static List<Page> Front()
        {
            var chain = Pages();
            lock (popups)
                if (popups.Count > 0)
                    chain.Add(popups[popups.Count - 1]);
            return chain;
        }

        static List<Page> Pages()
        {
            var chain = new List<Page>();
            var page = shown?.MainPage;
            if (page != null)
                page = page.Navigation.ModalStack.LastOrDefault() ?? page;
            while (page != null)
            {
                chain.Add(page);
                page = page switch
                {
                    NavigationPage nav => nav.CurrentPage,
                    FlyoutPage flyout => flyout.Detail,
                    TabbedPage tabs => tabs.CurrentPage,
                    _ => null,
                };
            }
            return chain;
        }

        /// <summary>The dialogs the app has open (AlertArguments, ActionSheetArguments, PromptArguments), the latest last;
        /// one is answered with its SetResult, as a tap on the dialog does.</summary>
        public static List<object> Dialogs { get; } = new List<object>();

        internal static void Show(Application application)
        {
            if (shown != application)
            {
                if (shown == null)
                {
                    MessagingCenter.Subscribe<Page, AlertArguments>(Dialogs, Page.AlertSignalName, (p, a) => Open(a, a.Result.Task));
                    MessagingCenter.Subscribe<Page, ActionSheetArguments>(Dialogs, Page.ActionSheetSignalName, (p, a) => Open(a, a.Result.Task));
                    MessagingCenter.Subscribe<Page, PromptArguments>(Dialogs, Page.PromptSignalName, (p, a) => Open(a, a.Result.Task));
                }
                shown = application;
                application.PropertyChanging += (s, e) => { if (e.PropertyName == nameof(Application.MainPage)) Detach(application.MainPage); };
                application.PropertyChanged += (s, e) => { if (e.PropertyName == nameof(Application.MainPage)) Attach(application.MainPage); };
                application.ModalPushed += (s, e) => Attach(e.Modal);
                application.ModalPopped += (s, e) => Detach(e.Modal);
            }
            Attach(application.MainPage);
        }

        static void Open(object dialog, Task answered)
        {
            lock (Dialogs)
                Dialogs.Add(dialog);
            answered.ContinueWith(_ => { lock (Dialogs) Dialogs.Remove(dialog); });
        }

        /// <summary>Shows a page and follows the pages inside it: a navigation page's pushes and pops, a flyout page's parts.</summary>
        static void Attach(Page page)
        {
            if (page == null)
                return;
            if (page is NavigationPage nav)
            {
                // The page a push covers disappears; the page a pop uncovers appears again.
                nav.Pushed += (s, e) => { Detach(nav.Navigation.NavigationStack.Reverse().Skip(1).FirstOrDefault()); Attach(e.Page); };
                nav.Popped += (s, e) => { Detach(e.Page); Appear(nav.CurrentPage); };
                nav.PoppedToRoot += (s, e) => { foreach (var p in ((PoppedToRootEventArgs)e).PoppedPages) Detach(p); Appear(nav.CurrentPage); };
            }
            Realize(page);
            if (page is FlyoutPage flyout)
            {
                flyout.PropertyChanging += (s, e) => { if (e.PropertyName == nameof(FlyoutPage.Detail)) Detach(flyout.Detail); };
                flyout.PropertyChanged += (s, e) => { if (e.PropertyName == nameof(FlyoutPage.Detail)) Attach(flyout.Detail); };
                Attach(flyout.Flyout);
                Attach(flyout.Detail);
            }
        }

        /// <summary>A page uncovered again appears, and so do the parts a flyout page shows.</summary>
        static void Appear(Page page)
        {
            page?.SendAppearing();
            if (page is FlyoutPage flyout)
            {
                Appear(flyout.Flyout);
                Appear(flyout.Detail);
            }
        }

        /// <summary>A page leaves the screen: it disappears, and so do the parts a flyout page shows.</summary>
        static void Detach(Page page)
        {
            page?.SendDisappearing();
            if (page is FlyoutPage flyout)
            {
                Detach(flyout.Flyout);
                Detach(flyout.Detail);
            }
        }

        /// <summary>Creates the page's renderers, lays it out on the whole screen and lets it appear.</summary>
        static void Realize(Page page)
        {
            foreach (var element in Descendants(page))
                Renderers.Create(element);
            page.DescendantAdded += (s, e) => Renderers.Create(e.Element);
            page.Layout(new Rectangle(Point.Zero, Device.Info.ScaledScreenSize));
            page.SendAppearing();
        }

        static IEnumerable<Element> Descendants(Element element)
        {
            yield return element;
            // A list's rows are its templated cells, made as the list shows them.
            var children = element switch
            {
                ListView list => Rows(list).Cast<Element>(),
                ViewCell cell => new Element[] { cell.View },
                _ => ((IElementController)element).LogicalChildren,
            };
            foreach (var child in children.Where(c => c != null))
                foreach (var e in Descendants(child))
                    yield return e;
        }

        static IEnumerable<Cell> Rows(ListView list)
        {
            var rows = ((ITemplatedItemsView<Cell>)list).TemplatedItems;
            if (list.IsGroupingEnabled)
                return Enumerable.Range(0, rows.Count).SelectMany(g => rows.GetGroup(g));
            if (list.CachingStrategy != ListViewCachingStrategy.RecycleElement)
                return rows;
            // A recycling list makes a new cell each time a row is asked for; Android's list keeps the cell of a row
            // while it shows, so each item keeps the cell it got first.
            var cells = ShownCells.GetValue(list, _ => new Dictionary<object, Cell>());
            return Enumerable.Range(0, rows.ListProxy.Count).Select(i => cells.TryGetValue(rows.ListProxy[i], out var cell) ? cell : cells[rows.ListProxy[i]] = rows[i]).ToList();
        }

        static readonly System.Runtime.CompilerServices.ConditionalWeakTable<ListView, Dictionary<object, Cell>> ShownCells = new System.Runtime.CompilerServices.ConditionalWeakTable<ListView, Dictionary<object, Cell>>();

        /// <summary>What the left menus of the flyout pages shown hold (opened from the toolbar's menu button).</summary>
        static IEnumerable<Element> Menus(List<Page> chain) => chain.OfType<FlyoutPage>().SelectMany(f => Descendants(f.Flyout));

        /// <summary>The dialogs open now (one answered leaves the list a moment later).</summary>
        static List<object> OpenDialogs()
        {
            lock (Dialogs)
                return Dialogs.Where(d => !(d switch { AlertArguments a => a.Result.Task, ActionSheetArguments a => a.Result.Task, PromptArguments a => (Task)a.Result.Task, _ => Task.CompletedTask }).IsCompleted).ToList();
        }

        static string TextOf(Element element) => element switch
        {
            Label label => label.Text ?? label.FormattedText?.ToString(),
            Button button when string.IsNullOrWhiteSpace(button.Text) => ImageOf(button),
            Button button => button.Text,
            TextCell cell => cell.Text,
            _ => null,
        };

        /// <summary>The file name of the image a button without text shows: the image beneath it in its grid cell (the
        /// pages lay a transparent button over an image).</summary>
        static string ImageOf(Button button) => ((button.Parent as Grid)?.Children.OfType<Image>()
            .FirstOrDefault(i => Grid.GetRow(i) == Grid.GetRow(button) && Grid.GetColumn(i) == Grid.GetColumn(button))?.Source as FileImageSource)?.File;

        /// <summary>The toolbar items the action bar shows: those of each page from the shown root to the page in front
        /// (a page may put its items on the navigation page around it); a popup in front covers the bar.</summary>
        static List<ToolbarItem> ToolbarItems()
        {
            lock (popups)
                if (popups.Count > 0)
                    return popups[popups.Count - 1].ToolbarItems.ToList();
            return Pages().SelectMany(p => p.ToolbarItems).Distinct().ToList();
        }

        /// <summary>The current page as text: its title, then the text of its labels, buttons (a button without text by its
        /// image's name), list rows and controls (entries, pickers and sliders numbered, with their values), one a line; the
        /// toolbar and the open dialogs last.</summary>
        public static string Render()
        {
            var chain = Front();
            var page = chain.LastOrDefault();
            if (page == null)
                return "(no page)";
            var text = new StringBuilder();
            text.AppendLine($"[{string.Join(" > ", chain.Select(p => p.GetType().Name))}] {page.Title}");
            int entries = 0, pickers = 0, sliders = 0;
            foreach (var element in Descendants(page))
            {
                if (!IsShown(element))
                    continue;
                string line = element switch
                {
                    Label or TextCell when !string.IsNullOrWhiteSpace(TextOf(element)) => TextOf(element).Trim().Replace("\n", "\n    "),
                    Button button when !string.IsNullOrWhiteSpace(TextOf(button)) => $"[{TextOf(button).Trim()}]",
                    Entry entry => $"entry {++entries} [{(string.IsNullOrEmpty(entry.Text) ? entry.Placeholder : entry.Text)}___]",
                    Editor editor => $"entry {++entries} [{(string.IsNullOrEmpty(editor.Text) ? editor.Placeholder : editor.Text)}___]",
                    Picker picker => $"picker {++pickers} <{picker.SelectedItem}> of: {string.Join(" | ", picker.Items)}",
                    Switch toggle => "switch " + (toggle.IsToggled ? "on" : "off"),
                    CheckBox box => "check box " + (box.IsChecked ? "on" : "off"),
                    Slider slider => $"slider {++sliders} <{slider.Value}> of {slider.Minimum}..{slider.Maximum}",
                    _ => null,
                };
                if (line != null)
                    text.AppendLine("  " + line);
            }
            foreach (var element in Menus(chain).Where(e => IsShown(e) && !string.IsNullOrWhiteSpace(TextOf(e))))
                text.AppendLine($"  (menu) {TextOf(element).Trim()}");
            foreach (var item in ToolbarItems())
                text.AppendLine($"  (toolbar) {item.Text}");
            foreach (var dialog in OpenDialogs())
                text.AppendLine(dialog switch
                {
                    AlertArguments a => $"  (dialog) {a.Title}: {a.Message} [{a.Accept}] [{a.Cancel}]",
                    ActionSheetArguments a => $"  (dialog) {a.Title}: [{string.Join("] [", a.Buttons)}] [{a.Cancel}]",
                    PromptArguments a => $"  (dialog) {a.Title}: {a.Message} [{a.InitialValue}___] [{a.Accept}] [{a.Cancel}]",
                    _ => "",
                });
            return text.ToString().TrimEnd();
        }

        /// <summary>
        /// A user's touch on what the screen shows (the text <see cref="Render"/> writes): "tap TEXT", "type N TEXT",
        /// "pick N TEXT", "slide N VALUE", "answer TEXT" or "back". Returns null when done, else what the touch could not find.
        /// </summary>
        public static string Touch(string touch)
        {
            var words = touch.Trim().Split(' ', 2);
            string verb = words[0], rest = words.Length > 1 ? words[1].Trim() : "";
            var page = CurrentPage;
            if (page == null)
                return "no page is shown";
            var visible = Descendants(page).Concat(Menus(Front())).Where(IsShown).ToList();
            switch (verb)
            {
                case "tap":
                    var item = ToolbarItems().FirstOrDefault(t => t.Text == rest);
                    if (item != null)
                    {
                        ((IMenuItemController)item).Activate();
                        return null;
                    }
                    var tap = visible.Where(e => TextOf(e)?.Trim() == rest).Select(TapOn).FirstOrDefault(a => a != null);
                    if (tap == null)
                        return $"nothing to tap shows \"{rest}\"";
                    tap();
                    return null;
                case "type":
                case "pick":
                case "slide":
                    var numbered = rest.Split(' ', 2);
                    string kind = verb switch { "type" => "entry", "pick" => "picker", _ => "slider" };
                    var controls = visible.Where(e => kind switch { "entry" => e is Entry || e is Editor, "picker" => e is Picker, _ => e is Slider }).ToList();
                    if (!int.TryParse(numbered[0], out int n) || n < 1 || n > controls.Count)
                        return $"no {kind} {numbered[0]} (the screen shows {controls.Count})";
                    string value = numbered.Length > 1 ? numbered[1] : "";
                    switch (controls[n - 1])
                    {
                        case Entry entry:
                            entry.Text = value;
                            entry.SendCompleted();
                            break;
                        case Editor editor:
                            editor.Text = value;
                            editor.SendCompleted();
                            break;
                        case Picker picker:
                            int index = picker.Items.IndexOf(value);
                            if (index < 0)
                                return $"picker {n} has no item \"{value}\"";
                            picker.SelectedIndex = index;
                            break;
                        case Slider slider:
                            // A finger takes the thumb, moves it to the value and lets it go.
                            if (!slider.IsEnabled)
                                return $"slider {n} is disabled";
                            if (!double.TryParse(value, out double moved) || moved < slider.Minimum || moved > slider.Maximum)
                                return $"slider {n} goes from {slider.Minimum} to {slider.Maximum}";
                            ((ISliderController)slider).SendDragStarted();
                            slider.Value = moved;
                            ((ISliderController)slider).SendDragCompleted();
                            break;
                    }
                    return null;
                case "answer":
                    var dialog = OpenDialogs().LastOrDefault();
                    switch (dialog)
                    {
                        case AlertArguments a when rest == a.Accept?.Trim() || rest == a.Cancel?.Trim():
                            a.SetResult(rest == a.Accept?.Trim());
                            return null;
                        case ActionSheetArguments a when a.Buttons.Contains(rest) || rest == a.Cancel || rest == a.Destruction:
                            a.SetResult(rest);
                            return null;
                        case PromptArguments a:
                            a.SetResult(rest == a.Cancel ? null : rest);
                            return null;
                    }
                    return dialog == null ? "no dialog is open" : $"the dialog has no button \"{rest}\"";
                case "back":
                    AndroidSystem.CurrentActivity?.OnBackPressed();
                    return null;
            }
            return $"unknown touch \"{verb}\" (tap, type, pick, slide, answer, back, quit)";
        }

        /// <summary>What a tap on the element does: the button, the tile or other view with a tap gesture, the list row,
        /// or the one switch or check box of the control that shows it; null when none holds it.</summary>
        static Action TapOn(Element element)
        {
            for (var e = element; e != null && e is not Page; e = e.Parent)
            {
                switch (e)
                {
                    case Button button:
                        return button.SendClicked;
                    case View view when view.GestureRecognizers.OfType<TapGestureRecognizer>().FirstOrDefault() is TapGestureRecognizer gesture:
                        return () => gesture.SendTapped(view);
                    case Cell cell when cell.Parent is ListView list && list.IsGroupingEnabled:
                        var at = ((ITemplatedItemsView<Cell>)list).TemplatedItems.GetGroupAndIndexOfItem(cell.BindingContext);
                        return () => list.NotifyRowTapped(at.Item1, at.Item2, cell);
                    case Cell cell when cell.Parent is ListView list:
                        return () => list.NotifyRowTapped(Rows(list).ToList().IndexOf(cell), cell);
                    case Layout layout:
                        var toggles = Descendants(layout).Where(c => (c is Switch || c is CheckBox) && IsShown(c)).ToList();
                        if (toggles.Count == 1 && toggles[0] is Switch toggle)
                            return () => toggle.IsToggled = !toggle.IsToggled;
                        if (toggles.Count == 1 && toggles[0] is CheckBox box)
                            return () => box.IsChecked = !box.IsChecked;
                        break;
                }
            }
            return null;
        }

        /// <summary>Android's back button: the top popup closes; else the top modal page, or the main page (a navigation page
        /// hands it to its top page, then pops it), gets it as the platform hands it on. False: no page took it.</summary>
        internal static bool Back()
        {
            Page popup;
            lock (popups)
                popup = popups.LastOrDefault();
            if (popup != null)
            {
                HidePopup(popup);
                return true;
            }
            var root = shown?.MainPage;
            root = root?.Navigation.ModalStack.LastOrDefault() ?? root;
            return root?.SendBackButtonPressed() ?? false;
        }

        static bool IsShown(Element element)
        {
            for (var e = element; e != null; e = e.Parent)
                if (e is VisualElement v && !v.IsVisible)
                    return false;
            return true;
        }
    }

    /// <summary>Creates the renderers that the app exported for its elements, as the Android platform does when it shows them.</summary>
    static class Renderers
    {
        public static void Create(Element element)
        {
            if (element is not VisualElement visual || visual.IsPlatformEnabled)
                return;
            var type = Registrar.Registered.GetHandlerTypeForObject(element);
            if (type != null && typeof(IVisualElementRenderer).IsAssignableFrom(type))
            {
                var ctor = type.GetConstructor(new[] { typeof(Context) });
                var renderer = (IVisualElementRenderer)(ctor != null ? ctor.Invoke(new object[] { Forms.Context }) : Activator.CreateInstance(type));
                renderer.SetElement(visual);
            }
            visual.IsPlatformEnabled = true;
        }
    }

    public interface IVisualElementRenderer : IRegisterable
    {
        VisualElement Element { get; }
        void SetElement(VisualElement element);
    }

    public class ElementChangedEventArgs<TElement> : EventArgs where TElement : Element
    {
        public ElementChangedEventArgs(TElement oldElement, TElement newElement) { OldElement = oldElement; NewElement = newElement; }
        public TElement OldElement { get; }
        public TElement NewElement { get; }
    }

    /// <summary>Stand-in: the base of renderers of a Forms element.</summary>
    public abstract class VisualElementRenderer<TElement> : IVisualElementRenderer where TElement : VisualElement
    {
        protected VisualElementRenderer(Context context) { }

        public TElement Element { get; private set; }
        VisualElement IVisualElementRenderer.Element => Element;

        public void SetElement(VisualElement element)
        {
            var old = Element;
            Element = (TElement)element;
            OnElementChanged(new ElementChangedEventArgs<TElement>(old, Element));
        }

        protected virtual void OnElementChanged(ElementChangedEventArgs<TElement> e) { }
    }

    /// <summary>Stand-in: a renderer that puts a native control behind its element.</summary>
    public abstract class ViewRenderer<TView, TNativeView> : VisualElementRenderer<TView> where TView : View where TNativeView : Java.Lang.Object
    {
        protected ViewRenderer(Context context) : base(context) { }

        public TNativeView Control { get; private set; }
        protected void SetNativeControl(TNativeView control) => Control = control;
    }

    /// <summary>Stand-in: the renderer of a Forms WebView; its control is Android's WebView.</summary>
    public class WebViewRenderer : ViewRenderer<WebView, global::Android.Webkit.WebView>
    {
        public WebViewRenderer(Context context) : base(context) { }

        public bool AutoPackage { get; set; } = true;

        protected override void OnElementChanged(ElementChangedEventArgs<WebView> e)
        {
            base.OnElementChanged(e);
            if (Control == null && e.NewElement != null)
                SetNativeControl(new global::Android.Webkit.WebView(Forms.Context));
        }
    }

    /// <summary>Stand-in: the renderer of a FlyoutPage.</summary>
    public class FlyoutPageRenderer : VisualElementRenderer<FlyoutPage>
    {
        public FlyoutPageRenderer(Context context) : base(context) { }

        [Obsolete("This constructor is obsolete as of version 2.5. Please use FlyoutPageRenderer(Context) instead.")]
        public FlyoutPageRenderer() : base(Forms.Context) { }

        protected sealed override void OnElementChanged(ElementChangedEventArgs<FlyoutPage> e) => OnElementChanged(e.OldElement, e.NewElement);

        protected virtual void OnElementChanged(VisualElement oldElement, VisualElement newElement) { }
    }

    /// <summary>Stand-in: Xamarin.Forms' platform services on Android, with the app's main thread as the UI thread.</summary>
    public class AndroidPlatformServices : IPlatformServices, IPlatformInvalidate
    {
        static readonly HttpClient http = new HttpClient();

        public bool IsInvokeRequired => Thread.CurrentThread != AndroidSystem.MainThread;
        public OSAppTheme RequestedTheme => OSAppTheme.Light;
        public string RuntimePlatform => Device.Android;

        public void BeginInvokeOnMainThread(Action action) => AndroidSystem.Post(action);

        /// <summary>A layout's changed size asks its native view for a new layout pass, which measures it again on the main
        /// thread; a layout not shown has no native view yet.</summary>
        public void Invalidate(VisualElement visualElement)
        {
            if (visualElement.IsPlatformEnabled && visualElement is Layout layout)
                AndroidSystem.Post(layout.ResolveLayoutChanges);
        }

        public Ticker CreateTicker() => new AndroidTicker();

        public Assembly[] GetAssemblies() => AppDomain.CurrentDomain.GetAssemblies();

        public string GetHash(string input) => Convert.ToHexString(SHA256.HashData(Encoding.UTF8.GetBytes(input))).ToLowerInvariant();

        public string GetMD5Hash(string input) => Convert.ToHexString(MD5.HashData(Encoding.UTF8.GetBytes(input))).ToLowerInvariant();

        /// <summary>Android's text sizes in dp.</summary>
        public double GetNamedSize(NamedSize size, Type targetElementType, bool useOldSizes) => size switch
        {
            NamedSize.Micro => 10,
            NamedSize.Small => 14,
            NamedSize.Medium => 17,
            NamedSize.Large => 22,
            NamedSize.Body => 16,
            NamedSize.Caption => 12,
            NamedSize.Header => 96,
            NamedSize.Subtitle => 16,
            NamedSize.Title => 24,
            _ => 14,
        };

        public Color GetNamedColor(string name) => Color.Default;

        public async Task<Stream> GetStreamAsync(Uri uri, CancellationToken cancellationToken)
        {
            var response = await http.GetAsync(uri, cancellationToken);
            return response.IsSuccessStatusCode ? await response.Content.ReadAsStreamAsync(cancellationToken) : null;
        }

        public IIsolatedStorageFile GetUserStoreForApplication() => new AppStorage();

        /// <summary>Opening a link starts the app that views it; this device has none.</summary>
        public void OpenUriAction(Uri uri) => Forms.Context.StartActivity(new Intent(Intent.ActionView, global::Android.Net.Uri.Parse(uri.ToString())));

        /// <summary>Runs the callback on the main thread every interval while it returns true.</summary>
        public void StartTimer(TimeSpan interval, Func<bool> callback)
        {
            Timer timer = null;
            timer = new Timer(_ => AndroidSystem.Post(() =>
            {
                if (!callback())
                    timer.Dispose();
            }), null, interval, interval);
        }

        public void QuitApplication() => AndroidSystem.CurrentActivity?.Finish();

        /// <summary>Measures a view as the Android views would: text by its length and font size, others empty.</summary>
        public SizeRequest GetNativeSize(VisualElement view, double widthConstraint, double heightConstraint)
        {
            string text = (view as Label)?.Text ?? (view as Button)?.Text ?? (view as Entry)?.Text;
            double fontSize = (view as Label)?.FontSize ?? (view as Button)?.FontSize ?? 14;
            double width = Math.Min(widthConstraint, (text?.Length ?? 0) * fontSize * 0.55 + ((view is Button) ? 32 : 0));
            double height = fontSize * 1.4 + ((view is Button || view is Entry) ? 24 : 0);
            return new SizeRequest(new Size(width, height));
        }

        /// <summary>The app's own storage (image cache): a folder in the app's files.</summary>
        class AppStorage : IIsolatedStorageFile
        {
            static string Full(string path) => Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.LocalApplicationData), ".config", path);

            public Task CreateDirectoryAsync(string path) { Directory.CreateDirectory(Full(path)); return Task.CompletedTask; }
            public Task<bool> GetDirectoryExistsAsync(string path) => Task.FromResult(Directory.Exists(Full(path)));
            public Task<bool> GetFileExistsAsync(string path) => Task.FromResult(File.Exists(Full(path)));
            public Task<DateTimeOffset> GetLastWriteTimeAsync(string path) => Task.FromResult(new DateTimeOffset(File.GetLastWriteTimeUtc(Full(path))));
            public Task<Stream> OpenFileAsync(string path, FileMode mode, FileAccess access) => Task.FromResult<Stream>(File.Open(Full(path), mode, access));
            public Task<Stream> OpenFileAsync(string path, FileMode mode, FileAccess access, FileShare share) => Task.FromResult<Stream>(File.Open(Full(path), mode, access, share));
        }
    }

    /// <summary>The animation ticker: a 60 Hz timer whose signals run on the main thread.</summary>
    class AndroidTicker : Ticker
    {
        Timer timer;

        protected override void EnableTimer() => timer = new Timer(_ => AndroidSystem.Post(() => SendSignals()), null, 0, 16);

        protected override void DisableTimer()
        {
            timer?.Dispose();
            timer = null;
        }
    }

    /// <summary>The screen of the stand-in device: a 1080x1920 phone at 2.625 pixels per dp.</summary>
    class AndroidDeviceInfo : DeviceInfo
    {
        public AndroidDeviceInfo() { CurrentOrientation = DeviceOrientation.Portrait; }

        public override Size PixelScreenSize => new Size(1080, 1920);
        public override Size ScaledScreenSize => new Size(1080 / ScalingFactor, 1920 / ScalingFactor);
        public override double ScalingFactor => 2.625;
    }

    /// <summary>The system resources of Android: the Device.Styles styles.</summary>
    public class ResourcesProvider : ISystemResourcesProvider
    {
        public IResourceDictionary GetSystemResources()
        {
            var resources = new ResourceDictionary();
            resources[Device.Styles.TitleStyleKey] = TextStyle(NamedSize.Title);
            resources[Device.Styles.SubtitleStyleKey] = TextStyle(NamedSize.Subtitle);
            resources[Device.Styles.BodyStyleKey] = TextStyle(NamedSize.Body);
            resources[Device.Styles.CaptionStyleKey] = TextStyle(NamedSize.Caption);
            resources[Device.Styles.ListItemTextStyleKey] = TextStyle(NamedSize.Medium);
            resources[Device.Styles.ListItemDetailTextStyleKey] = TextStyle(NamedSize.Small);
            return resources;
        }

        static Style TextStyle(NamedSize size) => new Style(typeof(Label))
        {
            Setters = { new Setter { Property = Label.FontSizeProperty, Value = Device.GetNamedSize(size, typeof(Label)) } }
        };
    }
}
