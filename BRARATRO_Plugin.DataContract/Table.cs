/*
 * Describes a seating place in the restaurant, which may be a table, a vehicle or a seat, with its
 * id, number, guest count and section. Both constructors leave Type as TABLE. The three-argument
 * constructor chains to the default one first, so its own values are assigned afterwards.
 */
using System.Runtime.Serialization;

namespace BRARATRO_Plugin.DataContract
{
    /// <summary>
    /// Table info depicts a physical table on the restaurant area. It will have
    /// all the configurations associated with table.
    /// </summary>
    [DataContract]
    public class Table
    {

        public enum ETableType
        {
            TABLE,
            VEHICLE,
            SEAT
        }

        private string msTableId;
        /// <summary>
        /// Guest count and table number are shorts, so values above 32767 cannot be stored.
        /// </summary>
        private short miNoOfPerson;
        private short miTableNo;
        private string mssectionid;
        private ETableType metabletype;
        private string mssectionname;

        public Table()
        {
            // Setting TABLE here gives the same value as the enum default, since TABLE is the
            // first member.
            Type = ETableType.TABLE;
        }
        public Table(string TableId, short NoOfPerson, short TableNo) : this()
        {
            // Section id and name are not taken by this constructor and remain null.
            msTableId = TableId;
            miNoOfPerson = NoOfPerson;
            miTableNo = TableNo;
        }

        [DataMember]
        public string Id
        {
            get { return msTableId; }
            set { msTableId = value; }
        }
        [DataMember]
        public short Number
        {
            get { return miTableNo; }
            set { miTableNo = value; }
        }
        [DataMember]
        public short NoOfPersonOnTable
        {
            get { return miNoOfPerson; }
            set { miNoOfPerson = value; }
        }
        [DataMember]
        public string SectionId
        {
            get { return mssectionid; }
            set { mssectionid = value; }
        }
        [DataMember]
        public ETableType Type
        {
            get { return metabletype; }
            set { metabletype = value; }
        }
        [DataMember]
        public string SectionName
        {
            get { return mssectionname; }
            set { mssectionname = value; }
        }

    }
}
