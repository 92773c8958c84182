/*
 * Holds what a layout preview dialog binds to: the layout's XAML text and the control templates,
 * both fixed at construction and both required to be non-null. It also keeps a title, a width and
 * height as strings, and an orientation flag. Each settable property raises its own change
 * notification; Init does nothing, so the view model is ready once constructed.
 */
namespace EvdeLor.GUI.ViewModel.Layout
{
    using System;
    using System.Collections.Generic;
    using System.Windows;

    using Microsoft.Win32;

    using EvdeLor.GUI.ControlTemplates;
    using EvdeLor.GUI.View.Base;

    using EvdeLor.GUI.ViewModel.Base;
    using System.Waf.Applications;
    using System.Waf.Presentation;
    public class PreviewViewModel : ViewModel
    {

        private string _resolutionWidth;
        private string _resolutionHeight;
        public PreviewViewModel(IChildDialogView view, string layoutXaml, IEnumerable<ControlXmlTemplate> controlTemplates)
            : base(view)
        {
            // A null argument throws ArgumentNullException at construction, so the two read-only
            // properties are never null afterwards.
            if (layoutXaml == null) throw new ArgumentNullException("layoutXaml");
            if (controlTemplates == null) throw new ArgumentNullException("controlTemplates");

            this.LayoutXaml = layoutXaml;
            this.ControlTemplates = controlTemplates;


            this.MessageService = new System.Waf.Presentation.Services.MessageService();
        }
        public void Init()
        {
      

        }
        /// <summary>
        /// Set only in the constructor; the private setter keeps callers from replacing it.
        /// </summary>
        public string LayoutXaml
        {
            get;
            private set;
        }
        public IEnumerable<ControlXmlTemplate> ControlTemplates
        {
            get;
            private set;
        }
        public string ResolutionWidth
        {
            get { return _resolutionWidth; }
            set
            {
                _resolutionWidth = value;
                RaisePropertyChanged("ResolutionWidth");
            }
        }
        public string ResolutionHeight
        {
            get { return _resolutionHeight; }
            set
            {
                _resolutionHeight = value;
                RaisePropertyChanged("ResolutionHeight");
            }
        }
        private string _formTitle;
        public string FormTitle
        {
            get { return _formTitle; }
            set
            {
                _formTitle = value;
                RaisePropertyChanged("FormTitle");
            }
        }
        /// <summary>
        /// Backing field for IsLandscape; assigning it directly skips the change notification that
        /// the property raises.
        /// </summary>
        public bool _isLandscape;
        public bool IsLandscape
        {
            get { return _isLandscape; }
            set
            {
                _isLandscape = value;
                RaisePropertyChanged("IsLandscape");
            }
        }
    }
}
