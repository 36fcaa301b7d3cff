/*
 * Carries a user name and password pair as a plain settable data holder.
 */
namespace Seltatec.SharedKernal.Data
{
    public class AuthenticationData
    {
        public string UserName { get; set; }
        public string Password { get; set; }
    }
}
