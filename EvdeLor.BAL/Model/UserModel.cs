/*
 * User account record with credentials, name, email and audit fields, active by default, with a
 * ConfirmPassword value alongside Password.
 */
using System;

namespace EvdeLor.BAL.Model
{
    public class UserModel : ICloneable
    {
        public UserModel()
        {
            IsActive = true;
        }
        public int Id { get; set; }
        public string Username { get; set; }
        public string Password { get; set; }
        public string FirstName { get; set; }
        public string LastName { get; set; }
        public string EmailAddress { get; set; }
        public Nullable<int> CreatedBy { get; set; }
        public Nullable<System.DateTime> CreatedDate { get; set; }
        public Nullable<int> UpdatedBy { get; set; }
        public Nullable<System.DateTime> UpdatedDate { get; set; }
        public Nullable<bool> IsActive { get; set; }
        public string ConfirmPassword { get; set; }

        #region ICloneable Members
        /// <summary>
        /// Shallow copy; all fields are values or strings, so the copy can be edited without
        /// touching the original.
        /// </summary>
        public object Clone()
        {
            return this.MemberwiseClone();
        }
        #endregion
    }
}
