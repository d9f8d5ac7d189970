using Lextm.SharpSnmpLib;
using Lextm.SharpSnmpLib.Pipeline;
using SnmpAgent.Library.Contracts;

namespace SnmpAgentLibrary.Management.Extensions
{
    /// <summary>
    /// Extension methods designed to create ManagedObject types from RepositoryObject types.
    /// </summary>
    public static class GenericRepositoryObjectExtensions
    {
        /// <summary>
        /// Returns a ManagedObject of type SingleManagedObject to retrieve it's information via SnmpService.
        /// </summary>
        public static SingleManagedObject ToManagedObject(this ScalarObject original)
        {
            // No implicit cast available.
            SingleManagedObject managedObject = new SingleManagedObject();
            // Every converted object is marked read-only, whatever access the source had.
            managedObject.Id = original.ObjectId.ToString();
            managedObject.Access = AccessLevels.ReadOnly;
            managedObject.Value = original.Data.ToString();
            // Fails with NotImplementedException for SNMP types that have no managed equivalent.
            managedObject.Type = original.Data.TypeCode.ToManagedDataType();
            
            return managedObject;
        }

        /// <summary>
        /// Returns a ManagedObject of type UnboundTableManagedObject to retrieve it's information via SnmpService.
        /// </summary>
        public static UnboundTableManagedObject ToManagedObject(this GenericTableObject original)
        {
            // No implicit cast available.
            UnboundTableManagedObject managedObject = new UnboundTableManagedObject
            {
                Id = original.ObjectId.ToString(),
                Access = AccessLevels.ReadOnly
            };

            ScalarObject[] data = new ScalarObject[original.Data.Count];
            try
            {
                // CopyTo throws ArgumentException when the destination is too small for the
                // source, which happens if cells are added between reading Count and copying. The
                // table is then sent as empty.
                original.Data.CopyTo(data, 0);
            }
            catch(System.ArgumentException)
            {
                // This is valid. e.g. NatTable when no value. It's replacement is a single row table.
                data = new ScalarObject[0];
            }

            // The result is always a single column holding every cell in storage order, so the
            // original rows and columns are flattened.
            managedObject.Value = new SingleManagedObject[data.Length,1];

            for (int objCount = 0; objCount < data.Length; objCount++)
            {
                    managedObject.Value[objCount, 0] = data[objCount].ToManagedObject();
            }
            return managedObject;
        }
    }
}
