/*
 * Pairs a shop document's title with its URL; both fields start as empty strings.
 */
namespace BrilaTor.Models.SolderaShop
{
    public class Document
    {
        public string Title = string.Empty;
        public string Url = string.Empty;

        public Document() { }
        public Document(string title, string url)
        {
            Title = title;
            Url = url;
        }
    }
}
