/*
 * Describes filters as lists of sections, each carrying its own FilterSectionConstants plus an
 * order and a section index, and exposes four static preset tables built from fixed constants.
 * Each table holds 20 sections grouped by orders 1 through 8, with ceil(order/2) sections per
 * order; order 5, for example, has sections 1, 2 and 3. A Filter's setters copy frequency, center
 * frequency, class and gain onto every section's constants. The presets are single static
 * instances, so a setter called on one changes it for every other holder of that preset.
 */
using System;
using System.Collections.Generic;

namespace Evvofen.Discover.Views.Outputs.EQ
{
    /// <summary>
    /// The getters return the last value set through this object, not what the sections currently
    /// hold.
    /// </summary>
    public class Filter
    {
        private FilterSectionConstants.FilterClass _class;
        private double _dBGain;
        private double _centerFrequency;
        private double _frequency;

        /// <summary>
        /// Stores the list reference itself, so later changes to that list, or a new Sections
        /// value, change which sections the setters reach.
        /// </summary>
        public Filter(List<FilterSection> sections)
        {
           Sections = sections;
        }

        /// <summary>
        /// Must not be null when any setter runs, because each setter iterates it.
        /// </summary>
        public List<FilterSection> Sections { get; set; }

        public double Frequency
        {
            get => _frequency;
            set
            {
                _frequency = value;
                // Every section receives the same value; with an empty list only the field
                // changes.
                foreach (var fs in Sections)
                    fs.Constants.FrequencyHz = _frequency;
            }
        }
        
        public double CenterFrequency
        {
            get => _centerFrequency;
            set
            {
                _centerFrequency = value;
                foreach (var fs in Sections)
                    fs.Constants.CenterFreq = _centerFrequency;
            }
        }

        public FilterSectionConstants.FilterClass Class
        {
            get => _class;
            set
            {
                _class = value;

                // Reads back through the Class getter, which returns the value just stored in
                // _class.
                foreach (var fs in Sections)
                    fs.Constants.Class = Class;
            }
        }

        public double DBGain
        {
            get => _dBGain;
            set
            {
                _dBGain = value;
                foreach (var fs in Sections)
                    fs.Constants.DBGain = _dBGain;
            }
        }
    }

    public static class Filters
    {
        private const double Phi = 1.618033988749895;
        private const double Silver = 2.2469796;
        private const double SilverMinus1 = 1.2469796;
        private const double OneOverSilverMinus2 = 4.048917400465464;
        /// <summary>
        /// Static fields and static property initializers run in textual order, so each derived
        /// value must stay below the values it reads, and the tables must stay below all of them;
        /// moved upward, a value would read 0.0, and a reciprocal of it would become infinity.
        /// </summary>
        private static readonly double SqrtHalf = Math.Sqrt(1.0 / 2.0);
        private static readonly double Sqrt2PlusSqrt3 = Math.Sqrt(2.0 + Math.Sqrt(3.0));
        private static readonly double OnePlusSqrt5 = 1.0 + Math.Sqrt(5.0);
        private static readonly double Sqrt1PlusSqrt2 = Math.Sqrt(1.0 + Math.Sqrt(2.0));
        private static readonly double Sqrt2PlusSqrt2 = Math.Sqrt(2.0 + Math.Sqrt(2.0));
        private static readonly double OneOverSqrtSilver = 1.0 / Math.Sqrt(Silver);
        private static readonly double OneOverSqrt3 = 1.0 / Math.Sqrt(3.0);
        /// <summary>
        /// Reads Sqrt2PlusSqrt2 ≈ 1.8478, giving about 0.5412.
        /// </summary>
        private static readonly double OneOverSqrt2PlusSqrt2 = 1.0 / Sqrt2PlusSqrt2;
        /// <summary>
        /// sqrt(1 + sqrt 2) ≈ 1.5538 divided by 2^0.25 ≈ 1.1892 gives about 1.3066.
        /// </summary>
        private static readonly double Sqrt1PlusSqrt2Over4ThRoot2 = Sqrt1PlusSqrt2 / Math.Pow(2.0, 0.25);
        /// <summary>
        /// 2 / (1 + sqrt 5) ≈ 2 / 3.2361 ≈ 0.6180.
        /// </summary>
        private static readonly double TwoOver1PlusSqrt5 = 2.0 / OnePlusSqrt5;
        private static readonly double OneOverSqrt2PlusSqrt3 = 1.0 / Sqrt2PlusSqrt3;

