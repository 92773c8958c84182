/*
 * Code-behind for the campaign editing window. It takes its CampaignViewModel from the DataContext
 * once the window loads, and checks the form through ValidateData. It also lets the user reorder
 * the banner and standby ad lists, either by dragging or with up and down buttons. Both lists
 * belong to the view model and are edited in place, so every reorder is followed by Items.Refresh
 * on the matching ListBox. Validation stops at the first failing check. It reports the failure
 * either as a WPF validation error on the name box or as a message through the view model's
 * MessageService.
 */
using EvdeLor.BAL.Model;
using EvdeLor.GUI.Properties;
using EvdeLor.GUI.View.Campaign;
using EvdeLor.GUI.ViewModel.Campaign;
using MahApps.Metro.Controls;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

namespace EvdeLor.GUI.Forms
{
    /// <summary>
    /// Interaction logic for wCampaign.xaml
    /// </summary>
    public partial class wCampaign : MetroWindow, ICampaignView
    {
        /// <summary>
        /// Runs once the window has loaded. ValidateData and every reorder handler read
        /// moCampaignViewModel, so they rely on this having run first, and the cast throws if the
        /// DataContext is not a CampaignViewModel.
        /// </summary>
        private void OnCampaignFormLoaded(object sender, RoutedEventArgs e)
        {
            moCampaignViewModel = (CampaignViewModel)DataContext;
            // Puts the cursor in the name box, which is the first field ValidateData checks.
            tbCampaignName.Focus();
        }

        /// <summary>
        /// Set only from the DataContext in OnCampaignFormLoaded, so it stays null until the window
        /// has loaded.
        /// </summary>
        public CampaignViewModel moCampaignViewModel { get; set; }

        public wCampaign()
        {
            InitializeComponent();
        }

        #region Validation
        /// <summary>
        /// Attaches a validation error to the Text binding of pTb so that WPF shows its error
        /// template on that control. When pCyrillic is set, the message is always SymbolsNotAllowed
        /// and pRule is not read; otherwise the rule's own ErrorMessage is shown.
        /// </summary>
        private void MarkInvalid(Control pTb, GarbeRel.CommonUtility.ValidationRules.BaseValidationRule pRule, bool pCyrillic)
        {
            if (pCyrillic)
            {
                var _ve = new ValidationError(new GarbeRel.CommonUtility.ValidationRules.BaseValidationRule(), pTb.GetBindingExpression(TextBox.TextProperty));
                _ve.ErrorContent = Resource.SymbolsNotAllowed;
                Validation.MarkInvalid(pTb.GetBindingExpression(TextBox.TextProperty), _ve);
            }
            else
            {
                var _ve = new ValidationError(pRule, pTb.GetBindingExpression(TextBox.TextProperty));
                _ve.ErrorContent = pRule.ErrorMessage;
                Validation.MarkInvalid(pTb.GetBindingExpression(TextBox.TextProperty), _ve);
            }
        }

        /// <summary>
        /// Setting ItemsSource to null detaches the banner ListBox from its list, so it shows no
        /// items until a source is set again.
        /// </summary>
        public void ClearListOfBannerAd()
        {
            lbBannerAdvertise.ItemsSource = null;
        }
        public void RefreshBannerAd()
        {
            // Re-reads the bound list, which is needed after its items are changed in place
            // because the ListBox does not see those changes by itself.
            lbBannerAdvertise.Items.Refresh();
        }

        public void ClearListOfStandByAd()
        {
            lbStandByAdvertise.ItemsSource = null;
        }
        public void RefreshStandByAd()
        {
            lbStandByAdvertise.Items.Refresh();
        }

