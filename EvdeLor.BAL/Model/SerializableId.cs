/*
 * Pairs an integer id with a name.
 */
namespace EvdeLor.BAL.Model
{
    public class SerializableId
    {
        public int SerializableItemId{get;set;}
        public string  SerializableName{get;set;}
    }
}
