/*
 * Draws an equalizer's frequency response onto a WPF Canvas and lets the user edit bands by
 * dragging or with the arrow keys. The constructor subscribes to canvas input events and to the
 * view models' PropertyChanged events, then starts a polling loop. Handlers only set a request
 * flag, and the loop calls DrawEQ at most once per DrawDelay. DrawEQ clears the canvas and
 * recomputes the pixel scale fields from the canvas size. It draws the grid and labels, gets the
 * summed magnitude, per-band and phase curves from GraphEQResponseAndPhase, and records where band
 * markers and bandwidth handles sit. The mouse and key handlers use those positions and scale
 * fields to hit-test and to turn pixels back into frequency and dB, then write the results into
 * the selected band, whose change notification requests the next draw.
 */
using System;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using Evvofen.Discover.ViewModels.Outputs.EQ;
using ReactiveUI;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Shapes;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using Evvofen.GUI;
using MahApps.Metro.Controls;
using System.Reactive.Linq;
using System.Windows.Threading;
using Microsoft.VisualStudio.Threading;
using Evvofen.ObvoRa.Devices.Configuration;
using Brush = System.Windows.Media.Brush;
using Brushes = Evvofen.GUI.Brushes;
using Color = System.Windows.Media.Color;

namespace Evvofen.Discover.Views.Outputs.EQ
{
    public sealed partial class Renderer : IDisposable
    {
        /// <summary>
        /// Pixel gaps between the canvas edges and the plot frame. Left plus right give the 60 that
        /// DrawEQ subtracts from the width, and top plus bottom give the 20 it subtracts from the
        /// height.
        /// </summary>
        private const int ScaleMarginLeft = 30;
        private const int ScaleMarginRight = 30;
        private const int ScaleMarginTop = 5;
        private const int ScaleMarginBottom = 15;

        /// <summary>
        /// Values of _dragMode. A left button press sets them and MouseMove reads them; in None,
        /// mouse moves change nothing.
        /// </summary>
        private const int DragModeNone = 0;
        private const int DragModeCenter = 1;
        private const int DragModeBandwidth = 2;

        /// <summary>
        /// Diameter in pixels of each band marker circle.
        /// </summary>
        private const int SelectionCircleWidth = 20;
        /// <summary>
        /// Half the height in pixels of each bandwidth handle bar, which runs from 15 px above to
        /// 15 px below the handle point.
        /// </summary>
        private const int BandwidthSelectorHeight = 15;

        /// <summary>
        /// Brushes are looked up once from application resources; the "as Brush" cast leaves a
        /// field null if the resource is not a Brush.
        /// </summary>
        private readonly Brush _brushBackground;
        private readonly Brush _brushGrid;
        private readonly Brush _brushMagnitude;
        private readonly Brush _brushPhase;
        private readonly Brush _brushTextselector;
        /// <summary>
        /// Y pixel of both 0 dB and 0 degrees, at the vertical middle of the plot; set in DrawEQ.
        /// </summary>
        private double _centerPx;
        /// <summary>
        /// Pixels per factor of ten in frequency; the plot spans three decades, 20 Hz to 20 kHz.
        /// </summary>
        private double _decadeWidth;
        /// <summary>
        /// Pixels per dB: the plot height divided by the span of DbScale.
        /// </summary>
        private double _decibelHeight;

        /// <summary>
        /// Holds one of the DragMode constants.
        /// </summary>
        private int _dragMode;
        /// <summary>
        /// RequestDraw sets this and RunDrawTimer clears it after drawing, so several requests
        /// within one delay produce a single redraw.
        /// </summary>
        private bool _drawRequested;

        private bool _disposed; // To detect redundant calls

        /// <summary>
        /// Base-10 log of the frequency at the left plot edge, log10(20).
        /// </summary>
        private double _leftScaleDecade;
        /// <summary>
        /// Center frequency and gain of the band when a center drag began; MouseMove keeps these
        /// values until the pointer moves far enough away.
        /// </summary>
        private double _origCenter;
        private double _origGain;

        /// <summary>
        /// Pixels per degree of phase; 360 degrees fill the plot height.
        /// </summary>
        private double _phaseHeight;

        /// <summary>
        /// Needs Application.Current to hold the named brush resources, and EQ must not be null
        /// because RegisterEvents subscribes to it.
        /// </summary>
        public Renderer(Canvas canvas, EQViewModel eq)
        {
            Canvas = canvas;
            EQ = eq;
            _brushTextselector = Brushes.PrimaryBlueBrush;

            _brushBackground = Application.Current.FindResource(@"RTB.Background") as Brush;
            _brushGrid = Application.Current.FindResource(@"RTB.Border") as Brush;
            _brushMagnitude = Application.Current.FindResource(@"RTB.Text") as Brush;
            _brushPhase = Application.Current.FindResource(@"RTB.Text.System") as Brush;
            // Holds -12 to 12 dB in 1 dB steps (25 values). The first and last entries set the
            // vertical range and the clamp for every curve.
            DbScale = Enumerable.Range(-12, 25).ToArray();

            // Attach nav events
            RegisterEvents();
            // Polling interval of the draw loop; a change takes effect at the loop's next wait.
            DrawDelay = TimeSpan.FromMilliseconds(300);
            // Starts the draw loop without awaiting it; the loop runs until Dispose sets
            // _disposed.
            RunDrawTimer().Forget();
        }

        public int[] DbScale { get; }

        /// <summary>
        /// Only marks that a redraw is due. The drawing itself happens in RunDrawTimer, so calls
        /// made within one DrawDelay collapse into one DrawEQ.
        /// </summary>
        public void RequestDraw()
        {
            _drawRequested = true;
        }

        public TimeSpan DrawDelay { get; set; }
        
        public Canvas Canvas { get; }