        /// <summary>
        /// Checks run in a fixed order, and the first failure ends the method with false: name,
        /// then device, banner ad, standby ad and dates. Only a name failure is shown on the
        /// control itself; the others appear as error messages owned by this window.
        /// </summary>
        public bool ValidateData()
        {
            var isValid = true;
            var _nnwsRule = new GarbeRel.CommonUtility.ValidationRules.NotNullOrWhiteSpaceValidationRule();
            _nnwsRule.ErrorMessage = Resource.EnterCampaignName;
            // The rule checks the model's name, not the text box, so it sees whatever the binding
            // has pushed into CampaignModel. On failure the name box is marked with
            // EnterCampaignName.
            var _vr = _nnwsRule.Validate(moCampaignViewModel.CampaignModel.CampaignName, CultureInfo.CurrentCulture);
            if (!_vr.IsValid)
            {
                isValid = false;
                MarkInvalid(tbCampaignName, _nnwsRule, false);
            }
            else
            {
                // The same rule object is reused only to carry the duplicate-name message into
                // MarkInvalid, which reads its ErrorMessage.
                _nnwsRule.ErrorMessage = Resource.DuplicateCampaignName;
                // A false result from the view model is treated as a duplicate name, and the box
                // is marked with the duplicate message.
                if (!moCampaignViewModel.CheckForDuplicateCampaignName())
                {
                    isValid = false;
                    MarkInvalid(tbCampaignName, _nnwsRule, false);
                }
            }

            // A name error returns before the selection checks, so the user sees only the marked
            // box and no message box.
            if (!isValid)
            {
                return false;
            }

            // A device, at least one banner ad and at least one standby ad must each be selected.
            // A null or empty selection shows its own message and stops validation.
            if (cbDeviceName.SelectedItems == null || cbDeviceName.SelectedItems.Count == 0)
            {
                isValid = false;
                moCampaignViewModel.MessageService.ShowError(this, Resource.SelectDevice);
                return isValid;
            }

            if (cbBannerAd.SelectedItems == null || cbBannerAd.SelectedItems.Count == 0)
            {
                isValid = false;
                moCampaignViewModel.MessageService.ShowError(this, Resource.SelectBannerAd);
                return isValid;
            }

            if (cbStandByAd.SelectedItems == null || cbStandByAd.SelectedItems.Count == 0)
            {
                isValid = false;
                moCampaignViewModel.MessageService.ShowError(this, Resource.SelectStandByAd);
                return isValid;
            }

            // Dates are checked when adding, or when editing with the dirty flag set, so an
            // unchanged campaign in Edit mode skips both date checks.
            if ((moCampaignViewModel.ViewMode == ViewModel.Base.ViewModel.Mode.Edit && moCampaignViewModel.IsDirtyFlag) ||
                moCampaignViewModel.ViewMode == ViewModel.Base.ViewModel.Mode.Add)
            {
                // Equal start and end values are rejected with one message, and a start later than
                // the end is rejected with another.
                if (moCampaignViewModel.CampaignModel.StartDate == moCampaignViewModel.CampaignModel.EndDate)
                {
                    isValid = false;
                    moCampaignViewModel.MessageService.ShowError(this, Resource.ErrorCampaignStartEndDateSame);
                    return isValid;
                }
                else if (moCampaignViewModel.CampaignModel.StartDate > moCampaignViewModel.CampaignModel.EndDate)
                {
                    isValid = false;
                    moCampaignViewModel.MessageService.ShowError(this, Resource.ErrorCampaignEndDateGreater);
                    return isValid;
                }
            }

            return isValid;

        }
        #endregion

        #region DragDrop Banner Ad

        /// <summary>
        /// Starts a move drag with the ad under the cursor. A press on empty space finds no item
        /// and starts nothing. DoDragDrop does not return until the drag ends, so the drop handler
        /// runs before this method finishes.
        /// </summary>
        private void OnBannerAdvertisePreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            ListBox _lb = sender as ListBox;
            var _myData = (SerializableId)this.GetObjectDataFromPoint(_lb, e.GetPosition(_lb));
            if (_myData != null)
            {
                DragDrop.DoDragDrop(_lb, _myData, DragDropEffects.Move);
            }
        }

        /// <summary>
        /// Hit-tests the point, then walks up the visual tree from the hit element until the
        /// ItemContainerGenerator recognises an item container and returns its item. This walk is
        /// needed because the hit usually lands on a child inside a ListBoxItem, such as its text.
        /// Returns null when nothing is hit or when the walk reaches the ListBox itself.
        /// </summary>
        private object GetObjectDataFromPoint(ListBox source, Point point)
        {
            UIElement _element = source.InputHitTest(point) as UIElement;
            if (_element != null)
            {
                object _data = DependencyProperty.UnsetValue;
                while (_data == DependencyProperty.UnsetValue)
                {
                    _data = source.ItemContainerGenerator.ItemFromContainer(_element);

                    if (_data == DependencyProperty.UnsetValue)
                    {
                        // ItemFromContainer returns UnsetValue for any element that is not an item
                        // container, so the search moves up to the parent.
                        _element = VisualTreeHelper.GetParent(_element) as UIElement;
                    }

                    if (_element == source)
                    {
                        return null;
                    }
                }

                if (_data != DependencyProperty.UnsetValue)
                {
                    return _data;
                }
            }

            return null;
        }

