using CommonUtility.Logging;
using BRARATRO_Plugin.DataContract;
using IIKOCD_WCF;
using EvdeLor.BAL.Managers;
using EvdeLor.BAL.Model;
using EvdeLor.CommonUI;
using EvdeLor.Front.Forms;
using EvdeLor.Front.Properties;
using EvdeLor.Front.Utils;
using EvdeLor.Front.View.Base;
using EvdeLor.Front.View.Screen;
using EvdeLor.Front.ViewModel.Base;
using EvdeLor.Sync;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.ServiceModel;
using System.Text;
using System.Threading;
using System.Timers;
using System.Management;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Navigation;
using System.Windows.Threading;
using System.Waf.Presentation;
using System.Waf.Presentation.Services;
using System.Waf.Applications;
using System.Waf.Applications.Services;
using Vlc.DotNet.Core.Interops.Signatures;
using Vlc.DotNet.Wpf;
using GarbeRel.CommonUtility.Helper;

namespace EvdeLor.Front.ViewModel.Screen
{
    // One instance: it receives the till's pushes over http (App.StartWcfHost) and is the
    // callback of the duplex link (Connect).
    [ServiceBehavior(InstanceContextMode = InstanceContextMode.Single)]
    public class DisplayScreenViewModel : Base.ViewModel, IIIKOFrontCallback
    {
        #region Members and Properties
        private static readonly ILog Log = RestoLogManager.GetLogger<wConfig>();

        /// <summary>
        /// Proxy to the notification service; Connect replaces it on every call, together with
        /// pipeFactory.
        /// </summary>
        private IIIKOFrontNotification pipeProxy;
        /// <summary>
        /// Factory behind pipeProxy; Connect aborts the previous one before building a new duplex
        /// factory with this instance as the callback target.
        /// </summary>
        private ChannelFactory<IIIKOFrontNotification> pipeFactory = null;
        private string currentProductNumber;
        /// <summary>
        /// Counts start attempts inside AddVideoToAdvertisementBlock; it is reset to 0 at the start
        /// of each call and allows three passes at most.
        /// </summary>
        private int iRetryCount = 0;
        public delegate void IsSyncRequiredDel();
        /// <summary>
        /// Heartbeat timer, 30 s. It is stopped while a heartbeat is in flight and restarted by
        /// CallBackAliveTimeStamp, so heartbeats never overlap.
        /// </summary>
        private System.Timers.Timer oAliveTimer;
        /// <summary>
        /// Sync-check timer, 10 s. It is stopped while a check runs and restarted by IsSyncRequired
        /// only when no sync is needed or the check failed.
        /// </summary>
        private System.Timers.Timer oSyncRequiredTimer;
        /// <summary>
        /// Reconnect timer. It is created in Init without an interval, given one by
        /// HandleProxyFaulted, and stopped in its own handler, so it fires once per fault.
        /// </summary>
        private System.Timers.Timer oServerTimer;
        /// <summary>
        /// Countdown that resets the change-due display; it is null when no countdown is running.
        /// </summary>
        private System.Timers.Timer oSumChangedTimer;
        /// <summary>
        /// Bound to UpdateAliveTimeStamp so BeginInvoke can run the heartbeat on a pool thread.
        /// </summary>
        private UpdateIAmAliveDel oDelObj;
        /// <summary>
        /// Bound to IsSyncRequired so OnSyncTimerElapsed can run the check on a pool thread.
        /// </summary>
        private IsSyncRequiredDel oSyncDelObj;

        public delegate void UpdateIAmAliveDel();

        public event EventHandler SyncStartedEvent;

        public delegate void StartSynchronizationDel();

        private bool _isBusy;
        public bool IsBusy
        {
            get { return _isBusy; }
            set
            {
                _isBusy = value;
                RaisePropertyChanged("IsBusy");
            }
        }

        /// <summary>
        /// Backing field of CurrentDeviceConfig; Init and InitializeStandByLayoutTimer read Device
        /// and StandByTime from it.
        /// </summary>
        private DeviceConfig _deviceFront;

        private string _resolutionHeight;
        private string _resolutionWidth;

