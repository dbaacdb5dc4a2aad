/*
 * Searches the shop's website and turns each hit into an Article. FindArticle builds a search URL
 * from ShopUrl and the trimmed search text, then downloads and parses the page. It walks the divs
 * with class "itemList" inside the "content" element and builds an Article from each of their
 * "wgdetail" divs.
 */
using HtmlAgilityPack;
using BrilaTor.Models.SolderaShop;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace BrilaTor.Services
{
    public class SolderaShop
    {
        public static string ShopUrl = "https://www.model-shop.example/";

        public static async Task<Article[]> FindArticle(string search)
        {
            List<Article> response = new List<Article>();
            // ShopUrl must end with a slash, because the path is appended straight after it.
            // search must not be null, since it is trimmed.
            string url = String.Format("{0}index.php?vw_type=praesenz&vw_name=search&portaltyp=308&lang=de&b_warengruppe_id=0&x=0&y=0&suchtext={1}", ShopUrl, search.Trim());
            HtmlWeb web = new HtmlWeb();
            HtmlDocument htmlDoc = await web.LoadFromWebAsync(url);

            HtmlNode node = htmlDoc.GetElementbyId("content");
            // Only direct child divs are checked at each level, so matching blocks nested deeper
            // are skipped.
            foreach (HtmlNode div in node.Elements("div"))
            {
                if (div.GetClasses().Contains("itemList"))
                {
                    foreach (HtmlNode divData in div.Elements("div"))
                    {
                        if (divData.GetClasses().Contains("wgdetail"))
                        {
                            response.Add(new Article(divData));
                        }
                    }
                }
            }

            // Articles keep the order they have on the page. No matches gives an empty array.
            return response.ToArray();
        }
    }
}
