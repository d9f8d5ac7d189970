// Stands in for ReactiveUI.Validation: a view model holds a ValidationContext of rules, each rule
// watches one property and is valid when its predicate holds; IsValid() is true while all rules are.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using ReactiveUI.Validation.Abstractions;
using ReactiveUI.Validation.Contexts;
using ReactiveUI.Validation.Helpers;

namespace ReactiveUI.Validation.Abstractions
{
    public interface IValidatableViewModel
    {
        ValidationContext ValidationContext { get; }
    }
}

namespace ReactiveUI.Validation.Helpers
{
    /// <summary>One rule: its current validity and message.</summary>
    public class ValidationHelper : IDisposable
    {
        private readonly IDisposable _subscription;
        private readonly BehaviorSubject<bool> _isValid = new BehaviorSubject<bool>(true);

        public ValidationHelper(IObservable<(bool IsValid, string Message)> states)
        {
            _subscription = states.Subscribe(s =>
            {
                Message = s.IsValid ? string.Empty : s.Message;
                _isValid.OnNext(s.IsValid);
            });
        }

        public bool IsValid => _isValid.Value;

        public string Message { get; private set; } = string.Empty;

        public IObservable<bool> ValidationChanged => _isValid.DistinctUntilChanged();

        public void Dispose() => _subscription.Dispose();
    }
}

namespace ReactiveUI.Validation.Contexts
{
    /// <summary>The rules of one view model.</summary>
    public class ValidationContext : IDisposable
    {
        private readonly List<ValidationHelper> _rules = new List<ValidationHelper>();
        private readonly BehaviorSubject<IReadOnlyList<ValidationHelper>> _changed;

        public ValidationContext()
        {
            _changed = new BehaviorSubject<IReadOnlyList<ValidationHelper>>(_rules.ToArray());
        }

        public IReadOnlyList<ValidationHelper> Validations => _rules.ToArray();

        public IObservable<bool> Valid =>
            _changed.Select(rules => rules.Count == 0
                                         ? Observable.Return(true)
                                         : rules.Select(r => r.ValidationChanged).CombineLatest(states => states.All(v => v)))
                    .Switch()
                    .DistinctUntilChanged();

        public bool GetIsValid() => _rules.All(r => r.IsValid);

        public void Add(ValidationHelper rule)
        {
            _rules.Add(rule);
            _changed.OnNext(_rules.ToArray());
        }

        public void Dispose() => _rules.ForEach(r => r.Dispose());
    }
}

namespace ReactiveUI.Validation.Extensions
{
    public static class ValidatableViewModelExtensions
    {
        public static ValidationHelper ValidationRule<TViewModel, TViewModelProp>(
            this TViewModel viewModel,
            Expression<Func<TViewModel, TViewModelProp>> viewModelProperty,
            Func<TViewModelProp, bool> isPropertyValid,
            Func<TViewModelProp, string> message)
            where TViewModel : IReactiveObject, IValidatableViewModel
        {
            var states = viewModel.WhenAnyValue(viewModelProperty)
                                  .Select(value => (isPropertyValid(value), message(value)));
            var rule = new ValidationHelper(states);
            viewModel.ValidationContext.Add(rule);
            return rule;
        }

        public static IObservable<bool> IsValid<TViewModel>(this TViewModel viewModel)
            where TViewModel : IReactiveObject, IValidatableViewModel =>
            viewModel.ValidationContext.Valid;
    }
}
