/*
 * Event handlers for the measurement calibration page. The Start button hands off to
 * StartMeasurement. The stop toolbar item and view model changes edit the toolbar list shared
 * through the ToolbarItemsViewModel instance, and stopping also cancels the page's
 * cancellationTokenSource.
 */
using System;
using System.Collections.Generic;
using BrilaTor.Models.Cars;
using PriteDor.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PriteDor.Views.Engine
{
    public partial class CalibrateWithMeasureCarPage
    {
        /// <summary>
        /// 開始ボタン押下時の処理
        /// </summary>
        /// <param name="sender1">イベント発生元</param>
        /// <param name="e1">イベントが発生したときに渡されるデータ</param>
        private void Start_Clicked(object sender1, EventArgs e1)
        {
            StartMeasurement();
        }
        /// <summary>
        /// ToolbarItemStop押下時の処理
        /// </summary>
        /// <param name="sender1">イベント発生元</param>
        /// <param name="e1">イベントが発生したときに渡されるデータ</param>
        private void ToolbarItemStop_Clicked(object sender1, EventArgs e1)
        {
            // The stop item is removed from the shared toolbar whether or not a measurement is
            // running, and the bool result of Remove is discarded.
            _ = ToolbarItemsViewModel.GetInstance().ToolbarItems.Remove(this.ToolbarItemStop);
            // The null-conditional call skips cancelling when no token source has been created
            // yet.
            cancellationTokenSource?.Cancel();
        }
        
        /// <summary>
        /// ViewModelのプロパティ変更ハンドラ
        /// </summary>
        /// <param name="sender">イベント発生元</param>
        /// <param name="e">プロパティ変更イベントの引数</param>
        private void ViewModel_OnPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // Changes to any other property are ignored.
            if(e.PropertyName == nameof(this.ViewModel.HasSmartMeasureCars))
            {
                if (this.ViewModel.HasSmartMeasureCars)
                {
                    // The search item is only removed here, so a later change back to false does
                    // not restore it.
                    ToolbarItemsViewModel.GetInstance().ToolbarItems.Remove(this.ToolbarItemMeasureCarSearch);
                }
            }
        }
    }
}
