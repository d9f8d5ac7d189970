/*
 * Authenticates users for an OpenRiaServices client in one of two ways, chosen by the
 * Authorization_UseRoleMaps setting: Windows domain credential validation, or checking a password
 * hash fetched from the authorization REST API. Both ways build an ApplicationUser whose roles
 * come from that API's claims, so the API client is needed even on the domain path. The API client
 * and the domain context are created lazily and held in static fields shared by every service
 * instance. Login reports failure by returning null instead of throwing, while GetUser and Logout
 * always return an empty anonymous user.
 */
namespace Evvofen.ObvoRa.SMC.Web.Services
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Security.Principal;
    using Evvofen.ObvoRa.SMC.Web.Entities;
    using Microsoft.AspNet.Identity;
    using OpenRiaServices.DomainServices.Hosting;
    using OpenRiaServices.DomainServices.Server;
    using OpenRiaServices.DomainServices.Server.ApplicationServices;

    // Implements application logic using the ApplicationUser context.

    [EnableClientAccess]
    public class AuthenticationService : DomainService, IAuthentication<ApplicationUser>
    {
        public const string RoleMapAdvanced = "GCK Advanced Users";

        public const string RoleMapInstaller = "GCK Installers";
        public const string RoleMapUser = "GCK Users";
        private static Evvofen.ObvoRa.Authorization.Client.Api.AuthorizationApi authApi;
        /// <summary>
        /// One static hasher is shared by Login, VerifyHashedPassword and HashPassword, so hashes
        /// produced by HashPassword are in the format Login verifies.
        /// </summary>
        private static readonly IPasswordHasher PasswordHasher = new PasswordHasher();
        public static readonly TimeSpan OperationsTimeout = TimeSpan.FromSeconds(10);
        private static System.DirectoryServices.AccountManagement.PrincipalContext _domainContext;
        /// <summary>
        /// Serializes domain credential checks across requests; Login holds it both while
        /// validating and while looking up the principal.
        /// </summary>
        private static readonly object DomainContextLock = new object();

        #region  properties

        public static Evvofen.ObvoRa.Authorization.Client.Api.AuthorizationApi AuthApi
        {
            // Built by GetAuthApi on first access and reused for all later calls.
            get { return authApi ?? (authApi = GetAuthApi()); }
        }

        public static bool VerifyHashedPassword(string passwordHash, string password)
        {
            // Only Failed maps to false, so a hash that verifies but needs rehashing
            // (SuccessRehashNeeded) still counts as a match.
            PasswordVerificationResult result = PasswordHasher.VerifyHashedPassword(passwordHash, password);

            return result != PasswordVerificationResult.Failed;
        }

        private static Evvofen.ObvoRa.Authorization.Client.Api.AuthorizationApi GetAuthApi()
        {
            // The base path comes from application settings, and a username and password are set
            // on the client's Configuration for its own API calls.
            return new ObvoRa.Authorization.Client.Api.AuthorizationApi
            (
                global::Evvofen.ObvoRa.SMC.Web.Properties.Settings.Default.AuthorizationService_RESTPath
            )
            {
                Configuration = { Username = "<API_USERNAME>", Password = @"<API_PASSWORD>" }
            };
        }

        private static bool UseRoleMaps
        {
            get { return global::Evvofen.ObvoRa.SMC.Web.Properties.Settings.Default.Authorization_UseRoleMaps; }
        }

        #endregion

        public ApplicationUser GetUser()
        {
            // No session lookup happens here; callers always get the same empty user that Logout
            // returns.
            return this.GetAnonymousUser();
        }

        private static System.DirectoryServices.AccountManagement.PrincipalContext DomainContext
        {
            // GetDomainContext logs and returns null on failure, and because of the ?? creation is
            // retried on each later access until it succeeds.
            get { return _domainContext ?? (_domainContext = GetDomainContext()); }
        }

        public ApplicationUser Login(string userName, string password, bool isPersistent, string customData)
        {
            try
            {
                if (UseRoleMaps)
                {
                    try
                    {
                        string user = userName.Split('\\', '/').Last();

                        lock (DomainContextLock)
                        {
                            if (DomainContext.ValidateCredentials(user, password))
                            {
                                // Reads the field directly; it is already set because the
                                // DomainContext property was read on the line above.
                                System.DirectoryServices.AccountManagement.UserPrincipal domainPrincipal = System.DirectoryServices.AccountManagement.UserPrincipal.FindByIdentity(_domainContext, userName);

                                return this.GetDomainUser(domainPrincipal, userName);
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        // Any exception on this path is logged with the login details and control
                        // falls through to return null.
                        Logging.Logger.Info(@"Login: {UserName}, Persistent:{IsPersistent} [{CustomData}]", Logging.Logger.LogParams(userName, isPersistent, customData));
                        Logging.Logger.Exception(ex);
                    }
                }
                else
                {
                    try
                    {
                        // A null result means the name is unknown, and Login then returns null.
                        ObvoRa.Authorization.Client.Model.User apiUser = AuthApi.GetUserByName(userName);

                        if (apiUser != null)
                        {
                            PasswordVerificationResult result = PasswordHasher.VerifyHashedPassword(apiUser.PasswordHash, password);

                            // The display name is trimmed, so FirstName "" and LastName "Smith"
                            // give "Smith".
                            if (result == PasswordVerificationResult.Success || result == PasswordVerificationResult.SuccessRehashNeeded)
                            {
                                return new ApplicationUser
                                {
                                    Name = userName,
                                    DisplayName = (apiUser.FirstName + " " + apiUser.LastName).Trim(),
                                    Roles = GetRoles(userName)
                                };
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        Logging.Logger.Info(@"Login: {UserName}, Persistent:{IsPersistent} [{CustomData}]", Logging.Logger.LogParams(userName, isPersistent, customData));
                        Logging.Logger.Exception(ex);
                    }
                }
            }
            catch (Exception ex)
            {
                Logging.Logger.Exception(ex);
            }

            // Reached on wrong credentials, an unknown user, or any logged exception; null tells
            // the caller the login failed.
            return null;
        }

        public ApplicationUser Logout()
        {
            return this.GetAnonymousUser();
        }

        public void UpdateUser(ApplicationUser user)
        {
            throw new NotSupportedException();
        }

        static System.DirectoryServices.AccountManagement.PrincipalContext GetDomainContext()
        {
            try
            {
                // Binds to the domain of the machine the service runs on.
                return new System.DirectoryServices.AccountManagement.PrincipalContext(System.DirectoryServices.AccountManagement.ContextType.Domain);
            }
            catch (Exception ex)
            {
                Logging.Logger.Exception(ex);
            }

            return null;
        }

        private ApplicationUser GetAnonymousUser()
        {
            // An empty name and zero roles stand for an unauthenticated user.
            ApplicationUser result =
                new ApplicationUser
                {
                    Name = string.Empty,
                    DisplayName = string.Empty,
                    Roles = new string[0]
                };

            return result;
        }

        private List<string> GetRoles(string userName)
        {
            List<ObvoRa.Authorization.Client.Model.UserClaim> allClaims = AuthApi.GetClaimsByUser(userName);

            // Keeps only claims whose values include "Local" and returns their names as roles;
            // claims A{Local,Remote} and B{Remote} yield ["A"].
            return allClaims.Where(c => c.ClaimValues.Contains("Local")).Select(c => c.ClaimName).ToList();
        }

        private ApplicationUser GetDomainUser(System.DirectoryServices.AccountManagement.UserPrincipal domainPrincipal, string username)
        {
            ApplicationUser result = new ApplicationUser
            {
                Name = username,
                DisplayName = domainPrincipal.DisplayName
            };

            if (string.IsNullOrWhiteSpace(result.DisplayName))
            {
                result.DisplayName = result.Name;
            }

            if (string.IsNullOrWhiteSpace(result.DisplayName))
            {
                result.DisplayName = domainPrincipal.SamAccountName;
            }

            if (string.IsNullOrWhiteSpace(result.DisplayName))
            {
                result.DisplayName = "Unknown User";
            }

            // Roles come from API claims even for domain users, keyed by the full login name.
            result.Roles = GetRoles(username);

            return result;
        }

        /// <summary>
        /// Produces hashes in the same format that Login and VerifyHashedPassword accept.
        /// </summary>
        public static string HashPassword(string password)
        {
            return PasswordHasher.HashPassword(password);
        }
    }
}
