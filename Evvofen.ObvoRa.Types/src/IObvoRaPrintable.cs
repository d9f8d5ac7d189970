/*
 * Contract for types that append their own HTML to a caller-supplied StringBuilder.
 */
using System.Text;

namespace Evvofen.ObvoRa.Types
{
    public interface IObvoRaPrintable
    {
        void PrintHtmlString(StringBuilder sb);
    }
}
