/*
 * Shows a child window with up to three response buttons whose captions depend on a
 * GenericMessageBoxButtons choice, and records in Value which one was pressed. Each click handler
 * maps the clicked button's caption text back to a result and sets DialogResult. The Y and N keys
 * give Yes or No in the yes/no layouts. Show starts a background timer that sets a flag after a
 * minimum open time, and Close waits on another thread for that flag before closing on the
 * dispatcher. An optional StateObject is carried unchanged for the caller.
 */
using System;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace Evvofen.ObvoRa.Controls.DeviceConfiguration
{
    public partial class GenericMessageBox : ChildWindow
    {
		/// <summary>
		/// Close does not close the window until 1.5 seconds after Show.
		/// </summary>
		readonly static TimeSpan MinimumOpenTime = TimeSpan.FromSeconds(1.5);
		/// <summary>
		/// Written by the timer thread in Show and polled by the waiting thread in Close. It is
		/// reset to false on every Show.
		/// </summary>
		private bool canClose;
		
		/// <summary>
		/// Handles SizeChanged events from a base ChildWindow to ensure that the
		/// MaxHeight and MaxWidth properties stay in sync with the size of the
		/// silverlight content.
		/// </summary>
		/// <param name="sender">The GenericMessageBox object whose size change
		/// should be considered.</param>
		/// <param name="e">The SizeChangedEventArgs, unused.</param>
		private void GenericMessageBox_SizeChanged(object sender, SizeChangedEventArgs e)
		{
			this.MaxHeight = Application.Current.MainWindow.ActualHeight;
            this.MaxWidth = Application.Current.MainWindow.ActualWidth;
		}

        public new void Show()
        {
            // Reset first, so a box shown again must wait the full minimum time.
            canClose = false;
            // The timer runs on a separate thread rather than the dispatcher, so Show itself does
            // not block.
            new Thread(() =>
            {
                Thread.Sleep(MinimumOpenTime);
                canClose = true;
            }).Start();
            
            base.Show();
        }
        public new void Close()
        {
            new Thread(() =>
            {
                // Polls every 100 ms until the timer started by Show has set the flag.
                while (!canClose)
                    Thread.Sleep(100);
                // The window is a UI element, so the actual close is marshalled back to the
                // dispatcher thread.
                Dispatcher.BeginInvoke(() =>
                {
                    base.Close();
                });
            }).Start();
        }

        public object StateObject { get; }	
        
        public GenericMessageBox()
        {
            InitializeComponent();

            // Clears the label. The three-argument constructor then overwrites it with the prompt.
            Prompt = "";
        }

		public GenericMessageBox(string title, string prompt, GenericMessageBoxButtons type) : this()
        {
            ButtonType = type;
			// The prompt goes into lblTitle, the same label that Prompt reads and writes, while
			// title goes to the window's Title.
			lblTitle.Text = prompt;
            base.Title = title;
            // The click handlers later compare these captions against ApplicationStrings, so the
            // captions must come from the same strings.
            SetDialogButtons(type);
            Response1.Click += Response1_Click;
            Response2.Click += Response2_Click;
            Response3.Click += Response3_Click;
            base.SizeChanged += new SizeChangedEventHandler(GenericMessageBox_SizeChanged);
        }

        public GenericMessageBox(string title, string prompt, GenericMessageBoxButtons type, object stateObject)
            : this(title, prompt, type)
        {
            // StateObject has no setter, so only a constructor can assign it.
            StateObject = stateObject;
        }

        #region Public Properties

        private GenericMessageBoxResult mValue;
        public GenericMessageBoxResult Value
        {
            get { return mValue; }
            set
            {
                mValue = value;
				// Setting Value also starts the delayed Close. The button handlers instead write
				// mValue directly and close by setting DialogResult.
				this.Close();
            }
        }

		public string Prompt
		{
			get { return lblTitle.Text; }
			set { lblTitle.Text = value; }
		}

		private GenericMessageBoxButtons ButtonType { get; }

        /// <summary>
        /// Response1 takes the first caption, Response2 the second and Response3 the third.
        /// Unneeded buttons are collapsed, and None hides all three.
        /// </summary>
        private void SetDialogButtons(GenericMessageBoxButtons buttonType)
        {
            switch (buttonType)
            {
                case GenericMessageBoxButtons.Ok:
                    Response1.Content = ApplicationStrings.OK;
                    Response2.Visibility = Visibility.Collapsed;
                    Response3.Visibility = Visibility.Collapsed;
                    break;

                case GenericMessageBoxButtons.OkCancel:
                    Response1.Content = ApplicationStrings.OK;
                    Response2.Content = ApplicationStrings.Cancel;
                    Response3.Visibility = Visibility.Collapsed;
                    break;

                case GenericMessageBoxButtons.Cancel:
                    Response1.Content = ApplicationStrings.Cancel;
                    Response2.Visibility = Visibility.Collapsed;
                    Response3.Visibility = Visibility.Collapsed;
                    break;

                case GenericMessageBoxButtons.YesNo:
                    Response1.Content = ApplicationStrings.Yes;
                    Response2.Content = ApplicationStrings.No;
                    Response3.Visibility = Visibility.Collapsed;
                    break;

                case GenericMessageBoxButtons.YesNoCancel:
                    Response1.Content = ApplicationStrings.Yes;
                    Response2.Content = ApplicationStrings.No;
                    Response3.Content = ApplicationStrings.Cancel;
                    break;

                case GenericMessageBoxButtons.RetryAbort:
                    Response1.Content = ApplicationStrings.Retry;
                    Response2.Content = ApplicationStrings.Abort;
                    Response3.Visibility = Visibility.Collapsed;
                    break;

                case GenericMessageBoxButtons.RetryAbortIgnore:
                    Response1.Content = ApplicationStrings.Retry;
                    Response2.Content = ApplicationStrings.Abort;
                    Response3.Content = ApplicationStrings.Ignore;
                    break;

                case GenericMessageBoxButtons.None:
                    Response1.Visibility = Visibility.Collapsed;
                    Response2.Visibility = Visibility.Collapsed;
                    Response3.Visibility = Visibility.Collapsed;
                    break;
            }

        }

        #endregion

        private void Response3_Click(object sender, RoutedEventArgs e)
        {
            // Results are picked by comparing the visible caption text. Response3 shows Cancel
            // only in YesNoCancel and Ignore only in RetryAbortIgnore.
            if (Response3.Content.ToString() == ApplicationStrings.Cancel)
            {
                mValue = GenericMessageBoxResult.Cancel;
            }
            else if (Response3.Content.ToString() == ApplicationStrings.Ignore)
            {
                mValue = GenericMessageBoxResult.Ignore;
            }
            // DialogResult is true whichever caption matched, so the choice must be read from
            // Value.
            DialogResult = true;
        }

        private void Response2_Click(object sender, RoutedEventArgs e)
        {
            // Response2 shows Cancel in OkCancel, No in YesNo and YesNoCancel, and Abort in the
            // two Retry layouts.
            if (Response2.Content.ToString() == ApplicationStrings.Cancel)
            {
                mValue = GenericMessageBoxResult.Cancel;
            }
            else if (Response2.Content.ToString() == ApplicationStrings.No)
            {
                mValue = GenericMessageBoxResult.No;
            }
            else if (Response2.Content.ToString() == ApplicationStrings.Abort)
            {
                mValue = GenericMessageBoxResult.Abort;
            }
            DialogResult = true;
        }

        private void Response1_Click(object sender, RoutedEventArgs e)
        {
            // Response1 shows OK, Yes, Retry or, in the Cancel layout, Cancel. If the caption
            // matches none of these, mValue keeps its earlier value.
            if (Response1.Content.ToString() == ApplicationStrings.OK)
            {
                mValue = GenericMessageBoxResult.Ok;
            }
            else if (Response1.Content.ToString() == ApplicationStrings.Yes)
            {
                mValue = GenericMessageBoxResult.Yes;
            }
            else if (Response1.Content.ToString() == ApplicationStrings.Retry)
            {
                mValue = GenericMessageBoxResult.Retry;
            }
            else if (Response1.Content.ToString() == ApplicationStrings.Cancel)
            {
                mValue = GenericMessageBoxResult.Cancel;
            }
            DialogResult = true;
        }

        private void EVVOFENGenericMessageBox_KeyDown(object sender, KeyEventArgs e)
        {
            switch (e.Key)
            {
                case Key.Y:
                    // Y is honoured only when a Yes button is on screen, which is in the YesNo and
                    // YesNoCancel layouts.
                    if (ButtonType == GenericMessageBoxButtons.YesNoCancel || ButtonType == GenericMessageBoxButtons.YesNo)
                    {
                        mValue = GenericMessageBoxResult.Yes;
                        DialogResult = true;
                    }
                    break;
                case Key.N:
                    if (ButtonType == GenericMessageBoxButtons.YesNoCancel || ButtonType == GenericMessageBoxButtons.YesNo)
                    {
                        mValue = GenericMessageBoxResult.No;
                        // Both the N key and the No button record No in mValue, but the N key sets
                        // DialogResult to false while the No button sets it to true.
                        DialogResult = false;
                    }
                    break;
            }
        }
    }
}
