/*
 * Attaches four small draggable squares to the corners of an element; dragging one resizes the
 * element. Each drag handler first calls EnforceSize so that auto (NaN) sizes become numbers. It
 * then changes Width and Height by the drag delta, clamped below at the thumb's desired size. For
 * top or left corners, it shifts Canvas.Top or Canvas.Left by the size change so the opposite edge
 * stays put. Afterwards it raises SizeUpdated with the new size. ArrangeOverride centres each
 * thumb on its corner, and the thumbs are rendered through visualChildren and the two visual-child
 * overrides.
 */
namespace adorners
{
    public class ResizingAdorner : System.Windows.Documents.Adorner
    {
        /// <summary>
        /// Each field is filled once by BuildAdornerCorner in the constructor.
        /// </summary>
        System.Windows.Controls.Primitives.Thumb topLeft;
        System.Windows.Controls.Primitives.Thumb topRight;
        System.Windows.Controls.Primitives.Thumb bottomLeft;
        System.Windows.Controls.Primitives.Thumb bottomRight;
        /// <summary>
        /// Holds the four thumbs, in the order topLeft, topRight, bottomLeft, bottomRight.
        /// </summary>
        System.Windows.Media.VisualCollection visualChildren;
        public ResizingAdorner(System.Windows.UIElement adornedElement)
            : base(adornedElement)
        {
            // Must be created before BuildAdornerCorner, which adds each thumb to it.
            visualChildren = new System.Windows.Media.VisualCollection(this);
            // The diagonal cursors pair opposite corners: top-left and bottom-right use SizeNWSE,
            // the other two use SizeNESW.
            BuildAdornerCorner(ref topLeft, System.Windows.Input.Cursors.SizeNWSE);

            BuildAdornerCorner(ref topRight, System.Windows.Input.Cursors.SizeNESW);
            BuildAdornerCorner(ref bottomLeft, System.Windows.Input.Cursors.SizeNESW);
            BuildAdornerCorner(ref bottomRight, System.Windows.Input.Cursors.SizeNWSE);
            bottomLeft.DragDelta += new System.Windows.Controls.Primitives.DragDeltaEventHandler(HandleBottomLeft);
            bottomRight.DragDelta += new System.Windows.Controls.Primitives.DragDeltaEventHandler(HandleBottomRight);
            topLeft.DragDelta += new System.Windows.Controls.Primitives.DragDeltaEventHandler(HandleTopLeft);
            topRight.DragDelta += new System.Windows.Controls.Primitives.DragDeltaEventHandler(HandleTopRight);
        }
        /// <summary>
        /// Dragging the bottom-right corner only grows or shrinks Width and Height, so the position
        /// is unchanged. With Width 100, a HorizontalChange of 15 gives 115, while one of -95 gives
        /// max(5, 10) = 10.
        /// </summary>
        private void HandleBottomRight(object sender, System.Windows.Controls.Primitives.DragDeltaEventArgs args)
        {
            System.Windows.FrameworkElement adornedElement = this.AdornedElement as System.Windows.FrameworkElement;
            System.Windows.Controls.Primitives.Thumb hitThumb = sender as System.Windows.Controls.Primitives.Thumb;
            if (adornedElement == null || hitThumb == null) return;

            //  Figure out whether height and width should be auto, or a double.
            System.Windows.FrameworkElement parentElement = adornedElement.Parent as System.Windows.FrameworkElement;
            System.Windows.DependencyObject parent = parentElement.Parent;
            EnforceSize(adornedElement);
            adornedElement.Width = System.Math.Max(adornedElement.Width + args.HorizontalChange, hitThumb.DesiredSize.Width);
            adornedElement.Height = System.Math.Max(args.VerticalChange + adornedElement.Height, hitThumb.DesiredSize.Height);
            // The adorned element is passed as the sender, and both update flags are true.
            if (SizeUpdated != null)
            {
                SizeUpdated(adornedElement, new SizeEventArgs(adornedElement.Height, adornedElement.Width, true, true));
            }
        }

