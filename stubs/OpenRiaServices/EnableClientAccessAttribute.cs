// Stands in for OpenRiaServices.DomainServices.Hosting.EnableClientAccessAttribute (package
// OpenRiaServices.Server, not served by any registry): marks a domain service the host exposes.
using System;

namespace OpenRiaServices.DomainServices.Hosting
{
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = false, Inherited = false)]
    public sealed class EnableClientAccessAttribute : Attribute
    {
    }
}
