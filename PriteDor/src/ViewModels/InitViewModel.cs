/*
 * Collects discovered command stations into a bindable collection and seeds a fixed list of
 * display items. The constructor subscribes to static discovery events for both station kinds.
 * DiscoverCommandStations then starts both searches. Each found event appends the reported station
 * to CommandStations.
 */
using BrilaTor.Models.Abstracts;
using BrilaTor.Models.CommandStations.Esu;
using BrilaTor.Models.CommandStations.SolderaProgrammerBoard;
using PriteDor.Models;
using System.Collections.ObjectModel;

using BrilaTor.EventArgs;
using BrilaTor.Models.CommandStations.Esu.Platform2;

namespace PriteDor.ViewModels
{
    public class InitViewModel : BaseViewModel
    {
        public ObservableCollection<Item> Items { get; private set; }
        public ObservableCollection<iCommandStation> CommandStations { get; private set; }

        public InitViewModel()
        {
            Title = "SOLDERA";
            // Subscribing in the constructor means that stations found by a later
            // DiscoverCommandStations call reach the collection.
            DrateViaBox.DrateViaBoxFound += DrateViaBox_DrateViaBoxFound;
            SolderaProgrammerBoard.SolderaProgrammerBoardFound += SolderaProgrammerBoard_SolderaProgrammerBoardFound;

            Items = new ObservableCollection<Item>();
            CommandStations = new ObservableCollection<iCommandStation>();

            Items.Add(new Item { Text = "Über", Description = "SOLDERA" });
            Items.Add(new Item { Text = "Test", Description = "Blub" });
        }

        private void SolderaProgrammerBoard_SolderaProgrammerBoardFound(object sender, SolderaProgrammerBoardFoundEventArgs e)
        {
            CommandStations.Add(e.SolderaProgrammerBoard);
        }

        private void DrateViaBox_DrateViaBoxFound(object sender, DrateViaBoxFoundEventArgs e)
        {
            CommandStations.Add(e.DrateViaBox);
        }

        /// <summary>
        /// Results come back only through the two event handlers above, not through this method's
        /// return.
        /// </summary>
        public void DiscoverCommandStations()
        {
            Base.DiscoverDrateViaBoxes();
            SolderaProgrammerBoard.DiscoverSolderaProgrammerBoards();
        }
    }
}
