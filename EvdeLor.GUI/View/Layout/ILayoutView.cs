/*
 * Declares what a layout-editing child dialog offers: clearing and filling a screen preview
 * canvas, refreshing the list of existing controls, reacting to a selection change for each
 * control kind, clearing a property grid, removing an adorner and returning the layout as XML
 * text.
 */
using System.Collections.Generic;
using System.Windows.Controls;
using EvdeLor.BAL;
using EvdeLor.BAL.Model;
using EvdeLor.GUI.View.Base;

namespace EvdeLor.GUI.View.Layout
{
    public interface ILayoutView : IChildDialogView
    {
        /// <summary>
        /// This function will clear screen preview
        /// </summary>
        void ClearScreenPreview();

        /// <summary>
        /// This function will refresh the Existing Controls List
        /// </summary>
        void RefreshExistingControlsList();

        /// <summary>
        /// Each control kind has its own selection handler, so adding a kind means adding a
        /// matching member here and in every implementer.
        /// </summary>
        void OnExistingImageControlSelectionChanged();

        void OnExistingTextBoxControlSelectionChanged();

        void OnExistingAdvertisementControlSelectionChanged();

        void OnExistingTotalDiscountControlSelectionChanged();

        void OnExistingTotalControlSelectionChanged();

        void OnExistingSurChargeControlSelectionChanged();

        void OnExistingSubTotalControlSelectionChanged();

        void OnExistingPrePaymentControlSelectionChanged();

        void OnExistingOrderContentControlSelectionChanged();

        void ClearPropertyGrid();

        void AddChildrenToScreenPreview(Canvas pCanvas);

        string GetLayoutXml();

        void RemoveAdorner();
    }
}
