/*
 * Pairs a model with building its XElement and loading from one.
 */
using System.Xml.Linq;

namespace Evvofen.ObvoRa.Model.Serialization
{
  public interface IObvoRaXmlSerializer<out TModel> where TModel : class
  {
    TModel Model { get; }

    XElement BuildXml();

    void LoadXml(XElement el);
  }
}
