using System.Runtime.Serialization;

namespace BRARATRO_Plugin.DataContract
{
    /// <summary>
    /// This will hold complete waiter information.
    /// Each waiter can be identified with the Id property.
    /// </summary>
    [DataContract]
    public class Waiter
    {
        /// <summary>
        /// All fields start null or false, and IsSessionOpen is false until set.
        /// </summary>
        private string mswaiterid;
        private string msname;
        private bool mbissessionopen;

        [DataMember]
        public string Id
        {
            get { return mswaiterid; }
            set { mswaiterid = value; }
        }
        [DataMember]
        public string Name
        {
            get { return msname; }
            set { msname = value; }
        }
        /// <summary>
        /// Indicates the waiter should this be treated as logged or not 
        /// </summary>
        [DataMember]
        public bool IsSessionOpen
        {
            get { return mbissessionopen; }
            set { mbissessionopen = value; }
        }
    }
}
