using Xamarin.Forms;

namespace PriteDor.Views
{
    public partial class MainPage
    {
        /// <summary>
        /// Cell factory of the search result list: each row is built by the page's own
        /// CreateSearchResultItemTemplate (icon, title and matched text of a left menu item).
        /// </summary>
        private class SearchResultTemplate
        {
            public MainPage root;

            public object LoadDataTemplate()
            {
                return root.CreateSearchResultItemTemplate().CreateContent();
            }
        }
    }
}