        /// <summary>
        /// The getter returns the first band whose IsSelected is true, or null. The setter only
        /// sets IsSelected on the given band and ignores null; what happens to the other bands is
        /// left to the band view models.
        /// </summary>
        private EQBandViewModel SelBand
        {
            get => EQ.Bands.FirstOrDefault(b => b.IsSelected);
            set
            {
                if (value != null)
                    value.IsSelected = true;
            }
        }

        public EQViewModel EQ { get; }

        /// <summary>
        /// Adds the phase scale and the dashed phase curves on the next draw; setting this does not
        /// request a draw.
        /// </summary>
        public bool ShowPhase { get; set; } = false;

        /// <summary>
        /// Follows the dispose pattern; calls after the first only suppress finalization again.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
        }

        // https://msdn.microsoft.com/en-us/library/b1yfkh5e(v=vs.100).aspx
        private void Dispose(bool disposing)
        {
            // Only the explicit Dispose path suppresses the finalizer.
            if (disposing)
                GC.SuppressFinalize(this);

            if (_disposed)
                return;

            // Detaches every canvas and view-model handler so those events stop calling into this
            // object.
            UnregisterEvents();

            // Also ends RunDrawTimer, which checks this flag after each delay.
            _disposed = true;
        }

        /// <summary>
        /// Finalizer
        /// </summary>
        ~Renderer()
        {
            Dispose(false);
        }

        /// <summary>
        /// Maps frequency to x on a log axis: x = 30 + (log10(f) - log10(20)) * _decadeWidth, never
        /// left of the frame. With 200 px per decade, 200 Hz gives 230, 20 kHz gives 630, and 10 Hz
        /// is clamped to 30.
        /// </summary>
        private double GetFrequencyX(double freq)
        {
            return Math.Max(ScaleMarginLeft,
                ScaleMarginLeft + (Math.Log10(freq) - _leftScaleDecade) * _decadeWidth);
        }

        /// <summary>
        /// Maps dB to y, with positive values upward from _centerPx. With a plot height of 240 (10
        /// px per dB, center 125), 12 dB gives 5, the top margin, and -12 dB gives 245.
        /// </summary>
        private double GetdBy(double db)
        {
            return _centerPx - db * _decibelHeight;
        }

        /// <summary>
        /// Maps degrees to y around the same center. With a plot height of 240, 180 degrees gives 5
        /// and -180 gives 245.
        /// </summary>
        private double GetPhaseY(double phase)
        {
            return _centerPx - phase * _phaseHeight;
        }

