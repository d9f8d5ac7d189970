/*
 * Hosts an EQ editor whose drawing is handed to a Renderer built over the cnvEQ canvas and the
 * current EditEQ. RefreshRenderer replaces that renderer, with the property setter disposing the
 * old one, and queues a draw on the dispatcher. Setting EditEQ schedules a refresh. Copy and paste
 * move band settings through a static clipboard EQ that every instance shares, and Set Flat resets
 * each band after a Yes in a confirmation dialog. Mouse and focus handlers select the band tagged
 * on the sender and redraw, and the filter handlers split band collections into high-pass,
 * low-pass and sound-mask views.
 */
namespace Evvofen.ObvoRa.Controls.DeviceConfiguration
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Controls.Primitives;
    using System.Windows.Data;
    using System.Windows.Input;
    using Evvofen.ObvoRa.ConfigurationObjects.Devices.EQ;
    using Evvofen.ObvoRa.ConfigurationObjects.Devices.EQ.Interfaces;
    using Evvofen.ObvoRa.ConfigurationObjects.Devices.Interfaces;
    using Evvofen.ObvoRa.Controls.EQ;
    using Evvofen.ObvoRa.Types;

    public partial class EQControl : UserControl
    {
        #region Data

        /// <summary>
        /// Static, so a curve copied in one control can be pasted into any other. It stays null
        /// until the first copy, and while null the Paste button stays disabled.
        /// </summary>
        private static IEQObject clipboardEQ;

        /// <summary>
        /// Set only as the constructor's last step. The EditEQ callback waits on this flag before
        /// refreshing the renderer.
        /// </summary>
        private readonly bool initialized;

        private Renderer renderer;

        #endregion Data

        #region Properties

        public Renderer Renderer
        {
            get { return this.renderer; }
            set
            {
                // Assigning the same renderer does nothing. A different one disposes the previous
                // renderer first, so the replaced renderer is released.
                if (this.renderer != value)
                {
                    this.renderer?.Dispose();
                    this.renderer = value;
                }
            }
        }

        #endregion Properties

        #region Constructors

        public EQControl()
        {
            this.InitializeComponent();
            // Builds the first renderer as soon as the XAML parts exist, at a point where EditEQ
            // may still be null.
            this.RefreshRenderer();
            this.initialized = true;
        }

        #endregion Constructors

        #region DependencyProperty Definitions

        // Controls - EQ
        public static readonly DependencyProperty EditEQProperty = DependencyProperty.Register("EditEQ", typeof(IEQObject), typeof(EQControl), new PropertyMetadata((s, e) =>
        {
            // wait until all children are properly initialized before trying to
            // set the renderer, because the renderer depends on it...

            EQControl ctrl = s as EQControl;
            IEQObject eq = e.NewValue as IEQObject;

            // Clearing EditEQ to null returns here, leaving the previous renderer in place.
            if (ctrl == null || eq == null)
                return;

            // Blocks the calling thread in 200 ms steps until the constructor has set initialized.
            while (ctrl.initialized == false)
                System.Threading.Thread.Sleep(200);

            // Let the UI thread complete its binding activity before the renderer is refreshed.
            ctrl.Dispatcher.BeginInvoke(() =>
            {

                // RefreshRenderer queues its own dispatcher call for the draw, so that draw runs
                // after this queued refresh.
                ctrl.RefreshRenderer();
            
            });

        }));

        #endregion DependencyProperty Definitions

        #region DependencyProperty Bindings

        // EQ Dependency Properties
        public IEQObject EditEQ
        {
            get { return (IEQObject)this.GetValue(EditEQProperty); }
            set { this.SetValue(EditEQProperty, value); }
        }

        // EQ Internals
        public double CurveGain
        {
            get
            {
                // Returns 0 when no EQ is set, and also for sound-mask EQs whatever their Gain
                // holds.
                if (this.EditEQ != null)
                {

                    if (this.EditEQ is ISoundMaskEQObject)
                        return 0;

                    else
                        return this.EditEQ.Gain;

                }
                else
                    return 0;
            }
        }

        public IEQOwner EditZone 
        {
            get
            {
                // Null while no EQ is being edited.
                return this.EditEQ?.Owner;
            }
        }

        public IZoneOwner EditDevice
        {
            get
            {
                return this.EditZone.Owner;
            }
        }

        #endregion DependencyProperty Bindings

        #region Methods

        private void btnSetFlat_Click(object sender, RoutedEventArgs e)
        {
            // Show returns without waiting for an answer, so the reset is done in the Closed
            // handler instead.
            GenericMessageBox msg = new GenericMessageBox("Confirm", "Are you sure you wish to set EQ curve to flat?", GenericMessageBoxButtons.YesNo);

            msg.Closed += this.setFlatConfirmBox_Closed;
            msg.Show();
        }

        private void setFlatConfirmBox_Closed(object sender, EventArgs e)
        {
            GenericMessageBox msg = sender as GenericMessageBox;

            // Any answer other than Yes leaves the bands untouched.
            if (msg != null && msg.Value == GenericMessageBoxResult.Yes)
            {
                foreach (IEQBand band in this.EditEQ.Bands)
                {
                    band.Reset();
                }
           }
        }

        private void userControl_Loaded(object sender, RoutedEventArgs e)
        {
            // Checked again on each load because another instance may have filled the static
            // clipboard.
            this.btnPaste.IsEnabled = clipboardEQ != null;
        }
        private void btnCopy_Click(object sender, RoutedEventArgs e)
        {
            // copy into a fresh EQ object rather than keeping a reference to the edited one
            ISoundMaskEQObject sm = this.EditEQ as ISoundMaskEQObject;
            // A sound-mask EQ is copied into a SoundMaskEQObject with the same parametric band
            // count, so the merge has matching bands. Any other EQ goes into a plain EQObject.
            if (sm != null)
            {
                clipboardEQ = new SoundMaskEQObject(sm.Owner, sm.NumberOfParametricBands);
                clipboardEQ.Merge(sm);
            }
            else
            {
                clipboardEQ = new EQObject(this.EditEQ.Owner);
                clipboardEQ.Merge(this.EditEQ);
            }
            this.btnPaste.IsEnabled = true;
        }

        private void btnPaste_Click(object sender, RoutedEventArgs e)
        {
            if (clipboardEQ == null)
                return;

            // Renderer events are detached before the merge so the old renderer does not react to
            // the band changes. RefreshRenderer then replaces it.
            this.Renderer?.UnregisterEvents();
            this.EditEQ.Merge(clipboardEQ);

            // re-display
            this.RefreshRenderer();
        }

        public void RefreshRenderer()
        {
             // Assigning through the property disposes the old renderer. ShowPhase comes from the
             // phase checkbox, where an unset (null) state counts as false.
             this.Renderer = new Renderer(this.cnvEQ, this.EditEQ)
            {
                ShowPhase = this.chkPhase.IsChecked.GetValueOrDefault()
            };

            // ensure the renderer is drawn once the new renderer is in place
            this.Dispatcher.BeginInvoke(() =>
            {
                // Reads the Renderer property when the queued call runs, so if another refresh has
                // happened first, the newest renderer is drawn.
                this.Renderer.RequestDraw();
            });
        }

        private void chkPhase_Click(object sender, RoutedEventArgs e)
        {
            if (this.Renderer != null)
            {
                // Changes phase display on the existing renderer and redraws, without building a
                // new renderer.
                this.Renderer.ShowPhase = this.chkPhase.IsChecked.GetValueOrDefault();
                this.Renderer.RequestDraw();
            }
        }

        private void bandLabel_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            TextBlock label = sender as TextBlock;
            EQBand band = (label?.Tag as EQBand);

            if (band != null)
            {
                // Marks the tagged band selected and asks for a redraw. Labels whose Tag is not an
                // EQBand are ignored.
                band.IsSelected = true;
                this.Renderer.RequestDraw();
            }
        }

        private void LevelSlider_MouseEnter(object sender, MouseEventArgs e)
        {
            LevelSlider sldr = sender as LevelSlider;
            EQBand band = (sldr?.Tag as EQBand);

            if (band != null)
            {
                // Hovering a slider selects its band, in the same way as clicking the band label.
                band.IsSelected = true;
                this.Renderer.RequestDraw();
            }
        }

        private void Grid_MouseEnter(object sender, MouseEventArgs e)
        {
            Grid grid = sender as Grid;
            EQBand band = (grid?.Tag as EQBand);

            if (band != null)
            {
                band.IsSelected = true;
                this.Renderer.RequestDraw();
            }
        }

        private void Grid_GotFocus(object sender, RoutedEventArgs e)
        {
            Grid grid = sender as Grid;
            EQBand band = (grid?.Tag as EQBand);

            if (band != null)
            {
                // Keyboard focus entering a band's grid selects that band, just as the mouse
                // handlers do.
                band.IsSelected = true;
                this.Renderer.RequestDraw();
            }
        }

        private void btnEndNow_Click(object sender, RoutedEventArgs e)
        {
            ISoundMaskEQObject sm = this.EditEQ as ISoundMaskEQObject;

            // Ends the gain ramp at the parent system's current time. EQs that are not sound-mask
            // EQs are ignored.
            if (sm != null)
                sm.GainRampEnd = sm.EQDevice.ParentSystem.CurrentSystemTime;
        }

        private void HiPassFilters_Filter(object sender, FilterEventArgs e)
        {
            EQBand band = e.Item as EQBand;
            // A band listing several types can pass both this filter and the low-pass filter.
            e.Accepted = band != null && band.Types.Contains(EQType.HighPass);
        }

        private void LoPassFilters_Filter(object sender, FilterEventArgs e)
        {
            EQBand band = e.Item as EQBand;
            e.Accepted = band != null && band.Types.Contains(EQType.LowPass);
        }

        private void SoundMaskFilters_Filter(object sender, FilterEventArgs e)
        {
            // Accepts by runtime type alone, so every SoundMaskBand passes whatever its Types list
            // holds.
            e.Accepted = e.Item is SoundMaskBand;
        }

        #endregion Methods
    }
}
