// Stand-in for Vlc.DotNet (the VLC player for WPF and Windows Forms): it hands the media file to
// WPF's own MediaElement and reports its state and end as the VLC player does.
using System;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using Vlc.DotNet.Core;
using Vlc.DotNet.Core.Interops.Signatures;

namespace Vlc.DotNet.Core.Interops.Signatures
{
    public enum MediaStates
    {
        NothingSpecial,
        Opening,
        Buffering,
        Playing,
        Paused,
        Stopped,
        Ended,
        Error
    }
}

namespace Vlc.DotNet.Core
{
    public class VlcMediaPlayerEndReachedEventArgs : EventArgs
    {
    }

    public class VlcMediaPlayerEncounteredErrorEventArgs : EventArgs
    {
    }
}

namespace Vlc.DotNet.Forms
{
    public class VlcLibDirectoryNeededEventArgs : EventArgs
    {
        public DirectoryInfo VlcLibDirectory { get; set; }
    }

    /// <summary>The player: plays one media file in a MediaElement.</summary>
    public class VlcControl
    {
        internal readonly MediaElement Element = new MediaElement
        {
            LoadedBehavior = MediaState.Manual,
            UnloadedBehavior = MediaState.Manual
        };

        public VlcControl()
        {
            Element.MediaEnded += (s, e) =>
            {
                State = MediaStates.Ended;
                EndReached?.Invoke(this, new VlcMediaPlayerEndReachedEventArgs());
            };
            Element.MediaFailed += (s, e) =>
            {
                State = MediaStates.Error;
                EncounteredError?.Invoke(this, new VlcMediaPlayerEncounteredErrorEventArgs());
            };
            Element.MouseLeftButtonUp += (s, e) => Click?.Invoke(this, EventArgs.Empty);
        }

        public event EventHandler<VlcLibDirectoryNeededEventArgs> VlcLibDirectoryNeeded;
        public event EventHandler<VlcMediaPlayerEndReachedEventArgs> EndReached;
        public event EventHandler Click;
        public event EventHandler<VlcMediaPlayerEncounteredErrorEventArgs> EncounteredError;

        public MediaStates State { get; private set; }

        public int Width
        {
            get { return (int)Element.Width; }
            set { Element.Width = value; }
        }

        public int Height
        {
            get { return (int)Element.Height; }
            set { Element.Height = value; }
        }

        public void BeginInit()
        {
        }

        /// <summary>As VLC does, asks once for the directory of its native libraries (MediaElement needs none).</summary>
        public void EndInit()
        {
            // The directory a handler sets is never read in this stub. Vlc.DotNet loads libvlc
            // from that directory, and it throws if the directory is still unset after the event.
            VlcLibDirectoryNeeded?.Invoke(this, new VlcLibDirectoryNeededEventArgs());
        }

        public void SetMedia(FileInfo file)
        {
            Element.Stop();
            Element.Source = new Uri(file.FullName);
            // State here comes only from whether the file exists. In Vlc.DotNet it is read from
            // the native player.
            State = file.Exists ? MediaStates.NothingSpecial : MediaStates.Error;
        }

        public void Play()
        {
            if (Element.Source == null || State == MediaStates.Error)
            {
                return;
            }
            Element.Play();
            State = MediaStates.Playing;
        }
    }
}

namespace Vlc.DotNet.Wpf
{
    /// <summary>The WPF element that shows the player.</summary>
    public class VlcControl : Decorator
    {
        public VlcControl()
        {
            MediaPlayer = new Forms.VlcControl();
            Child = MediaPlayer.Element;
        }

        public Forms.VlcControl MediaPlayer { get; private set; }
    }
}
