using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Ink;
using System.Windows.Media.Animation;

namespace Evvofen.ObvoRa.Controls.EQ
{
	/// <summary>
	/// One biquad or first-order stage of a filter, tagged with the overall filter order and its
	/// position within it.
	/// </summary>
	public class FilterSection
	{
		/// <summary>
		/// The constants structure for this filter section
		/// </summary>
		public FilterSectionConstants Constants { get; set; }
		/// <summary>
		/// The filter order
		/// </summary>
		public int Order { get; set; }
		/// <summary>
		/// Section number
		/// </summary>
		public int Section { get; set; }

		public FilterSection(FilterSectionConstants constants, int order, int section)
		{
			Constants = constants;
			Order = order;
			Section = section;
		}
	}
}