        private void OnBannerAdvertiseDrop(object sender, DragEventArgs e)
        {
            ListBox _targetLb = sender as ListBox;
            // Data dragged from outside that is not a SerializableId comes back null, and an ad
            // dragged from the standby list is not in this list; either drop is ignored.
            var _droppedData = (SerializableId)e.Data.GetData(typeof(SerializableId));
            // The target is the ad under the drop point, found with the same hit-test walk used to
            // start the drag.
            var _target = (SerializableId)this.GetObjectDataFromPoint(_targetLb, e.GetPosition(_targetLb));

            if (_droppedData != null && _target != null && moCampaignViewModel.ListOfBannerAdvertise.Contains(_droppedData))
            {
                // The target is looked up by SerializableItemId, and its index is taken before the
                // dragged ad is removed.
                SerializableId _objectToPlaceBefore = moCampaignViewModel.ListOfBannerAdvertise.Find(v => v.SerializableItemId == _target.SerializableItemId);
                var _index = moCampaignViewModel.ListOfBannerAdvertise.IndexOf(_objectToPlaceBefore);

                // Removing the dragged ad and inserting it at the target's old index moves it to
                // that position. For example, dragging the ad at index 3 onto index 1 leaves it at
                // index 1, and the ads formerly at 1 and 2 shift to 2 and 3.
                moCampaignViewModel.ListOfBannerAdvertise.Remove(_droppedData);
                moCampaignViewModel.ListOfBannerAdvertise.Insert(_index, _droppedData);

                // Refresh first, then reselect, so that the moved ad stays highlighted in the
                // redrawn list.
                lbBannerAdvertise.Items.Refresh();
                lbBannerAdvertise.SelectedItem = _droppedData;
            }
        }

        /// <summary>
        /// Moves the selected banner ad up one place. Its position is found by SerializableItemId;
        /// for example, an ad at index 2 is removed and reinserted at index 1. An ad already at
        /// index 0 is left where it is.
        /// </summary>
        private void OnBannerUpClick(object sender, RoutedEventArgs e)
        {
            if (lbBannerAdvertise.SelectedItem == null)
            {
                moCampaignViewModel.MessageService.ShowWarning(this, Resource.SelectItem);
                return;
            }
            SerializableId _selectedAd = (SerializableId)lbBannerAdvertise.SelectedItem;
            SerializableId _adInList = moCampaignViewModel.ListOfBannerAdvertise.Find(v => v.SerializableItemId == _selectedAd.SerializableItemId);
            int _selectedIndex = moCampaignViewModel.ListOfBannerAdvertise.IndexOf(_adInList);
            if (_selectedIndex > 0) //to avoid exception in case of 0th index
            {
                moCampaignViewModel.ListOfBannerAdvertise.Remove(_selectedAd);
                moCampaignViewModel.ListOfBannerAdvertise.Insert((_selectedIndex - 1), _selectedAd);

                lbBannerAdvertise.Items.Refresh();
                lbBannerAdvertise.SelectedItem = _selectedAd;
                // ScrollIntoView keeps the moved ad visible after the refresh.
                lbBannerAdvertise.ScrollIntoView(lbBannerAdvertise.Items[lbBannerAdvertise.SelectedIndex]);
            }
        }

        /// <summary>
        /// Moves the selected banner ad down one place. An ad at index Count - 1 is already last
        /// and is left where it is.
        /// </summary>
        private void OnBannerDownClick(object sender, RoutedEventArgs e)
        {
            if (lbBannerAdvertise.SelectedItem == null)
            {
                moCampaignViewModel.MessageService.ShowWarning(this, Resource.SelectItem);
                return;
            }
            SerializableId _selectedAd = (SerializableId)lbBannerAdvertise.SelectedItem;
            SerializableId _adInList = moCampaignViewModel.ListOfBannerAdvertise.Find(v => v.SerializableItemId == _selectedAd.SerializableItemId);
            int _selectedIndex = moCampaignViewModel.ListOfBannerAdvertise.IndexOf(_adInList);
            if (_selectedIndex < (moCampaignViewModel.ListOfBannerAdvertise.Count - 1))//to avoid exception when it is last index
            {
                moCampaignViewModel.ListOfBannerAdvertise.Remove(_selectedAd);
                moCampaignViewModel.ListOfBannerAdvertise.Insert((_selectedIndex + 1), _selectedAd);

                lbBannerAdvertise.Items.Refresh();
                lbBannerAdvertise.SelectedItem = _selectedAd;
                lbBannerAdvertise.ScrollIntoView(lbBannerAdvertise.Items[lbBannerAdvertise.SelectedIndex]);
            }
        }
        
