using System.Collections.Generic;
using System.Linq;
using EvdeLor.DAL.Base;
using EvdeLor.DAL.DataContext;
using EvdeLor.DAL.Objects;


namespace EvdeLor.DAL.DataHandlers
{
    /// <summary>
    /// Data handler for users
    /// </summary>
    public class UsersDataHandler : GenericDataHandler<User>
    {

        public UsersDataHandler(EvdeLorScreenEntities db)
            : base(db)
        {

        }

        /// <summary>
        /// insert pUser details to database
        /// </summary>
        /// <param name="pUser"></param>
        public void InsertUsers(User pUser)
        {
            // New users always start active; inactive users cannot be found by login or username.
            pUser.IsActive = true;
            base.Add(pUser);
        }

        /// <summary>
        /// update pUser Detail change to database
        /// </summary>
        /// <param name="pUser"></param>
        public void UpdateUsers(User pUser)
        {
            // Marks the whole user as modified; nothing is written until SaveChanges is called.
            base.Attach(pUser);
        }

        /// <summary>
        /// Select All Active Users
        /// </summary>
        /// <returns></returns>
        public IEnumerable<User> SelectAllUsers()
        {
            return base.Find(o => o.IsActive == true);
        }

        /// <summary>
        /// Select Users By Id
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public User SelectOne(int id)
        {
            // Overloads the base SelectOne; returns null for inactive or unknown ids, and throws if
            // several rows match.
            return base.SelectOne(o => o.Id == id && o.IsActive == true);
        }

        /// <summary>
        /// Get User Details from Username
        /// </summary>
        /// <param name="sUsername"></param>
        /// <returns></returns>
        public User GetUserFromUserName(string sUsername)
        {
            // Exact username match, unlike ValidateLogin, which ignores case and surrounding
            // spaces.
            return base.SelectOne(o => o.Username == sUsername && o.IsActive == true);
        }

        public User ValidateLogin(string sUsername)
        {
            // A null sUsername throws here; the comparison is case and space insensitive, so
            // several users may match.
            var lsUsers = base.Find(o => o.Username.ToLower().Trim() == sUsername.ToLower().Trim() && o.IsActive == true).ToList();
            if (lsUsers == null || lsUsers.Count == 0)
            {
                return null;
            }
            // Only the first match is returned; with several matches the order is not defined.
            return lsUsers[0];
        }

    }
}