        /// <summary>
        /// Each entry passes a first argument of 1 or 2, then a second and a third value, to
        /// FilterSectionConstants, followed by the order and the section index. Here every odd
        /// order ends with a section whose first argument is 1, and all other sections repeat
        /// SqrtHalf ≈ 0.7071 with a third value of 1.0.
        /// </summary>
        public static Filter FcNone { get; } = new Filter(new List<FilterSection>
        {
            new FilterSection(new FilterSectionConstants(1, 0.5, 1.0), 1, 1),
            new FilterSection(new FilterSectionConstants(2, SqrtHalf, 1.0), 2, 1),
            new FilterSection(new FilterSectionConstants(2, SqrtHalf, 1.0), 3, 1),
            new FilterSection(new FilterSectionConstants(1, 0.5, 1.0), 3, 2),
            new FilterSection(new FilterSectionConstants(2, SqrtHalf, 1.0), 4, 1),
            new FilterSection(new FilterSectionConstants(2, SqrtHalf, 1.0), 4, 2),
            new FilterSection(new FilterSectionConstants(2, SqrtHalf, 1.0), 5, 1),
            new FilterSection(new FilterSectionConstants(2, SqrtHalf, 1.0), 5, 2),
            new FilterSection(new FilterSectionConstants(1, 0.5, 1.0), 5, 3),
            new FilterSection(new FilterSectionConstants(2, SqrtHalf, 1.0), 6, 1),
            new FilterSection(new FilterSectionConstants(2, SqrtHalf, 1.0), 6, 2),
            new FilterSection(new FilterSectionConstants(2, SqrtHalf, 1.0), 6, 3),
            new FilterSection(new FilterSectionConstants(2, SqrtHalf, 1.0), 7, 1),
            new FilterSection(new FilterSectionConstants(2, SqrtHalf, 1.0), 7, 2),
            new FilterSection(new FilterSectionConstants(2, SqrtHalf, 1.0), 7, 3),
            new FilterSection(new FilterSectionConstants(1, 0.5, 1.0), 7, 4),
            new FilterSection(new FilterSectionConstants(2, SqrtHalf, 1.0), 8, 1),
            new FilterSection(new FilterSectionConstants(2, SqrtHalf, 1.0), 8, 2),
            new FilterSection(new FilterSectionConstants(2, SqrtHalf, 1.0), 8, 3),
            new FilterSection(new FilterSectionConstants(2, SqrtHalf, 1.0), 8, 4),
        });

        /// <summary>
        /// Same layout as FcNone, but each order has its own second values. Order 4 uses about
        /// 1.3066 and 0.5412, and order 6 about 1.9319, 0.7071 and 0.5176. Order 7 computes 1 /
        /// 1.2469796 ≈ 0.8019 and 1 / sqrt(3.2469796) ≈ 0.5550, and order 8 uses literal values.
        /// </summary>
        public static Filter FcButterWorth { get; } = new Filter(new List<FilterSection>
        {
            new FilterSection(new FilterSectionConstants(1, 0.5, 1.0), 1, 1),
            new FilterSection(new FilterSectionConstants(2, SqrtHalf, 1.0), 2, 1),
            new FilterSection(new FilterSectionConstants(2, 1.0, 1.0), 3, 1),
            new FilterSection(new FilterSectionConstants(1, 0.5, 1.0), 3, 2),
            new FilterSection(new FilterSectionConstants(2, Sqrt1PlusSqrt2Over4ThRoot2, 1.0), 4, 1),
            new FilterSection(new FilterSectionConstants(2, OneOverSqrt2PlusSqrt2, 1.0), 4, 2),
            new FilterSection(new FilterSectionConstants(2, Phi, 1.0), 5, 1),
            new FilterSection(new FilterSectionConstants(2, TwoOver1PlusSqrt5, 1.0), 5, 2),
            new FilterSection(new FilterSectionConstants(1, 0.5, 1.0), 5, 3),
            new FilterSection(new FilterSectionConstants(2, Sqrt2PlusSqrt3, 1.0), 6, 1),
            new FilterSection(new FilterSectionConstants(2, SqrtHalf, 1.0), 6, 2),
            new FilterSection(new FilterSectionConstants(2, OneOverSqrt2PlusSqrt3, 1.0), 6, 3),
            new FilterSection(new FilterSectionConstants(2, Silver, 1.0), 7, 1),
            new FilterSection(new FilterSectionConstants(2, 1.0 / SilverMinus1, 1.0), 7, 2),
            new FilterSection(new FilterSectionConstants(2, 1.0 / Math.Sqrt(1.0 + Silver), 1.0), 7, 3),
            new FilterSection(new FilterSectionConstants(1, 0.5, 1.0), 7, 4),
            new FilterSection(new FilterSectionConstants(2, 2.56291545, 1.0), 8, 1),
            new FilterSection(new FilterSectionConstants(2, 0.89997622, 1.0), 8, 2),
            new FilterSection(new FilterSectionConstants(2, 0.60134489, 1.0), 8, 3),
            new FilterSection(new FilterSectionConstants(2, 0.50979558, 1.0), 8, 4),
        });

