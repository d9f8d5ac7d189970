namespace Evvofen.ObvoRa.ConfigurationObjects.Telephone.Templates.Interfaces
{
    using Evvofen.ObvoRa.ConfigurationObjects.Interfaces;
    using Evvofen.ObvoRa.Model;

    /// <summary>
    /// A telephone template whose prompts are takes of the parent system.
    /// </summary>
    public interface ITelephoneTemplate : IModelParser<TelephoneTemplate>, ITelephoneTemplateNodeOwner
    {
        int ID { get; set; }

        /// <summary>
        /// The place of the template when the templates are stored; the model holds no order,
        /// so it is 0 unless set and the templates keep their order.
        /// </summary>
        int OrderIndex { get; set; }

        string Description { get; set; }

        /// <summary>
        /// Each prompt is an IVacsTake and can be set on its own.
        /// </summary>
        IVacsTake GreetingPrompt { get; set; }

        IVacsTake TalkPrompt { get; set; }

        IVacsTake PasswordEntryPrompt { get; set; }

        IVacsTake GoodbyePrompt { get; set; }

        IVacsTake EventInitiatedPrompt { get; set; }

        IVacsTake ZoneLookupPrompt { get; set; }

        IVacsTake ZoneGroupLookupPrompt { get; set; }

        IVacsTake EventLookupPrompt { get; set; }

        IVacsTake AccessCodeLookupPrompt { get; set; }

        IVacsTake InvalidEntryPrompt { get; set; }

        IVacsTake IncorrectPasswordPrompt { get; set; }

        IVacsTake WaitingOnHostPrompt { get; set; }

        IVacsTake CannotStartAnnouncementPrompt { get; set; }

        IVacsTake ErrorOccurredPrompt { get; set; }

        /// <summary>
        /// Read-only here, with no setter.
        /// </summary>
        bool CanEdit { get; }

        ITelephoneTemplateNode CurrentlySelectedTemplateNode { get; set; }
    }
}
