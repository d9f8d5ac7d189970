using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace Evvofen.ObvoRa.Types
{
	/// <summary>
	/// Wrapper class which can be used for implementing grouped item collection
	/// displayed in semantic view.
	/// </summary>
	/// <typeparam name="T">Type of item in group</typeparam>
	public class GroupInfoCollection<T> : ObservableCollection<T>
	{
		/// <summary>
		/// Each group key should specify for group item collection name.
		/// </summary>
		public object Key { get; set; }

		/// <summary>
		/// Overrided GetEnumerator
		/// </summary>
		/// <returns>IEnumerator(T)</returns>
		public new IEnumerator<T> GetEnumerator()
		{
			// The new modifier hides the base method instead of overriding it. A foreach over a
			// variable typed GroupInfoCollection<T> binds here, while code using the base type or
			// IEnumerable<T> calls the base enumerator. Both walk the same items.
			return base.GetEnumerator();
		}
	}
}
