/*
 * Exposes an identifier of reference type, covariant through out.
 */
namespace Evvofen.Discover;

public interface IIdentifiable<out T> where T : class
{
	T Id { get; }
}
