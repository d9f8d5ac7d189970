/*
 * Manages user accounts keyed by user name (add, fetch, edit, delete) and sets permissions through
 * a separate UserPermissions object.
 */
using Evvofen.ObvoRa.SMC.Web.Entities;

namespace Evvofen.ObvoRa.SMC.Web.Repositories.Interfaces
{
    public interface IAuthorizationRepository
    {
        GenericResponse AddUser(User newUser);
        User GetUser(string userName);
        GenericResponse EditUser(User user);
        GenericResponse DeleteUser(string userName);
        GenericResponse SetUserPermissions(UserPermissions permissions);
    }
}
