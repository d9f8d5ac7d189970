using System.Collections.Generic;
using Lextm.SharpSnmpLib;
using Lextm.SharpSnmpLib.Pipeline;

namespace SnmpAgentLibrary.Management
{
    /// <summary>
    /// The table type object.
    /// </summary>
    public class GenericTableObject : TableObject
    {
        /// <summary>
        /// Cells are stored column by column: every row of column 0 first, then every row of column
        /// 1, and so on.
        /// </summary>
        private List<ScalarObject> _Data = new List<ScalarObject>();

        protected override IEnumerable<ScalarObject> Objects
        {
            get
            {
                return _Data;
            }
        }

        /// <summary>
        /// This variable remembers the rows of the matrix, in order to organize
        /// the sub-ObjectIdentifier properly when setting the data.
        /// </summary>
        private int TabularViewRowCount = new int();

        /// <summary>
        /// Reading this property needs TabularViewRowCount, which the setter sets. A table built
        /// from a list of cells counts its rows from the cell ids instead.
        /// </summary>
        public ISnmpData[,] RawData
        {
            get
            {
                // It is known that: Data.Count = (TabularViewRowCount * tabularViewColumnCount);
                int TabularViewColumnCount = this._Data.Count / this.TabularViewRowCount;

                // Build the bidimensional array.
                ISnmpData[,] so = new ISnmpData[TabularViewRowCount, TabularViewColumnCount];

                // Populate the bidimensional array.
                for (int objCount = 0; objCount < this._Data.Count; objCount++)
                {
                    // Row
                    int j = objCount % TabularViewRowCount;
                    // Column
                    int k = objCount / TabularViewRowCount;
                    // The index is split back into row and column, matching the column-by-column
                    // order of the setter. For example, with 3 rows, index 4 maps to row 1, column
                    // 1.
                    so[j, k] = _Data[objCount].Data;
                }

                return so;
            }
            set
            {
                // Assigning replaces the whole table; no cells from before the assignment are
                // kept.
                this._Data.Clear();

                TabularViewRowCount = value.GetLength(0);
                int tabularViewColumnCount = value.GetLength(1);

                for (int columnIndex = 0; columnIndex < tabularViewColumnCount; columnIndex++)
                {
                    // Cell ids here are numbered from 0, giving "<table>.1.<column>.<row>". The
                    // extension methods number columns and rows from 1.
                    for (int rowIndex = 0; rowIndex < this.TabularViewRowCount; rowIndex++)
                    {
                        // Create the ObjectId
                        ObjectIdentifier cellObjectId = new ObjectIdentifier(string.Format("{0}.1.{1}.{2}", this.ObjectId.ToString(), columnIndex, rowIndex));
                        // Create the Property
                        ScalarObject cell = GenericScalarObject<ScalarObject>.Create(cellObjectId, value[rowIndex, columnIndex]);

                        // Add the Object to the array.
                        this._Data.Add(cell);
                    }
                }
            }
        }

        /// <summary>
        /// Intented to use to feed data between SnmpProcessor and ObjectRepository and vice versa.
        /// </summary>
        public IList<ScalarObject> Data
        {
            get
            {
                return this._Data;
            }
            // Assigning appends to the existing cells and never clears them, so setting Data twice
            // concatenates both lists.
            set
            {
                // Intented to be used to populate and concat from outside the array.
                this._Data.AddRange(value);
            }
        }

        public GenericTableObject(ObjectIdentifier objectId, ISnmpData[,] tableValue)
        {
            this.ObjectId = objectId;

            // Going through RawData sets the row count and builds all the cell ids from this
            // table's ObjectId, so ObjectId has to be set first.
            this.RawData = tableValue;
        }

        public GenericTableObject(string objectId, ISnmpData[,] tableValue)
            : this(new ObjectIdentifier(objectId), tableValue)
        { }

        public GenericTableObject(ObjectIdentifier objectId, IList<ScalarObject> tableData)
        {
            this.ObjectId = objectId;

            // The row count is the number of cells sharing the column of the first cell, taken from
            // the "<table>.1.<column>.<row>" cell ids.
            this.Data = tableData;

            if (this._Data.Count > 0)
            {
                uint[] firstId = this._Data[0].ObjectId.ToNumerical();
                uint firstColumn = firstId[firstId.Length - 2];
                foreach (ScalarObject cell in this._Data)
                {
                    uint[] cellId = cell.ObjectId.ToNumerical();
                    if (cellId[cellId.Length - 2] == firstColumn)
                    {
                        this.TabularViewRowCount++;
                    }
                }
            }
        }

    }
}
