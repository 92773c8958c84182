/*
 * Business-layer create, read, update, soft-delete and login for users. Passwords are encrypted
 * with SecurityHandler under AppConstant.SECURITY_KEY before every write and decrypted after every
 * read. As a result, models hold plain text while stored entities hold Base64 ciphertext. Each
 * call uses its own EFUnitOfWork and UsersDataHandler. ValidateLogin records the matched entity as
 * ConfigurationManager.CurrentUser, whose Id later fills CreatedBy and UpdatedBy.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using EvdeLor.BAL.Model;
using EvdeLor.BAL.Utils;
using EvdeLor.DAL.DataHandlers;
using EvdeLor.DAL.Objects;
using EvdeLor.BAL.Helper;

namespace EvdeLor.BAL.Managers
{
    public class UserManager
    {
        public int InsertUsers(UserModel pUserModel)
        {
            User oUser;
            using (EFUnitOfWork oEFUnitOfWork = new EFUnitOfWork())
            {
                using (UsersDataHandler oUserDataHandler = new UsersDataHandler(oEFUnitOfWork.DataContainer))
                {

                    pUserModel.CreatedBy = ConfigurationManager.CurrentUser.Id;
                    pUserModel.CreatedDate = DateTime.Now;
                    oUser = ConvertUserModelToUserObject(pUserModel);
                    // Only the entity is encrypted, so pUserModel keeps its plain password after
                    // insert. A null password fails to encrypt, and Convert.ToString stores it as
                    // an empty string.
                    oUser.Password = Convert.ToString(SecurityHandler.Encrypt(oUser.Password, AppConstant.SECURITY_KEY));
                    oUserDataHandler.InsertUsers(oUser);
                    oEFUnitOfWork.CommitChanges();
                }
            }
            return oUser.Id;
        }

        public void UpdateUsers(UserModel pUserModel)
        {
            User oUser;
            using (EFUnitOfWork oEFUnitOfWork = new EFUnitOfWork())
            {
                using (UsersDataHandler oUserDataHandler = new UsersDataHandler(oEFUnitOfWork.DataContainer))
                {
                    // getting the normal password before encrypting it.
                    string password = pUserModel.Password;
                    // Here the model itself is overwritten with ciphertext and restored at the
                    // end, so the caller's object is left with its plain password. If a later step
                    // throws, the restore is skipped and the model keeps the ciphertext. A null
                    // password makes Encrypt return null and ToString throw.
                    pUserModel.Password = SecurityHandler.Encrypt(pUserModel.Password, AppConstant.SECURITY_KEY).ToString();

                    pUserModel.UpdatedBy = ConfigurationManager.CurrentUser.Id;
                    pUserModel.UpdatedDate = DateTime.Now;
                    oUser = ConvertUserModelToUserObject(pUserModel);
                    oUserDataHandler.UpdateUsers(oUser);
                    oEFUnitOfWork.CommitChanges();

                    pUserModel.Password = password;
                    
                }
            }
        }

        public void DeleteUsers(int id)
        {
            // Soft delete via SelectUser and UpdateUsers: the password is decrypted and then
            // re-encrypted with the same key in ECB mode, so the stored text is unchanged. If the
            // stored value fails to decrypt, it comes back empty and the encrypted empty string
            // replaces it.
            UserModel oUserModelObj = SelectUser(id);
            if (oUserModelObj.IsActive == true)
            {
                oUserModelObj.IsActive = false;
                UpdateUsers(oUserModelObj);
            }
            
        }

        public List<UserModel> SelectAllUsers()
        {
            UserModel oUserModel;

            List<UserModel> oUsers = new List<UserModel>();

            List<User> oUserList;
            using (EFUnitOfWork oEFUnitOfWork = new EFUnitOfWork())
            {
                using (UsersDataHandler oUserDataHandler = new UsersDataHandler(oEFUnitOfWork.DataContainer))
                {
                    // ToList loads the rows before disposal, so decryption below runs on entities
                    // already in memory.
                    oUserList =  oUserDataHandler.SelectAllUsers().ToList();
                }
            }
            foreach (User item in oUserList)
            {
                oUserModel = ConvertUserObjectToUserModel(item);
                // A row that fails to decrypt yields null, which Convert.ToString turns into an
                // empty string, so one bad row does not stop the list.
                object decryptedPassword = SecurityHandler.Decrypt(oUserModel.Password, AppConstant.SECURITY_KEY);
                oUserModel.Password = Convert.ToString(decryptedPassword);
                oUsers.Add(oUserModel);
            }
            return oUsers;
        }

        public UserModel SelectUser(int id)
        {
            User oUser;
            using (EFUnitOfWork oEFUnitOfWork = new EFUnitOfWork())
            {
                using (UsersDataHandler oUserDataHandler = new UsersDataHandler(oEFUnitOfWork.DataContainer))
                {
                    oUser = oUserDataHandler.SelectOne(id);
                }
            }
            var userToReturn =  ConvertUserObjectToUserModel(oUser);
            // As in SelectAllUsers, a password that cannot be decrypted comes back as an empty
            // string.
            var decryptedPassword = SecurityHandler.Decrypt(userToReturn.Password, AppConstant.SECURITY_KEY);
            userToReturn.Password = Convert.ToString(decryptedPassword);
            return userToReturn;
        }

        #region Convert

        /// <summary>
        /// This method used to convert user to model object
        /// </summary>
        /// <param name="pUser"></param>
        public UserModel ConvertUserObjectToUserModel(User pUser)
        {
            // Copies the password exactly as stored, still encrypted. The methods in this class
            // decrypt it afterwards.
            return new UserModel
            {

                Id = pUser.Id,
                FirstName = pUser.FirstName,
                LastName = pUser.LastName,
                EmailAddress = pUser.EmailAddress,
                Username = pUser.Username,
                Password = pUser.Password,
                IsActive = pUser.IsActive,
                CreatedBy = pUser.CreatedBy,
                CreatedDate = pUser.CreatedDate,
                UpdatedBy =pUser.UpdatedBy,
                UpdatedDate =pUser.UpdatedDate
            };
        }

        /// <summary>
        /// This method used to convert user model to user object
        /// </summary>
        /// <param name="pUserModel"></param>
        public User ConvertUserModelToUserObject(UserModel pUserModel)
        {
            // Copies the password as given. InsertUsers encrypts it after this mapping, and
            // UpdateUsers before it.
            return new User
            {

                Id = pUserModel.Id,
                FirstName = pUserModel.FirstName,
                LastName = pUserModel.LastName,
                EmailAddress = pUserModel.EmailAddress,
                Username = pUserModel.Username,
                Password = pUserModel.Password,
                IsActive =pUserModel.IsActive,
                CreatedBy = pUserModel.CreatedBy,
                CreatedDate = pUserModel.CreatedDate,
                UpdatedBy = pUserModel.UpdatedBy,
                UpdatedDate = pUserModel.UpdatedDate
            };
        }

        #endregion Convert
        public bool ValidateLogin(UserModel pUserModel)
        {
            User oUser;
            using (EFUnitOfWork oEFUnitOfWork = new EFUnitOfWork())
            {
                using (UsersDataHandler oUserDataHandler = new UsersDataHandler(oEFUnitOfWork.DataContainer))
                {
                    // Looks up by user name only. The password check happens below by decrypting
                    // the stored value.
                    oUser = oUserDataHandler.ValidateLogin(pUserModel.Username);
                }
            }
            // If the stored password cannot be decrypted, Decrypt returns null and the ToString
            // call throws instead of returning false. The comparison is ordinal and
            // case-sensitive, e.g. "Secret1" does not match "secret1".
            if (oUser != null)
            {
                // validating login with password
                string password = SecurityHandler.Decrypt(oUser.Password, AppConstant.SECURITY_KEY).ToString();
                string loginPassword = pUserModel.Password;
                if (password.Equals(loginPassword))
                {
                    // The entity stored here still holds the encrypted password, and its Id is
                    // what the managers stamp into their audit fields.
                    ConfigurationManager.CurrentUser = oUser;
                    return true;
                }
                else
                    return false;

            }
            else
                return false;
               

        }
    }
}
