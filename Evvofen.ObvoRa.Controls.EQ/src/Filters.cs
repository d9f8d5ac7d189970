/*
 * Builds four shared filter prototypes once, each from a table of twenty sections covering overall
 * orders 1 through 8. Each row passes a section-level order, Q and Gamma into
 * FilterSectionConstants and tags the section with its overall order and its position within that
 * order. The Filter wrapping each table copies frequency, class and gain onto every row, and the
 * constants turn Q and Gamma into coefficients when recalculated.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Ink;
using System.Windows.Media.Animation;

namespace Evvofen.ObvoRa.Controls.EQ
{
	/// <summary>
	/// Every caller reads the same four Filter objects, so a frequency, class or gain set through
	/// one field is what every other user of that field then sees.
	/// </summary>
	public class Filters
	{
		public static Filter FcNone;
		public static Filter FcButterWorth;
		public static Filter FcBessel;
		public static Filter FcLinkwitzRiley;

		/// <summary>
		/// The runtime runs this once, before the first access to any of the four fields, so the
		/// tables exist before any caller reads one.
		/// </summary>
		static Filters()
		{
			#region None
			// Order n takes ceil(n/2) rows, giving 1+1+2+2+3+3+4+4 = 20. The first constructor
			// argument is the section's own order, 2 or 1, and odd orders end with a first-order
			// row whose Q of 0.5 is never read, since CalcB1B2 ignores its argument when Order is
			// 1. Here every second-order row has Q 0.70710678 and Gamma is always 1.
			List<FilterSection> sNone = new List<FilterSection>
            {
                new FilterSection(new FilterSectionConstants(1, 0.5, 1), 1, 1),
                new FilterSection(new FilterSectionConstants(2, 0.70710678, 1), 2, 1),
                new FilterSection(new FilterSectionConstants(2, 0.70710678, 1), 3, 1),
                new FilterSection(new FilterSectionConstants(1, 0.5, 1), 3, 2),
                new FilterSection(new FilterSectionConstants(2, 0.70710678, 1), 4, 1),
                new FilterSection(new FilterSectionConstants(2, 0.70710678, 1), 4, 2),
                new FilterSection(new FilterSectionConstants(2, 0.70710678, 1), 5, 1),
                new FilterSection(new FilterSectionConstants(2, 0.70710678, 1), 5, 2),
                new FilterSection(new FilterSectionConstants(1, 0.5, 1), 5, 3),
                new FilterSection(new FilterSectionConstants(2, 0.70710678, 1), 6, 1),
                new FilterSection(new FilterSectionConstants(2, 0.70710678, 1), 6, 2),
                new FilterSection(new FilterSectionConstants(2, 0.70710678, 1), 6, 3),
                new FilterSection(new FilterSectionConstants(2, 0.70710678, 1), 7, 1),
                new FilterSection(new FilterSectionConstants(2, 0.70710678, 1), 7, 2),
                new FilterSection(new FilterSectionConstants(2, 0.70710678, 1), 7, 3),
                new FilterSection(new FilterSectionConstants(1, 0.5, 1), 7, 4),
                new FilterSection(new FilterSectionConstants(2, 0.70710678, 1), 8, 1),
                new FilterSection(new FilterSectionConstants(2, 0.70710678, 1), 8, 2),
                new FilterSection(new FilterSectionConstants(2, 0.70710678, 1), 8, 3),
                new FilterSection(new FilterSectionConstants(2, 0.70710678, 1), 8, 4)
            };

			FcNone = new Filter(sNone);
			#endregion


			#region Butterworth
			// Orders 1 and 2 match the first table; from order 3 on, the rows of one order carry
			// different Q values that fall from first to last, for example 1.30656296 then
			// 0.5411961 for order 4, with Gamma still 1.
			List<FilterSection> sButterworth = new List<FilterSection>
            {
                new FilterSection(new FilterSectionConstants(1, 0.5, 1), 1, 1),
                new FilterSection(new FilterSectionConstants(2, 0.70710678, 1), 2, 1),
                new FilterSection(new FilterSectionConstants(2, 1.0, 1), 3, 1),
                new FilterSection(new FilterSectionConstants(1, 0.5, 1), 3, 2),
                new FilterSection(new FilterSectionConstants(2, 1.30656296, 1), 4, 1),
                new FilterSection(new FilterSectionConstants(2, 0.5411961, 1), 4, 2),
                new FilterSection(new FilterSectionConstants(2, 1.61803399, 1), 5, 1),
                new FilterSection(new FilterSectionConstants(2, 0.61803399, 1), 5, 2),
                new FilterSection(new FilterSectionConstants(1, 0.5, 1), 5, 3),
                new FilterSection(new FilterSectionConstants(2, 1.93185165, 1), 6, 1),
                new FilterSection(new FilterSectionConstants(2, 0.70710678, 1), 6, 2),
                new FilterSection(new FilterSectionConstants(2, 0.51763809, 1), 6, 3),
                new FilterSection(new FilterSectionConstants(2, 2.2469796, 1), 7, 1),
                new FilterSection(new FilterSectionConstants(2, 0.80193774, 1), 7, 2),
                new FilterSection(new FilterSectionConstants(2, 0.55495813, 1), 7, 3),
                new FilterSection(new FilterSectionConstants(1, 0.5, 1), 7, 4),
                new FilterSection(new FilterSectionConstants(2, 2.56291545, 1), 8, 1),
                new FilterSection(new FilterSectionConstants(2, 0.89997622, 1), 8, 2),
                new FilterSection(new FilterSectionConstants(2, 0.60134489, 1), 8, 3),
                new FilterSection(new FilterSectionConstants(2, 0.50979558, 1), 8, 4)
            };

			FcButterWorth = new Filter(sButterworth);
			#endregion


			#region Bessel
			// Every row past order 1 has a Gamma below 1, so CenterFreq shifts W0 per section. For
			// a lo-pass at 1000 Hz, the order-2 row gives 2π·1000/48000 ≈ 0.1309, divided by
			// 0.7861552 ≈ 0.1665; a hi-pass multiplies instead, giving ≈ 0.1029. Here Q rises from
			// first row to last within each order.
			List<FilterSection> sBessel = new List<FilterSection>
            {
                new FilterSection(new FilterSectionConstants(1, 0.5, 1), 1, 1),
                new FilterSection(new FilterSectionConstants(2, 0.57735059, 0.7861552), 2, 1),
                new FilterSection(new FilterSectionConstants(2, 0.69104509, 0.6907894), 3, 1),
                new FilterSection(new FilterSectionConstants(1, 0.5, 0.75604233), 3, 2),
                new FilterSection(new FilterSectionConstants(2, 0.52192991, 0.69921384), 4, 1),
                new FilterSection(new FilterSectionConstants(2, 0.80554166, 0.62369063), 4, 2),
                new FilterSection(new FilterSectionConstants(2, 0.56353562, 0.64253018), 5, 1),
                new FilterSection(new FilterSectionConstants(2, 0.91647737, 0.56967794), 5, 2),
                new FilterSection(new FilterSectionConstants(1, 0.5, 0.6656388), 5, 3),
                new FilterSection(new FilterSectionConstants(2, 0.51032001, 0.623065), 6, 1),
                new FilterSection(new FilterSectionConstants(2, 0.61119294, 0.59161643), 6, 2),
                new FilterSection(new FilterSectionConstants(2, 1.02330965, 0.52467133), 6, 3),
                new FilterSection(new FilterSectionConstants(2, 0.5323557, 0.5826297), 7, 1),
                new FilterSection(new FilterSectionConstants(2, 0.66082139, 0.54872169), 7, 2),
                new FilterSection(new FilterSectionConstants(2, 1.12625754, 0.48792605), 7, 3),
                new FilterSection(new FilterSectionConstants(1, 0.5, 0.59369443), 7, 4),
                new FilterSection(new FilterSectionConstants(2, 0.50598971, 0.56228107), 8, 1),
                new FilterSection(new FilterSectionConstants(2, 0.55950959, 0.54572887), 8, 2),
                new FilterSection(new FilterSectionConstants(2, 0.71085517, 0.51198633), 8, 3),
                new FilterSection(new FilterSectionConstants(2, 1.22566642, 0.45689167), 8, 4)
            };

			// Of the four filters only this one depends on Class being set before CenterFrequency,
			// since with a Gamma of 1 the HiPass and LoPass adjustments in CenterFreq change
			// nothing.
			FcBessel = new Filter(sBessel);
			#endregion


			#region LinkwitzRiley
			// Every row is second-order, including order 1 and the odd orders. Orders come in
			// matching pairs: 1 and 2 each have one row with Q 0.5; 3 and 4 share two 0.70710678
			// rows; 5 and 6 share 1.0, 1.0, 0.5; and 7 and 8 use the order-4 Butterworth values
			// 1.30656296 and 0.5411961, each twice.
			List<FilterSection> sLinkwitzRiley = new List<FilterSection>
            {
                new FilterSection(new FilterSectionConstants(2, 0.5, 1), 1, 1),
                new FilterSection(new FilterSectionConstants(2, 0.5, 1), 2, 1),
                new FilterSection(new FilterSectionConstants(2, 0.70710678, 1), 3, 1),
                new FilterSection(new FilterSectionConstants(2, 0.70710678, 1), 3, 2),
                new FilterSection(new FilterSectionConstants(2, 0.70710678, 1), 4, 1),
                new FilterSection(new FilterSectionConstants(2, 0.70710678, 1), 4, 2),
                new FilterSection(new FilterSectionConstants(2, 1.0, 1), 5, 1),
                new FilterSection(new FilterSectionConstants(2, 1.0, 1), 5, 2),
                new FilterSection(new FilterSectionConstants(2, 0.5, 1), 5, 3),
                new FilterSection(new FilterSectionConstants(2, 1.0, 1), 6, 1),
                new FilterSection(new FilterSectionConstants(2, 1.0, 1), 6, 2),
                new FilterSection(new FilterSectionConstants(2, 0.5, 1), 6, 3),
                new FilterSection(new FilterSectionConstants(2, 1.30656296, 1), 7, 1),
                new FilterSection(new FilterSectionConstants(2, 1.30656296, 1), 7, 2),
                new FilterSection(new FilterSectionConstants(2, 0.5411961, 1), 7, 3),
                new FilterSection(new FilterSectionConstants(2, 0.5411961, 1), 7, 4),
                new FilterSection(new FilterSectionConstants(2, 1.30656296, 1), 8, 1),
                new FilterSection(new FilterSectionConstants(2, 1.30656296, 1), 8, 2),
                new FilterSection(new FilterSectionConstants(2, 0.5411961, 1), 8, 3),
                new FilterSection(new FilterSectionConstants(2, 0.5411961, 1), 8, 4)
            };

			// Each table has its own list and constants objects, so a property set on
			// FcLinkwitzRiley touches only these twenty sections, not those of the other three
			// filters.
			FcLinkwitzRiley = new Filter(sLinkwitzRiley);
			#endregion
		}
	}
}