        /// <summary>
        /// Rebuilds the whole picture from scratch. It sets the scale fields, the marker positions
        /// and the bandwidth handles, so hit-testing and pixel conversion only make sense after it
        /// has run once. Only RunDrawTimer calls it.
        /// </summary>
        private void DrawEQ()
        {
            // General EQ
            try
            {
                // We start all over again...
                Canvas.Children.Clear();
                // The canvas size at draw time drives every scale below.
                Canvas.Background = _brushBackground;
                double width = Canvas.ActualWidth;
                double height = Canvas.ActualHeight;

                // Border of the graph
                PathSegmentCollection pscGrid = new()
                {
                    new LineSegment { Point = new Point(ScaleMarginLeft, height - ScaleMarginBottom) },
                    new LineSegment { Point = new Point(width - ScaleMarginRight, height - ScaleMarginBottom) },
                    new LineSegment { Point = new Point(width - ScaleMarginRight, ScaleMarginTop) },
                    new LineSegment { Point = new Point(ScaleMarginLeft, ScaleMarginTop) }
                };

                // The figure starts at the top-left corner and visits bottom-left, bottom-right,
                // top-right and top-left, tracing the frame as one outline.
                PathFigure pfGrid = new() { StartPoint = new Point(ScaleMarginLeft, ScaleMarginTop), Segments = pscGrid };
                PathFigureCollection pfcGrid = new() { pfGrid };
                PathGeometry pgGrid = new() { Figures = pfcGrid };

                Path path = new()
                { Stroke = _brushGrid, StrokeThickness = 3, Data = pgGrid };

                // Uses three decades from 20 Hz, so the width minus both 30 px margins is split
                // into three equal parts. For example, a width of 660 gives 200 px per decade.
                _leftScaleDecade = Math.Log10(20);
                _decadeWidth = (width - 60) / 3;

                // Scale the pixels for easier ref
                var frequencies = new[]
                    { 20d, 30, 40, 50, 60, 70, 80, 90, 100, 200, 300, 400, 500, 600, 700, 800, 900, 1000, 2000, 3000,
                    4000, 5000, 6000, 7000, 8000, 9000, 10000, 20000 };
                // Holds 28 vertical grid lines: 20–90 Hz, 100–900 Hz and 1–9 kHz in steps, plus 10
                // and 20 kHz. The array length must match the frequency list.
                var vertGridPixels = new double[28];
                // IndexOf serves as the loop index because the frequency list has no duplicates.
                foreach (var frequency in frequencies) vertGridPixels[Array.IndexOf(frequencies, frequency)] = GetFrequencyX(frequency);

                // Add raster lines for each frequency
                PathFigureCollection pfcVerticalGrid = new();
                // Each line is its own figure, so the lines are not joined to each other.
                foreach (var pixel in vertGridPixels)
                {
                    PathSegmentCollection pscFreqGrid = new()
                    {
                        new LineSegment {Point = new Point(pixel, ScaleMarginTop)},
                        new LineSegment {Point = new Point(pixel, height - ScaleMarginBottom)}
                    };
                    PathFigure pfFreqGrid = new()
                    { StartPoint = new Point(pixel, ScaleMarginTop), Segments = pscFreqGrid };
                    pfcVerticalGrid.Add(pfFreqGrid);
                }

                // The vertical scales must be set before any GetdBy or GetPhaseY call below. With
                // height 260: 240 px over 24 dB gives 10 px per dB, 240/360 px per degree, and a
                // center of 125.
                _decibelHeight = (height - 20) / (DbScale.Last() - DbScale[0]);
                _phaseHeight = (height - 20) / 360;
                _centerPx = (height - 20) / 2 + ScaleMarginTop;
                var dbPixels = new double[DbScale.Length];
                for (var i = 0; i < DbScale.Length; i++)
                    dbPixels[i] = GetdBy(DbScale[i]);

                // The horizontal lines go into the same figure collection as the vertical ones, so
                // one 1 px path draws the whole grid.
                foreach (var pixel in dbPixels)
                {
                    PathSegmentCollection psc = new()
                    {
                        new LineSegment {Point = new Point(ScaleMarginLeft, pixel)},
                        new LineSegment {Point = new Point(width - ScaleMarginRight, pixel)}
                    };
                    PathFigure pf = new()
                    { StartPoint = new Point(ScaleMarginLeft, pixel), Segments = psc };
                    pfcVerticalGrid.Add(pf);
                }

                PathGeometry pg = new()
                { Figures = pfcVerticalGrid };
                Path pathVerticals = new()
                { Stroke = _brushGrid, StrokeThickness = 1, Data = pg };

                // Scale labels
                TextBlock tbpo20 = new()
                {
                    Foreground = _brushTextselector,
                    Text = "20"
                };

                // Frequency labels sit just under the frame, shifted left by half their width so
                // they center on the grid line.
                tbpo20.Margin = new Thickness(GetFrequencyX(20) - tbpo20.ActualWidth / 2, height - ScaleMarginBottom + 1,
                    0, 0);
                Canvas.Children.Add(tbpo20);

                TextBlock tbpo100 = new()
                {
                    Foreground = _brushTextselector,
                    Text = "100"
                };
                tbpo100.Margin = new Thickness(GetFrequencyX(100) - tbpo100.ActualWidth / 2,
                    height - ScaleMarginBottom + 1,
                    0, 0);
                Canvas.Children.Add(tbpo100);

                TextBlock tbpo1k = new()
                {
                    Foreground = _brushTextselector,
                    Text = "1k"
                };
                tbpo1k.Margin = new Thickness(GetFrequencyX(1000) - tbpo1k.ActualWidth / 2, height - ScaleMarginBottom + 1,
                    0,
                    0);
                Canvas.Children.Add(tbpo1k);

                TextBlock tbpo10k = new()
                {
                    Foreground = _brushTextselector,
                    Text = "10k"
                };
                tbpo10k.Margin = new Thickness(GetFrequencyX(10000) - tbpo10k.ActualWidth / 2,
                    height - ScaleMarginBottom + 1,
                    0, 0);
                Canvas.Children.Add(tbpo10k);

                TextBlock tbpo20K = new()
                {
                    Foreground = _brushTextselector,
                    Text = "20k"
                };
                tbpo20K.Margin = new Thickness(GetFrequencyX(20000) - tbpo20K.ActualWidth / 2,
                    height - ScaleMarginBottom + 1,
                    0, 0);
                Canvas.Children.Add(tbpo20K);

                // Labels appear only every 6 dB (-12, -6, 0, 6, 12), right-aligned against the
                // left margin.
                foreach (var v in DbScale.Where(d => d % 6 == 0))
                {
                    TextBlock tbVert = new()
                    {
                        Foreground = _brushTextselector,
                        Text = v.ToString(System.Globalization.CultureInfo.InvariantCulture)
                    };
                    tbVert.Margin = new Thickness(ScaleMarginLeft - tbVert.ActualWidth - 2,
                        GetdBy(v) - tbVert.ActualHeight / 2, 0, 0);
                    Canvas.Children.Add(tbVert);
                }

                // Phase labels go in the right margin, at the same heights the phase curve uses.
                if (ShowPhase)
                    // Draw scale for phase
                    foreach (var phase in new[] { -180.0, -90, 0, 90, 180 })
                    {
                        TextBlock tbVert = new()
                        {
                            Foreground = _brushTextselector,
                            Text = phase.ToString(System.Globalization.CultureInfo.InvariantCulture)
                        };
                        tbVert.Margin = new Thickness(width - ScaleMarginRight + 2,
                            GetPhaseY(phase) -
                            tbVert.ActualHeight / 2, 0, 0);
                        Canvas.Children.Add(tbVert);
                    }

                // The frame and grid are added after the labels and before the curves; children
                // added later are drawn on top.
                Canvas.Children.Add(path);
                Canvas.Children.Add(pathVerticals);

                // This is an EQ and we are initialized?
                if (EQ != null)
                {
                    // Computes every curve in one pass over 256 frequencies.
                    GraphEQResponseAndPhase(out var magFig, out var phaseFigs, out var filterMagFigs);
                    // Create the band polygons
                    foreach (var bandId in filterMagFigs.Keys)
                    {
                        // Each per-band figure runs from the EQ gain line at 20 Hz, along the
                        // band's curve, and back to the line at 20 kHz. Closing and filling it
                        // shades the area that band contributes.
                        var pgBand = filterMagFigs[bandId];
                        pgBand.IsClosed = true;
                        pgBand.IsFilled = true;

                        var pgEqBand = new PathGeometry { Figures = new PathFigureCollection { pgBand } };

                        // Band colors cycle once band indices pass the palette length. The stroke
                        // uses alpha 0x7F and the fill 0x33, so overlapping bands stay visible.
                        var uiColor = EQBandViewModel.IdColors[bandId % EQBandViewModel.IdColors.Length];
                        var col1 = System.Windows.Media.Color.FromArgb(0x7F, uiColor.R, uiColor.G, uiColor.B);
                        var col2 = System.Windows.Media.Color.FromArgb(0x33, uiColor.R, uiColor.G, uiColor.B);

                        var pBand = new Path
                        {
                            StrokeThickness = 1,
                            Stroke = new SolidColorBrush(col1),
                            Data = pgEqBand,
                            Fill = new SolidColorBrush(col2)
                        };
                        Canvas.Children.Add(pBand);
                    }

                    // Redraw EQ magnitude
                    var pgMagnitude = new PathGeometry { Figures = new PathFigureCollection { magFig } };

                    // The summed response gets the thickest stroke and is added after the band
                    // shapes, so it lies above them.
                    var pMaximum = new Path { Stroke = _brushMagnitude, StrokeThickness = 5, Data = pgMagnitude };

                    Canvas.Children.Add(pMaximum);

                    // Redraw phase
                    if (ShowPhase)
                        foreach (var phaseFig in phaseFigs)
                        {
                            // Makes one path per phase figure, because the curve is split wherever
                            // it wraps at ±180 degrees.
                            var pgPhase = new PathGeometry { Figures = new PathFigureCollection { phaseFig } };

                            var pPhase = new Path
                            {
                                Stroke = _brushPhase,
                                StrokeThickness = 4,
                                Data = pgPhase,
                                StrokeDashArray = new DoubleCollection { 2, 1 }
                            };
                            Canvas.Children.Add(pPhase);
                        }

                    // Draw bandwidth indicators
                    _bandPoints.Clear();

                    // Marker heights are relative to the EQ gain. Peaking and notch markers sit at
                    // EQ gain plus band gain, and pass and all-pass markers sit on the EQ gain
                    // line. A null band gain puts the marker at 0 dB, and a null center uses 1000
                    // Hz.
                    var currentZeroDB = EQ.Gain;
                    // Only bands that are not bypassed get markers, so bypassed bands cannot be
                    // clicked.
                    foreach (var b in EQ.Bands.Where(b1 => !b1.Bypass))
                    {
                        double x0 = 0, y0 = 0;
                        // Types not listed here leave x0 and y0 at 0, which the marker loop below
                        // skips.
                        switch (b.Type)
                        {
                            case FilterTypes.Peaking:
                            case FilterTypes.Notch:
                                x0 = GetFrequencyX(b.CenterFrequency ?? 1000);
                                y0 = GetdBy((currentZeroDB + b.Gain) ?? 0);
                                break;
                            case FilterTypes.AllPass:
                            case FilterTypes.LowPass:
                            case FilterTypes.HighPass:
                                x0 = GetFrequencyX(b.CenterFrequency ?? 1000);
                                y0 = GetdBy(currentZeroDB);
                                break;
                        }

                        // Remembered so the selected band's marker can be drawn opaque.
                        if (b == SelBand) _selBandPoint = new Point(x0, y0);

                        // Two bands with the same Index make Dictionary.Add throw, and the catch
                        // below turns that into the drawing error.
                        _bandPoints.Add(b.Index, new Point(x0, y0));
                    }

                    _pointF1 = null;
                    _pointF2 = null;
                    // Handles appear only for a selected, non-bypassed band with positive
                    // bandwidth. Otherwise both stay null, and MouseLeftButtonDown skips the
                    // bandwidth test.
                    if (SelBand is { Bypass: false } && (SelBand.Bandwidth ?? 0) > 0)
                    {
                        // Bandwidth is in octaves, split evenly around the center: 1000 Hz with
                        // bandwidth 2 gives 500 Hz and 2000 Hz. Both handles sit at the band's own
                        // gain, without the EQ gain.
                        double freq0 = (SelBand.CenterFrequency ?? 1000) * Math.Pow(2, (-SelBand.Bandwidth.Value / 2));
                        double freq1 = (SelBand.CenterFrequency ?? 1000) * Math.Pow(2, SelBand.Bandwidth.Value / 2);
                        _pointF1 = new Point(GetFrequencyX(freq0), GetdBy(SelBand.Gain ?? 0));
                        _pointF2 = new Point(GetFrequencyX(freq1), GetdBy(SelBand.Gain ?? 0));
                    }

                    if (_pointF1 != null && _pointF2 != null && SelBand is { Bypass: false })
                    {
                        // Draws two 4 px bars at the handle points in the band's color.
                        var color = SelBand.IdColor;
                        PathFigureCollection pfc = [];
                        PathFigure p1 = new();
                        PathSegmentCollection pc1 = new()
                        {
                            new LineSegment { Point = new Point(_pointF1.Value.X, _pointF1.Value.Y - BandwidthSelectorHeight) },
                            new LineSegment { Point = new Point(_pointF1.Value.X, _pointF1.Value.Y + BandwidthSelectorHeight) }
                        };
                        // The figure's StartPoint is set to its first point; the first segment
                        // repeats that point, giving a zero-length first step.
                        if (pc1[0] is LineSegment pc1p) p1.StartPoint = pc1p.Point;
                        p1.Segments = pc1;
                        pfc.Add(p1);

                        PathFigure p2 = new();
                        PathSegmentCollection pc2 = new()
                        {
                            new LineSegment { Point = new Point(_pointF2.Value.X, _pointF2.Value.Y - BandwidthSelectorHeight) },
                            new LineSegment { Point = new Point(_pointF2.Value.X, _pointF2.Value.Y + BandwidthSelectorHeight) }
                        };
                        if (pc2[0] is LineSegment pc2p) p2.StartPoint = pc2p.Point;
                        p2.Segments = pc2;
                        pfc.Add(p2);

                        PathGeometry p1p2 = new() { Figures = pfc };

                        Path ptP1P2 = new()
                        {
                            Data = p1p2
                        };
                        ptP1P2.Stroke = new SolidColorBrush(color);
                        ptP1P2.StrokeThickness = 4;
                        Canvas.Children.Add(ptP1P2);

                        // A thin line between the two handles shows the bandwidth span.
                        PathFigure pv = new();
                        PathSegmentCollection pcv = new()
                        {
                            new LineSegment { Point = new Point(_pointF2.Value.X, _pointF2.Value.Y) },
                            new LineSegment { Point = new Point(_pointF1.Value.X, _pointF1.Value.Y) }
                        };
                        if (pcv[0] is LineSegment pcvp) pv.StartPoint = pcvp.Point;
                        pv.Segments = pcv;
                        PathFigureCollection pfcv = [];

                        pfcv.Add(pv);
                        PathGeometry pgpv =
                                new() { Figures = pfcv };
                        Path ptPV =
                                new()
                                { Data = pgpv };
                        ptPV.Stroke = new SolidColorBrush(color);
                        ptPV.StrokeThickness = 1;
                        Canvas.Children.Add(ptPV);
                    }

                    // Draw a circle at the actual x/y position
                    foreach (var bandId in _bandPoints.Keys)
                    {
                        // A point at (0,0) means the band's type got no position. A real marker
                        // cannot be there, because GetFrequencyX never returns less than 30.
                        var p = _bandPoints[bandId];
                        if (Math.Abs(p.X - 0) <= 0.5 && Math.Abs(p.Y - 0) <= 0.5) continue;

                        // Markers are partly transparent, except the one at the selected band's
                        // position.
                        var alpha = 180;
                        if (p == _selBandPoint) alpha = 255;
                        // Color is a struct, so setting A changes only this copy, not the palette
                        // entry.
                        var uiColor = EQBandViewModel.IdColors[bandId % EQBandViewModel.IdColors.Length];
                        uiColor.A = (byte)alpha;

                        var el = new Ellipse
                        {
                            Width = SelectionCircleWidth,
                            Height = SelectionCircleWidth,
                            Fill = new SolidColorBrush(uiColor)
                        };
                        Canvas.Children.Add(el);
                        System.Windows.Controls.Canvas.SetLeft(el, p.X - SelectionCircleWidth / 2);
                        System.Windows.Controls.Canvas.SetTop(el, p.Y - SelectionCircleWidth / 2);

                        var tb = new TextBlock
                        {
                            FontSize = 10,
                            Foreground = Brushes.PrimaryWhiteBrush,
                            Text = bandId.ToString()
                        };
                        Canvas.Children.Add(tb);
                        // The label is measured before layout so its DesiredSize can center it on
                        // the circle.
                        tb.Measure(new Size(double.PositiveInfinity, double.PositiveInfinity));
                        var size = tb.DesiredSize;
                        System.Windows.Controls.Canvas.SetLeft(tb, p.X - size.Width / 2);
                        System.Windows.Controls.Canvas.SetTop(tb, p.Y - size.Height / 2);
                    }
                }
            }
            catch
            {
                // Any exception while drawing is reported as one error, and whatever was already
                // added stays on the canvas.
                Messages.SendError("Error drawing eq.", null);
            }
        }