        /// <summary>
        /// Many entries pass a third value other than 1.0, such as 0.7861552 for order 2; orders 5
        /// and 7 use the same entries as FcButterWorth.
        /// </summary>
        public static Filter FcBessel { get; } = new Filter(new List<FilterSection>
        {
            new FilterSection(new FilterSectionConstants(1, 0.5, 1.0), 1, 1),
            new FilterSection(new FilterSectionConstants(2, OneOverSqrt3, 0.7861552), 2, 1),
            new FilterSection(new FilterSectionConstants(2, 0.69104509, 0.6907894), 3, 1),
            new FilterSection(new FilterSectionConstants(1, 0.5, 0.75604233), 3, 2),
            new FilterSection(new FilterSectionConstants(2, 0.52192991, 0.69921384), 4, 1),
            new FilterSection(new FilterSectionConstants(2, 0.80554166, 0.62369063), 4, 2),
            new FilterSection(new FilterSectionConstants(2, Phi, 1.0), 5, 1),
            new FilterSection(new FilterSectionConstants(2, TwoOver1PlusSqrt5, 1.0), 5, 2),
            new FilterSection(new FilterSectionConstants(1, 0.5, 1.0), 5, 3),
            new FilterSection(new FilterSectionConstants(2, 0.51032001, 0.623065), 6, 1),
            new FilterSection(new FilterSectionConstants(2, 0.61119294, 0.59161643), 6, 2),
            new FilterSection(new FilterSectionConstants(2, 1.02330965, 0.52467133), 6, 3),
            new FilterSection(new FilterSectionConstants(2, Silver, 1.0), 7, 1),
            new FilterSection(new FilterSectionConstants(2, 1.0 / SilverMinus1, 1.0), 7, 2),
            new FilterSection(new FilterSectionConstants(2, 1.0 / Math.Sqrt(1.0 + Silver), 1.0), 7, 3),
            new FilterSection(new FilterSectionConstants(1, 0.5, 1.0), 7, 4),
            new FilterSection(new FilterSectionConstants(2, 0.50598971, 0.56228107), 8, 1),
            new FilterSection(new FilterSectionConstants(2, 0.55950959, 0.54572887), 8, 2),
            new FilterSection(new FilterSectionConstants(2, 0.71085517, 0.51198633), 8, 3),
            new FilterSection(new FilterSectionConstants(2, 1.22566642, 0.45689167), 8, 4),
        });

        /// <summary>
        /// Every section passes 2 as the first argument, including order 1's only section and the
        /// last section of each odd order. Orders 3 and 4 repeat SqrtHalf, while orders 7 and 8
        /// both use about 1.3066, 1.3066, 0.5412 and 0.5412.
        /// </summary>
        public static Filter FcLinkwitzRiley { get; } = new Filter(new List<FilterSection>
        {
            new FilterSection(new FilterSectionConstants(2, 0.5, 1.0), 1, 1),
            new FilterSection(new FilterSectionConstants(2, 0.5, 1.0), 2, 1),
            new FilterSection(new FilterSectionConstants(2, SqrtHalf, 1.0), 3, 1),
            new FilterSection(new FilterSectionConstants(2, SqrtHalf, 1.0), 3, 2),
            new FilterSection(new FilterSectionConstants(2, SqrtHalf, 1.0), 4, 1),
            new FilterSection(new FilterSectionConstants(2, SqrtHalf, 1.0), 4, 2),
            new FilterSection(new FilterSectionConstants(2, 1.0, 1.0), 5, 1),
            new FilterSection(new FilterSectionConstants(2, 1.0, 1.0), 5, 2),
            new FilterSection(new FilterSectionConstants(2, 0.5, 1.0), 5, 3),
            new FilterSection(new FilterSectionConstants(2, 1.0, 1.0), 6, 1),
            new FilterSection(new FilterSectionConstants(2, 1.0, 1.0), 6, 2),
            new FilterSection(new FilterSectionConstants(2, 0.5, 1.0), 6, 3),
            new FilterSection(new FilterSectionConstants(2, Sqrt1PlusSqrt2Over4ThRoot2, 1.0), 7, 1),
            new FilterSection(new FilterSectionConstants(2, Sqrt1PlusSqrt2Over4ThRoot2, 1.0), 7, 2),
            new FilterSection(new FilterSectionConstants(2, OneOverSqrt2PlusSqrt2, 1.0), 7, 3),
            new FilterSection(new FilterSectionConstants(2, OneOverSqrt2PlusSqrt2, 1.0), 7, 4),
            new FilterSection(new FilterSectionConstants(2, Sqrt1PlusSqrt2Over4ThRoot2, 1.0), 8, 1),
            new FilterSection(new FilterSectionConstants(2, Sqrt1PlusSqrt2Over4ThRoot2, 1.0), 8, 2),
            new FilterSection(new FilterSectionConstants(2, OneOverSqrt2PlusSqrt2, 1.0), 8, 3),
            new FilterSection(new FilterSectionConstants(2, OneOverSqrt2PlusSqrt2, 1.0), 8, 4),
        });
    }

    /// <summary>
    /// Pairs one set of constants with its place in a preset table: Order is the filter order the
    /// section is listed under, and Section is its 1-based index within that order.
    /// </summary>
    public class FilterSection
    {
        /// <summary>
        /// Replacing Constants drops values pushed earlier by a Filter setter; later setter calls
        /// write to the new object.
        /// </summary>
        public FilterSectionConstants Constants { get; set; }
        public int Order { get; set; }
        public int Section { get; set; }

        public FilterSection(FilterSectionConstants constants, int order, int section)
        {
            Constants = constants;
            Order = order;
            Section = section;
        }
    }
}
