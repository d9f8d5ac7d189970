/*
 * The non-generic base lets all subunit view models be sorted together by SortString, and the
 * generic form restricts the subunit type to ISubunit.
 */
using Evvofen.ObvoRa.Devices;
using ReactiveUI;

namespace Evvofen.Discover.ViewModels.Subunits;


public abstract class SubunitViewModel : ReactiveObject
{
    public abstract string SortString { get; }
}

public abstract class SubunitViewModel<TSubUnit> : SubunitViewModel
    where TSubUnit : ISubunit
{
}
