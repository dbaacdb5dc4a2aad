using BrilaTor.EventArgs;
using BrilaTor.Models.Cars.SolderaMeasureCar;
using BrilaTor.Models.CommandStations.Esu;
using BrilaTor.Models.CommandStations.Esu.Platform2;
using BrilaTor.Models.CommandStations.SolderaProgrammerBoard;

namespace PriteDor.ViewModels
{
    /// <summary>
    /// The start page (WelcomePage) runs on the same logic as the compact start page.
    /// </summary>
    public class WelcomeViewModel : WelcomeCompactViewModel
    {
        /// <summary>
        /// Besides the programmer and the measuring cars the compact page takes, the programmer
        /// boards, ECoS2 stations and boxes found while the page is loaded are listed. The
        /// discoveries run while the page is loaded; the base stops the programmer's and the
        /// measuring car's.
        /// </summary>
        public override bool IsLoaded
        {
            get
            {
                return base.IsLoaded;
            }

            set
            {
                base.IsLoaded = value;
                if (value)
                {
                    SolderaProgrammerBoard.SolderaProgrammerBoardFound += SolderaProgrammerBoard_SolderaProgrammerBoardFound;
                    EsuECoS2.EsuECoS2Found += EsuECoS2_EsuECoS2Found;
                    DrateViaBox.DrateViaBoxFound += DrateViaBox_DrateViaBoxFound;
                    BrilaTor.Models.CommandStations.DrateViaProgrammer.DrateViaProgrammer.DiscoverDrateViaProgrammer();
                    SolderaProgrammerBoard.DiscoverSolderaProgrammerBoards();
                    Base.DiscoverDrateViaBoxes();
                    SmartMeasureCar.Discover();
                }
                else
                {
                    SolderaProgrammerBoard.SolderaProgrammerBoardFound -= SolderaProgrammerBoard_SolderaProgrammerBoardFound;
                    EsuECoS2.EsuECoS2Found -= EsuECoS2_EsuECoS2Found;
                    DrateViaBox.DrateViaBoxFound -= DrateViaBox_DrateViaBoxFound;
                    SolderaProgrammerBoard.DiscoverSolderaProgrammerBoardsStop();
                    Base.DiscoverDrateViaBoxesStop();
                }
            }
        }

        private void SolderaProgrammerBoard_SolderaProgrammerBoardFound(object sender, SolderaProgrammerBoardFoundEventArgs e)
        {
            CommandStations.Add(e.SolderaProgrammerBoard);
            OnPropertyChanged("CommandStationsPanelVisible");
        }

        private void EsuECoS2_EsuECoS2Found(object sender, EsuECoS2FoundEventArgs e)
        {
            CommandStations.Add(e.EsuECoS2);
            OnPropertyChanged("CommandStationsPanelVisible");
        }

        private void DrateViaBox_DrateViaBoxFound(object sender, DrateViaBoxFoundEventArgs e)
        {
            CommandStations.Add(e.DrateViaBox);
            OnPropertyChanged("CommandStationsPanelVisible");
        }
    }
}
