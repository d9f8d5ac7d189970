namespace Evvofen.ObvoRa.ConfigurationObjects.Interfaces
{
    using Evvofen.ObvoRa.Model;
    using Evvofen.GUI.Interfaces;

    /// <summary>
    /// A user group in one parent system. It is a view model and also parses its serialized
    /// UserGroup model.
    /// </summary>
    public interface IUserGroup : IEvvofenViewModelBase, IModelParser<UserGroup>
    {
        /// <summary>
        /// Gets the parent system
        /// </summary>
        IVacs ParentSystem { get; }

        /// <summary>
        /// Gets or sets the user group's ID number
        /// </summary>
        int ID { get; set; }

        /// <summary>
        /// Gets or sets the user group's full name
        /// </summary>
        string Name { get; set; }

        /// <summary>
        /// Gets or sets the user group's abbreviation
        /// </summary>
        string Abbreviation { get; set; }
    }
}
