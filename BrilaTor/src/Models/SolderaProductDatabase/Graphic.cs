using Newtonsoft.Json;
using System;
using System.IO;
using Xamarin.Forms;

namespace BrilaTor.Models.SolderaProductDatabase
{
    /// <summary>
    /// An image of the product service; the bytes travel as base64 text.
    /// </summary>
    public class Graphic : IDisposable
    {
        public Graphic() { }

        public Graphic(byte[] data)
        {
            Data = data;
        }

        [JsonProperty(PropertyName = "data")]
        public byte[] Data { get; set; }

        /// <summary>
        /// A new stream is opened on every request, so the image can be loaded more than once.
        /// Without data there is no image.
        /// </summary>
        public ImageSource GetStreamImage()
        {
            if (Data == null)
                return null;
            byte[] data = Data;
            return ImageSource.FromStream(() => new MemoryStream(data));
        }

        public void Dispose()
        {
            Data = null;
        }
    }
}
