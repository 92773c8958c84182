using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using GarbeRel.CommonUtility.Helper;
using MahApps.Metro.Controls;
using EvdeLor.Front.Properties;
using EvdeLor.Front.View.Screen;
using EvdeLor.Front.ViewModel.Screen;
using EvdeLor.Sync;
using CurrentLayout = EvdeLor.Front.ViewModel.Base.ViewModel.CurrentLayout;

namespace EvdeLor.Front.Forms
{
    /// <summary>
    /// The customer display: shows the layout canvas the view model loads, fills its order
    /// controls (the order list with its row template, the totals' value labels) and shows the
    /// change sum beside it.
    /// </summary>
    public partial class wDisplayScreen : MetroWindow, IDisplayScreenView
    {
        private Canvas moCanvas;

        public wDisplayScreen()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Placed on the first or second screen's working area (Settings.OpenInFirstScreen), sized
        /// from the theme's resolution.
        /// </summary>
        private void MetroWindow_Loaded(object sender, RoutedEventArgs e)
        {
            var oScreens = System.Windows.Forms.Screen.AllScreens;
            var oScreen = Settings.Default.OpenInFirstScreen || oScreens.Length < 2 ? oScreens[0] : oScreens[1];
            this.MaximizeTo(oScreen.WorkingArea);

            var oViewModel = (DisplayScreenViewModel)DataContext;
            Width = Convert.ToDouble(oViewModel.ResolutionWidth);
            Height = Convert.ToDouble(oViewModel.ResolutionHeight);
        }

        public bool ValidateData()
        {
            return true;
        }

        public void ClearDisplayScreen()
        {
            Dispatcher.Invoke(() =>
            {
                bLayout.Child = null;
                moCanvas = null;
            });
        }

        /// <summary>
        /// A new layout (banner or standby) shows the current order at once.
        /// </summary>
        public void ShowLayoutCanvas(Canvas pCanvas)
        {
            Dispatcher.Invoke(() =>
            {
                moCanvas = pCanvas;
                bLayout.Child = pCanvas;
            });
            UpdateOrderGrid();
        }

        public Canvas GetLayoutCanvas()
        {
            return moCanvas;
        }

        /// <summary>
        /// Finds the order controls of the shown layout by ControlType in its control list, then by
        /// ControlId in the canvas; without an order they are emptied.
        /// </summary>
        public void UpdateOrderGrid()
        {
            Dispatcher.Invoke(() =>
            {
                var oViewModel = (DisplayScreenViewModel)DataContext;
                var sControlXml = oViewModel.ViewMode == CurrentLayout.BannerAd ? oViewModel.BannerControlXml : oViewModel.StandByControlXml;
                List<ControlXmlTemplate> oControls = SerializationHelper.DeserializeObjectsByXmlSerializer<ControlXmlTemplate>(sControlXml);
                if (moCanvas == null || oControls == null)
                    return;

                var oOrder = oViewModel.CurrentOrder;
                foreach (var oControl in oControls)
                {
                    var oElement = moCanvas.FindName(oControl.ControlId);
                    switch (oControl.ControlType)
                    {
                        case "OrdercontentTemplate":
                            if (oElement is ItemsControl oItems)
                            {
                                oItems.ItemTemplate = (DataTemplate)FindResource("OrderItemTemplate");
                                oItems.ItemsSource = oViewModel.CurrentItemList;
                            }
                            break;
                        case "TotalTemplate":
                            SetOrderValue(oElement, oOrder?.Total);
                            break;
                        case "SubTotalTemplate":
                            SetOrderValue(oElement, oOrder?.SubTotal);
                            break;
                        case "TotalDiscountTemplate":
                            SetOrderValue(oElement, oOrder?.Discount);
                            break;
                        case "PrePaymentTemplate":
                            SetOrderValue(oElement, oOrder?.PrePayment);
                            break;
                        case "SurChargeTemplate":
                            SetOrderValue(oElement, oOrder?.Tax);
                            break;
                    }
                }
            });
        }

        /// <summary>
        /// The DockPanel holds the caption label first, then the value label.
        /// </summary>
        private static void SetOrderValue(object pElement, string pValue)
        {
            if (pElement is DockPanel oPanel && oPanel.Children.Count > 1)
                ((Label)oPanel.Children[1]).Content = pValue;
        }

        public void UpdateChangeSumControl(string pChangeSum)
        {
            Dispatcher.Invoke(() =>
            {
                tbChangeSum.Text = pChangeSum;
                bChangeSum.Visibility = string.IsNullOrEmpty(pChangeSum) ? Visibility.Collapsed : Visibility.Visible;
            });
        }
    }
}
