/*
 * Contravariant two-way mapping: ParseModel reads from a TModel, and ApplyToModel writes back to
 * it.
 */
namespace Evvofen.ObvoRa.ConfigurationObjects
{
	public interface IModelParser<in TModel> where TModel : class
	{
		void ParseModel(TModel model);

		void ApplyToModel(TModel model);
	}
}
