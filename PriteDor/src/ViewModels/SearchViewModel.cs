/*
 * Filters registered menu items by a search term for display, using one lazily created shared
 * instance. Callers register items with AddSearchItem. Setting SearchTerm rebuilds LeftMenuItems
 * from the registered items and raises SearchResultVisible. Initialize resets the term and then
 * empties the registered items.
 */
using PriteDor.Models;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Xamarin.Forms;

namespace PriteDor.ViewModels
{
    public class SearchViewModel : BaseViewModel
    {
        public ObservableCollection<LeftMenuItem> LeftMenuItems { get; private set; } = new ObservableCollection<LeftMenuItem>();

        private bool hasSearchBar;

        private List<LeftMenuItem> searchItems = new List<LeftMenuItem>();
        private string searchTerm = string.Empty;

        private static SearchViewModel instance;

        public string SearchTerm
        {
            get => searchTerm;
            set
            {
                SetProperty(ref searchTerm, value);

                // A blank or whitespace-only term leaves the results empty instead of showing
                // every item.
                LeftMenuItems.Clear();
                // Suchen nach eingegebenem Suchbegriff
                if (value.Trim() != "")
                {
                    foreach (LeftMenuItem lmi in searchItems)
                    {
                        // Matching is case-insensitive on the trimmed term, so " Lok " matches an
                        // item whose Search is "Lokomotive".
                        if (lmi.Search.ToLower().Contains(value.Trim().ToLower()))
                        {
                            LeftMenuItems.Add(lmi);
                        }
                    }
                }

                // Change depend properties
                OnPropertyChanged("SearchResultVisible");
            }
        }

        public bool HasSearchBar
        {
            get => false;
            set => SetProperty(ref hasSearchBar, value);
        }

        public bool SearchResultVisible
        {
            get => SearchTerm.Trim().Length > 0;
        }

        public SearchViewModel()
        {
        }

        public void Initialize()
        {
            // Setting the term first clears LeftMenuItems through the setter, so old results
            // disappear before the registered items are removed.
            SearchTerm = string.Empty;
            searchItems.Clear();
        }

        public void AddSearchItem(LeftMenuItem item)
        {
            searchItems.Add(item);
        }

        public static SearchViewModel GetInstance()
        {
            if (instance == null)
            {
                instance = new SearchViewModel();
            }

            return instance;
        }
    }
}
