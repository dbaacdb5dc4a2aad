/*
 * An observable collection of arbitrary objects that carries a text label given at construction.
 */
using System.Collections.ObjectModel;

namespace PriteDor.Models
{
    public class Group : ObservableCollection<object>
    {
        public string Text { get; set; } = string.Empty;

        public Group(string text)
        {
            Text = text;
        }
    }
}
