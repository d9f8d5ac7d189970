// Part of the authorization REST client, written for Evvofen.ObvoRa.SMC.Web (the repository lacks it).
namespace Evvofen.ObvoRa.Authorization.Client.Model
{
    /// <summary>
    /// A user of the authorization service; PasswordHash holds the AspNet.Identity hash.
    /// </summary>
    public class User
    {
        public User()
        {
        }

        public User(string userId, string userName, string firstName, string lastName, string cellPhone, string email, string passwordHash)
        {
            UserId = userId;
            UserName = userName;
            FirstName = firstName;
            LastName = lastName;
            CellPhone = cellPhone;
            Email = email;
            PasswordHash = passwordHash;
        }

        public string UserId { get; set; }
        public string UserName { get; set; }
        public string FirstName { get; set; }
        public string LastName { get; set; }
        public string CellPhone { get; set; }
        public string Email { get; set; }
        public string PasswordHash { get; set; }
    }
}
