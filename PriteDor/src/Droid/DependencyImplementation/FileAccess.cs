/*
 * Provides Android file storage for the shared code: checking storage permissions, saving a byte
 * array under a name the user types, and reading a file the user picks. On Android 10 and later,
 * saving goes through MediaStore into the Downloads collection. On older versions it writes
 * straight into the public Downloads folder and registers the file with DownloadManager. Both open
 * methods use the Xamarin.Essentials picker and refuse a file whose name doesn't end with the
 * required extension.
 */
using Plugin.CurrentActivity;
using AndroidX.Core.App;
using AndroidX.Core.Content;
using BrilaTor.Interfaces;
using BrilaTor.Translation;
using System;
using System.IO;
using System.Threading.Tasks;
using Xamarin.Essentials;

[assembly: Xamarin.Forms.Dependency(typeof(PriteDor.Droid.DependencyImplementation.FileAccess))]
namespace PriteDor.Droid.DependencyImplementation
{
    internal class FileAccess : IFileAccess
    {
        public bool HasFileAccess
        {
            get
            {
                // Write and read permissions are requested separately when missing. The dialogs
                // answer asynchronously, so the returned value reflects the final check and can
                // still be false right after a request.
                if (ContextCompat.CheckSelfPermission(MainActivity.Instance, Android.Manifest.Permission.WriteExternalStorage) != Android.Content.PM.Permission.Granted)
                {
                    ActivityCompat.RequestPermissions(MainActivity.Instance, new string[] { Android.Manifest.Permission.WriteExternalStorage }, 1);
                }
                if (ContextCompat.CheckSelfPermission(MainActivity.Instance, Android.Manifest.Permission.ReadExternalStorage) != Android.Content.PM.Permission.Granted)
                {
                    ActivityCompat.RequestPermissions(MainActivity.Instance, new string[] { Android.Manifest.Permission.ReadExternalStorage }, 1);
                }

                return (ContextCompat.CheckSelfPermission(MainActivity.Instance, Android.Manifest.Permission.WriteExternalStorage) == Android.Content.PM.Permission.Granted &&
                        ContextCompat.CheckSelfPermission(MainActivity.Instance, Android.Manifest.Permission.ReadExternalStorage) == Android.Content.PM.Permission.Granted);
            }
        }

        /// <summary>
        /// Returns true only when the bytes were written, and false on any exception. That includes
        /// a cancelled prompt when an extension is required, since its null result then reaches
        /// EndsWith.
        /// </summary>
        public async Task<bool> SaveDataToFile(BrilaTor.Models.FilePickerOptions options, byte[] data, string name = null)
        {
            // A null name becomes an empty string, which the prompt shows as its initial text.
            if (string.IsNullOrEmpty(name))
            {
                name = "";
            }

            String fileName = await Xamarin.Forms.Application.Current.MainPage.DisplayPromptAsync(Translation.GetTranslation("title.save"),
                                                                                                    options.PickerTitle,
                                                                                                    Translation.GetTranslation("dialog.save"),
                                                                                                    Translation.GetTranslation("dialog.cancel"),
                                                                                                    null,
                                                                                                    -1,
                                                                                                    null,
                                                                                                    name
                                                                                                    );

            try
            {
                // With FileExtension "bin", a typed "data" becomes "data.bin", while "data.bin" is
                // left as it is.
                if (!string.IsNullOrEmpty(options.FileExtension) && !fileName.EndsWith(options.FileExtension))
                {
                    fileName += ("." + options.FileExtension);
                }
                if (Android.OS.Build.VERSION.SdkInt >= Android.OS.BuildVersionCodes.Q)
                {
                    Android.Content.ContentValues contentValues = new Android.Content.ContentValues();
                    //Used for API 29 and above (Android 10 Q and later)
                    contentValues.Put(Android.Provider.MediaStore.IMediaColumns.Title, fileName);
                    contentValues.Put(Android.Provider.MediaStore.IMediaColumns.MimeType, "application/octet-stream");
                    contentValues.Put(Android.Provider.MediaStore.IMediaColumns.Size, data.Length);
                    contentValues.Put(Android.Provider.MediaStore.IMediaColumns.MimeType, "application/octet-stream");
                    contentValues.Put(Android.Provider.MediaStore.IMediaColumns.DisplayName, fileName);
                    // RelativePath places the entry under the Downloads folder. The insert returns
                    // the URI that the bytes are then streamed to.
                    contentValues.Put(Android.Provider.MediaStore.IMediaColumns.RelativePath, Android.OS.Environment.DirectoryDownloads);

                    var contentResolver = CrossCurrentActivity.Current.AppContext.ContentResolver;
                    var uri = contentResolver.Insert(Android.Provider.MediaStore.Downloads.ExternalContentUri, contentValues);
                    using (Stream stream = contentResolver.OpenOutputStream(uri))
                    {
                        stream.Write(data);
                        stream.Flush();
                    }
                }
                else
                {
                    //Used for API 28 and below (below Android 10 Q R)
                    string path = Path.Combine(Path.Combine(Android.OS.Environment.ExternalStorageDirectory.AbsolutePath, Android.OS.Environment.DirectoryDownloads), fileName);
                    // Create then Close leaves an empty file at path, truncating any existing one,
                    // before WriteAllBytes fills it.
                    File.Create(path).Close();
                    File.WriteAllBytes(path, data);
                    //Workaround to publish the file to the "Download manager"
                    Android.App.DownloadManager manager = Android.App.DownloadManager.FromContext(Android.App.Application.Context);
                    // Registers the file with the download manager, using fileName as the title
                    // and the suggested name as the description. It is marked not media-scannable
                    // and shows a completion notification; the length is read back from the
                    // written file.
                    manager.AddCompletedDownload(fileName, name, false, "application/octet-stream", path, File.ReadAllBytes(path).Length, true);
                }

                return true;
            }
            catch (Exception)
            {

                return false;
            }



        }

        /// <summary>
        /// Returns the whole picked file as bytes. Returns null when the picker is cancelled or the
        /// lower-cased file name doesn't end with options.FileExtension.
        /// </summary>
        public async Task<byte[]> OpenFileAndGetData(BrilaTor.Models.FilePickerOptions options)
        {
            //read the file as bytes
            FileResult fileData = await FilePicker.PickAsync(options);
            if (fileData != null)
            {
                if (!string.IsNullOrEmpty(options.FileExtension) && !fileData.FileName.ToLower().EndsWith(options.FileExtension))
                {
                    return null;
                }

                using (Stream streamIn = await fileData.OpenReadAsync())
                {
                    using (MemoryStream ms = new MemoryStream())
                    {
                        await streamIn.CopyToAsync(ms);
                        return ms.ToArray();
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Applies the same checks as OpenFileAndGetData but returns the open stream, which the
        /// caller owns and has to dispose.
        /// </summary>
        public async Task<Stream> OpenFileAndGetStream(BrilaTor.Models.FilePickerOptions options)
        {
            FileResult fileData = await FilePicker.PickAsync(options);
            if (fileData != null)
            {
                if (!string.IsNullOrEmpty(options.FileExtension) && !fileData.FileName.ToLower().EndsWith(options.FileExtension))
                {
                    return null;
                }

                return await fileData.OpenReadAsync();
            }
            return null;
        }


    }
}
