namespace EvdeLor.BAL.Model
{
    /// <summary>
    /// Groups a device with its theme. The standby time is kept as text, so callers parse it.
    /// </summary>
    public class DeviceConfig
    {
        #region  Public Properties

        /// <summary>
        /// Gets or sets the device.
        /// </summary>
        /// <value>The device.</value>
        public DeviceModel Device { get; set; }

        /// <summary>
        /// Gets or sets the theme.
        /// </summary>
        /// <value>The theme.</value>
        public ThemeModel Theme { get; set; }

        /// <summary>
        /// Gets or sets the standby time.
        /// </summary>
        /// <value>The standby time.</value>
        public string StandByTime { get; set; }

        #endregion
    }
}
