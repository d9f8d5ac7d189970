/*
 * Returns the caller's host address, mapping the IPv6 loopback to the IPv4 one.
 */
namespace Evvofen.ObvoRa.SMC
{
    using System;

    public partial class Default : System.Web.UI.Page
    {
        public String GetRequestPath()
        {
            var res = Request.UserHostName;
            if (res == "::1")
                res = "127.0.0.1";
            return res;
        }
    }
}
