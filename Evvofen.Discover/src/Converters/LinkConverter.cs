/*
 * Turns a string into a wrapping TextBlock in which each URL or drive-letter path becomes a styled
 * button that opens it and the text between them stays as plain runs; a non-string, or a string
 * with no match, is returned unchanged.
 */
using System;
using System.Diagnostics;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Documents;

namespace Evvofen.Discover.Converters
{
    public class LinkConverter : IValueConverter
    {
        #region IValueConverter Members

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (!(value is string currentText))
                return value;

            // Has two alternatives: an http or https address with a dotted host, or a path that
            // starts with a drive letter and a colon.
            var regexPattern = new Regex(@"((?:http(s)?:\/\/)[\w.-]+(?:\.[\w\.-]+)+[\w\-\._~:/?#[\]@!\$&'\(\)\*\+,;=.]+)|([a-zA-Z]:[/,\\](?:[\w _\.]+[/,\\]?)*)");
            var matchColections = regexPattern.Matches(currentText);

            var matches = matchColections
                .OfType<Match>()
                .SelectMany(m => m.Captures.OfType<Capture>())
                .ToList();

            var newText = new TextBlock {TextWrapping = TextWrapping.Wrap};

            if (matches.Count == 0)
                return value;

            for (var i = 0; i < matches.Count; i += 1)
            {
                var linkString = matches[i].Value;

                var indexOf = currentText.IndexOf(linkString, StringComparison.Ordinal);
                // A link at the very start of the remaining text adds no empty run.
                if (indexOf > 0)
                {
                    var plainString = currentText.Substring(0, indexOf);
                    currentText = new string(currentText.Skip(indexOf).ToArray());

                    newText.Inlines.Add(new Run { Text = plainString, BaselineAlignment = BaselineAlignment.Center });
                }

                var link = new Button
                {
                    Content = linkString, Tag = linkString, Style = Application.Current.Resources["LinkButton"] as Style
                };

                link.Click += Button_Click;

                newText.Inlines.Add(link);

                currentText = new string(currentText.Skip(linkString.Length).ToArray());

                // Trailing text that is only whitespace is dropped.
                if (i == matches.Count - 1 && !string.IsNullOrWhiteSpace(currentText))
                {
                    newText.Inlines.Add(new Run { Text = currentText, BaselineAlignment = BaselineAlignment.Center });
                }
            }

            return newText;
        }

        /// <summary>
        /// Passes the link text stored in Tag to Process.Start.
        /// </summary>
        private void Button_Click(object sender, RoutedEventArgs e)
        {
            var arg = (sender as Button)?.Tag as string;
            if (!string.IsNullOrWhiteSpace(arg))
            {
                Process.Start(arg);
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }

        #endregion
    }
}
