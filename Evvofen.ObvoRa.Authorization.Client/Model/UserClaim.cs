// Part of the authorization REST client, written for Evvofen.ObvoRa.SMC.Web (the repository lacks it).
using System.Collections.Generic;

namespace Evvofen.ObvoRa.Authorization.Client.Model
{
    /// <summary>
    /// A claim (a permission) held by a user, with the values it holds it for (e.g. "Local").
    /// </summary>
    public class UserClaim
    {
        public string ClaimName { get; set; }

        public List<string> ClaimValues { get; set; }
    }
}
