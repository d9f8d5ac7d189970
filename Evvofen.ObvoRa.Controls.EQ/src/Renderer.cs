/*
 * Draws an equalizer's combined magnitude response, an optional phase curve, a log-frequency/dB
 * grid with labels, and band handles onto a WPF Canvas, and lets the user edit the selected band
 * with the mouse and arrow keys. The constructor hooks canvas and EQ events and starts a
 * background loop. Every 100 ms that loop queues one DrawEQ on the canvas dispatcher if a redraw
 * was requested, so a burst of property changes becomes a single repaint. DrawEQ recomputes the
 * pixel scale fields that the coordinate helpers and input handlers reuse, and it records the
 * handle and bandwidth marker positions that hit testing relies on. Edits are written straight to
 * band properties, and the PropertyChanged events they raise request the next draw.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Shapes;
using Evvofen.ObvoRa.ConfigurationObjects.Devices.EQ;
using Evvofen.ObvoRa.Types;
using Evvofen.GUI.Tools;
using Path = System.Windows.Shapes.Path;

namespace Evvofen.ObvoRa.Controls.EQ
{

    #region Renderer class

    /// <summary>
    /// Draws the EQ response in a canvas, and allows for interactive editing
    /// </summary>
    public class Renderer : IDisposable
    {

        /// <summary>
        /// Stores the canvas and EQ, hooks their events, and starts a polling task that runs until
        /// Dispose sets the disposed flag. No drawing happens until something calls RequestDraw,
        /// for example a size change or a property change on the EQ or one of its bands.
        /// </summary>
        public Renderer(Canvas canvas, Evvofen.ObvoRa.ConfigurationObjects.Devices.EQ.Interfaces.IEQObject eq)
        {
            Canvas = canvas;
            this.EQ = eq;
            RegisterEvents();
            Task.Factory.StartNew(() =>
              {
                  // The loop checks the flag only once per wake-up, so it ends within about 100 ms
                  // after Dispose.
                  while (!disposed)
                  {
                      System.Threading.Thread.Sleep(100);
                      if (drawRequested)
                      {
                          // BeginInvoke moves the drawing onto the canvas's UI thread, because the
                          // Canvas children may only be changed there. The queued draw reads the
                          // EQ state when it actually runs, so a request that lands before the
                          // flag is cleared is still covered by that draw.
                          Canvas.Dispatcher.BeginInvoke(DrawEQ);
                          drawRequested = false;
                      }
                  }
              });
        }

        /// <summary>
        /// Only sets the flag. Any number of calls within one 100 ms polling interval lead to a
        /// single DrawEQ.
        /// </summary>
        public void RequestDraw()
        {
            drawRequested = true;
        }

        /// <summary>
        /// Pixel margins around the plot area. The left margin holds the dB labels, the right
        /// margin holds the phase labels, and the bottom margin holds the frequency labels.
        /// </summary>
        private const int ScaleMarginLeft = 30; // Change the csaling of the x-axis, if needed
        private const int ScaleMarginRight = 30;
        private const int ScaleMarginTop = 5;
        private const int ScaleMarginBottom = 15;

        /// <summary>
        /// Drag state is set by a left button press, read by MouseMove, and reset to none on button
        /// release or when the mouse leaves.
        /// </summary>
        private const int DragModeNone = 0;
        private const int DragModeCenter = 1;
        private const int DragModeBandwidth = 2;

        /// <summary>
        /// Pixel positions of the band handles, rebuilt on every draw in EQ.Bands order. Index i
        /// must correspond to EQ.Bands[i], because mouse-down hit testing pairs them by index.
        /// </summary>
        private readonly List<System.Windows.Point> bandPoints = new List<System.Windows.Point>();
        private readonly Brush brushBackground = new SolidColorBrush(Color.FromArgb(0xff, 0x18, 0x1a, 0x1b));
        private readonly Brush brushGrid = new SolidColorBrush(Color.FromArgb(255, 70, 70, 70));
        private readonly Brush brushMagnitude = new SolidColorBrush(Color.FromArgb(0xff, 0x99, 0xff, 0x0c));
        private readonly Brush brushPhase = new SolidColorBrush(Color.FromArgb(0xff, 0xde, 0x04, 0x04));
        private readonly Brush brushTextselector = new SolidColorBrush(Color.FromArgb(0xff, 0xf2, 0xff, 0xa3));
        /// <summary>
        /// Guards the whole body of DrawEQ so that two draws never rebuild the children at the same
        /// time.
        /// </summary>
        private readonly object eqlocker = new object();
        /// <summary>
        /// Scale fields written by DrawEQ and read by every coordinate conversion, including those
        /// in the input handlers. They are zero until the first draw has run.
        /// </summary>
        private double centerPx, decadeWidth, decibelHeight;
        private int dragMode;
        private bool drawRequested;
        private bool disposed;

        /// <summary>
        /// Horizontal grid lines in dB. The first and last entries set the plotted range and the
        /// clamp applied to the curve, and only multiples of 6 get a text label. The code reads
        /// First as the bottom and Last as the top, so the values must stay in ascending order.
        /// </summary>
        public int[] DbScale = {-15, -12, -9, -6, -3, 0, 3, 6, 9, 12, 15};

        /// <summary>
        /// log10 of the frequency at the left plot edge. It is shared by GetFrequencyX and its
        /// inverse GetXFrequency.
        /// </summary>
        private double leftScaleDecade;
        /// <summary>
        /// The selected band's centre frequency and gain captured at mouse-down. A drag snaps back
        /// to these values while the pointer stays within 5 px of them.
        /// </summary>
        private double origCenter, origGain;
        /// <summary>
        /// Pixels per degree. It is set so that -180 to +180 degrees fills the whole plot height.
        /// </summary>
        private double phaseHeight;
        /// <summary>
        /// pointF1 and pointF2 are the lower and upper bandwidth marker positions of the selected
        /// band, or null when no markers are shown. selBandPoint is the handle position of the
        /// selected band from the latest draw that had one; it is not cleared between draws.
        /// </summary>
        private Point? pointF1, pointF2, selBandPoint;

        public Canvas Canvas { get; }

        /// <summary>
        /// The getter returns the first band whose IsSelected is true. The setter marks the given
        /// band selected and ignores null; it does not change the flag on any other band.
        /// </summary>
        private Evvofen.ObvoRa.ConfigurationObjects.Devices.EQ.Interfaces.IEQBand SelBand
        {
            get
            {
                return EQ?.Bands.FirstOrDefault(b => b.IsSelected);
            }

            set
            {
                if (value != null)
                    value.IsSelected = true;
            }
        }

        public Evvofen.ObvoRa.ConfigurationObjects.Devices.EQ.Interfaces.IEQObject EQ { get; }

        /// <summary>
        /// Read on each draw, so after changing it a RequestDraw is needed for the change to
        /// appear.
        /// </summary>
        public bool ShowPhase { get; set; }

        /// <summary>
        /// Handlers are removed first so that no new draw requests arrive; then the flag stops the
        /// polling loop. A draw that was already queued can still run once.
        /// </summary>
        public void Dispose()
        {
            UnregisterEvents();
            disposed = true;
        }

        /// <summary>
        /// Maps frequency to x on a log scale. Example: width 630 gives decadeWidth (630-60)/3 =
        /// 190. For 200 Hz, log10(200)-log10(20) = 1, so x = 30+190 = 220. For 20 kHz, x = 30+3*190
        /// = 600, which is the right plot edge.
        /// </summary>
        private double GetFrequencyX(double freq)
        {
            return ScaleMarginLeft + (Math.Log10(freq) - leftScaleDecade) * decadeWidth;
        }

        /// <summary>
        /// Screen y grows downward, so positive dB is drawn above the centre line. Example: height
        /// 350 gives a plot height of 330, decibelHeight = 330/30 = 11 and centerPx = 170, so +6 dB
        /// maps to 170-66 = 104.
        /// </summary>
        private double GetdBy(double db)
        {
            return centerPx - db * decibelHeight;
        }

        /// <summary>
        /// Shares the centre line with the dB scale. With a plot height of 330, phaseHeight is
        /// 330/360, so +180 degrees maps to 170-165 = 5, the top margin.
        /// </summary>
        private double GetPhaseY(double phase)
        {
            return centerPx - phase * phaseHeight;
        }

        /// <summary>
        /// Rebuilds every child of the canvas from scratch on the UI thread, in this order: clear,
        /// compute scales, grid, labels, border, response curves, band handles, then bandwidth
        /// markers. Children added later are drawn over earlier ones. Any exception ends the draw
        /// and is reported as a single error message.
        /// </summary>
        private void DrawEQ()
        {
            try
            {
                if (Canvas == null || EQ == null)
                    return;
                lock (eqlocker)
                {
                    // Clearing first means each draw is a complete rebuild rather than an update
                    // of old shapes.
                    Canvas.Children.Clear();
                    Canvas.Background = brushBackground;

                    // The scales follow the canvas's laid-out size, which is why a SizeChanged
                    // event requests a redraw.
                    var width = Canvas.ActualWidth;
                    var height = Canvas.ActualHeight;

                    //
                    // Draw background grid

                    var gridBorder = new Path
                                     {
                                         Stroke = brushGrid,
                                         StrokeThickness = 3,
                                         Data = new PathGeometry
                                                {
                                                    Figures = new PathFigureCollection
                                                              {
                                                                  new PathFigure
                                                                  {
                                                                      // The border is traced from top-left down, right, up
                                                                      // and back to top-left, giving a closed rectangle
                                                                      // around the plot area.
                                                                      StartPoint = new Point(ScaleMarginLeft, ScaleMarginTop),
                                                                      Segments = new PathSegmentCollection
                                                                                 {
                                                                                     new LineSegment
                                                                                     {
                                                                                         Point = new Point(ScaleMarginLeft, height - ScaleMarginBottom),
                                                                                     },
                                                                                     new LineSegment
                                                                                     {
                                                                                         Point = new Point(width - ScaleMarginRight, height - ScaleMarginBottom),
                                                                                     },
                                                                                     new LineSegment
                                                                                     {
                                                                                         Point = new Point(width - ScaleMarginRight, ScaleMarginTop),
                                                                                     },
                                                                                     new LineSegment
                                                                                     {
                                                                                         Point = new Point(ScaleMarginLeft, ScaleMarginTop),
                                                                                     },
                                                                                 }
                                                                  }
                                                              }
                                                }
                                     };

                    // This must be set before any GetFrequencyX call below, since the mapping
                    // subtracts it.
                    leftScaleDecade = Math.Log10(20); // starts at 20Hz
                    decadeWidth = (width - ScaleMarginLeft * 2) / 3; // width of one decade (20Hz-20kHz spans three)

                    // Grid lines fall at 2 to 9 times each power of ten across 20 Hz to 10 kHz,
                    // with the last line at 20 kHz.
                    double[] frequencyPoints = {20, 30, 40, 50, 60, 70, 80, 90, 100, 200, 300, 400, 500, 600, 700, 800, 900, 1000, 2000, 3000, 4000, 5000, 6000, 7000, 8000, 9000, 10000, 20000};
                    // The array size of 28 matches the number of entries in frequencyPoints.
                    var frequencyX = new double[28];

                    for (var i = 0; i < frequencyPoints.Length; i++)
                        frequencyX[i] = GetFrequencyX(frequencyPoints[i]);

                    // The vertical lines and the horizontal dB lines are collected in this one
                    // collection so that a single 1 px Path draws the whole grid.
                    var frequencyGrid = new PathFigureCollection();
                    foreach (double d in frequencyX)
                    {
                        // Draw vertical frequency lines
                        var frequencyLine = new PathFigure
                                            {
                                                StartPoint = new Point(d, ScaleMarginTop),
                                                Segments = new PathSegmentCollection
                                                           {
                                                               new LineSegment
                                                               {
                                                                   Point = new Point(d, height - ScaleMarginBottom),
                                                               },
                                                           }
                                            };
                        frequencyGrid.Add(frequencyLine);
                    }

                    // Pixels per dB across the DbScale span. Example: a plot height of 330 and a
                    // span of 15-(-15) = 30 gives 11 px per dB.
                    decibelHeight = (height - (ScaleMarginTop + ScaleMarginBottom)) / (DbScale.Last() - DbScale.First()); // height of 1dB
                    phaseHeight = (height - (ScaleMarginTop + ScaleMarginBottom)) / 360;
                    // 0 dB and 0 degrees both map to this middle row. The dB grid lines up with
                    // the plot edges only when DbScale is symmetric around 0.
                    centerPx = (height - (ScaleMarginTop + ScaleMarginBottom)) / 2 + ScaleMarginTop;

                    var decibelY = new double[DbScale.Length];
                    for (var i = 0; i < DbScale.Length; i++)
                        decibelY[i] = GetdBy(DbScale[i]);

                    foreach (double d in decibelY)
                    {
                        // Draw horizontal dB lines
                        var decibelLine = new PathFigure
                                          {
                                              StartPoint = new Point(ScaleMarginLeft, d),
                                              Segments = new PathSegmentCollection
                                                         {
                                                             new LineSegment
                                                             {
                                                                 Point = new Point(width - ScaleMarginRight, d),
                                                             },
                                                         }
                                          };
                        frequencyGrid.Add(decibelLine);
                    }

                    var grid = new Path
                               {
                                   Stroke = brushGrid,
                                   StrokeThickness = 1,
                                   Data = new PathGeometry
                                          {
                                              Figures = frequencyGrid
                                          }
                               };


                    // Each label is placed through its Margin, shifted left by half its width to
                    // centre it under its grid line, and set 1 px below the plot.
                    var twentyHzTextBlock = new TextBlock
                                        {
                                            Foreground = brushTextselector,
                                            Text = "20"
                                        };
                    twentyHzTextBlock.Margin = new Thickness(GetFrequencyX(20) - twentyHzTextBlock.ActualWidth / 2, height - ScaleMarginBottom + 1, 0, 0);
                    Canvas.Children.Add(twentyHzTextBlock);

                    var hundredHzTextBlock = new TextBlock
                                   {
                                       Foreground = brushTextselector,
                                       Text = "100"
                                   };
                    hundredHzTextBlock.Margin = new Thickness(GetFrequencyX(100) - hundredHzTextBlock.ActualWidth / 2, height - ScaleMarginBottom + 1, 0, 0);
                    Canvas.Children.Add(hundredHzTextBlock);

                    var oneKhzTextBlock = new TextBlock
                                          {
                                              Foreground = brushTextselector,
                                              Text = "1k"
                                          };
                    oneKhzTextBlock.Margin = new Thickness(GetFrequencyX(1000) - oneKhzTextBlock.ActualWidth / 2, height - ScaleMarginBottom + 1, 0, 0);
                    Canvas.Children.Add(oneKhzTextBlock);

                    var tenKhzTextBlock = new TextBlock
                                          {
                                              Foreground = brushTextselector,
                                              Text = "10k"
                                          };
                    tenKhzTextBlock.Margin = new Thickness(GetFrequencyX(10000) - tenKhzTextBlock.ActualWidth / 2, height - ScaleMarginBottom + 1, 0, 0);
                    Canvas.Children.Add(tenKhzTextBlock);

                    var twentyKhzTextBlock = new TextBlock
                                             {
                                                 Foreground = brushTextselector,
                                                 Text = "20k"
                                             };
                    twentyKhzTextBlock.Margin = new Thickness(GetFrequencyX(20000) - twentyKhzTextBlock.ActualWidth / 2, height - ScaleMarginBottom + 1, 0, 0);
                    Canvas.Children.Add(twentyKhzTextBlock);

                    // With the default scale this labels -12, -6, 0, 6 and 12. Each label is
                    // placed 2 px left of the plot and vertically centred on its line.
                    foreach (var d in DbScale.Where(d => d % 6 == 0))
                    {
                        var dbText = new TextBlock
                                     {
                                         Foreground = brushTextselector,
                                         Text = d.ToString(CultureInfo.InvariantCulture)
                                     };
                        dbText.Margin = new Thickness(ScaleMarginLeft - dbText.ActualWidth - 2, GetdBy(d) - dbText.ActualHeight / 2, 0, 0);

                        Canvas.Children.Add(dbText);
                    }

                    // Phase labels go in the right margin at -180, -90, 0, 90 and 180 degrees,
                    // using the same centre line as dB.
                    if (ShowPhase)
                        foreach (double d in new double[] {-180, -90, 0, 90, 180})
                        {
                            var phaseText = new TextBlock
                                            {
                                                Foreground = brushTextselector,
                                                Text = d.ToString(CultureInfo.InvariantCulture)
                                            };
                            phaseText.Margin = new Thickness(width - ScaleMarginRight + 2, GetPhaseY(d) - phaseText.ActualHeight / 2, 0, 0);
                            Canvas.Children.Add(phaseText);
                        }

                    // The border and grid are added after the labels and before the curves, so the
                    // curves are drawn on top of them.
                    Canvas.Children.Add(gridBorder);
                    Canvas.Children.Add(grid);

                    //
                    // Draw EQ response and phase

                    if (EQ != null)
                    {
                        PathFigure magFig;
                        List<PathFigure> phaseFigs;
                        // Both curves come from one pass over the sampled frequencies.
                        GraphEQResponseAndPhase(out magFig, out phaseFigs);

                        // Magnitude
                        var magnitudeResponse = new Path
                                                {
                                                    Data = new PathGeometry
                                                           {
                                                               Figures = new PathFigureCollection {magFig}
                                                           },
                                                    Stroke = brushMagnitude,
                                                    StrokeThickness = 2
                                                };
                        Canvas.Children.Add(magnitudeResponse);

                        // Phase
                        if (ShowPhase)
                            foreach (var figure in phaseFigs)
                            {
                                var phaseLine = new Path
                                                {
                                                    Data = new PathGeometry
                                                           {
                                                               Figures = new PathFigureCollection {figure}
                                                           },
                                                    Stroke = brushPhase,
                                                    StrokeThickness = 2
                                                };
                                Canvas.Children.Add(phaseLine);
                            }

                        //
                        // Draw band handles

                        bandPoints.Clear();
                        // Handles include the overall EQ gain in the same way the curve does,
                        // except for a SoundMaskEQObject, where the curve also leaves that gain
                        // out.
                        var gain = EQ is SoundMaskEQObject ? 0 : EQ.Gain; // overall gain value, if any
                        foreach (var band in EQ.Bands)
                        {
                            double middleX = 0, middleY = 0;

                            // Band types without a case here, such as GainLevel, keep the point
                            // (0,0), which is filtered out before drawing.
                            switch (band.Type)
                            {
                                // Pass and allpass handles sit at the overall gain level, at the
                                // band's centre frequency, with a default of 1000 Hz.
                                case EQType.Highpass: // middle point is on curve
                                    middleX = GetFrequencyX(band.CenterFrequency ?? 1000);
                                    middleY = GetdBy(gain);
                                    break;
                                case EQType.Lowpass:  // middle point is on curve
                                    middleX = GetFrequencyX(band.CenterFrequency ?? 1000);
                                    middleY = GetdBy(gain);
                                    break;
                                case EQType.Notch:    // middle point is on curve
                                    middleX = GetFrequencyX(band.CenterFrequency ?? 1000);
                                    // A notch handle is raised by the band's own gain, the same as
                                    // a peak.
                                    middleY = GetdBy(gain + band.Gain ?? 0);
                                    break;
                                case EQType.Allpass:  // middle point is at the center of the graph
                                    middleX = GetFrequencyX(band.CenterFrequency ?? 1000);
                                    middleY = GetdBy(gain);
                                    break;
                                case EQType.Peak:     // middle point is on gain level
                                    middleX = GetFrequencyX(band.CenterFrequency ?? 1000);
                                    middleY = GetdBy(gain + band.Gain ?? 0);
                                    break;

                            }

                            // Matches the same band object as the current selection, so that this
                            // handle can be drawn larger below.
                            if (band == SelBand)
                                selBandPoint = new Point(middleX, middleY);

                            // Every band adds a point, including unplaced ones, so that indexes
                            // stay aligned with EQ.Bands for hit testing.
                            bandPoints.Add(new Point(middleX, middleY));
                        }

                        foreach (var bandPoint in bandPoints)
                        {
                            // Skips the (0,0) points left by band types that have no handle.
                            if (Math.Abs(bandPoint.X - 0) > 0.5 && Math.Abs(bandPoint.Y - 0) > 0.5)
                            {
                                var path = new Path();
                                var figures = new PathFigureCollection();
                                var figure = new PathFigure();
                                // Handles are diamonds with a 2 px half-size, or 5 px for the
                                // selected one. Any handle at exactly the same position as the
                                // selected one is also drawn large.
                                var pointSize = 2;
                                if (bandPoint == selBandPoint)
                                    pointSize = 5;
                                // The vertices run left, top, right, bottom and back to left,
                                // which closes the diamond outline.
                                var segments = new PathSegmentCollection
                                               {
                                                   new LineSegment
                                                   {
                                                       Point = new Point(bandPoint.X - pointSize, bandPoint.Y)
                                                   },
                                                   new LineSegment
                                                   {
                                                       Point = new Point(bandPoint.X, bandPoint.Y - pointSize)
                                                   },
                                                   new LineSegment
                                                   {
                                                       Point = new Point(bandPoint.X, bandPoint.Y - pointSize)
                                                   },
                                                   new LineSegment
                                                   {
                                                       Point = new Point(bandPoint.X + pointSize, bandPoint.Y)
                                                   },
                                                   new LineSegment
                                                   {
                                                       Point = new Point(bandPoint.X, bandPoint.Y + pointSize)
                                                   },
                                                   new LineSegment
                                                   {
                                                       Point = new Point(bandPoint.X - pointSize, bandPoint.Y)
                                                   }
                                               };
                                // The figure starts at the first vertex, the left corner, so the
                                // outline begins and ends there.
                                if (segments.Count > 0)
                                {
                                    var lineSegment = segments[0] as LineSegment;
                                    if (lineSegment != null)
                                        figure.StartPoint = lineSegment.Point;
                                    figure.Segments = segments;
                                    figures.Add(figure);
                                    path.Data = new PathGeometry
                                                {
                                                    Figures = figures
                                                };
                                    path.Stroke = brushTextselector;
                                    path.StrokeThickness = 2;

                                    Canvas.Children.Add(path);
                                }
                            }
                        }

                        //
                        // Draw slope handles, if available

                        pointF1 = null;
                        // Markers are cleared on every draw so that mouse hit testing finds none
                        // unless they are recomputed below.
                        pointF2 = null;

                        // Markers are shown only for a selected band that is not a SoundMaskBand
                        // and has a bandwidth.
                        if (SelBand != null && !(SelBand is SoundMaskBand))
                            if (SelBand.Bandwidth != null)
                            {
                                // The band edges are the centre times 2^(∓BW/2), with BW in
                                // octaves. Example: 1000 Hz with 2 octaves gives 500 Hz and 2000
                                // Hz. Their y uses the band gain alone, without the overall EQ
                                // gain.
                                var frequencyF1 = (SelBand.CenterFrequency ?? 1000) * Math.Pow(2, -SelBand.Bandwidth.Value / 2);
                                var frequencyF2 = (SelBand.CenterFrequency ?? 1000) * Math.Pow(2, SelBand.Bandwidth.Value / 2);

                                pointF1 = new Point(GetFrequencyX(frequencyF1), GetdBy(SelBand.Gain ?? 0));
                                pointF2 = new Point(GetFrequencyX(frequencyF2), GetdBy(SelBand.Gain ?? 0));
                            }

                        if (pointF1 != null && pointF2 != null)
                        {
                            var slopeLine = new Path();
                            var geom = new PathGeometry();
                            var figures = new PathFigureCollection();

                            // Band 1 marker
                            var figureBox = new PathFigure
                                            {
                                                Segments = new PathSegmentCollection
                                                           {
                                                               new LineSegment
                                                               {
                                                                   // Each marker is a vertical tick 16 px tall, centred
                                                                   // on the edge point. Mouse-down uses the same 8 px
                                                                   // half-height when it snaps to the marker row.
                                                                   Point = new Point(pointF1.Value.X, pointF1.Value.Y - 8)
                                                               },
                                                               new LineSegment
                                                               {
                                                                   Point = new Point(pointF1.Value.X, pointF1.Value.Y + 8)
                                                               }
                                                           }
                                            };
                            var lineSegment = figureBox.Segments[0] as LineSegment;
                            if (lineSegment != null)
                                figureBox.StartPoint = lineSegment.Point;
                            figures.Add(figureBox);

                            // Band 2 marker
                            figureBox = new PathFigure
                                        {
                                            Segments = new PathSegmentCollection
                                                       {
                                                           new LineSegment
                                                           {
                                                               Point = new Point(pointF2.Value.X, pointF2.Value.Y - 8)
                                                           },
                                                           new LineSegment
                                                           {
                                                               Point = new Point(pointF2.Value.X, pointF2.Value.Y + 8)
                                                           }
                                                       }
                                        };
                            lineSegment = figureBox.Segments[0] as LineSegment;
                            if (lineSegment != null)
                                figureBox.StartPoint = lineSegment.Point;
                            figures.Add(figureBox);

                            // Add to canvas
                            geom.Figures = figures;
                            slopeLine.Data = geom;
                            slopeLine.Stroke = brushTextselector;
                            slopeLine.StrokeThickness = 2;

                            // The two ticks share one Path and one stroke.
                            Canvas.Children.Add(slopeLine);
                        }
                    }
                }
            }
            catch
            {
                // A failure leaves the canvas with whatever children had already been added before
                // the exception.
                Messages.SendError("Error drawing eq.");
            }
        }

        /// <summary>
        /// Samples 256 log-spaced frequencies from 20 Hz to 20 kHz. At each one, every band's
        /// filter sections are evaluated as complex biquad responses and multiplied together per
        /// band. Band levels are summed in dB and phases in radians. The output is one magnitude
        /// figure, plus one phase figure for each run between wrap-arounds.
        /// </summary>
        private void GraphEQResponseAndPhase(out PathFigure magFig, out List<PathFigure> phaseFigs)
        {
            #region graph eq response and phase

            magFig = new PathFigure();
            var magSegs = new PathSegmentCollection();
            phaseFigs = new List<PathFigure>();
            // The first phase figure is created here; more are added each time the phase wraps
            // around.
            var phaseFig = new PathFigure();
            phaseFigs.Add(phaseFig);
            var phaseSegs = new PathSegmentCollection();
            phaseFig.Segments = phaseSegs;
            double lastPhase = 0;
            var freqPoints = new List<double>();
            // The exponent step is chosen so that 20*2^(i*f) equals 20 Hz at i = 0 and 20*1000 =
            // 20 kHz at i = 255.
            var f = Math.Log(1000, 2) / 255;

            for (var i = 0; i < 256; i++)
                freqPoints.Add(20 * Math.Pow(2, i * f));
            foreach (var freq in freqPoints)
            {
                // db and deg add up the contributions of all bands at this one frequency.
                double db = 0, deg = 0;
                // GainLevel bands add no filter curve; the overall EQ.Gain is added separately
                // after the loop.
                foreach (var band in EQ.Bands.Where(b => b.Type!=EQType.GainLevel))
                {
                    Filter filter;
                    var useQ = false;
                    // A band with a Class uses the matching predefined filter. A band without a
                    // Class uses a single section whose shape comes from a Q derived from its
                    // bandwidth.
                    if (band.Class.HasValue)
                        switch (band.Class.Value)
                        {
                            case EQClass.Bessel:
                                filter = Filters.FcBessel;
                                break;
                            case EQClass.ButterWorth:
                                filter = Filters.FcButterWorth;
                                break;
                            case EQClass.LinkwitzRiley:
                                filter = Filters.FcLinkwitzRiley;
                                break;
                            default:
                                filter = Filters.FcNone;
                                break;
                        }
                    else
                    {
                        useQ = true;
                        filter = new Filter(new List<FilterSection>
                                            {
                                                new FilterSection(new FilterSectionConstants(2, 0, 0), 1, 1)
                                            });
                    }

                    // x and y are the real and imaginary parts of this band's response, starting
                    // at 1+0i. If no section matches, the band adds 0 dB and 0 degrees.
                    double x = 1, y = 0;
                    var filterOrder = 1;
                    // The slope in dB per octave picks which sections to evaluate. For example, 24
                    // gives order 4. The division is an integer division, and without a slope the
                    // order stays 1.
                    if (!useQ)
                        if (band.Slope != null)
                            filterOrder = band.Slope.Value / 6;
                    foreach (var sect in filter.Sections.Where(sect => sect.Order == filterOrder && sect.Constants.Order != 0))
                    {
                        // The section's shape follows the band type. Types not listed leave the
                        // section's class as it was.
                        switch (band.Type)
                        {
                            case EQType.Peak:
                                sect.Constants.Class = FilterSectionConstants.FilterClass.Peak;
                                break;
                            case EQType.Allpass:
                                sect.Constants.Class = FilterSectionConstants.FilterClass.AllPass;
                                break;
                            case EQType.Lowpass:
                                sect.Constants.Class = FilterSectionConstants.FilterClass.LoPass;
                                break;
                            case EQType.Notch:
                                sect.Constants.Class = FilterSectionConstants.FilterClass.Notch;
                                break;
                            case EQType.Highpass:
                                sect.Constants.Class = FilterSectionConstants.FilterClass.HiPass;
                                break;
                        }

                        // The same constants object is rewritten for every frequency and band,
                        // then recalculated, so the values from the previous sample do not carry
                        // over.
                        sect.Constants.CenterFreq = band.CenterFrequency ?? 1000;
                        sect.Constants.FrequencyHz = freq;
                        sect.Constants.DBGain = band.Gain ?? 0;
                        // Converts a bandwidth N in octaves to Q = 1/(2^(N/2)-2^(-N/2)). Example:
                        // N = 1 gives 1/(1.414-0.707), which is about 1.414.
                        if (useQ)
                            sect.Constants.Q = 1 / (Math.Pow(2, (band.Bandwidth ?? 0) / 2) - Math.Pow(2, -(band.Bandwidth ?? 0) / 2));
                        sect.Constants.ReCalculate();
                        // Real and imaginary parts of the numerator A0 + A1·e^(-jω) + A2·e^(-j2ω).
                        var a = sect.Constants.A0 + sect.Constants.A1 * sect.Constants.CosOmega
                                + sect.Constants.A2 * sect.Constants.Cos2Omega;
                        var b = -sect.Constants.A1 * sect.Constants.SinOmega - sect.Constants.A2 * sect.Constants.Sin2Omega;
                        // c and d are the denominator 1 - B1·e^(-jω) - B2·e^(-j2ω), so the B
                        // coefficients are taken with this sign convention.
                        var c = 1 - sect.Constants.B1 * sect.Constants.CosOmega - sect.Constants.B2 * sect.Constants.Cos2Omega;
                        var d = sect.Constants.B1 * sect.Constants.SinOmega + sect.Constants.B2 * sect.Constants.Sin2Omega;
                        // Complex division (a+jb)/(c+jd) gives ((ac+bd) + j(cb-da))/(c²+d²).
                        var tmpf = c * c + d * d;
                        var tmpa = (a * c + b * d) / tmpf;
                        var tmpb = (c * b - d * a) / tmpf;
                        // Multiplies the running response x+jy by this section's response. tmpf
                        // holds the new real part, so the imaginary part is still computed from
                        // the old x.
                        tmpf = x * tmpa - y * tmpb;
                        y = x * tmpb + y * tmpa;
                        x = tmpf;
                        // Phase is arg(numerator) minus arg(denominator). Atan alone covers only a
                        // half-plane, so π is added or subtracted when the real part is negative.
                        // The sum can fall outside ±π and is wrapped later.
                        var rad = Math.Atan(b / a);
                        if (a < 0)
                            rad += Math.PI;
                        rad -= Math.Atan(d / c);
                        if (c < 0)
                            rad -= Math.PI;
                        deg += rad;
                    }

                    // 10·log10(|H|²) is this band's gain in dB. Adding dB values across bands
                    // gives the gain of the bands in cascade.
                    db += 10 * Math.Log10(x * x + y * y);
                }

                if (!(EQ is SoundMaskEQObject))
                    db += EQ.Gain;

                // With the default scale the curve is held between -15 and +15 dB, so it never
                // leaves the plot.
                db = Math.Max(db, DbScale.First()); // limit to DbScale.First()
                db = Math.Min(db, DbScale.Last()); // limit to DbScale.Last()

                var x1 = GetFrequencyX(freq);
                var y1 = GetdBy(db);

                magSegs.Add(new LineSegment {Point = new Point(x1, y1)});
                deg = deg * 180 / Math.PI; //Convert to degrees
                // Wraps the phase into the range -180 to 180 degrees.
                while (deg > 180)
                    deg -= 360;
                while (deg < -180)
                    deg += 360;
                // A jump from above 160 to below -160, or the reverse, is treated as a wrap. A new
                // figure is started so that no line is drawn across the whole plot. The first
                // sample compares against 0 and never splits.
                if ((lastPhase > 160 && deg < -160) || (lastPhase < -160 && deg > 160))
                {
                    phaseFig = new PathFigure();
                    phaseSegs = new PathSegmentCollection();
                    phaseFig.Segments = phaseSegs;
                    phaseFigs.Add(phaseFig);
                }

                lastPhase = deg;
                y1 = GetPhaseY(deg);
                phaseSegs.Add(new LineSegment {Point = new Point(x1, y1)});
            }

            // Each figure's start point is set to its first segment's point. Otherwise the figure
            // would start at (0,0) and draw a line from the corner.
            magFig.Segments = magSegs;
            var line = magSegs[0] as LineSegment;
            if (line != null)
                magFig.StartPoint = line.Point;
            foreach (var fig in phaseFigs)
            {
                var l = fig.Segments[0] as LineSegment;
                if (l != null)
                    fig.StartPoint = l.Point;
            }

            #endregion
        }

        /// <summary>
        /// Inverse of GetFrequencyX. Example: with decadeWidth 190, x = 220 gives 10^(1+log10 20) =
        /// 200 Hz.
        /// </summary>
        private double GetXFrequency(double x)
        {
            return Math.Pow(10, (x - ScaleMarginLeft) / decadeWidth + leftScaleDecade);
        }

        /// <summary>
        /// Inverse of GetdBy. It does not remove the overall EQ gain.
        /// </summary>
        private double GetYdB(double y)
        {
            return (centerPx - y) / decibelHeight;
        }

        /// <summary>
        /// First tests the band handles in index order, where the first one within 5 px wins and
        /// GainLevel bands cannot be picked. A hit selects that band, stores its values and starts
        /// a centre drag. Otherwise it tests the bandwidth markers of the current selection to
        /// start a bandwidth drag.
        /// </summary>
        private void cnvEQ_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            var currentPos = e.GetPosition(sender as UIElement);
            for (var i = 0; i < bandPoints.Count; i++)
            {
                // Guards against bandPoints being longer than EQ.Bands if bands were removed after
                // the last draw.
                if (EQ.Bands.Count > i)
                {
                    var distance = Math.Sqrt(Math.Pow(currentPos.X - bandPoints[i].X, 2) + Math.Pow(currentPos.Y - bandPoints[i].Y, 2));
                    if (distance < 5 && EQ.Bands[i].Type != EQType.GainLevel)
                    {
                        SelBand = EQ.Bands[i];
                        origCenter = SelBand.CenterFrequency ?? 1000;
                        origGain = SelBand.Gain ?? 0;
                        dragMode = DragModeCenter;
                        return;
                    }
                }
            }

            if (pointF1 == null || pointF2 == null)
                return;

            // Both markers share one y, so a press within 8 px vertically, matching the tick
            // half-height, is moved onto the marker row. The 3 px test below then effectively
            // checks only the horizontal distance.
            if (Math.Abs(currentPos.Y - pointF1.Value.Y) < 8)
                currentPos.Y = pointF1.Value.Y;

            var firstBand = Math.Sqrt(Math.Pow(currentPos.X - pointF1.Value.X, 2) + Math.Pow(currentPos.Y - pointF1.Value.Y, 2));
            var secondBand = Math.Sqrt(Math.Pow(currentPos.X - pointF2.Value.X, 2) + Math.Pow(currentPos.Y - pointF2.Value.Y, 2));
            if (firstBand < 3 || secondBand < 3)
                dragMode = DragModeBandwidth;
        }

        /// <summary>
        /// Converts the pointer to dB and frequency, clamps both, and applies them according to the
        /// drag mode. With no drag nothing changes. The band's PropertyChanged event, not this
        /// handler, requests the redraw.
        /// </summary>
        private void cnvEQ_MouseMove(object sender, MouseEventArgs e)
        {
            if (SelBand == null)
                return;
            var currentPos = e.GetPosition(sender as UIElement);
            var db = GetYdB(currentPos.Y);
            var freq = GetXFrequency(currentPos.X);

            // Dragging limits gain to ±12 dB, which is narrower than the ±15 dB display range.
            if (db < -12)
                db = -12;
            else if (db > 12)
                db = 12;

            if (freq < 20)
                freq = 20;
            else if (freq > 20000)
                freq = 20000;

            switch (dragMode) // move middle band point
            {
                case DragModeCenter:
                    // A 5 px dead zone on each axis keeps the original value. For example, moving
                    // 3 px to the side leaves the centre frequency unchanged while the gain
                    // follows the pointer. Frequencies are truncated to whole Hz.
                    var x = Math.Abs(GetFrequencyX(origCenter) - currentPos.X);
                    SelBand.CenterFrequency = x > 5 ? (int) freq : (int) origCenter;
                    var y = Math.Abs(GetdBy(origGain) - currentPos.Y);
                    SelBand.Gain = y > 5 ? db : origGain;
                    break;
                case DragModeBandwidth:
                    // Solves the marker formula for bandwidth: if the pointer is at
                    // center·2^(bw/2), then bw = 2·log2(freq/center). Example: centre 1000 Hz with
                    // the pointer at 2000 Hz gives 2 octaves. The absolute value lets either side
                    // of the centre work.
                    var q = 2.0;
                    var bw = q * Math.Log((freq / (SelBand.CenterFrequency ?? 1000.0)), 2);
                    if (bw < 0)
                        bw = -bw;
                    SelBand.Bandwidth = bw;
                    break;
            }
        }

        private void cnvEQ_MouseLeave(object sender, MouseEventArgs e)
        {
            // Ends any drag and redraws so that the final state is shown.
            dragMode = DragModeNone;
            RequestDraw();
        }

        private void cnvEQ_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            dragMode = DragModeNone;
            RequestDraw();
        }

        /// <summary>
        /// Arrow keys nudge the selected band by one screen pixel, so a frequency step scales with
        /// frequency. Shift+Left narrows the bandwidth and Shift+Right widens it. The canvas only
        /// receives KeyDown while it has keyboard focus.
        /// </summary>
        private void cnvEQ_KeyDown(object sender, KeyEventArgs e)
        {
            if (SelBand == null)
                return;

            switch (e.Key)
            {
                case Key.Left:
                    if ((Keyboard.Modifiers & ModifierKeys.Shift) == ModifierKeys.None)
                    {
                        if (SelBand.CenterFrequency != null)
                        {
                            var centerCoord = GetFrequencyX(SelBand.CenterFrequency.Value);
                            // Example: at 190 px per decade, one pixel is a factor of 10^(1/190),
                            // about 1.012, so 1000 Hz becomes 987 Hz after truncation to int.
                            SelBand.CenterFrequency = (int) GetXFrequency(centerCoord - 1);
                        }
                    }
                    else if (SelBand.CenterFrequency != null && SelBand.Bandwidth != null)
                    {
                        // Moves the lower edge 1 px right and the upper edge 1 px left, then takes
                        // the octave distance between them. At 190 px per decade each pixel is
                        // about 0.0175 octave, so the bandwidth shrinks by about 0.035 octave.
                        var f1 = SelBand.CenterFrequency.Value * Math.Pow(2, -SelBand.Bandwidth.Value / 2);
                        var h1 = GetXFrequency(GetFrequencyX(f1) + 1);
                        if (SelBand.CenterFrequency != null && SelBand.Bandwidth != null)
                        {
                            var f2 = SelBand.CenterFrequency.Value * Math.Pow(2, SelBand.Bandwidth.Value / 2);
                            var h2 = GetXFrequency(GetFrequencyX(f2) - 1);
                            SelBand.Bandwidth = Math.Abs(Math.Log(h1 / h2, 2));
                        }
                    }

                    break;
                case Key.Right:
                    if ((Keyboard.Modifiers & ModifierKeys.Shift) == ModifierKeys.None)
                    {
                        if (SelBand.CenterFrequency != null)
                        {
                            var centerCoord = GetFrequencyX(SelBand.CenterFrequency.Value);
                            SelBand.CenterFrequency = (int) GetXFrequency(centerCoord + 1);
                        }
                    }
                    else if (SelBand.CenterFrequency != null && SelBand.Bandwidth != null)
                    {
                        // The mirror of Shift+Left: the lower edge moves 1 px left and the upper
                        // edge 1 px right, so the bandwidth grows by the same step.
                        var f1 = SelBand.CenterFrequency.Value * Math.Pow(2, -SelBand.Bandwidth.Value / 2);
                        var h1 = GetXFrequency(GetFrequencyX(f1) - 1);
                        if (SelBand.CenterFrequency != null && SelBand.Bandwidth != null)
                        {
                            var f2 = SelBand.CenterFrequency.Value * Math.Pow(2, SelBand.Bandwidth.Value / 2);
                            var h2 = GetXFrequency(GetFrequencyX(f2) + 1);
                            SelBand.Bandwidth = Math.Abs(Math.Log(h1 / h2, 2));
                        }
                    }

                    break;
                case Key.Up:
                    if (SelBand.Gain != null)
                    {
                        // One pixel up raises the gain by 1/decibelHeight, for example 1/11 dB at
                        // 11 px per dB. Unlike dragging, no ±12 dB limit is applied here.
                        var gainCoord = GetdBy(SelBand.Gain.Value);
                        SelBand.Gain = GetYdB(gainCoord - 1);
                    }

                    break;
                case Key.Down:
                    if (SelBand.Gain != null)
                    {
                        var gainCoord = GetdBy(SelBand.Gain.Value);
                        SelBand.Gain = GetYdB(gainCoord + 1);
                    }

                    break;
            }
        }

        /// <summary>
        /// Removes every handler this class attaches. Removing a handler that is not attached has
        /// no effect. Band handlers are removed only from the bands currently in EQ.Bands.
        /// </summary>
        public void UnregisterEvents()
        {
            if (Canvas != null)
            {
                Canvas.MouseLeftButtonDown -= cnvEQ_MouseLeftButtonDown;
                Canvas.KeyDown -= cnvEQ_KeyDown;
                Canvas.MouseLeave -= cnvEQ_MouseLeave;
                Canvas.MouseLeftButtonUp -= cnvEQ_MouseLeftButtonUp;
                Canvas.MouseMove -= cnvEQ_MouseMove;
                Canvas.SizeChanged -= CnvEQ_OnSizeChanged;
            }

            if (EQ != null)
            {
                EQ.PropertyChanged -= EQ_PropertyChanged;
                foreach (var eqBand in EQ.Bands)
                    eqBand.PropertyChanged -= EQ_PropertyChanged;
            }
        }

        private void EQ_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Any property change on the EQ or on one of its bands requests a coalesced redraw.
            RequestDraw();
        }

        public void RegisterEvents()
        {
            // Unregistering first means that calling this twice does not attach each handler
            // twice. Band handlers are attached only to the bands present at the time of the call.
            UnregisterEvents();

            if (Canvas != null)
            {
                Canvas.MouseLeftButtonDown += cnvEQ_MouseLeftButtonDown;
                Canvas.KeyDown += cnvEQ_KeyDown;
                Canvas.MouseLeave += cnvEQ_MouseLeave;
                Canvas.MouseLeftButtonUp += cnvEQ_MouseLeftButtonUp;
                Canvas.MouseMove += cnvEQ_MouseMove;
                Canvas.SizeChanged += CnvEQ_OnSizeChanged;
            }

            if (EQ != null)
            {
                EQ.PropertyChanged += EQ_PropertyChanged;
                foreach (var eqBand in EQ.Bands)
                    eqBand.PropertyChanged += EQ_PropertyChanged;
            }
        }

        // Re-draw response when the canvas has changed size.
        public void CnvEQ_OnSizeChanged(object sender, SizeChangedEventArgs e)
        {
            // Size changes arrive in bursts during a resize, and the request flag folds them into
            // one draw per polling interval.
            RequestDraw();
        }
    }

    #endregion
}
