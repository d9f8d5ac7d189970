using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using System.Windows.Data;

namespace Evvofen.GUI.Tools.DataAnnotations
{
    #region BooleanAllValid

    /// <summary>
    /// Validator to check if an IEnumerable only contains valid IEvvofenViewModelBases.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public sealed class AllValidAttribute : ValidationAttribute
    {
        /// <summary>
        /// Null passes so that this attribute only checks the items; pair it with NotEmpty or
        /// Required when the collection itself must be present.
        /// </summary>
        protected override ValidationResult IsValid(object value, ValidationContext validationContext)
        {
            if (value != null)
            {
                var enumerable = value as IEnumerable;

                // A CollectionViewSource is not itself enumerable, so the items are read from its
                // View; with a null View the type error below is returned.
                if (value is CollectionViewSource)
                {
                    var view = value as CollectionViewSource;
                    enumerable = view.View;
                }

                if (enumerable == null)
                    return new ValidationResult(string.Format("{0} must be an IEnumerable type", validationContext.DisplayName), new[] { validationContext.MemberName });

                // Stops at the first invalid item, so the message lists that item's errors only,
                // not those of later items.
                foreach (var item in enumerable)
                {
                    var results = new List<ValidationResult>();
                    var context = new ValidationContext(item, null, null);
                    // The last argument set to true runs every validation attribute on the item,
                    // not only Required ones. Only the item's own attributes are checked here,
                    // unless its properties carry AllValid or ValidateObject themselves.
                    Validator.TryValidateObject(item, context, results, true);

                    if (!results.Any()) continue;

                    // A null item would throw here, after TryValidateObject has already been
                    // called with it.
                    var objType = item.ToString();

                    if (item is Interfaces.IEvvofenViewModelBase)
                        objType = (item as Interfaces.IEvvofenViewModelBase).DisplayString;

                    // Each error becomes a tab-indented line of the form "item:error" under the
                    // heading. For example, two errors on "Port A" give the heading plus two lines
                    // starting with "\tPort A:".
                    var message = FormatErrorMessage(validationContext.DisplayName) + Environment.NewLine +
                                  string.Join(Environment.NewLine,
                                      results.Select(e => "\t" + objType +
                                              ":" + e.ErrorMessage));
                    return new ValidationResult(message, new[] { validationContext.MemberName });
                }
            }

            return ValidationResult.Success;
        }

        public override string FormatErrorMessage(string name)
        {
            return string.Format(GuiStrings.ErrorParams_AllMustBeValid, name);
        }
    }
    #endregion

    #region CommonSizedAttributes

    [AttributeUsage(AttributeTargets.Property)]
    public class FieldSizeAttribute : Attribute
    {
        public int Width { get; set; }

        /// <summary>
        /// Internal, so widths come only from subclasses in this assembly, such as Small (75) and
        /// Medium (250).
        /// </summary>
        internal FieldSizeAttribute(int width)
        {
            Width = width;
        }
    }
    #endregion

    #region Hidden
    [AttributeUsage(AttributeTargets.Property | AttributeTargets.Method)]
    public sealed class HiddenAttribute : Attribute
    {
    }
    #endregion

    #region MediumField

    public sealed class MediumFieldAttribute : FieldSizeAttribute
    {
        public MediumFieldAttribute() : base(250) { }
    }

    #endregion

    #region NotEmpty

    /// <summary>
    /// Validator to verify that the collection is not empty
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public sealed class NotEmptyAttribute : ValidationAttribute
    {
        protected override ValidationResult IsValid(object value, ValidationContext context)
        {
            // Only IList counts; any other enumerable, including a CollectionViewSource, fails as
            // empty, and so does null.
            var list = value as IList;

            return list != null && list.Count > 0
                ? ValidationResult.Success
                : new ValidationResult(FormatErrorMessage(context.DisplayName));
        }

        public override string FormatErrorMessage(string name)
        {
            return string.Format("{0} cannot be empty", name);
        }
    }


    #endregion

    #region RelatedProperty

    /// <summary>
    /// Define a related property for viewmodels to trigger updates to models outside of the complex type. e.g.
    /// ModelInfo and ModelInfoViewModel have a complex relationship that means calls on INotifyPropertyChanged from clients of
    /// ModelInfo/ModelInfoViewModel need to trigger INotifyPropertyChange events in ModelInfo as well.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public sealed class RelatedPropertyAttribute : Attribute
    {
        public RelatedPropertyAttribute(string propertyName)
        {
            PropertyName = propertyName;
        }

        public string PropertyName { get; }
    }

    #endregion

    #region Resettable
    [AttributeUsage(AttributeTargets.Property)]
    public sealed class ResettableAttribute : Attribute
    {
    }
    #endregion

    #region SmallField
    public sealed class SmallFieldAttribute : FieldSizeAttribute
    {
        public SmallFieldAttribute() : base(75) { }
    }
    #endregion

    #region StandAloneField
    /// <summary>
    /// Attribute identifying the field belongs on its own row
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public sealed class StandaloneField : Attribute
    {
    }
    #endregion

