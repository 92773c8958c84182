/*
 * Business-layer service for display devices. Every method that calls the data layer directly
 * opens its own EFUnitOfWork and builds a DeviceDataHandler on that unit's DataContainer. It then
 * makes one handler call, and for writes calls CommitChanges before the using blocks dispose both.
 * Entities cross the layer boundary through the converters: Device rows become DeviceModel, and
 * DeviceModel becomes MonitorDevice with its theme loaded. InsertDevices and UpdateDevice stamp
 * the current user and local time onto the caller's model before conversion. Nothing is kept
 * between calls, so DeleteDevice's read and its write run in two separate units of work.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using EvdeLor.DAL.Objects;
using EvdeLor.BAL.Model;
using EvdeLor.BAL.Utils;
using EvdeLor.DAL.DataHandlers;
using System.Data.Objects;
namespace EvdeLor.BAL.Managers
{
    /// <summary>
    /// Has no fields, so an instance holds no state between calls and a new one can be created
    /// wherever it is needed.
    /// </summary>
    public class DeviceManager
    {

        /// <summary>
        /// Create new device
        /// </summary>
        /// <param name="pDeviceModel"></param>
        /// <returns></returns>
        public int InsertDevices(DeviceModel pDeviceModel)
        {
            Device lDevice;
            using (EFUnitOfWork lEFUnitOfWork = new EFUnitOfWork())
            {
                using (DeviceDataHandler lDeviceDataHandler = new DeviceDataHandler(lEFUnitOfWork.DataContainer))
                {
                    // The stamps go onto the caller's model, not a copy, so the caller sees the
                    // new CreatedBy and CreatedDate afterwards. They must be set before conversion
                    // because the converter copies whatever the model holds at that moment.
                    pDeviceModel.CreatedBy = ConfigurationManager.CurrentUser.Id;
                    pDeviceModel.CreatedDate = DateTime.Now;
                    lDevice = ConvertDeviceModelToDeviceObject(pDeviceModel);
                    lDeviceDataHandler.InsertDevice(lDevice);
                    // The commit comes after the handler has been given the device. The handler
                    // and the unit of work share one DataContainer.
                    lEFUnitOfWork.CommitChanges();
                }
            }
            // Reads Id from the same Device object handed to InsertDevice, once the commit has run
            // and both using blocks have been disposed.
            return lDevice.Id;
        }

        /// <summary>
        /// Edit device
        /// </summary>
        /// <param name="pDeviceModel"></param>
        public void UpdateDevice(DeviceModel pDeviceModel)
        {
            Device lDevice;
            using (EFUnitOfWork lEFUnitOfWork = new EFUnitOfWork())
            {
                using (DeviceDataHandler lDeviceDataHandler = new DeviceDataHandler(lEFUnitOfWork.DataContainer))
                {
                    // UpdatedBy and UpdatedDate are set on the caller's model. CreatedBy and
                    // CreatedDate go to the handler exactly as the model holds them, so a model
                    // obtained from SelectDevice keeps its creation stamp.
                    pDeviceModel.UpdatedBy = ConfigurationManager.CurrentUser.Id;
                    pDeviceModel.UpdatedDate = DateTime.Now;
                    lDevice = ConvertDeviceModelToDeviceObject(pDeviceModel);
                    lDeviceDataHandler.UpdateDevice(lDevice);
                    lEFUnitOfWork.CommitChanges();
                }
            }
        }

        /// <summary>
        /// Delete device
        /// </summary>
        /// <param name="id"></param>
        public void DeleteDevice(int id)
        {
            // Soft delete: the device is read back, IsActive is cleared, and the whole model is
            // written through UpdateDevice, which also stamps UpdatedBy and UpdatedDate. The id
            // must name an existing device, because IsActive is read from whatever SelectDevice
            // returns, and that is null when the handler finds nothing.
            DeviceModel lDeviceModel = SelectDevice(id);
            
            // Any IsActive other than true is left alone. Deleting an already inactive device
            // therefore writes nothing and keeps its earlier UpdatedDate.
            if (lDeviceModel.IsActive == true)
            {
                lDeviceModel.IsActive = false;
                UpdateDevice(lDeviceModel);
            }

        }

        /// <summary>
        /// Update is sync required flag by mac address
        /// </summary>
        /// <param name="pMacAddress"></param>
        /// <param name="pIsSyncRequired"></param>
        public void UpdateIsSyncRequiredFlagByMACAddress(String pMacAddress, bool pIsSyncRequired)
        {
            using (EFUnitOfWork lEFUnitOfWork = new EFUnitOfWork())
            {
                using (DeviceDataHandler lDeviceDataHandler = new DeviceDataHandler(lEFUnitOfWork.DataContainer))
                {
                    // Sets the flag by MAC address rather than by Id, to whatever value the caller
                    // passes. CheckIfSyncRequired reads it back by the same key.
                    lDeviceDataHandler.UpdateIsSyncRequiredFlagByMACAddress(pMacAddress,pIsSyncRequired);
                    lEFUnitOfWork.CommitChanges();
                }
            }
        }

        /// <summary>
        /// Insert timestamp
        /// </summary>
        /// <param name="pMacAddress"></param>
        public void IAmAlive(string pMacAddress)
        {
            using (EFUnitOfWork lEFUnitOfWork = new EFUnitOfWork())
            {
                using (DeviceDataHandler lDeviceDataHandler = new DeviceDataHandler(lEFUnitOfWork.DataContainer))
                {
                    // Only the MAC address is passed, so the stored time comes from the handler.
                    // GetAliveStatusOfDevices later reads it back by device id.
                    lDeviceDataHandler.IAmAlive(pMacAddress);
                    lEFUnitOfWork.CommitChanges();
                }
            }
        }

        /// <summary>
        /// Update Mac Address
        /// </summary>
        /// <param name="pDeviceModel"></param>
        /// <param name="pMacAddress"></param>
        public void UpdateMacAddress(DeviceModel pDeviceModel,string pMacAddress)
        {
            Device lDevice;
            using (EFUnitOfWork lEFUnitOfWork = new EFUnitOfWork())
            {
                using (DeviceDataHandler lDeviceDataHandler = new DeviceDataHandler(lEFUnitOfWork.DataContainer))
                {
                    // The new MAC is written onto the caller's model before conversion. Unlike
                    // UpdateDevice, no UpdatedBy or UpdatedDate stamp is set here, so the model's
                    // existing values are passed on.
                    pDeviceModel.MacAddress = pMacAddress;
                    lDevice = ConvertDeviceModelToDeviceObject(pDeviceModel);
                    lDeviceDataHandler.UpdateMacAddress(lDevice);
                    lEFUnitOfWork.CommitChanges();
                }
            }
        }

        /// <summary>
        /// Get all devices
        /// </summary>
        /// <returns></returns>
        public List<DeviceModel> SelectAllDevices()
        {
            DeviceModel lDeviceModel;
            List<DeviceModel> lDeviceModelList = new List<DeviceModel>();
            List<Device> lDevicesList;
            using (EFUnitOfWork lEFUnitOfWork = new EFUnitOfWork())
            {
                using (DeviceDataHandler lDeviceDataHandler = new DeviceDataHandler(lEFUnitOfWork.DataContainer))
                {
                    // ToList runs inside the using blocks, so the rows are read while the handler
                    // and unit of work are still open. The conversion loop below then works on the
                    // finished list after both are disposed.
                    lDevicesList = lDeviceDataHandler.SelectAllDevices().ToList();
                }
            }
            foreach (Device lDevice in lDevicesList)
            {
                lDeviceModel = ConvertDeviceObjectToDeviceModel(lDevice);
                lDeviceModelList.Add(lDeviceModel);
            }
            return lDeviceModelList;

        }

        /// <summary>
        /// Select all devices as monitor devices
        /// </summary>
        /// <returns></returns>
        public List<MonitorDevice> SelectAllFrontDevices()
        {
            MonitorDevice lMonitorDeviceModel;
            List<MonitorDevice> lMonitorDeviceModelList = new List<MonitorDevice>();
            // All devices are loaded in one unit of work first, then each is mapped. For example,
            // three devices of which two have a ThemeId cost one device read plus two SelectTheme
            // calls.
            foreach (DeviceModel lDevice in SelectAllDevices())
            {
                lMonitorDeviceModel = ConvertDeviceModelToFrontDeviceModel(lDevice);
                lMonitorDeviceModelList.Add(lMonitorDeviceModel);
            }
            return lMonitorDeviceModelList;
        }


        /// <summary>
        ///  Find device by id
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public DeviceModel SelectDevice(int id)
        {
            Device lDevice ;
            using (EFUnitOfWork lEFUnitOfWork = new EFUnitOfWork())
            {
                using (DeviceDataHandler lDeviceDataHandler = new DeviceDataHandler(lEFUnitOfWork.DataContainer))
                {
                    // If the handler returns null, the converter passes null back to the caller.
                    lDevice = lDeviceDataHandler.SelectDevice(id);
                }
            }
            return ConvertDeviceObjectToDeviceModel(lDevice);
        }


        /// <summary>
        /// Search for devices
        /// </summary>
        /// <returns></returns>
        public List<Device> Find()
        {
            using (EFUnitOfWork lEFUnitOfWork = new EFUnitOfWork())
            {
                using (DeviceDataHandler lDeviceDataHandler = new DeviceDataHandler(lEFUnitOfWork.DataContainer))
                {
                    // Returns DAL Device entities, not DeviceModel objects. ToList reads them
                    // before the handler and unit of work are disposed.
                    return lDeviceDataHandler.Find().ToList();
                }
            }
        }

        /// <summary>
        /// ConvertDeviceObjectToDeviceModel
        /// </summary>
        /// <param name="pDevice"></param>
        /// <returns></returns>
        public DeviceModel ConvertDeviceObjectToDeviceModel(Device pDevice)
        {

            // Null in gives null out, and both SelectDevice overloads return that null as is.
            if (pDevice == null)
                return null;
            
            // Copies the same thirteen fields that ConvertDeviceModelToDeviceObject sets, so a
            // model read here and written back carries all of them unchanged.
            return new DeviceModel
            {
                Id = pDevice.Id,
                DeviceName = pDevice.DeviceName,
                TableNumber = pDevice.TableNumber,
                MacAddress = pDevice.MacAddress,
                Resolution = pDevice.Resolution,
                IsActive = pDevice.IsActive,
                CreatedBy = pDevice.CreatedBy,
                CreatedDate = pDevice.CreatedDate,
                UpdatedBy = pDevice.UpdatedBy,
                UpdatedDate = pDevice.UpdatedDate,
                IsLandscape= pDevice.IsLandscape,
                ThemeId = pDevice.ThemeId,
                AliveTimeStamp = pDevice.AliveTimeStamp
            };
        }


        /// <summary>
        /// ConvertDeviceModelToDeviceObject
        /// </summary>
        /// <param name="pDeviceModel"></param>
        /// <returns></returns>
        public Device ConvertDeviceModelToDeviceObject(DeviceModel pDeviceModel)
        {

            // IsSyncRequired is not in the model, so an update writes false; the display's
            // UpdateMacAddress after a sync relies on that (its saved device predates the clear).
            return new Device
            {
                Id = pDeviceModel.Id,
                DeviceName = pDeviceModel.DeviceName,
                TableNumber = pDeviceModel.TableNumber,
                MacAddress = pDeviceModel.MacAddress,
                Resolution = pDeviceModel.Resolution,
                IsActive = pDeviceModel.IsActive,
                CreatedBy = pDeviceModel.CreatedBy,
                CreatedDate = pDeviceModel.CreatedDate,
                UpdatedBy = pDeviceModel.UpdatedBy,
                UpdatedDate = pDeviceModel.UpdatedDate,
                IsLandscape=pDeviceModel.IsLandscape,
                ThemeId = pDeviceModel.ThemeId,
                AliveTimeStamp = pDeviceModel.AliveTimeStamp,
            };
        }


        /// <summary>
        /// Convert Device Model To Front Device Model
        /// </summary>
        /// <param name="pDeviceModel"></param>
        /// <returns></returns>
        public MonitorDevice ConvertDeviceModelToFrontDeviceModel(DeviceModel pDeviceModel)
        {
            // Copies the same fields as ConvertDeviceObjectToDeviceModel except AliveTimeStamp,
            // which MonitorDevice does not receive here. pDeviceModel must not be null, since
            // there is no check.
            MonitorDevice lFrontDeviceModel = new MonitorDevice();
            lFrontDeviceModel.Id = pDeviceModel.Id;
            lFrontDeviceModel.DeviceName = pDeviceModel.DeviceName;
            lFrontDeviceModel.TableNumber = pDeviceModel.TableNumber;
            lFrontDeviceModel.MacAddress = pDeviceModel.MacAddress;
            lFrontDeviceModel.Resolution = pDeviceModel.Resolution;
            lFrontDeviceModel.IsActive = pDeviceModel.IsActive;
            lFrontDeviceModel.CreatedBy = pDeviceModel.CreatedBy;
            lFrontDeviceModel.CreatedDate = pDeviceModel.CreatedDate;
            lFrontDeviceModel.UpdatedBy = pDeviceModel.UpdatedBy;
            lFrontDeviceModel.UpdatedDate = pDeviceModel.UpdatedDate;
            lFrontDeviceModel.IsLandscape = pDeviceModel.IsLandscape;
            lFrontDeviceModel.ThemeId = pDeviceModel.ThemeId;
            // A device with no theme gets no Theme. A new ThemeManager is created for each device.
            if (lFrontDeviceModel.ThemeId.HasValue)
                lFrontDeviceModel.Theme = new ThemeManager().SelectTheme(lFrontDeviceModel.ThemeId.Value);

            return lFrontDeviceModel;

        }

        /// <summary>
        /// SelectDeviceName
        /// </summary>
        /// <returns></returns>
        public Dictionary<string, object> SelectDeviceName()
        {
         using (EFUnitOfWork lEFUnitOfWork = new EFUnitOfWork())
            {
                using (DeviceDataHandler lDeviceDataHandler = new DeviceDataHandler(lEFUnitOfWork.DataContainer))
                {
                    // Returns the handler's dictionary unchanged: string keys with untyped object
                    // values, as the handler builds them.
                    return lDeviceDataHandler.SelectDeviceName();
                }
            }
        }

        /// <summary>
        /// Get Alive Status of devices
        /// </summary>
        /// <param name="pDeviceID"></param>
        /// <returns></returns>
        public bool GetAliveStatusOfDevices(int pDeviceID)
        {
            DateTime? lLastDateTime;

            using (EFUnitOfWork lEFUnitOfWork = new EFUnitOfWork())
            {
                using (DeviceDataHandler lDeviceDataHandler = new DeviceDataHandler(lEFUnitOfWork.DataContainer))
                {
                    lLastDateTime = lDeviceDataHandler.SelectAliveTimeStamp(pDeviceID);
                }
            }

            // A missing stamp counts as not alive.
            if (lLastDateTime.HasValue)
            {
               
                DateTime lValidDateTime = lLastDateTime.Value;
                // Elapsed time is measured from local DateTime.Now, so the stored stamp must be in
                // local time for the window below to mean what it says.
                TimeSpan lElapsedTime = DateTime.Now.Subtract(lValidDateTime);
                // The threshold is 4*15+2 = 62 seconds. A stamp 61 s old counts as alive, and one
                // 62 s or older does not. A stamp in the future gives a negative elapsed time, so
                // it also counts as alive.
                TimeSpan lThresholdTime = new TimeSpan(0, 0, 4*15 + 2);
                if (lElapsedTime >= lThresholdTime)
                    return false;
                else return true;
            }

            else return false;
        }

        /// <summary>
        /// Read-only lookup by MAC address with no commit. It returns the flag that
        /// UpdateIsSyncRequiredFlagByMACAddress sets.
        /// </summary>
        public bool CheckIfSyncRequired(string pMACAddress)
        {
            using (EFUnitOfWork lEFUnitOfWork = new EFUnitOfWork ())
            {
                using (DeviceDataHandler lDeviceDataHandler = new DeviceDataHandler(lEFUnitOfWork.DataContainer))
                {
                    return lDeviceDataHandler.CheckIfSyncRequired(pMACAddress);
                }
            }
        }

        /// <summary>
        /// SelectDevice
        /// </summary>
        /// <param name="sDeviceName"></param>
        /// <returns></returns>
        public DeviceModel SelectDevice(string sDeviceName)
        {
            Device lDevice;
            using (EFUnitOfWork lEFUnitOfWork = new EFUnitOfWork())
            {
                using (DeviceDataHandler lDeviceDataHandler = new DeviceDataHandler(lEFUnitOfWork.DataContainer))
                {
                    // Looks up by name instead of by id. A null from the handler comes back to the
                    // caller as null.
                    lDevice = lDeviceDataHandler.SelectDevice(sDeviceName);
                }
            }
            return ConvertDeviceObjectToDeviceModel(lDevice);
        }
        /// <summary>
        /// Expects an existing id: if the handler returns null, the converter returns null and
        /// reading DeviceName throws a NullReferenceException. A full DeviceModel is built only to
        /// read its name.
        /// </summary>
        public string SelectDeviceNameFromId(int id)
        {
            Device lDevice;
            using (EFUnitOfWork lEFUnitOfWork = new EFUnitOfWork())
            {
                using (DeviceDataHandler lDeviceDataHandler = new DeviceDataHandler(lEFUnitOfWork.DataContainer))
                {
                    lDevice = lDeviceDataHandler.SelectDevice(id);
                }
            }
             return  ConvertDeviceObjectToDeviceModel(lDevice).DeviceName;
        }
    }
}