        public string ResolutionHeight
        {
            get { return _resolutionHeight; }
            set
            {
                _resolutionHeight = value;
                RaisePropertyChanged("ResolutionHeight");
            }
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

        /// <summary>
        /// Chooses between server calls (DeviceManager, LayoutManager, ResourceManager) and local
        /// files. It must be set before Init, because Init, DeserializeDeviceFront and
        /// UpdateResourceName all read it; it raises no change notification.
        /// </summary>
        public bool IsServerConnectionAvailable { get; set; }

        private OrderModel _currentOrder;

        /// <summary>
        /// Standby countdown. It stays null when StandByTime is zero or less, and
        /// UpdateOrderInMainThread then leaves the layout alone.
        /// </summary>
        private System.Timers.Timer oLayoutTimer;
        /// <summary>
        /// Times how long an image, text or web advert stays on screen. Videos do not use it; they
        /// advance when playback ends.
        /// </summary>
        private System.Timers.Timer oAdvertiseTimer;
        /// <summary>
        /// One VLC control, created on the first video and reused for every later one.
        /// RemoveControlFromAdvertisementBlock skips it instead of disposing it.
        /// </summary>
        public VlcControl vlc;

        /// <summary>
        /// Service host returned by App.StartWcfHost; Connect creates a new one only when this one
        /// is missing or not in the Opened state.
        /// </summary>
        private ServiceHost host;
        private object video_lock = new object();

        /// <summary>
        /// XAML of the banner layout canvas. After UpdateResourceName, it holds the re-saved canvas
        /// with image sources filled in.
        /// </summary>
        public string BannerLayoutXml;
        public string StandByLayoutXml;

        /// <summary>
        /// Serialized list of ControlXmlTemplate entries. UpdateResourceName uses these lists to
        /// find image controls and the resource each one names.
        /// </summary>
        public string BannerControlXml;
        public string StandByControlXml;

        #endregion

        #region Library Initialization

        /// <summary>
        /// Only prepares the view model. Init must be called afterwards to start timers, layouts
        /// and the connection.
        /// </summary>
        public DisplayScreenViewModel(IChildDialogView view) : base(view)
        {
            MessageService = new MessageService();
        }

        /// <summary>
        /// The steps run in a fixed order, and everything sits under one catch, so an exception at
        /// any step is logged and every later step is skipped. For example, if reading the resource
        /// file throws, neither the campaign rotation nor the connection starts.
        /// </summary>
        public void Init()
        {
            try
            {
                this.IsBusy = true;
                this.SyncStartedEvent += OnSyncStarted;

                Log.Debug("Display Screen: GetMACAddress: Start");
                // Resolved first, because the server update, heartbeat, sync check and Connect all
                // identify this device by it.
                MACAddress = GetMACAddress();
                Log.Debug("Display Screen: GetMACAddress: End. Result = {0} ", MACAddress);

                if (IsServerConnectionAvailable)
                {
                    DeviceManager deviceManager = new DeviceManager();
                    // Records this machine's MAC address against the configured device, which lets
                    // the heartbeat and sync check find it by MAC.
                    deviceManager.UpdateMacAddress(CurrentDeviceConfig.Device, MACAddress);

                    // The alive timer is only configured here; the callback of the first heartbeat
                    // below starts it.
                    oAliveTimer = new System.Timers.Timer();
                    oAliveTimer.Interval = 30000;
                    oAliveTimer.Elapsed += OnAliveTimerElapsed;

                    oDelObj = UpdateAliveTimeStamp;
                    // The first heartbeat runs on a pool thread; when it completes,
                    // CallBackAliveTimeStamp enables the 30 s timer.
                    this.oDelObj.BeginInvoke(CallBackAliveTimeStamp, null);

                    oSyncDelObj = IsSyncRequired;

                    oSyncRequiredTimer = new System.Timers.Timer();
                    oSyncRequiredTimer.Interval = 10000;
                    oSyncRequiredTimer.Elapsed += OnSyncTimerElapsed;
                    oSyncRequiredTimer.Enabled = true;
                    oSyncRequiredTimer.Start();
                }


                // Must run before UpdateAdvertiseControl. It sets ViewMode and draws the layout
                // whose "Advertisement" control the first advert is added to.
                DeserializeDeviceFront();


                // Created without an Interval; each Initialize*Control method sets one before
                // starting it.
                oAdvertiseTimer = new System.Timers.Timer();
                oAdvertiseTimer.Elapsed += OnAdvertiseTimerElapsed;
                // Loads the active campaigns and raises the notification that shows the first
                // advert.
                UpdateAdvertiseControl();

                oServerTimer = new System.Timers.Timer();
                oServerTimer.Elapsed += oServerTimer_Elapsed;

                // Opens the service host and the duplex channel last, once the screen is drawn.
                Connect();
            }
            catch (Exception ex)
            {
                Log.Error(ex);
            }
        }

        #region Methods
        /// <summary>
        /// Copies the layout and control XAML from the device settings into the four string fields,
        /// then resolves image sources, draws the banner layout and starts the standby countdown.
        /// With null settings, it returns before any of that, so no layout is drawn and no standby
        /// timer exists.
        /// </summary>
        private void DeserializeDeviceFront()
        {
            DeviceConfig oDevice = FrontConfiguration.Instance.Settings;

            Log.Info("Parsing device file");
            if (oDevice == null)
            {
                return;
            }

            if (IsServerConnectionAvailable)
            {
                Log.Info("Updating Layouts from Database");
                // When online, the stored layouts are replaced by the ones the server holds for
                // the configured banner and standby ad ids.
                oDevice.Theme.Layout_BannerAdId = new LayoutManager().SelectLayout(oDevice.Theme.BannerAdId.Value);
                oDevice.Theme.Layout_StandByAdId = new LayoutManager().SelectLayout(oDevice.Theme.StandByAdId.Value);
            }
            BannerLayoutXml = oDevice.Theme.Layout_BannerAdId.LayoutXml;
            StandByLayoutXml = oDevice.Theme.Layout_StandByAdId.LayoutXml;

            BannerControlXml = oDevice.Theme.Layout_BannerAdId.ControlXml;
            StandByControlXml = oDevice.Theme.Layout_StandByAdId.ControlXml;

            Log.Info("Starting Display Screen with Banner Advertise");
            // Set before UpdateLayout, which chooses the XAML by ViewMode.
            ViewMode = CurrentLayout.BannerAd;
            // Runs before UpdateLayout so the canvas that gets drawn already carries the rewritten
            // image sources.
            UpdateResourceName();
            UpdateLayout();
            InitializeStandByLayoutTimer();
        }

        private void InitializeStandByLayoutTimer()
        {
            // A StandByTime of zero means no standby: no timer is made, as System.Timers.Timer
            // rejects an Interval of 0, and order updates then leave the layout as it is.
            if (Convert.ToDouble(CurrentDeviceConfig.StandByTime) <= 0)
                return;
            // Interval is StandByTime in seconds times 1000; for example, 60 gives 60000 ms.
            // OnLayoutTimerElapsed stops the timer, so it fires once per countdown.
            oLayoutTimer = new System.Timers.Timer();
            oLayoutTimer.Interval = Convert.ToDouble(CurrentDeviceConfig.StandByTime) * 1000;
            oLayoutTimer.Elapsed += this.OnLayoutTimerElapsed;
            oLayoutTimer.Enabled = true;
            oLayoutTimer.Start();
        }

        /// <summary>
        /// Runs on a pool thread once the heartbeat finishes, whether or not it threw, so the 30 s
        /// cycle continues after a failed heartbeat.
        /// </summary>
        private void CallBackAliveTimeStamp(IAsyncResult ar)
        {
            oAliveTimer.Enabled = true;
            oAliveTimer.Start();

        }

        /// <summary>
        /// Runs on a pool thread through oSyncDelObj. When a sync is flagged, it raises
        /// SyncStartedEvent (OnSyncStarted, subscribed in Init) and leaves polling stopped.
        /// Otherwise, or on error, it restarts the 10 s timer.
        /// </summary>
        private void IsSyncRequired()
        {
            try
            {
                DeviceManager deviceManager = new DeviceManager();
                var bIsSyncRequired = deviceManager.CheckIfSyncRequired(MACAddress);
                if (bIsSyncRequired)
                {
                    Log.Info("bIsSyncRequired");
                    if (SyncStartedEvent != null)
                    {
                        // Raised with null sender and arguments; OnSyncStarted uses neither.
                        SyncStartedEvent(null, null);
                    }
                }
                else
                {
                    Log.Info("oSyncRequiredTimer.Start();");
                    oSyncRequiredTimer.Start();
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex.ToString());
                oSyncRequiredTimer.Start();
            }
        }

        /// <summary>
        /// Heartbeat: reports this device as alive to the server by its MAC address.
        /// </summary>
        private void UpdateAliveTimeStamp()
        {

            DeviceManager deviceManager = new DeviceManager();
            deviceManager.IAmAlive(MACAddress);
        }

        /// <summary>
        /// Runs on the pool thread that raised the event. It hands the sync to another pool thread
        /// and restarts polling only if that hand-off itself throws.
        /// </summary>
        void OnSyncStarted(object sender, EventArgs e)
        {
            try
            {
                IsSyncInProgress = true;
                StartSynchronizationDel startSyncDel = InitializeSync;
                startSyncDel.BeginInvoke(CallBackSyncCompleted, null);

            }
            catch (Exception ex)
            {
                Log.Error(ex.ToString());
                oSyncRequiredTimer.Enabled = true;
                oSyncRequiredTimer.Start();
            }
        }

        /// <summary>
        /// Restarts sync polling after InitializeSync returns, which happens only if App.Restart
        /// returns.
        /// </summary>
        private void CallBackSyncCompleted(IAsyncResult ar)
        {
            IsSyncInProgress = false;
            oSyncRequiredTimer.Enabled = true;
            oSyncRequiredTimer.Start();
            // Raised by hand, because the auto-property IsSyncInProgress notifies nothing on its
            // own.
            RaisePropertyChanged("IsSyncInProgress");
        }

        /// <summary>
        /// Clears the server-side sync flag first, so the restarted application does not find it
        /// set and restart again. It then stops every timer so none fires during the restart.
        /// </summary>
        private void InitializeSync()
        {
            DeviceManager deviceManager = new DeviceManager();
            deviceManager.UpdateIsSyncRequiredFlagByMACAddress(this.MACAddress, false);

            Log.Info("Resync enforsed by remote control. Restaring...");

            try
            {
                // Null-conditional, because some timers exist only online, only after a change
                // sum, or only when StandByTime is positive.
                oServerTimer?.Stop();
                oSumChangedTimer?.Stop();
                oSyncRequiredTimer?.Stop();
                oAdvertiseTimer?.Stop();
                oAliveTimer?.Stop();
                oLayoutTimer?.Stop();
            }
            catch (Exception ex)
            {
                Log.Error(ex.ToString());
            }

            App.Restart();
        }

        /// <summary>
        /// Stops the timer so checks never overlap; IsSyncRequired restarts it. If the dispatch
        /// itself throws, this pool thread sleeps 30 s before restarting the timer.
        /// </summary>
        private void OnSyncTimerElapsed(object sender, ElapsedEventArgs e)
        {
            try
            {
                Log.Info("OnSyncTimerElapsed");
                oSyncRequiredTimer.Stop();
                oSyncDelObj.BeginInvoke(CallBackSyncRequired, null);
            }
            catch (Exception ex)
            {
                Log.Error(ex.ToString());

                Thread.Sleep(TimeSpan.FromSeconds(30));
                oSyncRequiredTimer.Start();
            }
        }

        /// <summary>
        /// Nothing to do on completion: IsSyncRequired restarts the polling timer itself.
        /// </summary>
        private void CallBackSyncRequired(IAsyncResult ar)
        {
        }

        /// <summary>
        /// If dispatching the heartbeat throws, the timer is restarted after a 30 s pause on this
        /// pool thread.
        /// </summary>
        private void OnAliveTimerElapsed(object sender, ElapsedEventArgs e)
        {
            try
            {
                // Stopped before the asynchronous heartbeat is sent; its completion callback
                // starts the timer again, as after the first heartbeat.
                oAliveTimer.Stop();
                oDelObj.BeginInvoke(CallBackAliveTimeStamp, null);
            }
            catch (Exception ex)
            {
                Log.Error(ex.ToString());
                Thread.Sleep(TimeSpan.FromSeconds(30));
                oAliveTimer.Start();
            }
        }

        /// <summary>
        /// Runs on a pool thread. It stops the banner advert timer so the banner rotation does not
        /// advance in the background, switches ViewMode before redrawing, and then raises
        /// StandByCurrentCampaign so OnPropertyChanged starts the standby rotation. The layout
        /// timer stays stopped until the next order update restarts it.
        /// </summary>
        private void OnLayoutTimerElapsed(object sender, ElapsedEventArgs e)
        {
            oAdvertiseTimer.Stop();
            oLayoutTimer.Stop();
            ViewMode = CurrentLayout.StandBy;
            // Layout changes create WPF objects, so they run synchronously on the UI thread.
            Application.Current.Dispatcher.Invoke((Action)delegate
            {
                UpdateLayout();
            });
            Application.Current.Dispatcher.Invoke((Action)delegate
            {
                RaisePropertyChanged("StandByCurrentCampaign");
            });
        }

        /// <summary>
        /// The host is reopened only when it is missing or not in the Opened state. The channel is
        /// always rebuilt: the old factory is aborted, a net.tcp duplex factory without security is
        /// created with this instance as the callback, and the channel is opened. The device then
        /// registers for notifications by MAC and asks for the current order. Exceptions are only
        /// logged.
        /// </summary>
        public void Connect()
        {
            try
            {
                if (host == null || host.State != CommunicationState.Opened)
                {
                    // StartWcfHost receives this instance; with InstanceContextMode.Single, this
                    // one object serves every incoming call.
                    host = App.StartWcfHost(this);
                }

                // Abort, unlike Close, does not throw on a factory that is already in the Faulted
                // state.
                pipeFactory?.Abort();
                pipeFactory = new DuplexChannelFactory<IIIKOFrontNotification>(new InstanceContext(this),
                    new NetTcpBinding(SecurityMode.None), FrontNotificationEndpoint.Address);
                // The Opened and Faulted handlers are attached before Open, so a successful open
                // is logged and a later fault hands over to HandleProxyFaulted.
                pipeProxy = pipeFactory.CreateChannel();
                ((ICommunicationObject)pipeProxy).Opened += PipeProxyOpened;
                ((ICommunicationObject)pipeProxy).Faulted += PipeProxyFaulted;
                ((ICommunicationObject)pipeProxy).Open();
                pipeProxy.RegisterForOrderNotification(MACAddress);
                pipeProxy.GetOrderInformation(MACAddress);
            }
            catch (Exception ex)
            {
                Log.Error(ex);
            }
        }

        /// <summary>
        /// One-shot reconnect: the timer is stopped first, so each fault produces one Connect
        /// attempt; a new fault arms the timer again.
        /// </summary>
        void oServerTimer_Elapsed(object sender, ElapsedEventArgs e)
        {
            try
            {
                oServerTimer.Stop();
                oServerTimer.Enabled = false;
                // On the UI thread, as the first Connect: the links' callbacks then come back to it.
                Application.Current.Dispatcher.Invoke(Connect);
            }
            catch (Exception ex)
            {
                Log.Error(ex);
            }
        }

        void PipeProxyOpened(object sender, EventArgs e)
        {
            Log.Info("PipeProxyOpened: Connected to BRARATRO Device Name = {0} ", CurrentDeviceConfig.Device.DeviceName);
        }
        /// <summary>
        /// The channel can fault on a non-UI thread, so handling moves to the dispatcher.
        /// </summary>
        void PipeProxyFaulted(object sender, EventArgs e)
        {
            Application.Current.Dispatcher.Invoke(() =>
            {
                HandleProxyFaulted();
            });
        }
        /// <summary>
        /// Arms the one-shot reconnect timer. RetryConnectionInSeconds is converted to
        /// milliseconds; for example, 10 gives 10000 ms before oServerTimer_Elapsed calls Connect.
        /// </summary>
        private void HandleProxyFaulted()
        {
            try
            {
                Log.Warn("Proxy Faulted");
                Log.Warn("Could not connect to BRARATRO POS. Retrying...");
                this.oServerTimer.Interval = Settings.Default.RetryConnectionInSeconds * 1000;
                this.oServerTimer.Enabled = true;
                this.oServerTimer.Start();
            }
            catch (Exception ex)
            {
                Log.Error(ex);
            }
        }
        #endregion

        #region Service Callbacks
        /// <summary>
        /// Push from the point-of-sale side. A null order is ignored. Otherwise the update runs
        /// synchronously on the UI thread, and exceptions are caught inside the delegate, so none
        /// propagate back through Dispatcher.Invoke into the service call.
        /// </summary>
        public void OrderUpdated(Order pOrder)
        {
            Log.Info("Order updated");

            if (pOrder == null)
            {
                return;
            }

            Application.Current.Dispatcher.Invoke((Action)delegate
            {
                try
                {
                    UpdateOrderInMainThread(pOrder);
                }
                catch (Exception oEx)
                {
                    Log.Error(oEx.ToString());
                }
            });
        }

        /// <summary>
        /// Must run on the UI thread. Setting CurrentOrder raises a notification that refreshes the
        /// campaign lists and the order grid. When a standby timer exists, any update also restarts
        /// the standby countdown and, from standby, switches back to the banner layout and its
        /// rotation.
        /// </summary>
        public void UpdateOrderInMainThread(Order pOrder)
        {
            CurrentOrder = ConvertPluginOrderToOrderModel(pOrder);

            if (CurrentOrder == null)
                return;

            // A closed or deleted order clears the displayed order so the screen goes back to
            // advertisements only.
            if (CurrentOrder.OrderStatus == (Order.EOrderStatus.Closed).ToString() ||
                CurrentOrder.OrderStatus == (Order.EOrderStatus.Deleted).ToString())
            {
                // Set while CurrentOrder is still non-null, so the order's ItemList is cleared and
                // CurrentItemList is notified before the order itself is dropped.
                CurrentItemList = null;
                CurrentOrder = null;
            }
            if (oLayoutTimer != null)
            {
                Log.Info("oLayout timer is not null");
                // Disabling and then starting restarts the countdown from its full interval, so
                // standby begins StandByTime seconds after the last update.
                oLayoutTimer.Enabled = false;
                oLayoutTimer.Start();
                if (ViewMode != CurrentLayout.BannerAd)
                {
                    ViewMode = CurrentLayout.BannerAd;
                    UpdateLayout();
                    // The redraw created a new "Advertisement" control, so the banner rotation is
                    // restarted on it.
                    RaisePropertyChanged("BannerCurrentCampaign");
                }
                // Raised again after any redraw so OnPropertyChanged updates the order grid once
                // more.
                RaisePropertyChanged("CurrentOrder");
            }
            else
            {
                Log.Info("cannot update layout");
            }
        }

        /// <summary>
        /// Replaces the displayed order without touching the layout or the standby countdown. Each
        /// of the two notifications runs the CurrentOrder branch of OnPropertyChanged.
        /// </summary>
        public void ProductInformationCallback(Order order)
        {
            CurrentOrder = ConvertPluginOrderToOrderModel(order);

            RaisePropertyChanged("CurrentOrder");
            RaisePropertyChanged("CurrentItemList");
        }
        #endregion

        #region Dynamic Layout



        /// <summary>
        /// Must be assigned before Init, which reads Device and StandByTime from it.
        /// </summary>
        public DeviceConfig CurrentDeviceConfig
        {
            get
            {
                return this._deviceFront;
            }
            set
            {
                this._deviceFront = value;
                this.RaisePropertyChanged("CurrentDeviceConfig");
            }
        }



        /// <summary>
        /// Campaigns active now that have banner adverts. The rotation takes the first one whose
        /// IsShown is false. The list and campaign setters raise nothing, so OnPropertyChanged can
        /// assign BannerCurrentCampaign without re-entering itself.
        /// </summary>
        private List<CampaignDetail> _BannerCurrentCampaignList = new List<CampaignDetail>();
        private CampaignDetail _BannerCurrentCampaign = new CampaignDetail();

        public List<CampaignDetail> BannerCurrentCampaignList
        {
            get { return _BannerCurrentCampaignList; }
            set
            {
                _BannerCurrentCampaignList = value;
            }
        }
        public CampaignDetail BannerCurrentCampaign
        {
            get { return _BannerCurrentCampaign; }
            set
            {
                _BannerCurrentCampaign = value;
            }
        }

        /// <summary>
        /// Unlike the campaign properties, this setter raises a notification, and that notification
        /// is what puts the advert on screen through OnPropertyChanged; assigning null triggers the
        /// reset branch.
        /// </summary>
        private AdvertiseVsResource _BannerCurrentAdvertise = new AdvertiseVsResource();
        public AdvertiseVsResource BannerCurrentAdvertise
        {
            get { return this._BannerCurrentAdvertise; }
            set
            {
                this._BannerCurrentAdvertise = value;
                RaisePropertyChanged("BannerCurrentAdvertise");
            }
        }

        /// <summary>
        /// Standby counterpart of the banner list; it holds only campaigns that have standby
        /// adverts.
        /// </summary>
        private List<CampaignDetail> _StandByCurrentCampaignList = new List<CampaignDetail>();
        private CampaignDetail _StandByCurrentCampaign = new CampaignDetail();

        public List<CampaignDetail> StandByCurrentCampaignList
        {
            get { return _StandByCurrentCampaignList; }
            set
            {
                _StandByCurrentCampaignList = value;
            }
        }
        public CampaignDetail StandByCurrentCampaign
        {
            get { return _StandByCurrentCampaign; }
            set
            {
                _StandByCurrentCampaign = value;
            }
        }

        /// <summary>
        /// Assigning this raises StandByCurrentAdvertise, which displays the advert or, for null,
        /// resets the standby flags.
        /// </summary>
        private AdvertiseVsResource _StandByCurrentAdvertise = new AdvertiseVsResource();
        public AdvertiseVsResource StandByCurrentAdvertise
        {
            get { return this._StandByCurrentAdvertise; }
            set
            {
                this._StandByCurrentAdvertise = value;
                RaisePropertyChanged("StandByCurrentAdvertise");
            }
        }

        /// <summary>
        /// Each assignment refreshes the campaign lists and the order grid through
        /// OnPropertyChanged.
        /// </summary>
        public OrderModel CurrentOrder
        {
            get { return _currentOrder; }
            set
            {
                _currentOrder = value;
                RaisePropertyChanged("CurrentOrder");
            }
        }
        /// <summary>
        /// Set in Init from GetMACAddress, with colons removed.
        /// </summary>
        public string MACAddress { set; get; }

        /// <summary>
        /// Proxies CurrentOrder.ItemList. With no order, reading gives null and setting only raises
        /// the notification.
        /// </summary>
        public List<ItemModel> CurrentItemList
        {
            get
            {
                if (CurrentOrder != null)
                    return CurrentOrder.ItemList;
                else
                    return null;
            }
            set
            {
                if (CurrentOrder != null)
                    CurrentOrder.ItemList = value;

                RaisePropertyChanged("CurrentItemList");
            }
        }




        /// <summary>
        /// Auto-property without notification; CallBackSyncCompleted raises the change itself.
        /// </summary>
        public bool IsSyncInProgress { get; set; }

        /// <summary>
        /// Chooses which rotation runs. The banner branches of OnPropertyChanged return in StandBy,
        /// and the standby branches return in BannerAd, so notifications for the idle rotation are
        /// ignored.
        /// </summary>
        public CurrentLayout ViewMode { get; set; }
        /// <summary>
        /// True only while UpdateLayout swaps the canvas; AdvertisementCompleted does not advance
        /// the rotation while it is set.
        /// </summary>
        public bool LayoutChangeInProgress { get; set; }

        #endregion

        #region Resource and layout
        /// <summary>
        /// Must run on the UI thread. It clears the window, which removes the current advert
        /// control, then parses the XAML chosen by ViewMode into a new canvas and shows it. The new
        /// canvas carries its own fresh "Advertisement" control.
        /// </summary>
        public void UpdateLayout()
        {
            Log.Info("UpdateLayout");
            LayoutChangeInProgress = true;
            string sXaml;
            if (ViewMode == CurrentLayout.BannerAd)
                sXaml = BannerLayoutXml;
            else
                sXaml = StandByLayoutXml;


            var oWindow = (IDisplayScreenView)ViewCore;

            oWindow.ClearDisplayScreen();

            var oCanvas = GetCanvasFromXaml(sXaml);

            oWindow.ShowLayoutCanvas(oCanvas);
            LayoutChangeInProgress = false;
        }



        /// <summary>
        /// Rewrites image sources inside the banner and standby layout XAML. Each ImageTemplate
        /// control that names a resource is found by ControlId, the resource is looked up (on the
        /// server when online, in the local resource file otherwise), and the control's image is
        /// pointed at the local file. If either control list fails to parse, it returns early and
        /// the XAML is left unchanged.
        /// </summary>
        public void UpdateResourceName()
        {
            Log.Info("UpdateResourceName: Start");
            List<ControlXmlTemplate> controlLst = SerializationHelper.DeserializeObjectsByXmlSerializer<ControlXmlTemplate>(BannerControlXml);
            if (controlLst == null)
                return;

            List<ControlXmlTemplate> imageLst = controlLst.FindAll(v => v.ControlType == "ImageTemplate").ToList();
            List<ControlXmlTemplate> standByControlLst = SerializationHelper.DeserializeObjectsByXmlSerializer<ControlXmlTemplate>(StandByControlXml);
            if (standByControlLst == null)
                return;
            List<ControlXmlTemplate> standByImageLst = standByControlLst.FindAll(v => v.ControlType == "ImageTemplate").ToList();

            var bannerCanvas = GetCanvasFromXaml(BannerLayoutXml);

            Log.Info("UpdateResourceName: Getting Offline Resouces List:");
            // Read even when online. A missing file makes ReadAllText throw, which propagates up
            // to Init's catch.
            var offlineResourcesList = SerializationHelper.DeserializeObjectsByXmlSerializer<ResourceModel>(File.ReadAllText(FrontConfiguration.ResourceFilePath));


            Log.Info("UpdateResourceName: Starting Renaming Banned Advertise Resource");
            Log.Info("UpdateResourceName: IsServerConnectionAvailable = {0}", this.IsServerConnectionAvailable);


            foreach (var oResource in imageLst)
            {
                // Controls without a resource name (empty or null) carry no image and are skipped,
                // as in the standby loop.
                if (!string.IsNullOrEmpty(oResource.ResourceName))
                {
                    // FindName must return a ucImage whose Content is an Image; any other element
                    // there makes this cast throw.
                    var oImage = (Image)((ucImage)bannerCanvas.FindName(oResource.ControlId)).Content;
                    var resource = IsServerConnectionAvailable ?
                        new ResourceManager().SelectResource(oResource.ResourceName) :
                        offlineResourcesList.Find(v => v.ResourceName == oResource.ResourceName);

                    // A resource that is not found leaves the image empty.
                    if (resource != null)
                        oImage.Source = new BitmapImage(new Uri(GetAdvertisementResourceFilePath(resource)));

                }
            }

            var standByCanvas = GetCanvasFromXaml(StandByLayoutXml);
            Log.Info("UpdateResourceName: Starting Renaming Stand By Advertise Resource");
            foreach (var oResource in standByImageLst)
            {
                if (!string.IsNullOrEmpty(oResource.ResourceName))
                {
                    var oImage = (Image)((ucImage)standByCanvas.FindName(oResource.ControlId)).Content;
                    var standByCtrlResource = IsServerConnectionAvailable ?
                        new ResourceManager().SelectResource(oResource.ResourceName) :
                    offlineResourcesList.Find(v => v.ResourceName == oResource.ResourceName);

                    if (standByCtrlResource != null)
                        oImage.Source = new BitmapImage(new Uri(GetAdvertisementResourceFilePath(standByCtrlResource)));
                }
            }


            // The edited canvases are serialized back to strings, so every later UpdateLayout
            // draws them with their image sources set.
            BannerLayoutXml = System.Windows.Markup.XamlWriter.Save(bannerCanvas);
            StandByLayoutXml = System.Windows.Markup.XamlWriter.Save(standByCanvas);


            Log.Info("UpdateResourceName: End");
        }

        #endregion
        /// <summary>
        /// Central state machine for the rotations; every RaisePropertyChanged passes through here
        /// after the base handler. For example, with campaigns A(a1, a2) and B(b1), the banner
        /// shows a1, a2, b1; once everything is flagged shown, all flags are cleared and the cycle
        /// restarts at a1.
        /// </summary>
        protected override void OnPropertyChanged(PropertyChangedEventArgs e)
        {
            base.OnPropertyChanged(e);
            IDisplayScreenView oWindow = (IDisplayScreenView)ViewCore;
            switch (e.PropertyName)
            {
                case "CurrentItemList":
                case "CurrentOrder":
                    // Count taken before the refresh, to detect the list going from empty to
                    // non-empty.
                    int count = BannerCurrentCampaignList.Count;
                    Log.Info("Updating Campaign list : CurrentOrder");
                    UpdateCampaignList();
                    ((Window)oWindow).Dispatcher.Invoke(new Action(() =>
                    {
                        oWindow.UpdateOrderGrid();
                    }));
                    // For example, from 0 campaigns to 2: no advert was running, so the banner
                    // rotation is started now.
                    if (count == 0 && BannerCurrentCampaignList.Count > 0)
                    {
                        RaisePropertyChanged("BannerCurrentCampaign");
                    }
                    break;
                case "BannerCurrentCampaign":

                    if (ViewMode == CurrentLayout.StandBy)
                        return;

                    Log.Info("Updating Campaign list : BannerCurrentCampaign");
                    UpdateCampaignList();
                    if (BannerCurrentCampaignList != null && BannerCurrentCampaignList.Count > 0)
                    {
                        // The first campaign not yet shown. The setter raises nothing, so this
                        // assignment does not re-enter OnPropertyChanged.
                        BannerCurrentCampaign = BannerCurrentCampaignList.FirstOrDefault(v => v.IsShown == false);
                        if (BannerCurrentCampaign == null)
                        {
                            // Every campaign has been shown: all campaign and advert flags are
                            // cleared and the notification is raised again, which re-enters here
                            // once and picks the first campaign.
                            BannerCurrentCampaignList.ForEach(v => v.IsShown = false);
                            BannerCurrentCampaignList.ForEach(v => v.BannerAdvertiseList
                                .ForEach(x => x.IsShown = false));
                            RaisePropertyChanged("BannerCurrentCampaign");
                            return;
                        }
                        // The setter raises BannerCurrentAdvertise, which displays the first
                        // unshown advert of this campaign.
                        BannerCurrentAdvertise = BannerCurrentCampaign.BannerAdvertiseList.FirstOrDefault(v => v.IsShown == false);

                    }
                    break;
                case "BannerCurrentAdvertise":

                    if (ViewMode == CurrentLayout.StandBy)
                        return;

                    UpdateCampaignList();

                    // A null advert means this campaign has no unshown advert left, so all flags
                    // are reset and the rotation restarts.
                    if (BannerCurrentCampaign != null)
                    {
                        if (BannerCurrentAdvertise == null)
                        {
                            BannerCurrentCampaignList.ForEach(v => v.IsShown = false);
                            BannerCurrentCampaignList.ForEach(v => v.BannerAdvertiseList
                                .ForEach(x => x.IsShown = false));
                            RaisePropertyChanged("BannerCurrentCampaign");
                            return;
                        }


                        Log.Info("BannerCurrentAdvertise.AdvertiseModel = {0}", BannerCurrentAdvertise.AdvertiseModel.AdvertiseName);
                        Log.Info("BannerCurrentAdvertise.ResourceModel = {0}", BannerCurrentAdvertise.ResourceModel.ResourceName);

                        Log.Info("Updating Campaign list: BannerCurrentAdvertise");
                        // MediaType is compared with the enum member names. A value matching none
                        // of the four adds no control and starts no timer.
                        if (BannerCurrentAdvertise.AdvertiseModel.MediaType == EnumsHelper.ResourceTypesEnum.IMAGE.ToString())
                        {
                            Log.Trace("InitializeImageControl");
                            InitializeImageControl();
                        }
                        else if (BannerCurrentAdvertise.AdvertiseModel.MediaType == EnumsHelper.ResourceTypesEnum.VIDEO.ToString())
                        {
                            Log.Trace("InitializeVideoControl");
                            InitializeVideoControl();
                        }
                        else if (BannerCurrentAdvertise.AdvertiseModel.MediaType == EnumsHelper.ResourceTypesEnum.TEXTBOX.ToString())
                        {
                            Log.Trace("InitializeTextBoxControl");
                            InitializeTextBoxControl();
                        }
                        else if (BannerCurrentAdvertise.AdvertiseModel.MediaType == EnumsHelper.ResourceTypesEnum.WEB_BROWSER.ToString())
                        {
                            Log.Trace("InitializeWebBrowserControl");
                            InitializeWebBrowserControl();
                        }
                    }
                    break;
                // Mirrors the banner branch for standby campaigns; StandByAdvertiseList is
                // null-checked when flags are cleared.
                case "StandByCurrentCampaign":
                    if (ViewMode == CurrentLayout.BannerAd)
                        return;
                    Log.Info("Updating Campaign list : StandByCurrentCampaign");
                    UpdateCampaignList();
                    if (StandByCurrentCampaignList != null && StandByCurrentCampaignList.Count > 0)
                    {
                        StandByCurrentCampaign = StandByCurrentCampaignList.FirstOrDefault(v => v.IsShown == false);
                        if (StandByCurrentCampaign == null)
                        {
                            StandByCurrentCampaignList.ForEach(v => v.IsShown = false);
                            StandByCurrentCampaignList.ForEach(v => v.StandByAdvertiseList
                                ?.ForEach(x => x.IsShown = false));
                            RaisePropertyChanged("StandByCurrentCampaign");
                            return;
                        }
                        // Raises StandByCurrentAdvertise, which shows the first unshown standby
                        // advert or resets when none remain.
                        StandByCurrentAdvertise = StandByCurrentCampaign.StandByAdvertiseList.FirstOrDefault(v => v.IsShown == false);
                    }
                    break;
                case "StandByCurrentAdvertise":

                    if (ViewMode == CurrentLayout.BannerAd)
                        return;

                    UpdateCampaignList();
                    // AdvertiseModel is null-checked here, so an advert without a model matches no
                    // media type and shows nothing.
                    if (StandByCurrentAdvertise != null)
                    {


                        Log.Info("StandByCurrentAdvertise.AdvertiseModel = {0}", StandByCurrentAdvertise.AdvertiseModel?.AdvertiseName);
                        Log.Info("StandByCurrentAdvertise.ResourceModel = {0}", StandByCurrentAdvertise.ResourceModel?.ResourceName);

                        Log.Info("Updating Campaign list : StandByCurrentAdvertise");
                        if (StandByCurrentAdvertise.AdvertiseModel?.MediaType == EnumsHelper.ResourceTypesEnum.IMAGE.ToString())
                        {
                            Log.Trace("InitializeImageControl");
                            InitializeImageControl();
                        }
                        else if (StandByCurrentAdvertise.AdvertiseModel?.MediaType == EnumsHelper.ResourceTypesEnum.VIDEO.ToString())
                        {
                            Log.Trace("InitializeVideoControl");
                            InitializeVideoControl();
                        }
                        else if (StandByCurrentAdvertise.AdvertiseModel?.MediaType == EnumsHelper.ResourceTypesEnum.TEXTBOX.ToString())
                        {
                            Log.Trace("InitializeTextBoxControl");
                            InitializeTextBoxControl();
                        }
                        else if (StandByCurrentAdvertise.AdvertiseModel?.MediaType == EnumsHelper.ResourceTypesEnum.WEB_BROWSER.ToString())
                        {
                            Log.Trace("InitializeWebBrowserControl");
                            InitializeWebBrowserControl();
                        }
                    }
                    else
                    {
                        // No advert left: clears every standby flag and raises the campaign
                        // notification so the rotation starts over.
                        StandByCurrentCampaignList.ForEach(v => v.IsShown = false);
                        StandByCurrentCampaignList.ForEach(v => v.StandByAdvertiseList
                            ?.ForEach(x => x.IsShown = false));
                        RaisePropertyChanged("StandByCurrentCampaign");
                    }
                    break;
            }
        }


        #region Campaign

        /// <summary>
        /// Reads and deserializes the campaign file on every call and returns null when the file
        /// does not exist. It is called from UpdateAdvertiseControl and, through
        /// UpdateCampaignList, on every order and rotation notification.
        /// </summary>
        public CampaignFront GetCampaignFrontDefinition()
        {
            CampaignFront oCampaignDetails = null;

            Log.Info("Checking Campaign file");
            if (!File.Exists(FrontConfiguration.CampaignFilePath))
            {
                return oCampaignDetails;
            }

            var xml = File.ReadAllText(FrontConfiguration.CampaignFilePath);

            oCampaignDetails = SerializationHelper.DeserializeObjectByXmlSerializer<CampaignFront>(xml);
            return oCampaignDetails;
        }
        #endregion Campaign

        /// <summary>
        /// Builds the two rotation lists from the campaign file and raises the campaign
        /// notification for the current ViewMode to show the first advert. It adds without a
        /// duplicate check; Init calls it once, while both lists are still empty.
        /// </summary>
        public void UpdateAdvertiseControl()
        {
            CampaignFront objCampaignFront = GetCampaignFrontDefinition();
            if (objCampaignFront == null)
            {
                return;
            }

            Log.Info("Parsing Campaign file");
            // Only campaigns with StartDate <= now <= EndDate are taken; both bounds are
            // inclusive.
            foreach (CampaignDetail item in objCampaignFront.CampaignDetailList)
            {
                // A campaign enters only the rotations it has adverts for.
                if (DateTime.Now >= item.CampaignModel.StartDate && DateTime.Now <= item.CampaignModel.EndDate)
                {
                    if (item.BannerAdvertiseList?.Count > 0)
                        BannerCurrentCampaignList.Add(item);
                    if (item.StandByAdvertiseList?.Count > 0)
                        StandByCurrentCampaignList.Add(item);
                }
            }

            if (ViewMode == CurrentLayout.BannerAd)
            {
                RaisePropertyChanged("BannerCurrentCampaign");
            }
            else
            {
                RaisePropertyChanged("StandByCurrentCampaign");
            }
        }

        /// <summary>
        /// Runs on a pool thread. It stops the timer so it fires once per advert, then advances the
        /// rotation on the UI thread.
        /// </summary>
        private void OnAdvertiseTimerElapsed(object sender, ElapsedEventArgs e)
        {
            oAdvertiseTimer.Stop();
            oAdvertiseTimer.Enabled = false;
            Log.Trace("timer stops");
            Application.Current.Dispatcher.Invoke((Action)delegate
            {
                AdvertisementCompleted();
            });
        }

        /// <summary>
        /// Ends the current advert and shows the next. A call that arrives while a layout swap is
        /// running is dropped, because the swap starts its own rotation.
        /// </summary>
        public void AdvertisementCompleted()
        {
            if (LayoutChangeInProgress)
            {
                Log.Debug("AdvertisementCompleted: Layout is changing I will not select next advertise");
                return;
            }
            RemoveControlFromAdvertisementBlock();
            SelectNextAdvertise();
        }

        public string GetAdvertisementResourceFilePath(AdvertiseVsResource source)
        {
            if (source == null)
                throw new ArgumentNullException("source");
            return GetAdvertisementResourceFilePath(source.ResourceModel);
        }

        /// <summary>
        /// Builds OfflineResourcesFolderPath + Id + Extension; for example, Id 7 and Extension
        /// ".mp4" give "&lt;folder&gt;\7.mp4". Extension is appended directly, so it must carry its
        /// own dot. A null argument throws ArgumentNullException.
        /// </summary>
        public string GetAdvertisementResourceFilePath(ResourceModel source)
        {
            if (source == null)
                throw new ArgumentNullException("source");
            return Path.Combine(FrontConfiguration.OfflineResourcesFolderPath, source.Id + source.Extension);
        }

        /// <summary>
        /// Places the image, then times it with the VisibilityDuration of whichever advert ViewMode
        /// selects.
        /// </summary>
        public void InitializeImageControl()
        {
            AddImageToAdvertisementBlock();
            // VisibilityDuration is in seconds; for example 15 gives a 15000 ms timer. A zero or
            // negative duration starts no timer, so the advertisement stays on screen until the
            // layout changes.
            if (ViewMode == CurrentLayout.BannerAd && BannerCurrentAdvertise.AdvertiseModel.VisibilityDuration > 0)
            {
                oAdvertiseTimer.Interval = Convert.ToDouble(BannerCurrentAdvertise.AdvertiseModel.VisibilityDuration) * 1000;
                oAdvertiseTimer.Enabled = true;
                oAdvertiseTimer.Start();
            }
            else if (ViewMode != CurrentLayout.BannerAd && StandByCurrentAdvertise.AdvertiseModel.VisibilityDuration > 0)
            {
                oAdvertiseTimer.Interval = Convert.ToDouble(StandByCurrentAdvertise.AdvertiseModel.VisibilityDuration) * 1000;
                oAdvertiseTimer.Enabled = true;
                oAdvertiseTimer.Start();
            }
        }

        /// <summary>
        /// Starts no timer: the video's EndReached event, or a failed start, advances the rotation.
        /// </summary>
        public void InitializeVideoControl()
        {
            AddVideoToAdvertisementBlock();
        }

        /// <summary>
        /// Same timing rule as images: VisibilityDuration seconds times 1000, and no timer when the
        /// duration is zero or less.
        /// </summary>
        public void InitializeTextBoxControl()
        {
            AddTextBoxToAdvertisementBlock();

            if (ViewMode == CurrentLayout.BannerAd && BannerCurrentAdvertise.AdvertiseModel.VisibilityDuration > 0)
            {
                oAdvertiseTimer.Interval = Convert.ToDouble(BannerCurrentAdvertise.AdvertiseModel.VisibilityDuration) * 1000;
                oAdvertiseTimer.Enabled = true;
                oAdvertiseTimer.Start();
                Log.Debug("textbox timer starts, Interval = {0}", oAdvertiseTimer.Interval);
            }
            else if (ViewMode != CurrentLayout.BannerAd && StandByCurrentAdvertise.AdvertiseModel.VisibilityDuration > 0)
            {
                oAdvertiseTimer.Interval = Convert.ToDouble(StandByCurrentAdvertise.AdvertiseModel.VisibilityDuration) * 1000;
                oAdvertiseTimer.Enabled = true;
                oAdvertiseTimer.Start();
                Log.Debug("standby textbox timer starts, Interval = {0}", oAdvertiseTimer.Interval);
            }
        }

        /// <summary>
        /// Same timing rule as images and text; the page stays until the advert timer fires.
        /// </summary>
        public void InitializeWebBrowserControl()
        {
            AddWebBrowserToAdvertisementBlock();

            if (ViewMode == CurrentLayout.BannerAd && BannerCurrentAdvertise.AdvertiseModel.VisibilityDuration > 0)
            {
                oAdvertiseTimer.Interval = Convert.ToDouble(BannerCurrentAdvertise.AdvertiseModel.VisibilityDuration) * 1000;
                oAdvertiseTimer.Enabled = true;
                oAdvertiseTimer.Start();
                Log.Debug("webbrowser timer starts, Interval = {0}", oAdvertiseTimer.Interval);
            }
            else if (ViewMode != CurrentLayout.BannerAd && StandByCurrentAdvertise.AdvertiseModel.VisibilityDuration > 0)
            {
                oAdvertiseTimer.Interval = Convert.ToDouble(StandByCurrentAdvertise.AdvertiseModel.VisibilityDuration) * 1000;
                oAdvertiseTimer.Enabled = true;
                oAdvertiseTimer.Start();
                Log.Debug("standby webbrowser timer starts, Interval = {0}", oAdvertiseTimer.Interval);
            }
        }

        /// <summary>
        /// Creates an image stretched to the size of the layout's "Advertisement" control and adds
        /// it to that control's inner Canvas. The layout must contain a ucAdvertisement named
        /// "Advertisement" whose Content is a Canvas, or the casts fail.
        /// </summary>
        public void AddImageToAdvertisementBlock()
        {
            Image oImage = new Image();
            oImage.Stretch = System.Windows.Media.Stretch.Fill;

            var imageSource = GetAdvertisementResourceFilePath(
                ViewMode == CurrentLayout.BannerAd ? BannerCurrentAdvertise : StandByCurrentAdvertise);
            oImage.Source = new BitmapImage(new Uri(imageSource));
            Log.Info("CurrentAdvertise: ViewMode = {0}, oImage.Source = {1} ", this.ViewMode, oImage.Source);


            var oWindow = (IDisplayScreenView)ViewCore;
            var wCanvas = oWindow.GetLayoutCanvas();
            var oControl = (ucAdvertisement)wCanvas.FindName("Advertisement");

            oImage.Height = oControl.Height;
            oImage.Width = oControl.Width;
            var oCanvas = (Canvas)oControl.Content;
            oCanvas.Children.Add(oImage);

            XamlWriter.Save(wCanvas);
        }

        /// <summary>
        /// Stops the advert timer, because video completion drives the next step. The single VLC
        /// control is built once, with its events wired between BeginInit and EndInit, and is
        /// reused afterwards. It is sized to the advertisement control, truncated to whole pixels.
        /// Exceptions are only logged.
        /// </summary>
        public void AddVideoToAdvertisementBlock()
        {
            try
            {
                this.oAdvertiseTimer.Stop();
                this.oAdvertiseTimer.Enabled = false;

                VlcControl oVideo;
                if (this.vlc == null)
                {
                    oVideo = new VlcControl();
                    oVideo.MediaPlayer.BeginInit();
                    oVideo.MediaPlayer.VlcLibDirectoryNeeded += OnMediaPlayerVlcLibDirectoryNeeded;
                    oVideo.MediaPlayer.EndReached += MediaPlayer_EndReached;
                    oVideo.MediaPlayer.Click += MediaPlayer_Click;
                    oVideo.MediaPlayer.EncounteredError += MediaPlayer_EncounteredError;
                    oVideo.MediaPlayer.EndInit();
                    this.vlc = oVideo;
                }
                else
                {
                    oVideo = this.vlc;
                }

                var oWindow = (IDisplayScreenView)ViewCore;
                var wCanvas = oWindow.GetLayoutCanvas();
                var oControl = (ucAdvertisement)wCanvas.FindName("Advertisement");

                oVideo.MediaPlayer.Height = (int)oControl.Height;
                oVideo.MediaPlayer.Width = (int)oControl.Width;
                var oCanvas = (Canvas)oControl.Content;


                // Retries until the player leaves the NothingSpecial or Error state, sleeping 1 s
                // per pass on the calling thread, three passes at most; a file that still does not
                // play is then skipped as if it had ended.
                iRetryCount = 0;
                do
                {
                    var filePath = GetAdvertisementResourceFilePath(
                                        this.ViewMode == CurrentLayout.BannerAd ?
                                        BannerCurrentAdvertise : StandByCurrentAdvertise);
                    oVideo.MediaPlayer.SetMedia(new FileInfo(filePath));
                    Log.Info("CurrentAdvertise: ViewMode = {0}, oVideo.Source = {1} ", this.ViewMode, filePath);

                    // A WPF element can have only one parent, so the control is detached by
                    // clearing its previous panel, which also removes any siblings there; on retry
                    // passes that panel is oCanvas itself.
                    var panel = oVideo.Parent as Panel;
                    if (panel != null && panel.Children != null)
                    {
                        panel.Children.Clear();
                    }

                    Log.Info("Childrens are cleared");
                    oCanvas.Children.Add(oVideo);
                    Log.Info("oVideo added");
                    oVideo.MediaPlayer.Play();
                    Log.Info("Play is started");
                    Thread.Sleep(1000);
                    Log.Info("Play is started. Status is {0}", oVideo.MediaPlayer.State);
                } while ((oVideo.MediaPlayer.State == MediaStates.NothingSpecial || oVideo.MediaPlayer.State == MediaStates.Error) && ++iRetryCount < 3);
                // Queued at Background priority rather than called, so the current notification
                // finishes before the next advert is chosen.
                if (oVideo.MediaPlayer.State == MediaStates.NothingSpecial || oVideo.MediaPlayer.State == MediaStates.Error)
                    Application.Current.Dispatcher.BeginInvoke(DispatcherPriority.Background, (Action)AdvertisementCompleted);
            }
            catch (Exception ex)
            {
                Log.Error(ex);
            }
        }

        /// <summary>
        /// Only logs; the retry loop in AddVideoToAdvertisementBlock detects failures through the
        /// player's State.
        /// </summary>
        private void MediaPlayer_EncounteredError(object sender, Vlc.DotNet.Core.VlcMediaPlayerEncounteredErrorEventArgs e)
        {
            Log.Error("Media Player Error: {0}", e == null ? "<Unknown>" : e.ToString());
        }

        private void MediaPlayer_Click(object sender, EventArgs e)
        {
            Log.Trace("Clicked. Status = {0}", ((Vlc.DotNet.Forms.VlcControl)sender).State);
        }

        /// <summary>
        /// Points VLC at its native libraries beside the entry executable: lib\x86\ when the entry
        /// assembly is X86, and lib\x64\ for any other architecture, including MSIL.
        /// </summary>
        private void OnMediaPlayerVlcLibDirectoryNeeded(object sender, Vlc.DotNet.Forms.VlcLibDirectoryNeededEventArgs e)
        {
            var currentAssembly = Assembly.GetEntryAssembly();
            var currentDirectory = Path.GetDirectoryName(currentAssembly.Location);
            Log.Trace("Startup directory: {0}", currentDirectory);
            var vlcLibDirectory = Path.Combine(currentDirectory, currentAssembly.GetName().ProcessorArchitecture == ProcessorArchitecture.X86 ? "lib\\x86\\" : "lib\\x64\\");

            e.VlcLibDirectory = new DirectoryInfo(vlcLibDirectory);
            Log.Trace("Resolved VLC Libs path: {0}", e.VlcLibDirectory.FullName);
        }

        /// <summary>
        /// Raised by the player, not on the UI thread. AdvertisementCompleted is queued with
        /// BeginInvoke, so this handler returns without waiting for the UI thread.
        /// </summary>
        private void MediaPlayer_EndReached(object sender, Vlc.DotNet.Core.VlcMediaPlayerEndReachedEventArgs e)
        {
            try
            {
                Log.Info("Video Completed.");
                Application.Current.Dispatcher.BeginInvoke((Action)AdvertisementCompleted);
            }
            catch (Exception ex)
            {
                Log.Error(ex);
            }
        }

        /// <summary>
        /// The text advert file holds a XAML canvas, read as little-endian UTF-16. Its first child
        /// must be a ucResourceTextBlock; it is removed from the parsed canvas before being added
        /// to the advertisement canvas, because an element can have only one parent.
        /// </summary>
        public void AddTextBoxToAdvertisementBlock()
        {
            string oFilePath = GetAdvertisementResourceFilePath(
                    ViewMode == CurrentLayout.BannerAd ? BannerCurrentAdvertise : StandByCurrentAdvertise);


            System.Text.UnicodeEncoding enc = new System.Text.UnicodeEncoding(false, false);
            var xaml = File.ReadAllText(oFilePath, enc);
            Log.Info("CurrentAdvertise: ViewMode = {0}, TextBox.Source = {1} ", this.ViewMode, oFilePath);
            var oCanvas = GetCanvasFromXaml(xaml);
            var formattedText = (ucResourceTextBlock)oCanvas.Children[0];
            oCanvas.Children.Remove(formattedText);

            var oWindow = (IDisplayScreenView)ViewCore;
            var wCanvas = oWindow.GetLayoutCanvas();
            var oControl = (ucAdvertisement)wCanvas.FindName("Advertisement");
            var oAdvertisementCanvas = (Canvas)oControl.Content;
            oAdvertisementCanvas.Children.Add(formattedText);

            XamlWriter.Save(oCanvas);
        }

        /// <summary>
        /// The link file is read as little-endian UTF-16, and the browser is sized to the
        /// advertisement control. Navigated is hooked before Navigate so script errors are silenced
        /// on the first page.
        /// </summary>
        public void AddWebBrowserToAdvertisementBlock()
        {
            WebBrowser oWebBrowser = new WebBrowser();

            var filePath = GetAdvertisementResourceFilePath(
                    ViewMode == CurrentLayout.BannerAd ? BannerCurrentAdvertise : StandByCurrentAdvertise);
            Log.Info("CurrentAdvertise: ViewMode = {0}, WebBrowser.Source = {1} ", this.ViewMode, filePath);
            System.Text.UnicodeEncoding enc = new System.Text.UnicodeEncoding(false, false);


            oWebBrowser.Navigated += OnWebBrowserNavigated;
            var webLink = File.ReadAllText(filePath, enc);
            // The file holds the web link the back office stored; that link, not the file's path,
            // is passed to Navigate.
            oWebBrowser.Navigate(webLink);

            var oWindow = (IDisplayScreenView)ViewCore;
            var wCanvas = oWindow.GetLayoutCanvas();
            var oControl = (ucAdvertisement)wCanvas.FindName("Advertisement");
            oWebBrowser.Height = oControl.Height;
            oWebBrowser.Width = oControl.Width;
            var oAdvertisementCanvas = (Canvas)oControl.Content;
            oAdvertisementCanvas.Children.Add(oWebBrowser);
        }

        private void OnWebBrowserNavigated(object sender, NavigationEventArgs e)
        {
            WebBrowser oWebBrowser = (WebBrowser)sender;
            HideScriptErrors(oWebBrowser, true);
        }

        /// <summary>
        /// Uses reflection on the private field _axIWebBrowser2 of the WPF WebBrowser to reach the
        /// underlying COM browser and set its Silent property. It returns quietly when the field
        /// does not exist or the COM object has not been created yet.
        /// </summary>
        public void HideScriptErrors(WebBrowser wb, bool Hide)
        {
            FieldInfo fiComWebBrowser = typeof(WebBrowser).GetField("_axIWebBrowser2", BindingFlags.Instance | BindingFlags.NonPublic);
            if (fiComWebBrowser == null)
            {
                return;
            }
            object objComWebBrowser = fiComWebBrowser.GetValue(wb);
            if (objComWebBrowser == null)
            {
                return;
            }
            objComWebBrowser.GetType().InvokeMember("Silent", System.Reflection.BindingFlags.SetProperty, null, objComWebBrowser, new object[] { Hide });
        }

        /// <summary>
        /// Disposes every disposable child except the VLC control, which the vlc field keeps for
        /// reuse, then clears the canvas. Errors are logged and swallowed, so
        /// AdvertisementCompleted always goes on to SelectNextAdvertise.
        /// </summary>
        public void RemoveControlFromAdvertisementBlock()
        {
            try
            {
                Log.Info("Remove control from advertisement block");
                var oWindow = (IDisplayScreenView)ViewCore;
                var wCanvas = oWindow.GetLayoutCanvas();
                var oControl = (ucAdvertisement)wCanvas.FindName("Advertisement");
                var oAdvertisementCanvas = (Canvas)oControl.Content;
                foreach (var oRemoveResource in oAdvertisementCanvas.Children)
                {
                    if (oRemoveResource is VlcControl)
                    {
                        Log.Trace("Wpf vlc control");
                        Log.Trace("Fake Disposed");
                        continue;
                    }
                    if (oRemoveResource is IDisposable)
                    {
                        Log.Trace("IDisposable");
                        (oRemoveResource as IDisposable).Dispose();
                        Log.Trace("Disposed");
                    }
                }
                oAdvertisementCanvas.Children.Clear();
                Log.Info("Cleared");
            }
            catch (Exception ex)
            {
                Log.Error(ex);
            }
            Log.Info("Finally for Remove control from advertisement block");
        }

        /// <summary>
        /// Marks the current advert shown and moves to the next unshown advert of the same
        /// campaign; the property setter then displays it. When the campaign has none left, the
        /// campaign is marked shown and the campaign notification picks the next campaign, or
        /// resets all flags once every campaign has been shown.
        /// </summary>
        public void SelectNextAdvertise()
        {
            try
            {
                Log.Info("Selecting Next Advertise Current Layout is: {0} ", ViewMode);

                if (ViewMode == CurrentLayout.BannerAd)
                {
                    BannerCurrentAdvertise.IsShown = true;
                    var oNextAdvertise = BannerCurrentCampaign.BannerAdvertiseList.FirstOrDefault(v => v.IsShown == false);

                    if (oNextAdvertise == null)
                    {
                        BannerCurrentCampaign.IsShown = true;
                        Log.Info("All advetises are completed for banner campaign {0} Will select new campaign", BannerCurrentCampaign.CampaignModel.CampaignName);
                        RaisePropertyChanged("BannerCurrentCampaign");
                    }
                    else
                    {
                        this.BannerCurrentAdvertise = oNextAdvertise;
                    }
                }
                else
                {
                    StandByCurrentAdvertise.IsShown = true;
                    var oNextAdvertise = StandByCurrentCampaign.StandByAdvertiseList.FirstOrDefault(v => v.IsShown == false);

                    if (oNextAdvertise == null)
                    {
                        Log.Info("All stand by Campaigns are completed : Application will go round robin");
                        StandByCurrentCampaign.IsShown = true;
                        RaisePropertyChanged("StandByCurrentCampaign");
                    }
                    else
                    {
                        StandByCurrentAdvertise = oNextAdvertise;
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex);
            }
            Log.Info("finally fot Select New Advertise");
        }

        #endregion Dynamic Layout

        #region AtomPayment

        /// <summary>
        /// Turns a pushed order into display strings. Amounts use N2 when fractional parts are
        /// shown and N0 otherwise, and quantities use N3. The symbol goes before or after the
        /// number, separated by a space; for example, 1234.5 with N2 and a leading "$" gives "$
        /// 1,234.50" under a format using comma grouping. Without a currency, the current culture
        /// formats the amounts and no symbol is added.
        /// </summary>
        public OrderModel ConvertPluginOrderToOrderModel(Order pOrder)
        {
            Log.Info("Convert order to order model");
            if (pOrder == null)
            {
                Log.Info("Order is null");
                return null;
            }

            var oOrderModel = new OrderModel();
            oOrderModel.OrderID = pOrder.Id;
            oOrderModel.CurrencySymbol = pOrder.CurrencySymbol;
            oOrderModel.ShowFractionalPart = pOrder.ShowFractionalPart;

            string sFormat;
            string qFormat = "N3";
            if (oOrderModel.ShowFractionalPart)
            {
                sFormat = "N2";
            }
            else
            {
                sFormat = "N0";
            }

            if (oOrderModel.CurrencySymbol != null)
            {
                oOrderModel.StartWithCurrencySymbol = oOrderModel.CurrencySymbol.StartsWithCurrencySymbol();

                if (oOrderModel.StartWithCurrencySymbol)
                {
                    oOrderModel.Total = oOrderModel.CurrencySymbol.CurrencySymbol + " "
                                        + pOrder.ResultSum.ToString(sFormat, oOrderModel.CurrencySymbol);
                    oOrderModel.PrePayment = oOrderModel.CurrencySymbol.CurrencySymbol + " "
                                             + pOrder.ProcessedPayment.ToString(sFormat, oOrderModel.CurrencySymbol);
                    oOrderModel.SubTotal = oOrderModel.CurrencySymbol.CurrencySymbol + " "
                                           + pOrder.FullSum.ToString(sFormat, oOrderModel.CurrencySymbol);
                    oOrderModel.Discount = oOrderModel.CurrencySymbol.CurrencySymbol + " "
                                           + pOrder.DiscountSum.ToString(sFormat, oOrderModel.CurrencySymbol);
                    oOrderModel.Tax = oOrderModel.CurrencySymbol.CurrencySymbol + " "
                                      + pOrder.TaxSum.ToString(sFormat, oOrderModel.CurrencySymbol);
                }
                else
                {
                    oOrderModel.Total = pOrder.ResultSum.ToString(sFormat, oOrderModel.CurrencySymbol) + " "
                                        + oOrderModel.CurrencySymbol.CurrencySymbol;
                    oOrderModel.PrePayment = pOrder.ProcessedPayment.ToString(sFormat, oOrderModel.CurrencySymbol) + " "
                                             + oOrderModel.CurrencySymbol.CurrencySymbol;
                    oOrderModel.SubTotal = pOrder.FullSum.ToString(sFormat, oOrderModel.CurrencySymbol) + " "
                                           + oOrderModel.CurrencySymbol.CurrencySymbol;
                    oOrderModel.Discount = pOrder.DiscountSum.ToString(sFormat, oOrderModel.CurrencySymbol) + " "
                                           + oOrderModel.CurrencySymbol.CurrencySymbol;
                    oOrderModel.Tax = pOrder.TaxSum.ToString(sFormat, oOrderModel.CurrencySymbol) + " "
                                      + oOrderModel.CurrencySymbol.CurrencySymbol;
                }

            }
            else
            {
                oOrderModel.Total = pOrder.ResultSum.ToString(sFormat);
                oOrderModel.PrePayment = pOrder.ProcessedPayment.ToString(sFormat);

                oOrderModel.SubTotal = pOrder.FullSum.ToString(sFormat);
                oOrderModel.Discount = pOrder.DiscountSum.ToString(sFormat);
                oOrderModel.Tax = pOrder.TaxSum.ToString(sFormat);
            }


            // Replaces any tax string built above, so a zero or negative tax leaves Tax null.
            if (pOrder.TaxSum <= 0)
                oOrderModel.Tax = null;

            oOrderModel.OrderStatus = pOrder.Status.ToString();
            oOrderModel.MinimumDenomination = pOrder.MinimumDenomination;

            if (pOrder.Guests != null)
            {
                // Items and combos from every guest are appended to one flat ItemList, guest after
                // guest, with no separator between guests.
                foreach (var Guest in pOrder.Guests)
                {
                    if (Guest.Items != null)
                    {
                        // Quantities use N3 and prices the order's total format.
                        FillOrder(Guest.Items, qFormat, sFormat, oOrderModel);
                    }
                    // Add Combos line to order Model
                    if (Guest.Combos != null && Guest.Combos.Count > 0)
                    {
                        foreach (var combo in Guest.Combos)
                        {
                            FillOrder(combo.Items, qFormat, sFormat, oOrderModel, combo.ComboItem);
                        }
                    }
                }
            }

            // Kept for ChangeSumUpdated, which receives only a decimal. Each conversion overwrites
            // these values.
            this.Currency = oOrderModel.CurrencySymbol;
            this.StartWithCurrencySymbol = oOrderModel.StartWithCurrencySymbol;
            this.Format = sFormat;

            return oOrderModel;
        }

        private NumberFormatInfo Currency;
        private bool StartWithCurrencySymbol;
        private string Format;

        /// <summary>
        /// Appends rows with indentation carried by Margin. A combo header gets 0, its items 10 and
        /// their modifiers 20; a plain item gets 0 and its modifiers 10. A modifier with price 0
        /// shows an empty price.
        /// </summary>
        private static void FillOrder(List<OrderItem> items, string qFormat, string sFormat, OrderModel oOrderModel, OrderItem parent = null)
        {
            int Margin = 0;
            // Add Combos line to order Model
            if (parent != null)
            {
                var Combo = GetItem(qFormat, sFormat, oOrderModel, parent, 0);
                Combo.IsCombo = true;

                oOrderModel.ItemList.Add(Combo);
                Margin = 10;
            }
            // Add Order line to order Model
            foreach (var oItem in items)
            {
                var oItemModel = GetItem(qFormat, sFormat, oOrderModel, oItem, Margin);
                oOrderModel.ItemList.Add(oItemModel);

                // Item Modifier. Add Product Modifier line to order Model
                if (oItem.AppliedModifiers != null)
                {
                    foreach (var oItemModifier in oItem.AppliedModifiers)
                    {
                        ItemModel oItemModifierModel = new ItemModel();

                        oItemModifierModel.Margin = new Thickness(Margin + 10, 0, 0, 0);
                        oItemModifierModel.ItemID = oItemModifier.Id;
                        oItemModifierModel.ItemName = oItemModifier.Name;
                        oItemModifierModel.Qty = oItemModifier.Quantity.ToString(sFormat, CultureInfo.CurrentCulture).ToString(true);
                        oItemModifierModel.Price = oItemModifier.Price == 0 ? "" : oItemModifier.Price.ToString(sFormat, oOrderModel.CurrencySymbol);
                        oItemModifierModel.IsModifier = true;
                        oItemModifierModel.ItemDeleted = oItemModifier.ItemDeleted;
                        oOrderModel.ItemList.Add(oItemModifierModel);
                    }
                }
            }

        }

        /// <summary>
        /// The price is blank only for a zero-cost row with non-zero padding, that is, a zero-cost
        /// item inside a combo. A zero-cost top-level item or combo header still shows a formatted
        /// zero.
        /// </summary>
        private static ItemModel GetItem(string qFormat, string sFormat, OrderModel oOrderModel, OrderItem item, int pad)
        {
            return new ItemModel
            {
                ItemID = item.Id,
                ItemName = item.Name,
                Qty = item.Quantity.ToString(qFormat, CultureInfo.CurrentCulture).ToString(true),
                Price = item.Cost == 0 && pad != 0 ? "" : item.Cost.ToString(sFormat, oOrderModel.CurrencySymbol).ToString(true),
                IsModifier = false,
                ItemDeleted = item.ItemDeleted,
                Margin = new Thickness(pad, 0, 0, 0)
            };
        }
        #endregion

        /// <summary>
        /// Queries WMI Win32_NetworkAdapterConfiguration and keeps the first adapter, in
        /// enumeration order, whose IPEnabled is true, with colons removed; for example,
        /// "00:1A:2B:3C:4D:5E" becomes "001A2B3C4D5E". With no such adapter, it returns an empty
        /// string. Each management object is disposed after it is read.
        /// </summary>
        public static string GetMACAddress()
        {
            try
            {
                ManagementClass mc = new ManagementClass("Win32_NetworkAdapterConfiguration");
                ManagementObjectCollection moc = mc.GetInstances();
                string sMACAddress = string.Empty;
                foreach (ManagementObject mo in moc)
                {
                    if (sMACAddress == string.Empty)  // only return MAC Address from first card  
                    {
                        if ((Boolean)mo["IPEnabled"])
                        {
                            sMACAddress = mo["MacAddress"].ToString();
                        }
                    }
                    mo.Dispose();
                }

                sMACAddress = sMACAddress.Replace(":", "");
                return sMACAddress;
            }
            catch (Exception ex)
            {
                // Rethrown as a plain Exception that carries only the message; in Init, the catch
                // logs it and skips every later step.
                throw new Exception(ex.Message);
            }
        }

        /// <summary>
        /// Returns null for null XAML. Otherwise the text is encoded as UTF-8 and parsed; the root
        /// element must be a Canvas or the cast throws. Must run on the UI thread, because it
        /// creates WPF objects.
        /// </summary>
        public Canvas GetCanvasFromXaml(string pXaml)
        {
            if (pXaml == null)
            {
                return null;
            }

            Byte[] byteArray = Encoding.UTF8.GetBytes(pXaml);
            MemoryStream oMemoryStream = new MemoryStream(byteArray);
            XamlReader reader = new XamlReader();
            return (Canvas)reader.LoadAsync(oMemoryStream);

        }
        /// <summary>
        /// Brings both rotation lists in line with the campaign file; with no file, the lists stay
        /// as they are. Ended campaigns are removed, walking backwards so removals do not shift
        /// entries not yet visited. Active campaigns not yet listed (matched by CampaignModel.Id)
        /// are added. Entries already listed keep their IsShown flags.
        /// </summary>
        public void UpdateCampaignList()
        {
            var oCampaignFront = GetCampaignFrontDefinition();
            if (oCampaignFront == null)
                return;

            var oCampaignDetailList = oCampaignFront.CampaignDetailList;

            for (var i = BannerCurrentCampaignList.Count - 1; i >= 0; i--)
            {
                var currentCampaign = BannerCurrentCampaignList[i];
                if (DateTime.Now >= currentCampaign.CampaignModel.EndDate)
                {
                    Log.Info("Removing banner Campaign: {0}", currentCampaign.CampaignModel.CampaignName);
                    BannerCurrentCampaignList.Remove(currentCampaign);
                }
            }

            for (var i = StandByCurrentCampaignList.Count - 1; i >= 0; i--)
            {
                var currentCampaign = StandByCurrentCampaignList[i];
                if (DateTime.Now >= currentCampaign.CampaignModel.EndDate)
                {
                    Log.Info("Removing standby Campaign: {0}", currentCampaign.CampaignModel.CampaignName);
                    StandByCurrentCampaignList.Remove(currentCampaign);
                }
            }

            foreach (CampaignDetail item in oCampaignDetailList)
            {
                if (DateTime.Now >= item.CampaignModel.StartDate && DateTime.Now <= item.CampaignModel.EndDate)
                {
                    if (item.BannerAdvertiseList?.Count > 0 && BannerCurrentCampaignList.Find(v => v.CampaignModel.Id == item.CampaignModel.Id) == null)
                    {
                        Log.Info("adding new banner Campaign: {0}",
                            item.CampaignModel.CampaignName);
                        BannerCurrentCampaignList.Add(item);
                    }

                    if (item.StandByAdvertiseList?.Count > 0 && StandByCurrentCampaignList.Find(v => v.CampaignModel.Id == item.CampaignModel.Id) == null)
                    {
                        Log.Info("adding new stand by Campaign: {0}", item.CampaignModel.CampaignName);
                        StandByCurrentCampaignList.Add(item);
                    }
                }
            }
        }

        /// <summary>
        /// Shows the change due and starts a timer that resets the display to zero after
        /// ChangedSumTimeout milliseconds. Currency is set only when an order is converted; without
        /// one (no order yet, or an order without a currency) the amount has no symbol.
        /// </summary>
        public void ChangeSumUpdated(decimal pChangedSum)
        {
            Log.Info("Change sum updated");
            string ChangedSum = "";
            if (StartWithCurrencySymbol)
                ChangedSum = Currency.CurrencySymbol + " " + pChangedSum.ToString(Format, Currency);
            else
                ChangedSum = pChangedSum.ToString(Format, Currency) + " " + Currency?.CurrencySymbol;

            IDisplayScreenView oWindow = (IDisplayScreenView)ViewCore;
            oWindow.UpdateChangeSumControl(ChangedSum);

            // A running countdown is stopped before a fresh timer replaces it, so it cannot fire
            // and clear the newer amount early.
            oSumChangedTimer?.Stop();
            oSumChangedTimer = new System.Timers.Timer();
            oSumChangedTimer.Elapsed -= oSumChangedTimer_Elapsed;
            oSumChangedTimer.Elapsed += oSumChangedTimer_Elapsed;
            // ChangedSumTimeout is used directly as milliseconds; for example, 5000 clears the
            // amount after 5 s.
            oSumChangedTimer.Interval = Settings.Default.ChangedSumTimeout;
            oSumChangedTimer.Enabled = true;
            oSumChangedTimer.Start();
        }

        /// <summary>
        /// Runs on a pool thread. It shows the literal "0.00", whatever Format is, with the symbol
        /// on the same side as the last amount, then stops the timer and drops it so the next
        /// ChangeSumUpdated builds a new one.
        /// </summary>
        private void oSumChangedTimer_Elapsed(object sender, ElapsedEventArgs e)
        {
            if (oSumChangedTimer != null)
            {
                string ChangedSum = "";
                if (StartWithCurrencySymbol)
                    ChangedSum = Currency.CurrencySymbol + " " + "0.00";
                else
                    ChangedSum = "0.00" + " " + Currency?.CurrencySymbol;

                IDisplayScreenView oWindow = (IDisplayScreenView)ViewCore;
                oWindow.UpdateChangeSumControl(ChangedSum);

                oSumChangedTimer.Stop();
                oSumChangedTimer.Enabled = false;
                oSumChangedTimer = null;
            }
        }


    }
}
