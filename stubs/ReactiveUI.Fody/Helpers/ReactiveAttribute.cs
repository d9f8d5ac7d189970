// Stands in for ReactiveUI.Fody.Helpers (not served by any registry): the attribute that the
// ReactiveUI.Fody weaver (stubs/ReactiveUI.Fody/Weaver) looks for.
using System;

namespace ReactiveUI.Fody.Helpers
{
    /// <summary>Marks an auto-property whose setter the weaver turns into RaiseAndSetIfChanged.</summary>
    [AttributeUsage(AttributeTargets.Property | AttributeTargets.Field)]
    public sealed class ReactiveAttribute : Attribute
    {
    }
}
