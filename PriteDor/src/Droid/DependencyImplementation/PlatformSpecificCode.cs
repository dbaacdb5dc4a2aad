/*
 * Android implementation of IPlatformSpecificCode, registered with the Xamarin.Forms
 * DependencyService by the assembly attribute. The file helpers store everything under the local
 * application data folder, and each one first replaces invalid path characters in the name with
 * '_'. Most methods catch every exception and answer null, false or an empty array instead. Wi-Fi
 * scanning registers the nested WifiReceiver, whose Finished event completes the task of
 * GetAvailableNetworkNames. Activity, resources and system services are reached through
 * MainActivity.Instance.
 */
using Android.Content;
using Android.Net.Wifi;
using BrilaTor.Interfaces;
using SQLite;
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;

[assembly: Xamarin.Forms.Dependency(typeof(PriteDor.Droid.DependencyImplementation.PlatformSpecificCode))]
namespace PriteDor.Droid.DependencyImplementation
{
    internal class PlatformSpecificCode : IPlatformSpecificCode
    {
        public Uri GetAssetsUri(string url)
        {
            // Prefixes the name with the Android asset URI, so "img/logo.png" points at that file
            // inside the app's assets.
            return new Uri("file:///android_asset/" + url);
        }

        public SQLiteAsyncConnection GetSQLiteAsyncConnection()
        {
            try
            {
                string path = Path.Combine(SolderaProgramDataPath, "DataStore.db3");
                // The second argument is sqlite-net's storeDateTimeAsTicks; any failure returns
                // null rather than throwing.
                return new SQLiteAsyncConnection(path, true);
            }
            catch (Exception) { }

            return null;
        }

        public static string SolderaProgramDataPath
        {
            get
            {
                // The database, the log and every stored file live in this one folder.
                return Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);
            }
        }

        /// <summary>
        /// Yields at most one name: the SSID of the current connection, and only when Wi-Fi is
        /// enabled and the supplicant state maps to Connected or ObtainingIpaddr. Otherwise, and on
        /// any exception, it returns an empty array.
        /// </summary>
        public async Task<string[]> GetConnectedNetworkNames()
        {
            List<string> wifilista = new List<string>();

            try
            {
                WifiManager wifi = (WifiManager)MainActivity.Instance.GetSystemService(Context.WifiService);

                if (wifi.IsWifiEnabled)
                {
                    Android.Net.Wifi.WifiInfo connectInfo = wifi.ConnectionInfo;

                    if (connectInfo != null)
                    {
                        Android.Net.NetworkInfo.DetailedState connState = WifiInfo.GetDetailedStateOf(connectInfo.SupplicantState);
                        bool connected = connState == Android.Net.NetworkInfo.DetailedState.Connected || connState == Android.Net.NetworkInfo.DetailedState.ObtainingIpaddr;

                        if (connected)
                        {
                            wifilista.Add(connectInfo.SSID);
                        }
                    }
                }
            }
            catch (Exception ex) { }

            return wifilista.ToArray();
        }

        public string GetSoftwareId()
        {
            return "00000000-0000-0000-0000-000000000000";
        }

        public string GetSoftwareVersion()
        {
            var context = Android.App.Application.Context;
            // VersionName of this package; flags 0 requests no extra package details.
            return context.PackageManager.GetPackageInfo(context.PackageName, 0).VersionName;
        }

        /// <summary>
        /// Returns the full path only when the file exists, else null. There is no try here, so a
        /// null name throws instead of returning null.
        /// </summary>
        public async Task<string> GetFilePath(string name)
        {
            // '/' is not among the invalid path characters, so "sub/a.bin" still addresses a file
            // in a subfolder.
            foreach (char cc in Path.GetInvalidPathChars())
            {
                name = name.Replace(cc, '_');
            }

            string filePath = Path.Combine(PlatformSpecificCode.SolderaProgramDataPath, name);

            if (File.Exists(filePath))
            {
                return filePath;
            }

            return null;
        }

