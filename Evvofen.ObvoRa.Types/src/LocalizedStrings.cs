using Evvofen.ObvoRa.Types;

namespace Evvofen.ObvoRa.Types {
	/// <summary>
	/// Provides access to localized application strings.
	/// </summary>
	public class LocalizedStrings
	{
		/// <summary>
		/// Initializes a new instance of the LocalizedStrings class.
		/// </summary>
		public LocalizedStrings() { }

		/// <summary>
		/// One static instance is created when the type initializes. The ApplicationStrings
		/// property of every LocalizedStrings object returns this same instance.
		/// </summary>
		public static readonly ApplicationStrings AppStrings = new ApplicationStrings();

		/// <summary>
		/// Get application strings.
		/// </summary>
		public ApplicationStrings ApplicationStrings { get { return AppStrings; } }
	}
}
