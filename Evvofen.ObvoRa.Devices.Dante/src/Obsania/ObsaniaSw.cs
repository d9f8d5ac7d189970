/*
 * Declares ObsaniaSw, a class with no fields or methods.
 */
namespace Evvofen.ObvoRa.Devices.Dante.Obsania;

public class ObsaniaSw
{
}
