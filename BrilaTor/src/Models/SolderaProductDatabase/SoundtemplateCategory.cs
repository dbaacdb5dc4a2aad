using Newtonsoft.Json;
using BrilaTor.Translation;
using Plugin.SimpleAudioPlayer;
using System.Net.Http;

namespace BrilaTor.Models.SolderaProductDatabase
{
    /// <summary>
    /// Represents a soundtemplate category as stored in the database
    /// </summary>
    public class SoundtemplateCategory
    {
        /// <summary>
        /// Gets the id of this category
        /// </summary>
        [JsonProperty(PropertyName = "id")]
        public int Id { get; private set; }

        /// <summary>
        /// Creates a new soundtemplate category dto
        /// </summary>
        public SoundtemplateCategory()
        {

        }

        /// <summary>
        /// Creates a new soundtemplate category dto
        /// </summary>
        /// <param name="id">The id to use</param>
        public SoundtemplateCategory(int id)
        {
            // Id is only set here or during deserialization. Json.NET can fill the private setter
            // because of the JsonProperty attribute, and it builds instances through the
            // parameterless constructor.
            Id = id;
        }

        /// <summary>
        /// Gets the name in different languages
        /// </summary>
        [JsonProperty(PropertyName = "name")]
        public TranslationDictionary Name { get; private set; }

        /// <summary>
        /// Returns a <see cref="string"/> in the current language that represents this <see cref="SoundtemplateCategory"/>
        /// </summary>
        /// <returns>A <see cref="string"/> in the current language that represents the <see cref="SoundtemplateCategory"/></returns>
        public override string ToString()
        {
            // Name is set only by deserialization. On an instance made with either constructor it
            // stays null, and this call then throws a NullReferenceException.
            return Name.Translation;
        }

        /// <summary>
        /// Gets the web service url for soundtemplate categories
        /// </summary>
        public static string Url { get; } = $"{ WebService.Url }soundtemplatecategory";
    }
}
