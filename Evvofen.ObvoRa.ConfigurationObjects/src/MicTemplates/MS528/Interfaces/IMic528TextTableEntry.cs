/*
 * Declares one text table entry of an MS528 template, with its ID and default text fixed and only
 * Text changeable.
 */
namespace Evvofen.ObvoRa.ConfigurationObjects.MicTemplates.MS528.Interfaces
{
    using Evvofen.ObvoRa.ConfigurationObjects.MicTemplates.Touch.Interfaces;
    using Evvofen.ObvoRa.Model.MicTemplates;
    using Evvofen.GUI.Interfaces;

    public interface IMic528TextTableEntry : IEvvofenViewModelBase, IModelParser<Mic528TextTableEntry>, ICloneable<IMic528TextTableEntry>
    {
        /// <summary>
        /// ID, DefaultText and ParentTemplate are read-only; only Text has a setter.
        /// </summary>
        int ID { get; }

        string DefaultText { get; }

        IMic528Template ParentTemplate { get; }

        string Text { get; set; }
    }
}
