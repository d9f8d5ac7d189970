/*
 * Converts managed objects into SharpSnmpLib pipeline objects. A single value becomes a scalar
 * built from its type and string value. A table becomes a GenericTableObject whose cells get ids
 * of the form table.1.column.row, with both indices counting from one. Cells are added column by
 * column, and the table constructor relies on that order when it counts rows.
 */
using System.Collections.Generic;
using Lextm.SharpSnmpLib;
using Lextm.SharpSnmpLib.Pipeline;
using SnmpAgent.Library.Contracts;
using System;
using SnmpAgentLibrary.Management;

namespace SnmpAgentLibrary.Management.Extensions
{
    public static class ManagedObjectExtensions
    {
        public static ScalarObject ToScalarObject(this SingleManagedObject original)
        {
            ISnmpData isnmpdata = original.Type.ToISnmpData(original.Value);
            // Create uses reflection to pick the generic type from the runtime ISnmpData type, so
            // the object type argument only names the class that holds that method.
            return GenericScalarObject<object>.Create(new ObjectIdentifier(original.Id), isnmpdata);
        }

        public static GenericTableObject ToTableObject(this UnboundTableManagedObject original)
        {
            IList<ScalarObject> memberList = new List<ScalarObject>();

            // Dimension 0 is rows and dimension 1 is columns. For a 3x2 array, the cells come out
            // as .1.1.1, .1.1.2, .1.1.3, then .1.2.1 and so on.
            int maxTabularViewRow = original.Value.GetLength(0);
            int maxTabularViewColumn = original.Value.GetLength(1);

            for (int column = 0; column < maxTabularViewColumn; column++)
            {
                // Each cell's Id is overwritten in place, so the source object keeps the generated
                // ids.
                for (int row = 0; row < maxTabularViewRow; row++)
                {
                    // I create an ObjectIdentifier, So i can add the right row & column.
                    original.Value[row, column].Id = string.Format("{0}.1.{1}.{2}", original.Id, column + 1, row + 1);
                    // I need to convert from my Managed data to the Infrastructure SNMP Column data
                    ScalarObject member = original.Value[row, column].ToScalarObject();

                    memberList.Add(member);
                }
            }
            return new GenericTableObject(new ObjectIdentifier(original.Id), memberList);
        }

        public static GenericTableObject ToTableObject<T>(this TableManagedObject<T> original, int columnCount)
        {
            IList<ScalarObject> memberList = new List<ScalarObject>();

            for (int column = 0; column < columnCount; column++)
            {
                for (int row = 0; row < original.Rows.Count; row++)
                {
                    // ColumnN is read by reflection for N from 1 to columnCount. If the row type
                    // has no such property, GetValue is called on null and throws; if the value is
                    // not a SingleManagedObject, the cast throws. The Id is then set on that same
                    // object.
                    SingleManagedObject singleManagedObject = (SingleManagedObject)original.Rows[row].GetType().GetProperty(string.Format("Column{0}", column + 1)).GetValue(original.Rows[row], null);
                    singleManagedObject.Id = string.Format("{0}.1.{1}.{2}", original.Id, column + 1, row + 1);
                    // I need to convert from my Managed data to the Infrastructure SNMP Column data
                    ScalarObject member = singleManagedObject.ToScalarObject();

                    memberList.Add(member);
                }
                Console.WriteLine();
            }
            return new GenericTableObject(new ObjectIdentifier(original.Id), memberList);
        }
    }
}