        /// <summary>
        /// Width changes as in the bottom-right case, while height and Top change as in the
        /// top-left case.
        /// </summary>
        private void HandleTopRight(object sender, System.Windows.Controls.Primitives.DragDeltaEventArgs args)
        {
            System.Windows.FrameworkElement adornedElement = this.AdornedElement as System.Windows.FrameworkElement;
            System.Windows.Controls.Primitives.Thumb hitThumb = sender as System.Windows.Controls.Primitives.Thumb;
            if (adornedElement == null || hitThumb == null) return;

            //  Figure out whether height and width should be auto, or a double.
            System.Windows.FrameworkElement parentElement = adornedElement.Parent as System.Windows.FrameworkElement;
            System.Windows.DependencyObject parent = parentElement.Parent;
            EnforceSize(adornedElement);
            adornedElement.Width = System.Math.Max(adornedElement.Width + args.HorizontalChange, hitThumb.DesiredSize.Width);
            var oldHeight = adornedElement.Height;
            // A positive VerticalChange moves the top edge down, so height shrinks. With Height
            // 80, Top 50 and VerticalChange 20, newHeight is 60 and Top becomes 50 - (60 - 80) =
            // 70, keeping the bottom edge at 130.
            var newHeight = System.Math.Max(adornedElement.Height - args.VerticalChange, hitThumb.DesiredSize.Height);
            var oldTop = System.Windows.Controls.Canvas.GetTop(adornedElement);
            adornedElement.Height = newHeight;
            // The shift uses the clamped height difference, so the bottom edge stays put even when
            // the minimum height stops the resize.
            System.Windows.Controls.Canvas.SetTop(adornedElement, (oldTop - (newHeight - oldHeight)));
            if (SizeUpdated != null)
            {
                SizeUpdated(adornedElement, new SizeEventArgs(newHeight, adornedElement.Width, true, true));
            }
        }

        /// <summary>
        /// Moves both the left and top edges, so the element is repositioned on both axes while its
        /// right and bottom edges stay fixed.
        /// </summary>
        private void HandleTopLeft(object sender, System.Windows.Controls.Primitives.DragDeltaEventArgs args)
        {
            System.Windows.FrameworkElement adornedElement = this.AdornedElement as System.Windows.FrameworkElement;
            System.Windows.Controls.Primitives.Thumb hitThumb = sender as System.Windows.Controls.Primitives.Thumb;
            if (adornedElement == null || hitThumb == null) return;

            //  Figure out whether height and width should be auto, or a double.
            EnforceSize(adornedElement);
            var oldWidth = adornedElement.Width;
            // With Width 100, Left 30 and HorizontalChange -10, newWidth is 110 and Left becomes
            // 30 - (110 - 100) = 20, so the right edge stays at 130.
            var newWidth = System.Math.Max(adornedElement.Width - args.HorizontalChange, hitThumb.DesiredSize.Width);
            var oldLeft = System.Windows.Controls.Canvas.GetLeft(adornedElement);
            adornedElement.Width = newWidth;
            System.Windows.Controls.Canvas.SetLeft(adornedElement, (oldLeft - (newWidth - oldWidth)));
            var oldHeight = adornedElement.Height;
            var newHeight = System.Math.Max(adornedElement.Height - args.VerticalChange, hitThumb.DesiredSize.Height);
            var oldTop = System.Windows.Controls.Canvas.GetTop(adornedElement);
            adornedElement.Height = newHeight;
            System.Windows.Controls.Canvas.SetTop(adornedElement, (oldTop - (newHeight - oldHeight)));

            if (SizeUpdated != null)
            {
                SizeUpdated(adornedElement, new SizeEventArgs(newHeight, newWidth, true, true));
            }
        }
        /// <summary>
        /// Height grows downward as in the bottom-right case, and width and Left change as in the
        /// top-left case.
        /// </summary>
        private void HandleBottomLeft(object sender, System.Windows.Controls.Primitives.DragDeltaEventArgs args)
        {
            System.Windows.FrameworkElement adornedElement = this.AdornedElement as System.Windows.FrameworkElement;
            System.Windows.Controls.Primitives.Thumb hitThumb = sender as System.Windows.Controls.Primitives.Thumb;
            if (adornedElement == null || hitThumb == null) return;

            //  Figure out whether height and width should be auto, or a double.
            EnforceSize(adornedElement);
            adornedElement.Height = System.Math.Max(args.VerticalChange + adornedElement.Height, hitThumb.DesiredSize.Height);
            var oldWidth = adornedElement.Width;
            var newWidth = System.Math.Max(adornedElement.Width - args.HorizontalChange, hitThumb.DesiredSize.Width);
            var oldLeft = System.Windows.Controls.Canvas.GetLeft(adornedElement);
            adornedElement.Width = newWidth;
            System.Windows.Controls.Canvas.SetLeft(adornedElement, (oldLeft - (newWidth - oldWidth)));

            if (SizeUpdated != null)
            {
                SizeUpdated(adornedElement, new SizeEventArgs(adornedElement.Height, newWidth, true, true));
            }
        }