        public async Task<bool> StoreFile(byte[] data, string name)
        {
            try
            {
                foreach (char cc in Path.GetInvalidPathChars())
                {
                    name = name.Replace(cc, '_');
                }

                string filePath = Path.Combine(PlatformSpecificCode.SolderaProgramDataPath, name);

                // FileMode.Create truncates an existing file, so storing replaces its old content.
                using (FileStream stream = File.Open(filePath, FileMode.Create))
                {
                    await stream.WriteAsync(data, 0, data.Length);
                }

                return true;
            }
            catch (Exception) { }

            return false;
        }

        public async Task<byte[]> LoadFile(string name)
        {
            try
            {
                foreach (char cc in Path.GetInvalidPathChars())
                {
                    name = name.Replace(cc, '_');
                }

                byte[] data = null;

                // A missing file throws here, and the method answers null.
                using (FileStream stream = File.Open(Path.Combine(SolderaProgramDataPath, name), FileMode.Open))
                {
                    data = new byte[stream.Length];
                    await stream.ReadAsync(data, 0, (int)stream.Length);
                }

                return data;
            }
            catch (Exception) { }

            return null;
        }

        /// <summary>
        /// True whether or not a file existed; false only when an exception is caught.
        /// </summary>
        public async Task<bool> DeleteFile(string name)
        {
            try
            {
                foreach (char cc in Path.GetInvalidPathChars())
                {
                    name = name.Replace(cc, '_');
                }

                if (File.Exists(Path.Combine(SolderaProgramDataPath, name)))
                {
                    File.Delete(Path.Combine(SolderaProgramDataPath, name));
                }
    
                return true;
            }
            catch (Exception ex) { }

            return false;
        }

        /// <summary>
        /// With write access the file is opened or created without truncation, so writing fewer
        /// bytes than it held leaves the old tail in place. Read-only access needs an existing
        /// file. Returns null on failure; the caller owns and disposes the stream.
        /// </summary>
        public async Task<Stream> GetFileStream(string name, System.IO.FileAccess fileAccess = System.IO.FileAccess.Read)
        {
            try
            {
                foreach (char cc in Path.GetInvalidPathChars())
                {
                    name = name.Replace(cc, '_');
                }

                if (fileAccess.HasFlag(System.IO.FileAccess.Write))
                {
                    return File.Open(Path.Combine(SolderaProgramDataPath, name), FileMode.OpenOrCreate, fileAccess);
                }

                return File.Open(Path.Combine(SolderaProgramDataPath, name), FileMode.Open, fileAccess);

            }
            catch (Exception ex) { }

            return null;
        }

        /// <summary>
        /// Gathers SSIDs from the scan results on each broadcast and raises Finished only when at
        /// least one was found. The list is never cleared, so a later broadcast would add to the
        /// earlier names.
        /// </summary>
        private class WifiReceiver : BroadcastReceiver
        {
            WifiManager wifi;
            List<string> wifilista = new List<string>();

            public event EventHandler<FinishedEventArgs> Finished;

            public override void OnReceive(Context context, Intent intent)
            {
                this.wifi = (WifiManager)context.GetSystemService(Context.WifiService);

                try
                {
                    foreach (ScanResult item in this.wifi.ScanResults)
                    {
                        this.wifilista.Add(item.Ssid);
                    }
                }
                catch (Exception ex) { }

                if (this.wifilista.Count > 0)
                {
                    EventHandler<FinishedEventArgs> handler = this.Finished;
                    handler?.Invoke(this, new FinishedEventArgs(wifilista.ToArray()));
                }
            }

            public class FinishedEventArgs : EventArgs
            {
                public string[] WiFis { get; }

                public FinishedEventArgs(string[] wifis)
                {
                    this.WiFis = wifis;
                }
            }
        }

