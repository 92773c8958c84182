/*
 * Ad type as an id and a display name.
 */
namespace EvdeLor.BAL.Model
{
    public class AdTypeModel
    {
        public int Id { get; set; }
        public string AdTypeName { get; set; }
    }
}