    #region UniqueInOwner

    /// <summary>
    /// validator to check a string is unique within a list of strings inside another class
    /// </summary>
    public sealed class UniqueInOwnerAttribute : ValidationAttribute
    {
        /// <summary>
        /// Provide a path to an object that contains a property named as MemberPath of type IEnumerable of Strings
        /// </summary>
        /// <param name="ownerMemberPath"></param>
        public UniqueInOwnerAttribute(string ownerMemberPath, params string[] collectionMemberPaths)
        {
            // Lookup by member name is on by default; set it to false in the attribute usage to
            // change that.
            UseMemberNameInLookup = true;
            OwnerMemberPath = ownerMemberPath;
            CollectionMemberPaths = collectionMemberPaths;
        }

        public Type ResourceType { get; set; }
        public string OwnerDisplayName { get; set; }
        public string CollectionDisplayName { get; set; }

        /// <summary>
        /// If true (default), we use the name of the current member the validator is used on to lookup in the owner collection
        /// </summary>
        public bool UseMemberNameInLookup { get; set; }
        /// <summary>
        /// Get the path to the collection of strings
        /// </summary>
        public string[] CollectionMemberPaths { get; }
        /// <summary>
        /// Get the path to the owning object (that can access collectionMember
        /// </summary>
        private string OwnerMemberPath { get; }


        private string ErrorString(string propertyName)
        {
            // The owner and collection names are resource keys, not display text; they are only
            // used when ResourceType and both keys are set and both resolve to non-blank strings,
            // otherwise the plain uniqueness message is used.
            if (ResourceType != null && !string.IsNullOrWhiteSpace(OwnerDisplayName) &&
                !string.IsNullOrWhiteSpace(CollectionDisplayName))
            {
                // A new ResourceManager is built on every call, and no caching is done.
                var manager = new System.Resources.ResourceManager(ResourceType);
                var ownerName = manager.GetString(OwnerDisplayName);
                var collectionName = manager.GetString(CollectionDisplayName);

                if (!string.IsNullOrWhiteSpace(ownerName) && !string.IsNullOrWhiteSpace(collectionName))
                    return string.Format(GuiStrings.ErrorParams_UniqueParentAndCollection, propertyName, ownerName,
                        collectionName);
            }

            return string.Format(GuiStrings.ErrorParams_Unique, propertyName);
        }


        public string IgnoreMemberPath { get; set; }
    }

    #endregion

    #region ValidateObject
    public class ValidateObjectAttribute : ValidationAttribute
    {
        protected override ValidationResult IsValid(object value, ValidationContext validationContext)
        {
            if (value == null)
                return ValidationResult.Success;

            List<ValidationResult> results = new List<ValidationResult>();
            // A null value would make the ValidationContext constructor throw, so like AllValid
            // this attribute passes null.
            ValidationContext context = new ValidationContext(value, null, null);
            Validator.TryValidateObject(value, context, results, true);
            if (results.Count != 0)
            {
                // MemberNames is an IEnumerable, so interpolating it prints its type name rather
                // than the names; the error text is what identifies each failure.
                var compositeResults = new CompositeValidationResult($"Validation for {validationContext.DisplayName ?? validationContext.MemberName} failed: {String.Join(", ", results.Select(r => String.Join(", ", ($"{r.MemberNames}: {r.ErrorMessage}"))))}");
                // The nested results are kept on the composite so that callers can walk through
                // them one by one instead of parsing the joined message.
                results.ForEach(compositeResults.AddResult);
                
                return compositeResults;
            }

            return ValidationResult.Success;
        }
    }


    public class CompositeValidationResult : ValidationResult
    {
        /// <summary>
        /// Filled only through AddResult; Results exposes the same list, not a copy.
        /// </summary>
        private readonly List<ValidationResult> _results = new List<ValidationResult>();

        public IEnumerable<ValidationResult> Results
        {
            get { return _results; }
        }

        public CompositeValidationResult(string errorMessage) : base(errorMessage) { }
        public CompositeValidationResult(string errorMessage, IEnumerable<string> memberNames) : base(errorMessage, memberNames) { }
        /// <summary>
        /// Copies the message and member names of an existing result but not its nested results.
        /// </summary>
        protected CompositeValidationResult(ValidationResult validationResult) : base(validationResult) { }

        public void AddResult(ValidationResult validationResult)
        {
            _results.Add(validationResult);
        }
    }

    #endregion

    #region VisibilityControlledAttribute

    /// <summary>
    /// Validator which controls visibility of a field based on another property.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public sealed class VisibilityControlledAttribute : Attribute
    {
        /// <summary>
        /// Name of the property to control. (Does not need to be on the same object as the attribute)
        /// </summary>
        /// <param name="memberName"></param>
        public VisibilityControlledAttribute(string memberName)
        {
            // The name is stored as given and not checked here, so a misspelled name is not
            // reported by this attribute.
            MemberName = memberName;
        }

        public string MemberName { get; set; }
    }

    #endregion
}
