/*
 * Declares switches for Susi functions 22 through 28 behind one HasFunctionKeyManipulation flag.
 * Each of the seven functions repeats the same four members: a settable bool, its own Has flag, a
 * read-only caption string and a ConfigurationVariable array. No reset methods are declared here.
 */
using PriteDor.Models;

namespace PriteDor.Interfaces.Project
{
    public interface IFunctionKeyManipulation
    {
        bool HasFunctionKeyManipulation
        { get; }

        bool IsManipulateSusiFunction22
        { get; set; }
        bool HasManipulateSusiFunction22
        { get; }
        /// <summary>
        /// The caption is read-only and belongs to a single function, so each of the seven switches
        /// can carry its own label text.
        /// </summary>
        string IsManipulateSusiFunction22Caption
        { get; }

        ConfigurationVariable[] IsManipulateSusiFunction22Cv
        { get; }

        bool IsManipulateSusiFunction23
        { get; set; }
        bool HasManipulateSusiFunction23
        { get; }
        string IsManipulateSusiFunction23Caption
        { get; }

        ConfigurationVariable[] IsManipulateSusiFunction23Cv
        { get; }

        bool IsManipulateSusiFunction24
        { get; set; }
        bool HasManipulateSusiFunction24
        { get; }
        string IsManipulateSusiFunction24Caption
        { get; }

        ConfigurationVariable[] IsManipulateSusiFunction24Cv
        { get; }

        bool IsManipulateSusiFunction25
        { get; set; }
        bool HasManipulateSusiFunction25
        { get; }
        string IsManipulateSusiFunction25Caption
        { get; }

        ConfigurationVariable[] IsManipulateSusiFunction25Cv
        { get; }

        bool IsManipulateSusiFunction26
        { get; set; }
        bool HasManipulateSusiFunction26
        { get; }
        string IsManipulateSusiFunction26Caption
        { get; }

        ConfigurationVariable[] IsManipulateSusiFunction26Cv
        { get; }

        bool IsManipulateSusiFunction27
        { get; set; }
        bool HasManipulateSusiFunction27
        { get; }
        string IsManipulateSusiFunction27Caption
        { get; }

        ConfigurationVariable[] IsManipulateSusiFunction27Cv
        { get; }

        bool IsManipulateSusiFunction28
        { get; set; }
        bool HasManipulateSusiFunction28
        { get; }
        string IsManipulateSusiFunction28Caption
        { get; }

        ConfigurationVariable[] IsManipulateSusiFunction28Cv
        { get; }
    }
}