        /// <summary>
        /// Produces three outputs: the summed magnitude curve, the phase curve split into figures,
        /// and one figure per non-bypassed band keyed by band Index. It relies on the scale fields
        /// DrawEQ has already set. At each frequency it evaluates every active band's filter
        /// sections.
        /// </summary>
        private void GraphEQResponseAndPhase(out PathFigure magFig, out List<PathFigure> phaseFigs,
            out Dictionary<int, PathFigure> filterMagFigs)
        {
            // Graph on current device
            magFig = new PathFigure();

            var psColor = new PathSegmentCollection();

            phaseFigs = new List<PathFigure>();
            var phaseFig = new PathFigure();
            phaseFigs.Add(phaseFig);

            var pscPhase = new PathSegmentCollection();
            phaseFig.Segments = pscPhase;

            double phasePrev = 0;

            // 256 points, logarithmic scale from 20 to 20000 Hz
            List<double> pts = new();

            // Builds 256 frequencies evenly spaced on the log axis: f = 20 * 2^(j * log2(1000) /
            // 255). So j = 0 gives 20 Hz, j = 255 gives 20 kHz, and each step is about 2.7
            // percent.
            for (int jPoint = 0; jPoint < 256; jPoint++)
                pts.Add(20.0 * Math.Pow(2, jPoint * (Math.Log(1000, 2) / 255)));

            var zeroDb = EQ.Gain;

            // Each band figure starts with a point on the EQ gain line at 20 Hz, the base of its
            // filled shape.
            filterMagFigs = new Dictionary<int, PathFigure>();
            foreach (var b in EQ.Bands.Where(b => !b.Bypass))
            {
                var pfFilter = new PathFigure();
                pfFilter.Segments = new PathSegmentCollection
                    { new LineSegment { Point = new Point(GetFrequencyX(pts[0]), GetdBy(zeroDb)) } };
                filterMagFigs.Add(b.Index, pfFilter);
            }

            foreach (var ptrFrequency in pts)
            {
                // Calculate for all bands
                double eqmDbSum = 0;
                // Phase adds up over all bands at this frequency, while magnitude is summed in dB,
                // which equals multiplying the bands' linear gains.
                double phase = 0;

                foreach (var b in EQ.Bands.Where(b => !b.Bypass))
                {
                    // A set FilterClass picks a predefined filter from Filters. Without one, a
                    // single section is built whose Q comes from the bandwidth.
                    var filter = Filters.FcNone;
                    bool butterLike = false;
                    if (b.FilterClass.HasValue)
                        filter = b.FilterClass.Value switch
                        {
                            EQFilterClasses.Bessel => Filters.FcBessel,
                            EQFilterClasses.Butterworth => Filters.FcButterWorth,
                            EQFilterClasses.LinkwitzRiley => Filters.FcLinkwitzRiley,
                            _ => filter
                        };
                    else
                    {
                        butterLike = true;
                        filter = new Filter(new List<FilterSection>
                            { new FilterSection(new FilterSectionConstants(2, 0, 0), 1, 1) });
                    }

                    double y = 1;
                    double outi = 0;

                    // Slope counts 6 dB per octave per order, so 24 gives order 4, and only
                    // sections of that order are evaluated. Without a class, filterOrder stays 1.
                    int filterOrder = 1;
                    if (!butterLike && b.Slope != null)
                        filterOrder = (int)b.Slope / 6;

                    // Writes the band's type, center, evaluation frequency and gain into each
                    // matching section's constants, then recalculates its coefficients. These
                    // constants live on the filter object, so they are overwritten for every point
                    // and band.
                    foreach (var sect in filter.Sections.Where(sect => sect.Order == filterOrder && sect.Constants.Order != 0))
                    {
                        switch (b.Type)
                        {
                            case FilterTypes.Peaking:
                                sect.Constants.Class = FilterSectionConstants.FilterClass.Peak;
                                break;
                            case FilterTypes.AllPass:
                                sect.Constants.Class = FilterSectionConstants.FilterClass.AllPass;
                                break;
                            case FilterTypes.LowPass:
                                sect.Constants.Class = FilterSectionConstants.FilterClass.LoPass;
                                break;
                            case FilterTypes.Notch:
                                sect.Constants.Class = FilterSectionConstants.FilterClass.Notch;
                                break;
                            case FilterTypes.HighPass:
                                sect.Constants.Class = FilterSectionConstants.FilterClass.HiPass;
                                break;
                        }

                        sect.Constants.CenterFreq = b.CenterFrequency ?? 1000;
                        sect.Constants.FrequencyHz = ptrFrequency;
                        // The gain passed to the section includes the EQ gain.
                        sect.Constants.DBGain = (b.Gain ?? 0) + EQ.Gain;
                        // Derives Q from a bandwidth of N octaves: Q = 1 / (2^(N/2) - 2^(-N/2)).
                        // One octave gives 1 / (1.414 - 0.707) ≈ 1.41.
                        if (butterLike) sect.Constants.Q = 1 / (Math.Pow(2, (b.Bandwidth ?? 0) / 2) -
                                                                Math.Pow(2, -(b.Bandwidth ?? 0) / 2));
                        sect.Constants.ReCalculate();
                        // calculate in double-channel RBJ filter (as appears in Audio EQ Cookbook)
                        // for each point over the whole frequency response

                        // and adding up dbGains of each one of them
                        var real = (sect.Constants.A0 + sect.Constants.A1 * sect.Constants.CosOmega +
                                    sect.Constants.A2 * sect.Constants.Cos2Omega);
                        // Together with real, this is the numerator A0 + A1·e^(-jω) + A2·e^(-2jω)
                        // split into parts. real2 and imag2 below hold 1 - B1·e^(-jω) -
                        // B2·e^(-2jω) the same way.
                        var imag = -sect.Constants.A1 * sect.Constants.SinOmega -
                                    sect.Constants.A2 * sect.Constants.Sin2Omega;
                        var real2 = 1 - (sect.Constants.B1 * sect.Constants.CosOmega +
                                            sect.Constants.B2 * sect.Constants.Cos2Omega);
                        var imag2 = sect.Constants.B1 * sect.Constants.SinOmega +
                                    sect.Constants.B2 * sect.Constants.Sin2Omega;
                        // m + jp is the numerator divided by the denominator, using the squared
                        // magnitude of the denominator.
                        var arg = (real2 * real2 + imag2 * imag2);
                        var m = (real * real2 + imag * imag2) / arg;
                        var p = (real2 * imag - imag2 * real) / arg;

                        // Multiplies the running complex response y + j·outi by this section's m +
                        // jp, so one band's sections cascade; arg is reused as a temporary.
                        arg = y * m - outi * p;
                        outi = y * p + outi * m;
                        y = arg;
                        // This section's phase is the numerator angle minus the denominator angle.
                        // Atan only covers ±90 degrees, so the π corrections handle negative real
                        // parts. A zero real part skips this section's phase.
                        if (real != 0 && real2 != 0)
                        {
                            double phaseIncrement = Math.Atan(imag / real);
                            if (real < 0)
                                phaseIncrement += Math.PI;
                            phaseIncrement -= Math.Atan(imag2 / real2);
                            if (real2 < 0)
                                phaseIncrement -= Math.PI;
                            phase += phaseIncrement;
                        }
                    }

                    // Band gain in dB is 10·log10 of the squared magnitude. A band with no
                    // matching sections keeps y = 1 and gives 0 dB.
                    var dbGain = 10 * Math.Log10(y * y + outi * outi);

                    eqmDbSum += dbGain;

                    // Add filter point to filter magnitude figure
                    var f = filterMagFigs[b.Index];
                    // The band's plotted point is clamped to the DbScale range only after its
                    // unclamped value was added to the sum.
                    dbGain = Math.Max(dbGain, DbScale[0]);
                    dbGain = Math.Min(dbGain, DbScale.Last());
                    var x = GetFrequencyX(ptrFrequency);
                    var y1 = GetdBy(dbGain);
                    f.Segments.Add(new LineSegment { Point = new Point(x, y1) });
                }

                // The summed curve is clamped to the plot range as well.
                eqmDbSum = Math.Max(eqmDbSum, DbScale[0]);
                eqmDbSum = Math.Min(eqmDbSum, DbScale.Last());

                {
                    var x = GetFrequencyX(ptrFrequency);
                    var y = GetdBy(eqmDbSum);
                    psColor.Add(new LineSegment { Point = new Point(x, y) });
                }

                // Converts radians to degrees, then wraps the result into -180..180.
                phase = phase * 180 / Math.PI;

                while (phase > 180) phase -= 360;
                while (phase < -180) phase += 360;
                // A jump between neighbouring points that crosses from beyond 160 to beyond -160
                // degrees counts as a wrap. A new figure starts so no line crosses the plot.
                if (phasePrev > 160 && phase < -160 || phasePrev < -160 && phase > 160)
                {
                    phaseFig = new PathFigure();

                    pscPhase = new PathSegmentCollection();
                    phaseFig.Segments = pscPhase;
                    phaseFigs.Add(phaseFig);
                }

                phasePrev = phase;
                {
                    var x = GetFrequencyX(ptrFrequency);
                    var y = GetPhaseY(phase);
                    pscPhase.Add(new LineSegment { Point = new Point(x, y) });
                }
            }

            // Closes each band shape on the EQ gain line at 20 kHz and sets each figure's
            // StartPoint to its first point.
            foreach (var filterMagFig in filterMagFigs.Values)
            {
                filterMagFig.Segments.Add(new LineSegment
                {
                    Point = new Point(GetFrequencyX(pts.Last()), GetdBy(zeroDb))
                });
                if (filterMagFig.Segments[0] is LineSegment p0) filterMagFig.StartPoint = p0.Point;
            }

            magFig.Segments = psColor;
            // psColor always holds 256 points, and every phase figure gets a point right after it
            // is created, so index 0 exists.
            if (psColor[0] is LineSegment ls) magFig.StartPoint = ls.Point;
            foreach (var pf in phaseFigs)
                if (pf.Segments[0] is LineSegment lsp)
                    pf.StartPoint = lsp.Point;
        }

