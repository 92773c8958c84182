/*
 * Entity for a user account with login, name, email, audit fields and status flags.
 */
namespace EvdeLor.DAL.Objects
{
    using System;
    
    public partial class User
    {
        public User()
        {
            // New users start visible. IsActive is left null.
            this.IsVisible = true;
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
        /// <summary>
        /// Nullable, so a loaded row can still have no value even though the constructor sets true.
        /// </summary>
        public Nullable<bool> IsVisible { get; set; }
    }
}
