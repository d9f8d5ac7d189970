/*
 * Groups a list of filter sections and copies each value assigned to it onto the constants of
 * every section in that list. None of the setters recomputes coefficients; those change only when
 * ReCalculate runs on each section's constants.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Ink;
using System.Windows.Media.Animation;

namespace Evvofen.ObvoRa.Controls.EQ
{
	public class Filter 
	{
		public List<FilterSection> Sections { get; set; }
		double frequency;
		double centerFrequency;
		FilterSectionConstants.FilterClass _Class;
		double _dBGain;

		public Filter(List<FilterSection> sections)
		{
			Sections = sections;
		}

		#region Properties
		public double Frequency
		{
			get { return frequency; }
			set
			{
				frequency = value;
				foreach (var section in Sections)
				{
					section.Constants.FrequencyHz = frequency;
				}
			}
		}

		/// <summary>
		/// Set Class first, because each section's CenterFreq setter reads its current Class to
		/// decide whether to scale W0 by Gamma.
		/// </summary>
		public double CenterFrequency
		{
			get { return centerFrequency; }
			set
			{
				centerFrequency = value;
				foreach (var section in Sections)
				{
					section.Constants.CenterFreq = centerFrequency;
				}
			}
		}

		public FilterSectionConstants.FilterClass Class
		{
			get { return _Class; }
			set
			{
				_Class = value;
				foreach (var section in Sections)
				{
					section.Constants.Class = Class;
				}
			}
		}

		public double DBGain
		{
			get { return _dBGain; }
			set
			{
				_dBGain = value;
				foreach (var section in Sections)
				{
					section.Constants.DBGain = _dBGain;
				}
			}
		}
		#endregion
	}
}
