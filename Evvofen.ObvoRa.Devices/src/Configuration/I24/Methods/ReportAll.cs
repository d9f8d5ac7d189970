/*
 * Sends one byte of report type selections to a device as a UBYTE; the returned task carries no
 * result value.
 */
using System.Threading.Tasks;
using System.Collections.ObjectModel;

using Evvofen.Garrinor.I24;
using Evvofen.Garrinor.I24.Types;

namespace Evvofen.ObvoRa.Devices.Configuration.I24.Methods
{
    public class ReportAll : I24Method
    {
        public ReportAll()
        {
            addSendParameter("Report Types", 1);
        }

        public Task ExecuteAsync(byte reportTypes)
        {
            return ExecuteAsync(new Collection<I24DataType>() { new UBYTE(reportTypes) });
        }
    }
}
