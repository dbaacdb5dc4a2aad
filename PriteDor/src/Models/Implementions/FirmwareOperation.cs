using System;
using System.ComponentModel;
using System.Reflection;
using BrilaTor.Translation;

namespace PriteDor.Models.Implementions
{
    /// <summary>
    /// What is done with a decoder; the description is the translation key of its title.
    /// </summary>
    public enum FirmwareOperation
    {
        [Description("process.readDecoder")]
        Read,
    }

    public static class FirmwareOperationExtensions
    {
        /// <summary>
        /// The translated text of the operation's description, or its name when it has none.
        /// </summary>
        public static string ToDescription(this FirmwareOperation operation)
        {
            DescriptionAttribute description = typeof(FirmwareOperation).GetField(operation.ToString())?.GetCustomAttribute<DescriptionAttribute>();
            return description == null ? operation.ToString() : Translation.GetTranslation(description.Description);
        }
    }
}
