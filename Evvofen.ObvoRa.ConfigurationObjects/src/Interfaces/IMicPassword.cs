/*
 * Declares a mic password entry that belongs to a parent system. Its telephone template,
 * IMic528Template, touch mic template and user group are each held twice, as a nullable ID and as
 * the typed object. Phone numbers and an AcceptPhoneLogin flag sit alongside them.
 */
using System.Collections.Generic;
using Evvofen.ObvoRa.ConfigurationObjects.MicTemplates.MS528.Interfaces;
using Evvofen.ObvoRa.ConfigurationObjects.MicTemplates.Touch.Interfaces;
using Evvofen.ObvoRa.ConfigurationObjects.Telephone.Templates.Interfaces;
using Evvofen.GUI.Interfaces;

namespace Evvofen.ObvoRa.ConfigurationObjects.Interfaces
{
    public interface IMicPassword : IModelParser<Evvofen.ObvoRa.Model.MicPassword>, IEvvofenViewModelBase
    {
        IList<string> PhoneNumbers { get; set; }
        IVacs ParentSystem { get; }
        int ID { get; set; }
        string Password { get; set; }
        int? PhoneTemplateID { get; set; }
        ITelephoneTemplate PhoneTemplate { get; set; }
        int? MicTemplateID528 { get; set; }
        IMic528Template MicTemplate528 { get; set; }
        int? TouchMicTemplateID { get; set; }
        ITouchMicTemplate TouchMicTemplate { get; set; }
        int? UserGroupID { get; set; }
        IUserGroup UserGroup { get; set; }
        bool AcceptPhoneLogin { get; set; }
        string Description { get; set; }
    }
}
