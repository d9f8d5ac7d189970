using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using AdaptiveCards;
using Evvofen.ObvoRa.Devices;
using Evvofen.ObvoRa.Logging;

namespace Evvofen.Discover.Views
{
    /// <summary>
    /// The Advanced Properties window (missing from the first commit): shows the adaptive cards a
    /// device provides, one group per card with its choice and number inputs, and sends a card's
    /// action with the current input values back to the device.
    /// </summary>
    public class AdaptiveCardPanel : Window
    {
        private readonly IAdaptiveCardProvider _provider;
        private readonly StackPanel _cards = new StackPanel { Margin = new Thickness(8) };

        public AdaptiveCardPanel(IAdaptiveCardProvider provider)
        {
            _provider = provider;
            Title = "Advanced Properties";
            Width = 480;
            Height = 600;
            Content = new ScrollViewer { Content = _cards };
            Loaded += async (_, _) => await LoadCardsAsync();
        }

        private async System.Threading.Tasks.Task LoadCardsAsync()
        {
            _cards.Children.Clear();
            try
            {
                foreach (var card in await _provider.GetCardsAsync())
                {
                    _cards.Children.Add(CreateCard(card));
                }
            }
            catch (Exception ex)
            {
                Logger.Exception(ex);
                Messages.SendError("Error loading advanced properties: " + ex.Message);
            }
        }

        private UIElement CreateCard(AdaptiveCard card)
        {
            var body = new StackPanel();
            var inputs = new Dictionary<string, Func<string>>();

            foreach (var element in card.Body)
            {
                switch (element)
                {
                    case AdaptiveChoiceSetInput choiceSet:
                        var combo = new ComboBox
                        {
                            ItemsSource = choiceSet.Choices,
                            DisplayMemberPath = nameof(AdaptiveChoice.Title),
                            SelectedItem = choiceSet.Choices.FirstOrDefault(c => c.Value == choiceSet.Value),
                        };
                        body.Children.Add(new Label { Content = choiceSet.Label });
                        body.Children.Add(combo);
                        inputs[choiceSet.Id] = () => (combo.SelectedItem as AdaptiveChoice)?.Value;
                        break;
                    case AdaptiveNumberInput number:
                        var text = new TextBox { Text = double.IsNaN(number.Value) ? string.Empty : number.Value.ToString() };
                        body.Children.Add(new Label { Content = number.Label });
                        body.Children.Add(text);
                        inputs[number.Id] = () => text.Text;
                        break;
                }
            }

            var actions = new StackPanel { Orientation = Orientation.Horizontal, Margin = new Thickness(0, 8, 0, 0) };
            foreach (var action in card.Actions)
            {
                var button = new Button { Content = action.Title, Padding = new Thickness(8, 2, 8, 2), Margin = new Thickness(0, 0, 4, 0) };
                button.Click += async (_, _) =>
                {
                    try
                    {
                        var values = inputs.Where(i => i.Key != null)
                                           .ToDictionary(i => i.Key, i => i.Value());
                        await _provider.OnAdaptiveActionAsync(card, action, values);
                        await LoadCardsAsync();
                    }
                    catch (Exception ex)
                    {
                        Logger.Exception(ex);
                        Messages.SendError($"Error applying {action.Title}: {ex.Message}");
                    }
                };
                actions.Children.Add(button);
            }

            body.Children.Add(actions);
            return new GroupBox { Header = card.Title, Content = body, Margin = new Thickness(0, 0, 0, 8) };
        }
    }
}
