/*
 * Describes a sound sample whose payload arrives as Base64 text and is decoded to bytes on first
 * use. Decrypt turns a Base64 ciphertext into an array of samples. It uses AES in CBC mode, with
 * the key derived from the host name of Soundtemplate.Url. Any failure there yields null instead
 * of an exception.
 */
using Newtonsoft.Json;
using System;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;

namespace BrilaTor.Models.SolderaProductDatabase {
    public class Soundsample {

        [JsonProperty(PropertyName = "id")]
        public int Id { get; set; }
        [JsonProperty(PropertyName = "updated_at")]
        public string UpdatedAt { get; set; }
        [JsonProperty(PropertyName = "name")]
        public string Name { get; set; }
        [JsonProperty(PropertyName = "mime")]
        public string Mime { get; set; }
        [JsonProperty(PropertyName = "length")]
        public int Length { get; set; }
        [JsonProperty(PropertyName = "hash")]
        public string Hash { get; set; }
        [JsonProperty(PropertyName = "data")]
        public string Data { get; set; }

        [JsonIgnore]
        private byte[] dataBytes;
        /// <summary>
        /// Decodes Data once and caches the bytes, so later changes to Data are not reflected. A
        /// null Data throws ArgumentNullException here. The setter replaces the cached bytes
        /// directly.
        /// </summary>
        public byte[] DataBytes { 
            get {
                if (dataBytes == null)
                    dataBytes = Convert.FromBase64String(Data);
                return dataBytes;
            }
            set => dataBytes = value;
        }

        public static Soundsample[] Decrypt(string data) {
            Soundsample[] soundsamples = null;
            using (var aes = Aes.Create()) {
                aes.Mode = CipherMode.CBC;
                var keyhash = SHA256.Create();
                // The host name is lowercased and ASCII-encoded before hashing. SHA-256 gives 32
                // bytes, which selects a 256-bit AES key.
                aes.Key = keyhash.ComputeHash(Encoding.ASCII.GetBytes((new Uri(Soundtemplate.Url)).Host.ToLower()));
                aes.IV = new byte[16];


                var memoryStream = new MemoryStream();
                var cryptoTransform = aes.CreateDecryptor();
                CryptoStream cryptoStream = new CryptoStream(memoryStream,
                                                             cryptoTransform,
                                                             CryptoStreamMode.Write);
                try {
                    var bytes = Convert.FromBase64String(data);
                    // In write mode the stream decrypts into memoryStream. FlushFinalBlock
                    // processes the last block and strips padding. Bad padding or bad Base64
                    // throws, and the catch leaves the result null.
                    cryptoStream.Write(bytes, 0, bytes.Length);
                    cryptoStream.FlushFinalBlock();
                    var decrypted = memoryStream.ToArray();
                    // The first 16 plaintext bytes are skipped, so 100 decrypted bytes leave bytes
                    // 16 to 99 (84 bytes) as JSON text. Fewer than 16 gives a negative count,
                    // which throws and is caught.
                    soundsamples = JsonConvert.DeserializeObject<Soundsample[]>(Encoding.Default.GetString(decrypted, 16, decrypted.Length - 16));
                }
                catch (Exception) { }
                finally {
                    // Each stream is closed in its own try, so a failure closing one still lets
                    // the other close.
                    try {
                        memoryStream.Close();
                    }
                    catch (Exception) { }
                    try {
                        cryptoStream.Close();
                    }
                    catch (Exception) { }
                }
            }
            return soundsamples;
        }

    }
}
