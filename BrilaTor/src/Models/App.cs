using BrilaTor.EventArgs;
using BrilaTor.Interfaces;
using SQLite;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace BrilaTor.Models
{
    /// <summary>
    /// The library's hold on the running app: the SQLite connection the app opens, the log
    /// settings, and the app's sleep/resume and HUD requests passed on as events.
    /// </summary>
    public static class App
    {
        public static SQLiteAsyncConnection Database { get; private set; }

        /// <summary>Cancelled when the app ends; long running loops stop on it.</summary>
        public static CancellationTokenSource AppRunning { get; } = new CancellationTokenSource();

        /// <summary>Bit mask of what gets logged (4: programmer messages).</summary>
        public static uint LogLevel { get; set; }

        public static ILogger Logger { get; set; }

        public static Task<bool> DatabaseConnect(SQLiteAsyncConnection connection)
        {
            Database = connection;
            return Task.FromResult(Database != null);
        }

        public static event EventHandler<System.EventArgs> Sleep;
        public static void OnSleep(object sender, System.EventArgs e)
        {
            Sleep?.Invoke(sender, e);
        }

        public static event EventHandler<System.EventArgs> Resume;
        public static void OnResume(object sender, System.EventArgs e)
        {
            Resume?.Invoke(sender, e);
        }

        public static event EventHandler<ShowHudEventArgs> ShowHud;
        public static void OnShowHud(object sender, ShowHudEventArgs e)
        {
            ShowHud?.Invoke(sender, e);
        }

        public static event EventHandler<System.EventArgs> RemoveHud;
        public static void OnRemoveHud(object sender, System.EventArgs e)
        {
            RemoveHud?.Invoke(sender, e);
        }

        public static event EventHandler<System.EventArgs> WriteCvForConnector;
        public static void OnWriteCvForConnector(object sender, System.EventArgs e)
        {
            WriteCvForConnector?.Invoke(sender, e);
        }

        public static event EventHandler<System.EventArgs> WriteCvForDecoder;
        public static void OnWriteCvForDecoder(object sender, System.EventArgs e)
        {
            WriteCvForDecoder?.Invoke(sender, e);
        }
    }
}
