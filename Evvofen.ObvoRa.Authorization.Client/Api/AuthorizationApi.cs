// Part of the authorization REST client, written for Evvofen.ObvoRa.SMC.Web (the repository lacks it): the calls
// Evvofen.ObvoRa.SMC.Web makes, against these paths below the service's base path:
//   GET    users                          all users
//   GET    users/{userName}               one user (404: none)
//   GET    users/email/{email}            the user with that e-mail address (404: none)
//   POST   users                          create a user
//   PUT    users/{userId}                 update a user
//   DELETE users/{userName}               delete a user
//   GET    users/{userName}/claims        the claims a user holds
//   GET    claims                         the claim names
//   GET    roles                          the role (group) names
//   GET    claims/{claim}/{value}/roles   roles mapped to a claim value;  PUT sets them
//   GET    claims/{claim}/{value}/users   users holding a claim value;    PUT sets them (?replace=)
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;
using Evvofen.ObvoRa.Authorization.Client.Client;
using Evvofen.ObvoRa.Authorization.Client.Model;
using Flurl;
using Flurl.Http;

namespace Evvofen.ObvoRa.Authorization.Client.Api
{
    public class AuthorizationApi
    {
        public AuthorizationApi(string basePath)
        {
            BasePath = basePath;
            Configuration = new Configuration();
        }

        public string BasePath { get; }

        public Configuration Configuration { get; set; }

        public List<User> GetUsers() => Call(() => Request("users").GetJsonAsync<List<User>>());

        public User GetUserByName(string userName) => CallOrNull(() => Request("users", userName).GetJsonAsync<User>());

        public User GetUserByEmail(string email) => CallOrNull(() => Request("users", "email", email).GetJsonAsync<User>());

        public void CreateUser(User user) => Call(() => Request("users").PostJsonAsync(user));

        public void UpdateUser(User user) => Call(() => Request("users", user.UserId).PutJsonAsync(user));

        public void DeleteUser(string userName) => Call(() => Request("users", userName).DeleteAsync());

        public List<UserClaim> GetClaimsByUser(string userName) => Call(() => Request("users", userName, "claims").GetJsonAsync<List<UserClaim>>());

        public List<string> GetClaimNames() => Call(() => Request("claims").GetJsonAsync<List<string>>());

        public List<string> GetRoleNames() => Call(() => Request("roles").GetJsonAsync<List<string>>());

        public List<string> GetRolesMappedToClaims(string claimName, string claimValue) => Call(() => Request("claims", claimName, claimValue, "roles").GetJsonAsync<List<string>>());

        public void SetRolesMappedToClaims(string claimName, string claimValue, List<string> roles) => Call(() => Request("claims", claimName, claimValue, "roles").PutJsonAsync(roles));

        public List<string> GetUsersWithClaim(string claimName, string claimValue) => Call(() => Request("claims", claimName, claimValue, "users").GetJsonAsync<List<string>>());

        public void SetClaimForUsers(string claimName, string claimValue, List<string> userNames, bool replace) =>
            Call(() => Request("claims", claimName, claimValue, "users").SetQueryParam("replace", replace ? "true" : "false").PutJsonAsync(userNames));

        private IFlurlRequest Request(params string[] segments) =>
            BasePath.AppendPathSegments(segments).WithBasicAuth(Configuration.Username, Configuration.Password);

        private static T Call<T>(Func<Task<T>> call)
        {
            try
            {
                return call().GetAwaiter().GetResult();
            }
            catch (FlurlHttpException ex)
            {
                throw new ApiException(ex.StatusCode ?? 0, "Authorization service call failed: " + ex.Message, ex);
            }
        }

        private static T CallOrNull<T>(Func<Task<T>> call) where T : class
        {
            try
            {
                return call().GetAwaiter().GetResult();
            }
            catch (FlurlHttpException ex) when (ex.StatusCode == 404)
            {
                return null;
            }
            catch (FlurlHttpException ex)
            {
                throw new ApiException(ex.StatusCode ?? 0, "Authorization service call failed: " + ex.Message, ex);
            }
        }
    }
}
