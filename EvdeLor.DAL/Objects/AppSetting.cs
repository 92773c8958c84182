/*
 * Entity for one key-value setting, looked up by Key.
 */
namespace EvdeLor.DAL.Objects
{
    public partial class AppSetting
    {
        public int Id { get; set; }
        public string Key { get; set; }
        public string Value { get; set; }
    }
}