        #endregion

        #region DragDrop Standby Ad

        /// <summary>
        /// Reorders the standby list in the same way as OnBannerAdvertiseDrop. The Contains check
        /// keeps an ad dragged from the banner list from being dropped into this one.
        /// </summary>
        private void OnStandByAdvertiseDrop(object sender, DragEventArgs e)
        {
            ListBox _targetLb = sender as ListBox;
            var _droppedData = (SerializableId)e.Data.GetData(typeof(SerializableId));
            var _target = (SerializableId)this.GetObjectDataFromPoint(_targetLb, e.GetPosition(_targetLb));

            if (_droppedData != null && _target != null && moCampaignViewModel.ListOfStandByAdvertise.Contains(_droppedData))
            {
                SerializableId _objectToPlaceBefore = moCampaignViewModel.ListOfStandByAdvertise.Find(v => v.SerializableItemId == _target.SerializableItemId);
                var _index = moCampaignViewModel.ListOfStandByAdvertise.IndexOf(_objectToPlaceBefore);

                moCampaignViewModel.ListOfStandByAdvertise.Remove(_droppedData);
                moCampaignViewModel.ListOfStandByAdvertise.Insert(_index, _droppedData);

                lbStandByAdvertise.Items.Refresh();
                lbStandByAdvertise.SelectedItem = _droppedData;
            }
        }

        /// <summary>
        /// Starts a drag from the standby list in the same way as the banner list does.
        /// </summary>
        private void OnStandByAdvertisePreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            ListBox _lb = sender as ListBox;
            var _myData = (SerializableId)this.GetObjectDataFromPoint(_lb, e.GetPosition(_lb));
            if (_myData != null)
            {
                DragDrop.DoDragDrop(_lb, _myData, DragDropEffects.Move);
            }
        }

        /// <summary>
        /// Moves the selected standby ad up one place, with the same index rules as
        /// OnBannerUpClick.
        /// </summary>
        private void OnStandByUpClick(object sender, RoutedEventArgs e)
        {
            if (lbStandByAdvertise.SelectedItem == null)
            {
                moCampaignViewModel.MessageService.ShowWarning(this, Resource.SelectItem);
                return;
            }
            SerializableId _selectedAd = (SerializableId)lbStandByAdvertise.SelectedItem;
            SerializableId _adInList = moCampaignViewModel.ListOfStandByAdvertise.Find(v => v.SerializableItemId == _selectedAd.SerializableItemId);
            int _selectedIndex = moCampaignViewModel.ListOfStandByAdvertise.IndexOf(_adInList);
            if (_selectedIndex > 0) //to avoid exception in case of 0th index
            {
                moCampaignViewModel.ListOfStandByAdvertise.Remove(_selectedAd);
                moCampaignViewModel.ListOfStandByAdvertise.Insert((_selectedIndex - 1), _selectedAd);

                lbStandByAdvertise.Items.Refresh();
                lbStandByAdvertise.SelectedItem = _selectedAd;
                lbStandByAdvertise.ScrollIntoView(lbStandByAdvertise.Items[lbStandByAdvertise.SelectedIndex]);
            }
        }

        /// <summary>
        /// Moves the selected standby ad down one place; the last ad stays where it is.
        /// </summary>
        private void OnStandByDownClick(object sender, RoutedEventArgs e)
        {
            if (lbStandByAdvertise.SelectedItem == null)
            {
                moCampaignViewModel.MessageService.ShowWarning(this, Resource.SelectItem);
                return;
            }
            SerializableId _selectedAd = (SerializableId)lbStandByAdvertise.SelectedItem;
            SerializableId _adInList = moCampaignViewModel.ListOfStandByAdvertise.Find(v => v.SerializableItemId == _selectedAd.SerializableItemId);
            int _selectedIndex = moCampaignViewModel.ListOfStandByAdvertise.IndexOf(_adInList);
            if (_selectedIndex < (moCampaignViewModel.ListOfStandByAdvertise.Count - 1))//to avoid exception when it is last index
            {
                moCampaignViewModel.ListOfStandByAdvertise.Remove(_selectedAd);
                moCampaignViewModel.ListOfStandByAdvertise.Insert((_selectedIndex + 1), _selectedAd);

                lbStandByAdvertise.Items.Refresh();
                lbStandByAdvertise.SelectedItem = _selectedAd;
                lbStandByAdvertise.ScrollIntoView(lbStandByAdvertise.Items[lbStandByAdvertise.SelectedIndex]);
            }
        }

        #endregion
    }
}
