/*
 * Downloads a notification feed in the current UI language and turns each feed entry into a
 * NotificationItem. LoadNotificationItems builds the feed address from Url and the language code,
 * parses the downloaded text as a syndication feed and converts every item through
 * CreateFromRssSchema; any exception along the way yields null.
 */
using BrilaTor.Translation;
using System;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using System.Xml;
using System.ServiceModel.Syndication;
using System.IO;
using System.Collections.Generic;

namespace BrilaTor.Models.SolderaProductDatabase
{
    public class NotificationItem
    {
        public int Id { get; set; }

        public DateTime Date { get; set; }

        public string Title { get; set; }

        public string Description { get; set; }


        /// <summary>
        /// No separator is inserted between WebService.Url and "notification", so the base address
        /// supplies any trailing slash.
        /// </summary>
        public static string Url { get; } = string.Format("{0}notification", WebService.Url);


        /// <summary>
        /// Returns null on any failure, including cancellation, timeout or a malformed feed, never
        /// an empty array for those cases.
        /// </summary>
        public static async Task<NotificationItem[]> LoadNotificationItems(CancellationTokenSource cts)
        {
            try
            {
                using (HttpClient client = new HttpClient())
                {
                    // Sixty seconds; exceeding it throws and so ends in null.
                    client.Timeout = new TimeSpan(0, 0, 60);
                    List<NotificationItem> response = new List<NotificationItem>();
                    // The feed URL ends in the lowercase two-letter language code, e.g.
                    // "{Url}/de.rss".
                    using (XmlReader reader = XmlReader.Create(new StringReader(
                        await (
                        await client.GetAsync(
                            string.Format("{0}/{1}.rss", Url, Translation.Translation.Language.TwoLetterISOLanguageName.ToLower()),
                            cts.Token)
                          ).Content.ReadAsStringAsync()))
                        )
                    {
                        SyndicationFeed feed = SyndicationFeed.Load(reader);
                        // A failure converting a single item discards the whole list, because the
                        // catch surrounds the loop.
                        foreach (var e in feed.Items)
                            response.Add(CreateFromRssSchema(e));
                    }
                    // A feed with no items returns an empty array.
                    return response.ToArray();
                }
            }
            catch (Exception)
            {
            }
            return null;
        }

        public static NotificationItem CreateFromRssSchema(SyndicationItem element)
        {
            // The id is parsed from character 24 onward, so a shorter or non-numeric id throws.
            // Each pair of backslashes in the summary becomes a newline. The publish date keeps
            // its clock time but drops the offset.
            return new NotificationItem()
            {
                Id = int.Parse(element.Id.Substring(24)),
                Date = element.PublishDate.DateTime,
                Title = element.Title.Text,
                Description = element.Summary.Text.Replace("\\\\", Environment.NewLine)
            };
        }
    }
}
