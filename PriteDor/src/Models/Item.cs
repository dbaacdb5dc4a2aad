/*
 * A plain holder for three settable strings: an id, a text and a description.
 */
namespace PriteDor.Models
{
    public class Item
    {
        public string Id { get; set; }
        public string Text { get; set; }
        public string Description { get; set; }
    }
}
