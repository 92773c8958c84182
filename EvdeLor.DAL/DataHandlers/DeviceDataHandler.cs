using EvdeLor.DAL.DataContext;
using EvdeLor.DAL.Objects;
using EvdeLor.DAL.Base;
using System.Data.Entity;
using System.Linq;
using System;
using System.Collections.Generic;


namespace EvdeLor.DAL.DataHandlers
{
    public class DeviceDataHandler : GenericDataHandler<Device>
    {
        /// <summary>
        /// Constructor of DeviceDataHandler class
        /// </summary>
        /// <param name="db"></param>
        public DeviceDataHandler(EvdeLorScreenEntities db)
            : base(db)
        {

        }

        #region InsertMethodsOfDeviceDataHandler

        /// <summary>
        /// Adds device to Device table.
        /// </summary>
        /// <param name="pDevice"></param>
        public void InsertDevice(Device pDevice)
        {
            // New devices are always stored as active so that the MAC-based lookups can find them.
            pDevice.IsActive = true;
            Add(pDevice);
        }
       

        #endregion

        #region UpdateMethodsOfDeviceDataHandler

        /// <summary>
        /// Updates device in Device table.
        /// </summary>
        /// <param name="pDevice"></param>
        public void UpdateDevice(Device pDevice)
        {
            Attach(pDevice);
        }

        /// <summary>
        /// Sets Sync Flag
        /// </summary>
        /// <param name="pMacAddress"></param>
        /// <param name="pIsSyncRequired"></param>
        public void UpdateIsSyncRequiredFlagByMACAddress(string pMacAddress, bool pIsSyncRequired)
        {
            // Every active device with this MAC is updated; if none match, nothing changes.
            // Nothing is saved in this method.
            var devices = this.DataContext.Devices.Where(v => v.IsActive == true && v.MacAddress == pMacAddress).ToList();

            foreach (var item in devices)
            {
                item.IsSyncRequired = pIsSyncRequired;
                // Marks the column as changed so the next SaveChanges writes it, even when
                // automatic change detection is off.
                this.DataContext.Entry(item).Property(x => x.IsSyncRequired).IsModified = true;
            }
        }

        /// <summary>
        /// Sets alive timestamp of the device to the current database time
        /// </summary>
        /// <param name="pMacAddress">A mac address contained in Device table</param>
        public void IAmAlive(string pMacAddress)
        {
            // An active device with this MAC must exist; otherwise device is null and the
            // assignment below throws.
            var device = this.DataContext.Devices.Where(v => v.IsActive == true).FirstOrDefault(v => v.MacAddress == pMacAddress);

            // Uses the database time rather than the local clock, so every caller stamps against
            // the same clock.
            var time = this.DataContext.Database.SqlQuery<DateTime>("SELECT GETDATE() ");
            device.AliveTimeStamp = time.FirstOrDefault();
            this.DataContext.Entry(device).Property(x => x.AliveTimeStamp).IsModified = true;
        }

        /// <summary>
        /// Updates device in Device table.
        /// </summary>
        /// <param name="pDevice"></param>
        public void UpdateMacAddress(Device pDevice)
        {
            Attach(pDevice);
        }

        #endregion

        #region SelectMethodsOfDeviceDataHandler

        /// <summary>
        /// Selects all devices from Device table.
        /// </summary>
        /// <returns></returns>
        public IEnumerable<Device> SelectAllDevices()
        {
            return Find(v => v.IsActive == true);
        }

        /// <summary>
        /// Selects all devices with given Id from Device table.    
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public Device SelectDevice(int id)
        {
            return SelectOne(v => v.Id == id);
        }

        /// <summary>
        /// Selects the device with given name and IsActive true.    
        /// </summary>
        /// <param name="sDeviceName"></param>
        /// <returns></returns>
        public Device SelectDevice(string sDeviceName)
        {
            return SelectOne(v => v.DeviceName == sDeviceName && v.IsActive == true);
        }


        /// <summary>
        /// Finds devices which are active in Device table.
        /// </summary>
        /// <returns></returns>
        public IEnumerable<Device> Find()
        {
            return Find(v => v.IsActive == true);
        }

        /// <summary>
        /// Selects Device Name from Device table.
        /// </summary>
        /// <returns></returns>
        public Dictionary<string, object> SelectDeviceName()
        {
            var query = from v in this.DataContext.Devices.Where(v => v.IsActive == true)
                        orderby v.DeviceName
                        select new
                        {
                            v.DeviceName,
                            v.Id
                        };
            // Keyed by name, so two active devices with the same name make ToDictionary throw.
            return query.ToDictionary(t => t.DeviceName, t => Convert.ChangeType(t.Id, typeof(object)));
        }

        /// <summary>
        /// Gets the date of device online check
        /// </summary>
        /// <param name="pDeviceID">ID of a device that is presented in Device table</param>
        /// <returns>AliveTimeStamp of device</returns>
        public DateTime? SelectAliveTimeStamp(int pDeviceID)
        {
            // The device must exist and be active; otherwise the null result is dereferenced and
            // this throws. A null return means no alive time is stored.
            return this.DataContext.Devices.Where(v => v.IsActive == true).FirstOrDefault(v => v.Id == pDeviceID).AliveTimeStamp;
        }


        /// <summary>
        /// Checks if sync is required !
        /// </summary>
        /// <param name="pMACAddress">A mac address contained in Device table</param>
        /// <returns></returns>
        public bool CheckIfSyncRequired(string pMACAddress)
        {
            // Same precondition: an unknown or inactive MAC throws instead of returning false.
            return this.DataContext.Devices.Where(v => v.IsActive == true).FirstOrDefault(v => v.MacAddress == pMACAddress).IsSyncRequired;
        }

        #endregion


    }
}