        /// <summary>
        /// Each thumb gets a rect the size of this adorner's DesiredSize, offset by half that size
        /// so it is centred on a corner of the element's DesiredSize. With an element of 100x80 and
        /// an adorner size of 10x10, bottomRight is placed at (95, 75).
        /// </summary>
        protected override System.Windows.Size ArrangeOverride(System.Windows.Size finalSize)
        {
            double desiredWidth = this.AdornedElement.DesiredSize.Width;
            double desiredHeight = this.AdornedElement.DesiredSize.Height;
            double adornerWidth = this.DesiredSize.Width;
            double adornerHeight = this.DesiredSize.Height;
            topLeft.Arrange(new System.Windows.Rect(-adornerWidth / 2, -adornerHeight / 2, adornerWidth, adornerHeight));
            topRight.Arrange(new System.Windows.Rect(desiredWidth - adornerWidth / 2, -adornerHeight / 2, adornerWidth, adornerHeight));
            bottomLeft.Arrange(new System.Windows.Rect(-adornerWidth / 2, desiredHeight - adornerHeight / 2, adornerWidth, adornerHeight));
            bottomRight.Arrange(new System.Windows.Rect(desiredWidth - adornerWidth / 2, desiredHeight - adornerHeight / 2, adornerWidth, adornerHeight));

            // Return the final size.
            return finalSize;
        }


        /// <summary>
        /// The thumb is passed by ref so the field itself is assigned. An already-built thumb is
        /// left alone, and each new thumb is added to visualChildren so it is rendered and can
        /// receive drags.
        /// </summary>
        private void BuildAdornerCorner(ref System.Windows.Controls.Primitives.Thumb cornerThumb, System.Windows.Input.Cursor customizedCursor)
        {
            if (cornerThumb != null) return;
            cornerThumb = new System.Windows.Controls.Primitives.Thumb();

            //  Set some arbitrary visual characteristics.
            cornerThumb.Cursor = customizedCursor;
            // The 10-pixel size also serves as the lower bound for Width and Height in the drag
            // handlers, through hitThumb.DesiredSize.
            cornerThumb.Height = cornerThumb.Width = 10;
            cornerThumb.Opacity = 0.4;
            cornerThumb.Background = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Colors.MediumBlue);

            visualChildren.Add(cornerThumb);
        }

        private void EnforceSize(System.Windows.FrameworkElement adornedElement)
        {
            // An unset Width reads as NaN. Double.Equals treats NaN as equal to NaN, unlike ==, so
            // this test detects it. The desired size then gives the drag arithmetic a real
            // starting value.
            if (adornedElement.Width.Equals(System.Double.NaN))
                adornedElement.Width = adornedElement.DesiredSize.Width;
            if (adornedElement.Height.Equals(System.Double.NaN))
                adornedElement.Height = adornedElement.DesiredSize.Height;
            System.Windows.FrameworkElement parentElement = adornedElement.Parent as System.Windows.FrameworkElement;
            System.Windows.DependencyObject parent = parentElement.Parent;
        }


        #region Overrides

        // Override the VisualChildrenCount and GetVisualChild properties to interface with the adorner's visual collection.
        protected override int VisualChildrenCount { get { return visualChildren.Count; } }
        /// <summary>
        /// Indexes the thumbs in the order they were added.
        /// </summary>
        protected override System.Windows.Media.Visual GetVisualChild(int index) { return visualChildren[index]; }

        #endregion

        #region public events
        /// <summary>
        /// Raised after every corner drag.
        /// </summary>
        public event System.EventHandler<SizeEventArgs> SizeUpdated;

        #endregion
    }

    /// <summary>
    /// Setters are internal, so only this assembly can fill it. The handlers here always report
    /// both dimensions as updated.
    /// </summary>
    public class SizeEventArgs : System.EventArgs
    {
        public double Height { get; internal set; }
        public double Width { get; internal set; }
        public bool IsHeightUpdated { get; internal set; }
        public bool IsWidthUpdated { get; internal set; }

        public SizeEventArgs(double pHeight, double pWidth, bool pIsHeightUpdated, bool pIsWidthUpdated)
        {
            this.Height = pHeight;
            this.Width = pWidth;
            this.IsHeightUpdated = pIsHeightUpdated;
            this.IsWidthUpdated = pIsWidthUpdated;
        }


    }
}
