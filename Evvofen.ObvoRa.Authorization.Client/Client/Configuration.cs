// Part of the authorization REST client, written for Evvofen.ObvoRa.SMC.Web (the repository lacks it).
namespace Evvofen.ObvoRa.Authorization.Client.Client
{
    /// <summary>
    /// Credentials sent with every call as HTTP basic authentication.
    /// </summary>
    public class Configuration
    {
        public string Username { get; set; }

        public string Password { get; set; }
    }
}
