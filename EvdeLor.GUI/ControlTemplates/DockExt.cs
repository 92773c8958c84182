namespace EvdeLor.GUI.ControlTemplates
{
    /// <summary>
    /// Docking positions for a template
    /// </summary>
    public enum DockExt
    {
        /// <summary>
        /// Dock left
        /// </summary>
        Left = 0,

        /// <summary>
        /// Dock top
        /// </summary>
        Top = 1,

        /// <summary>
        /// Dock right
        /// </summary>
        Right = 2,

        /// <summary>
        /// Dock bottom
        /// </summary>
        Bottom = 3,

        /// <summary>
        /// Justify
        /// </summary>
        Justify = 4,
    }
}