        /// <summary>
        /// Inverse of GetFrequencyX, without its clamp. With 200 px per decade, x = 230 gives 10^(1
        /// + log10 20) = 200 Hz.
        /// </summary>
        private double GetXFrequency(double x)
        {
            return Math.Pow(10, ((x - ScaleMarginLeft) / _decadeWidth) + _leftScaleDecade);
        }

        /// <summary>
        /// Inverse of GetdBy. With center 125 and 10 px per dB, y = 45 gives 8 dB.
        /// </summary>
        private double GetYdB(double y)
        {
            return (_centerPx - y) / _decibelHeight;
        }



        /// <summary>
        /// Chooses the drag mode for the mouse moves that follow. A press near a band marker starts
        /// a center drag on that band, and a press near a bandwidth handle starts a bandwidth drag.
        /// Any other press leaves the mode as it was.
        /// </summary>
        private void cnvEQ_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            var p = Mouse.GetPosition(sender as IInputElement);

            // The left mouse button was pressed, find if we are inside a node
            foreach (var bandId in _bandPoints.Keys)
            {
                // Skips markers whose band has left EQ.Bands since the last draw.
                var fltr = EQ.Bands.FirstOrDefault(b => b.Index == bandId);
                if (fltr == null) continue;

                var p2 = _bandPoints[bandId];
                var l = Math.Sqrt(Math.Pow(p.X - p2.X, 2) + Math.Pow(p.Y - p2.Y, 2));

                // A press within 10 px of a marker picks that band.
                if (l >= 10) continue;

                SelBand = fltr;
                // Starting values for the dead zone in MouseMove.
                _origCenter = SelBand.CenterFrequency ?? 1000;
                _origGain = SelBand.Gain ?? 0;
                _dragMode = DragModeCenter;
                return;
            }

