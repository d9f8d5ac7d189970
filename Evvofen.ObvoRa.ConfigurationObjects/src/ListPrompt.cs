using System.Collections.Generic;

namespace Evvofen.ObvoRa.ConfigurationObjects
{
    /// <summary>
    /// A choice from a list, handed to Messages.SelectFromList: the screen shows the title and
    /// the options in their order, preselects the default (null for none) and answers with the
    /// chosen option.
    /// </summary>
    public class ListPrompt
    {
        public ListPrompt(string title, object defaultOption, IList<string> options)
        {
            Title = title;
            DefaultOption = defaultOption;
            Options = options;
        }

        public string Title { get; }

        public object DefaultOption { get; }

        public IList<string> Options { get; }
    }
}
