/*
 * Lets the user pick a digital mic color record from a fixed palette shown in a popup ChildWindow.
 * Clicking the picker button builds a new popup with the palette swatches in rows of 16, followed
 * by a row of recently picked colors. Clicking a swatch raises Closed, closes the popup, sets
 * SelectedColor and records the choice in a static recent list that all pickers share. Any change
 * to SelectedColor, whether from a click, code or a binding, queues work on the dispatcher that
 * repaints the preview border and raises ColorChanged.
 */
using Evvofen.ObvoRa.ConfigurationObjects.MicTemplates.MS528;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Ink;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using Evvofen.ObvoRa.Types;
using Evvofen.ObvoRa.ConfigurationObjects;

namespace Evvofen.ObvoRa.Controls.DeviceConfiguration
{
    public partial class DigitalMicColorPicker : UserControl
    {
        public class ColorChangedEventArgs
        {
            public Mic528ColorRecord NewColor { get; set; }

            public ColorChangedEventArgs(Mic528ColorRecord clr)
            {
                NewColor = clr;
            }
        }


        public delegate void ColorChangedEventHandler(object sender, ColorChangedEventArgs e);
        public event ColorChangedEventHandler ColorChanged;

        public event EventHandler Closed;

        /// <summary>
        /// The change callback defers its work through BeginInvoke, so the repaint and ColorChanged
        /// run later on the UI thread. A null new value leaves the old background in place but
        /// still raises ColorChanged with a null NewColor.
        /// </summary>
        public static readonly DependencyProperty SelectedColorProperty =
            DependencyProperty.Register("SelectedColor", typeof(Mic528ColorRecord), typeof(DigitalMicColorPicker),
            new PropertyMetadata(delegate(DependencyObject s, DependencyPropertyChangedEventArgs e) {
                DigitalMicColorPicker ctrl = s as DigitalMicColorPicker;
                Mic528ColorRecord newClr = e.NewValue as Mic528ColorRecord;

                ctrl?.Dispatcher.BeginInvoke(() => {
                    if (newClr != null)
                    {                        
                        ctrl.bdrColor.Background = new SolidColorBrush(newClr.RealColor);
                    }
                    ctrl.ColorChanged?.Invoke(ctrl, new ColorChangedEventArgs(newClr));
                });
            }));
        /// <summary>
        /// Shared by every picker instance and locked on each read and write. The oldest pick sits
        /// at index 0 and the newest at the end.
        /// </summary>
        public static List<Mic528ColorRecord> RecentlyPickedList = new List<Mic528ColorRecord>();

        /// <summary>
        /// Sets the number of palette swatches per row and also caps how many recent picks are
        /// kept.
        /// </summary>
        const int BigRowWidth = 16;
    
        /// <summary>
        /// Holds the popup that is currently open. The swatch click handler does nothing further
        /// while this is null.
        /// </summary>
        ChildWindow colorChooserWindow = null;
        public DigitalMicColorPicker()
        {
            InitializeComponent();            
        }
        public Mic528ColorRecord SelectedColor
        {
            get {return (Mic528ColorRecord)GetValue(SelectedColorProperty); }
            set { SetValue(SelectedColorProperty, value); }
        }

        private void btnColorPicker_Click(object sender, RoutedEventArgs e)
        {            
            colorChooserWindow = new ChildWindow();

            StackPanel stpPicker = new StackPanel { Orientation = Orientation.Vertical };
            StackPanel stpRow = null;

            for (int i = 0; i < Mic528Colors.EVVOFENColorList.Count; i++)
            {
                // A new row starts at indexes 0, 16, 32 and so on, so a palette of 40 colors gives
                // rows of 16, 16 and 8.
                if (i % BigRowWidth == 0)
                {
                    stpRow = new StackPanel { Orientation = Orientation.Horizontal };
                    stpPicker.Children.Add(stpRow);
                }
                var Border = new Border
                {
                    Width = 23,
                    Height = 23,                    
                    Background = new SolidColorBrush(Mic528Colors.EVVOFENColorList[i].RealColor)
                };
                // The TextBlock fills the swatch and carries the color in its Tag.
                // t_MouseLeftButtonDown reads the choice from this Tag, not from the Border.
                TextBlock txt = new TextBlock 
                {
                    Text = "", HorizontalAlignment = System.Windows.HorizontalAlignment.Stretch, 
                    VerticalAlignment = System.Windows.VerticalAlignment.Stretch, Tag = Mic528Colors.EVVOFENColorList[i]
                };

                txt.MouseLeftButtonDown += t_MouseLeftButtonDown;
                Border.Child = txt;
                Border.Tag = Mic528Colors.EVVOFENColorList[i];
                stpRow?.Children.Add(Border);
            }
            colorChooserWindow.Width = stpPicker.Width + 10;
            colorChooserWindow.Height = stpPicker.Height + 10;

            StackPanel stpRecentRow = new StackPanel { Orientation = Orientation.Horizontal, Margin = new Thickness(0,15,0,0) };
            lock (RecentlyPickedList)
            {
                // Walks the list backwards so the newest pick appears leftmost.
                for (int i = RecentlyPickedList.Count - 1; i >= 0; i--)
                {
                    Mic528ColorRecord clr = RecentlyPickedList[i];

                    var Border = new Border
                    {
                        Width = 23,
                        Height = 23,
                        Background = new SolidColorBrush(clr.RealColor)
                    };
                    TextBlock txt = new TextBlock
                    {
                        Text = "",
                        HorizontalAlignment = System.Windows.HorizontalAlignment.Stretch,
                        VerticalAlignment = System.Windows.VerticalAlignment.Stretch,
                        Tag = clr
                    };

                    txt.MouseLeftButtonDown += t_MouseLeftButtonDown;
                    Border.Child = txt;
                    Border.Tag = clr;
                    stpRecentRow.Children.Add(Border);
                }
                // The recent row is added only when it has entries, so no empty gap is left under
                // the palette.
                if (RecentlyPickedList.Count > 0)
                    stpPicker.Children.Add(stpRecentRow);
            }
            colorChooserWindow.Content = stpPicker;
            colorChooserWindow.Show();
        }

        /// <summary>
        /// Closed is raised before any check, even when no popup is open or the sender is not a
        /// TextBlock.
        /// </summary>
        void t_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            Closed?.Invoke(this, new EventArgs());
            if (colorChooserWindow != null)
            {
                TextBlock swatch = sender as TextBlock;
                if (swatch != null)
                {
                    Mic528ColorRecord mclr = swatch.Tag as Mic528ColorRecord;
                    colorChooserWindow.Close();
                    colorChooserWindow = null;

                    // Setting the property runs the change callback, which in turn raises
                    // ColorChanged.
                    SelectedColor = mclr;
                    lock (RecentlyPickedList)
                    {
                        // Picking a color that is already in the list neither adds it again nor
                        // moves it. A new pick is appended, and when the list exceeds 16 entries
                        // the oldest are removed from the front; for example, a 17th pick drops
                        // the entry at index 0.
                        if (!RecentlyPickedList.Contains(mclr))
                        {
                            RecentlyPickedList.Add(mclr);
                            while (RecentlyPickedList.Count > BigRowWidth)
                                RecentlyPickedList.RemoveAt(0);
                        }
                    }
                }
            }
        }
    }
}
