using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Text;

namespace BrilaTor.Files
{
    public class CsvFile
    {
        #region Properties
        
        private string fieldSeperator = ";";
        /// <summary>
        /// Object describing a field seperator
        /// </summary>
        public string FieldSeperator { get { return fieldSeperator; } set { fieldSeperator = value; } }
        
        private string lineSeperator = "\r\n";
        /// <summary>
        /// Object describing a line seperator
        /// </summary>
        public string LineSeperator { get { return lineSeperator; } set { lineSeperator = value; } }
                
        private char escapeCharacter = '"';
        /// <summary>
        /// Object describing a escape character
        /// </summary>
        public char EscapeCharacter { get { return escapeCharacter; } set { escapeCharacter = value; } }

        /// <summary>
        /// Headers i.e. first (optional) row
        /// </summary>
        public ObservableCollection<String> Headers { get; } = new ObservableCollection<string>();

        /// <summary>
        /// Data rows. Each row is a list.
        /// </summary>
        public ObservableCollection<List<object>> Datas { get; } = new ObservableCollection<List<object>>();

        #endregion

        /// <summary>
        /// Export in a CSV file structure
        /// </summary>
        /// <returns></returns>
        public byte[] Export()
        {
            StringBuilder result = new StringBuilder();

            
            // No header line is written when Headers is empty, and the first data row then still
            // starts with a LineSeperator.
            for (int i = 0; i < Headers.Count; i++)
            {
                if (i > 0)
                    result.Append(FieldSeperator);

                result.Append(FieldDataToString(Headers[i]));
            }


            for (int i = 0; i < Datas.Count; i++)
            {
                // The separator goes before each row, so the output has no trailing line break.
                result.Append(LineSeperator);

                for (int j = 0; j < Datas[i].Count; j++)
                {
                    if (j > 0)
                        result.Append(FieldSeperator);

                    result.Append(FieldDataToString(Datas[i][j]));
                }
            }

            // UTF-8 without a byte order mark.
            return Encoding.UTF8.GetBytes(result.ToString());
        }

        /// <summary>
        /// Escape/Convert field data based on the setting <see cref="FieldSeperator"/> and <see cref="LineSeperator"/>
        /// </summary>
        /// <param name="data">Object</param>
        /// <returns></returns>
        private string FieldDataToString(object data)
        {
            // Throws on a null field value.
            string ret = data.ToString();

            // Line breaks are removed, not quoted, so a multi-line value becomes one line.
            ret = ret.Replace("\r", string.Empty);
            ret = ret.Replace("\n", string.Empty);

            // Quote if the field holds a separator or the escape character, doubling each escape,
            // e.g. a"b becomes "a""b".
            if (ret.Contains(LineSeperator) || ret.Contains(FieldSeperator) || ret.Contains(EscapeCharacter.ToString()))
                ret = EscapeCharacter.ToString() + ret.Replace(EscapeCharacter.ToString(), EscapeCharacter.ToString() + EscapeCharacter.ToString()) + EscapeCharacter.ToString();

            return ret;
        }
    }
}
