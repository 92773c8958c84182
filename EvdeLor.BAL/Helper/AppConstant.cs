/*
 * Holds the shared key text that UserManager passes to SecurityHandler to encrypt and decrypt user
 * passwords.
 */
namespace EvdeLor.BAL.Helper
{
    public class AppConstant
    {
        public static string SECURITY_KEY = "<SECURITY_KEY>";
    }
}