            // Then lower/upper bounds for bandwidth?
            if (_pointF1 == null || _pointF2 == null) return;

            // Within 8 px vertically, the press counts as level with the handles. Both handles
            // share one y, so this snaps the press to both.
            if (Math.Abs(p.Y - _pointF1.Value.Y) < 8) p.Y = (int)_pointF1.Value.Y;

            var lf1 = Math.Sqrt(Math.Pow(p.X - _pointF1.Value.X, 2) + Math.Pow(p.Y - _pointF1.Value.Y, 2));
            var lf2 = Math.Sqrt(Math.Pow(p.X - _pointF2.Value.X, 2) + Math.Pow(p.Y - _pointF2.Value.Y, 2));
            // Either handle within 16 px starts a bandwidth drag. The drag sets bandwidth
            // symmetrically, so it does not matter which handle was grabbed.
            if (lf1 >= 16 && lf2 >= 16) return;
            _dragMode = DragModeBandwidth;
        }

        /// <summary>
        /// Acts only while a band is selected; outside a drag mode it computes values but changes
        /// nothing.
        /// </summary>
        private void cnvEQ_MouseMove(object sender, MouseEventArgs e)
        {
            var fltr = SelBand;
            if (fltr == null) return; // Not here

            var p = Mouse.GetPosition(sender as IInputElement);
            var currydB = GetYdB(p.Y);
            var currf = GetXFrequency(p.X);

            // Keeps edits inside the plotted range: DbScale vertically and 20 Hz–20 kHz
            // horizontally.
            if (currydB < -12)
                currydB = -12;
            else if (currydB > 12)
                currydB = 12;
            if (currf < 20)
                currf = 20;
            else if (currf > 20000) currf = 20000;

            switch (_dragMode)
            {
                // Dead zone: the center keeps its start value until the pointer is more than 10 px
                // from it horizontally, and the gain until more than 5 px vertically. Frequency is
                // truncated to whole Hz. Setting these properties raises the change notifications
                // that request the redraw.
                case DragModeCenter:
                    // Move by center position
                    var ptOrig = GetFrequencyX(_origCenter);
                    var msDist = Math.Abs(ptOrig - p.X);
                    fltr.CenterFrequency = msDist > 10 ? (int)currf : (int)_origCenter;
                    var ptOrigkdB = GetdBy(_origGain);
                    var ptKeydBDist = Math.Abs(ptOrigkdB - p.Y);
                    fltr.Gain = ptKeydBDist > 5 ? currydB : _origGain;
                    break;
                case DragModeBandwidth:
                    // Bandwidth
                    double fracBandwidth = 2.0 * Math.Log(currf / fltr.CenterFrequency ?? 1000, 2);
                    // Doubles the pointer's distance from the center in octaves, because bandwidth
                    // spans both sides; the absolute value makes either side work. With a 1000 Hz
                    // center, a pointer at 2000 Hz or at 500 Hz gives 2 octaves.
                    if (fracBandwidth < 0)
                        fracBandwidth = -fracBandwidth;
                    fltr.Bandwidth = fracBandwidth;

                    break;
            }
        }

        /// <summary>
        /// Leaving the canvas ends any drag, so a button released outside the canvas does not keep
        /// dragging.
        /// </summary>
        private void cnvEQ_MouseLeave(object sender, MouseEventArgs e)
        {
            _dragMode = DragModeNone;
            RequestDraw();
        }

        /// <summary>
        /// Ends the drag; the redraw refreshes the handles and markers.
        /// </summary>
        private void cnvEQ_MouseLeftButtonUp(object sender, MouseEventArgs e)
        {
            _dragMode = DragModeNone;
            RequestDraw();
        }

        /// <summary>
        /// Arrow keys nudge the selected, non-bypassed band by one screen pixel. The canvas must
        /// have keyboard focus to receive KeyDown.
        /// </summary>
        private void cnvEQ_KeyDown(object sender, KeyEventArgs e)
        {
            var fltr = SelBand;
            if (fltr == null || fltr.Bypass) return;

            switch (e.Key)
            {
                // Moves one pixel left or right in log frequency, truncated to whole Hz. With 200
                // px per decade, 1000 Hz becomes 1011 Hz on Right and 988 Hz on Left.
                case Key.Left:
                    if (fltr.CenterFrequency != null)
                    {
                        var x0 = GetFrequencyX(fltr.CenterFrequency.Value);
                        fltr.CenterFrequency = (int)GetXFrequency(x0 - 1);
                    }

                    break;
                case Key.Right:
                    if (fltr.CenterFrequency != null)
                    {
                        var x0 = GetFrequencyX(fltr.CenterFrequency.Value);
                        fltr.CenterFrequency = (int)GetXFrequency(x0 + 1);
                    }

                    break;
                // Down moves the point one pixel lower, which lowers gain; at 10 px per dB each
                // press changes gain by 0.1 dB. Unlike MouseMove, this does not clamp.
                case Key.Down:
                    if (fltr.Gain != null)
                    {
                        var y0 = GetdBy(fltr.Gain.Value);
                        fltr.Gain = GetYdB(y0 + 1);
                    }

                    break;
                case Key.Up:
                    if (fltr.Gain != null)
                    {
                        var y0 = GetdBy(fltr.Gain.Value);
                        fltr.Gain = GetYdB(y0 - 1);
                    }

                    break;
            }
        }

        /// <summary>
        /// Removing a handler that is not attached has no effect, so this can run before
        /// RegisterEvents. It only reaches bands currently in EQ.Bands.
        /// </summary>
        public void UnregisterEvents()
        {
            Canvas.MouseLeftButtonDown -= cnvEQ_MouseLeftButtonDown;
            Canvas.KeyDown -= cnvEQ_KeyDown;
            Canvas.MouseLeave -= cnvEQ_MouseLeave;
            Canvas.MouseLeftButtonUp -= cnvEQ_MouseLeftButtonUp;
            Canvas.MouseMove -= cnvEQ_MouseMove;
            Canvas.SizeChanged -= CnvEQ_OnSizeChanged;
            EQ.PropertyChanged -= EQ_PropertyChanged;
            foreach (EQBandViewModel b in EQ.Bands)
            {
                b.PropertyChanged -= EQ_PropertyChanged;
            }
        }

        /// <summary>
        /// Shared by the EQ and each band. nameof yields the bare name, so a property called Gain
        /// on the EQ itself also triggers a redraw. Other changes, such as selection, do not.
        /// </summary>
        private void EQ_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            var props = new[] { nameof(EQBandViewModel.Type), nameof(EQBandViewModel.CenterFrequency), nameof(EQBandViewModel.Bandwidth), nameof(EQBandViewModel.FilterClass), nameof(EQBandViewModel.Gain), nameof(EQBandViewModel.Slope) };
            if (props.Contains(e.PropertyName)) RequestDraw();
        }

        /// <summary>
        /// Unsubscribes first, so repeated calls leave exactly one subscription per event. Bands
        /// added to EQ.Bands later are not subscribed until this runs again.
        /// </summary>
        public void RegisterEvents()
        {
            UnregisterEvents();
            // Events for dragging the circles.
            Canvas.MouseLeftButtonDown += cnvEQ_MouseLeftButtonDown;
            Canvas.KeyDown += cnvEQ_KeyDown;
            Canvas.MouseLeave += cnvEQ_MouseLeave;
            Canvas.MouseLeftButtonUp += cnvEQ_MouseLeftButtonUp;
            Canvas.MouseMove += cnvEQ_MouseMove;
            Canvas.SizeChanged += CnvEQ_OnSizeChanged;
            EQ.PropertyChanged += EQ_PropertyChanged;
            foreach (EQBandViewModel b in EQ.Bands)
            {
                b.PropertyChanged += EQ_PropertyChanged;
            }
        }

        /// <summary>
        /// A resize changes every scale, so the whole plot is redrawn.
        /// </summary>
        public void CnvEQ_OnSizeChanged(object sender, SizeChangedEventArgs e)
        {
            RequestDraw();
        }

        /// <summary>
        /// Polls the request flag every DrawDelay. After each await the loop continues on the
        /// captured synchronization context, so when started from the UI thread DrawEQ runs there.
        /// The flag is cleared after drawing, and the loop ends at the first check after Dispose.
        /// </summary>
        private async Task RunDrawTimer()
        {
            while (!_disposed)
            {
                await Task.Delay(DrawDelay);
                if (_drawRequested)
                {
                    DrawEQ();
                    _drawRequested = false;
                }
            }
        }
    }
}
