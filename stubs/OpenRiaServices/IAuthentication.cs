// Stands in for OpenRiaServices' application-services contracts IAuthentication<T> and IUser
// (package OpenRiaServices.Server, not served by any registry): the members Evvofen.ObvoRa.SMC.Web implements.
using System.Collections.Generic;

namespace OpenRiaServices.DomainServices.Server.ApplicationServices
{
    public interface IUser
    {
        string Name { get; set; }

        IEnumerable<string> Roles { get; set; }
    }

    public interface IAuthentication<T> where T : IUser
    {
        T GetUser();

        T Login(string userName, string password, bool isPersistent, string customData);

        T Logout();

        void UpdateUser(T user);
    }
}
