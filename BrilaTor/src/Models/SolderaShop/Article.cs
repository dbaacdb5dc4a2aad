using HtmlAgilityPack;
using System.Linq;

namespace BrilaTor.Models.SolderaShop
{
    /// <summary>
    /// One article of the shop's search result list: its text and the link of its first anchor.
    /// </summary>
    public class Article
    {
        public string Title = string.Empty;
        public string Url = string.Empty;

        public Article(HtmlNode node)
        {
            Title = HtmlEntity.DeEntitize(node.InnerText ?? string.Empty).Trim();
            HtmlNode link = node.Descendants("a").FirstOrDefault();
            if (link != null)
            {
                Url = link.GetAttributeValue("href", string.Empty);
            }
        }
    }
}