        /// <summary>
        /// Completes with the first non-empty scan result; with no timeout, the task stays pending
        /// until such a broadcast arrives.
        /// </summary>
        public Task<string[]> GetAvailableNetworkNames()
        {
            var response = new TaskCompletionSource<string[]>();

            var wifiManager = (WifiManager)MainActivity.Instance.GetSystemService(Context.WifiService);

            WifiReceiver wifiReceiver = new WifiReceiver();
            var activity = MainActivity.Instance;
            wifiReceiver.Finished += (object sender, WifiReceiver.FinishedEventArgs e) =>
            {
                // Unregistering here stops later broadcasts, so only the first result is
                // delivered.
                activity.UnregisterReceiver(wifiReceiver);
                response.TrySetResult(e.WiFis);
            };

            // The receiver is registered before StartScan so the results broadcast cannot arrive
            // unobserved.
            activity.RegisterReceiver(wifiReceiver, new Android.Content.IntentFilter(Android.Net.Wifi.WifiManager.ScanResultsAvailableAction));
            wifiManager.StartScan();

            return response.Task;
        }

        public void WriteToLog(string message)
        {
            // Appends the short date and long time on one line and the message on the next; write
            // errors are not caught.
            File.AppendAllText(Path.Combine(SolderaProgramDataPath, "Exception.log"), DateTime.Now.ToShortDateString() + " " + DateTime.Now.ToLongTimeString() + "\n" + message + "\n");
        }

        public async Task LoadSmartProgrammerAppUpdate()
        {
            try
            {
                // The market URI needs a store app; if StartActivity throws, the web store page
                // for the same package id is opened instead.
                MainActivity.Instance.StartActivity(new Intent(Intent.ActionView, Android.Net.Uri.Parse("market://details?id=" + MainActivity.Instance.PackageName)));
            }
            catch (Exception anfe)
            {
                MainActivity.Instance.StartActivity(new Intent(Intent.ActionView, Android.Net.Uri.Parse("https://play.google.com/store/apps/details?id=" + MainActivity.Instance.PackageName)));
            }
        }

        /// <summary>
        /// True once the text is on the clipboard, false when Xamarin.Essentials throws.
        /// </summary>
        public async Task<bool> CopyToClipboard(string message)
        {
            try
            {
                await Xamarin.Essentials.Clipboard.SetTextAsync(message);

                return true;
            }
            catch (Exception ex) { }

            return false;
        }

        /// <summary>
        /// Name and type are lowercased before lookup. Android's GetIdentifier answers 0 when
        /// nothing matches and an exception gives -1, so callers test for values below 1.
        /// </summary>
        private static int GetResourceId(string pVariableName, string pResourcename, string pPackageName)
        {
            try
            {
                return MainActivity.Instance.Resources.GetIdentifier(pVariableName.ToLower(), pResourcename.ToLower(), pPackageName);
            }
            catch (Exception) { }

            return -1;
        }

        public async Task<byte[]> GetAssetsData(string assetsName)
        {
            try
            {
                // Example: "logo.png" is first looked up as "logo.png", then as "logo". A name
                // without a dot makes Substring throw, and the method returns null.
                int id = GetResourceId(assetsName, "drawable", MainActivity.Instance.ApplicationContext.PackageName);

                if (id < 1)
                    id = GetResourceId(assetsName.Substring(0, assetsName.LastIndexOf(".")), "drawable", MainActivity.Instance.ApplicationContext.PackageName);

                if (id < 1)
                    return null;

                using (Stream stream = MainActivity.Instance.Resources.OpenRawResource(id))
                {
                    using (var ms = new MemoryStream())
                    {
                        // Copies the resource in 10 KB chunks until ReadAsync returns 0.
                        byte[] buff = new byte[1024 * 10];
                        int len = int.MaxValue;

                        while ((len = await stream.ReadAsync(buff, 0, buff.Length)) > 0)
                        {
                            ms.Write(buff, 0, len);
                        }

                        return ms.ToArray();
                    }
                }
            }
            catch (Exception) { }

            return null;
        }
    }
}
