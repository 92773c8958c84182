/*
 * Holds process-wide static state for the current user, device and language; CampaignManager
 * stamps CurrentUser into campaign audit fields.
 */
using EvdeLor.BAL.Model;
using EvdeLor.DAL.Objects;
using System;

namespace EvdeLor.BAL.Managers
{  
    public class ConfigurationManager
    {
        private static User _user;
        public static User CurrentUser
        {
            get
            {
                // When no user is set, a new empty User is returned on each read and is not
                // stored.
                if(_user == null)
                   return new User();
                return _user;
            }
            set
            {
                _user = value;
            }
        }
        
        public static Device CurrentDevice
        {
            get; 
            set;
        }

        public static String CurrentLanguage
        {
            get;
            set;
        }
    }
    
}
