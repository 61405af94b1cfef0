/*
 * Turns a DbDataReader holding one or more result sets into a DataSet with one table per result
 * set, named ResultSet0, ResultSet1 and so on. GetDataSet loops over the result sets. Ordinary
 * sets go through DataTable.Load, and any set with a column whose type name is XML goes through
 * GetDataFromReader, which stores XML columns as tagged string columns. Both paths leave the
 * reader on the next result set, or closed after the last one, and the loop relies on that closed
 * state to stop. Any failure is rethrown as VSCommandException.
 */
using System;
using System.Data;
using System.Data.Common;
using IBM.Data.Tools.Provider.Common;

namespace IBM.Data.Tools.Provider.Common
{
    public class VSDataReader
    {
        protected DbDataReader dbDataReader;

        public DbDataReader DbDataReaderInst
        {
            get { return dbDataReader; }
        }

        /// <summary>
        /// Matches the provider's type name without regard to case, and one XML column anywhere
        /// sends the whole result set down the manual path; for fields INTEGER and xml it returns
        /// true at index 1.
        /// </summary>
        private bool IsXMLData(DbDataReader reader)
        {
            for (int i = 0; i < reader.FieldCount; i++)
            {
                if (reader.GetDataTypeName(i).ToUpper() == "XML")
                    return true;
            }
            return false;
        }

        private DataTable GetDataFromReader(DbDataReader reader)
        {
            DataTable dataTable = new DataTable();

            for (int i = 0; i < reader.FieldCount; i++)
            {
                if (reader.GetDataTypeName(i).ToUpper() != "XML")
                {
                    // Non-XML columns keep the reader's CLR field type, so values are stored
                    // unchanged.
                    dataTable.Columns.Add(reader.GetName(i), reader.GetFieldType(i));
                }
                else
                {
                    // Add as string column and set extended propertiy 
                    DataColumn dataColumn = dataTable.Columns.Add(reader.GetName(i), typeof(string));
                    // The marker lets consumers of the table tell XML text apart from plain string
                    // columns.
                    dataColumn.ExtendedProperties.Add("xmldatatype", "true");
                }
            }

            while (reader.Read())
            {

                DataRow dataRow = dataTable.Rows.Add();
                // Column index equals reader field index because exactly one column was added per
                // field above.
                for (int i = 0; i < dataTable.Columns.Count; i++)
                {
                    try
                    {
                        if (reader.GetDataTypeName(i).ToUpper() != "XML")
                            dataRow[i] = reader.GetValue(i);
                        else
                            dataRow[i] = reader.GetString(i);
                    }
                    catch
                    {
                        // A cell that cannot be read or stored becomes DBNull on its own, so one
                        // bad value does not abort the row or the load.
                        dataRow[i] = DBNull.Value;
                    }
                }
            }
            // Errors from advancing or closing are swallowed and the table is still returned; if
            // the reader stays open, GetDataSet simply loops again.
            try
            {
                // Moves on to the next result set as DataTable.Load does, and closes the reader
                // after the last one, where GetDataSet stops.
                if (!reader.NextResult())
                    reader.Close();
            }
            catch
            {
            }

            return dataTable;

        }

        public VSDataReader(DbDataReader dbDataReader)
        {
            this.dbDataReader = dbDataReader;
        }


        public DataSet GetDataSet()
        {
            DataSet dataSet = new DataSet();
            try
            {
                int resultSetCount = 0;
                while (true)
                {
                    DataTable dataTable = new DataTable("ResultSet" + resultSetCount);
                    if (!IsXMLData(dbDataReader))
                    {
                        dataTable.Load(dbDataReader);
                    }
                    else
                    {
                        dataTable = GetDataFromReader(dbDataReader);
                    }
                    // Set again because the table returned by GetDataFromReader is created without
                    // a name.
                    dataTable.TableName = "ResultSet" + resultSetCount;
                    dataSet.Tables.Add(dataTable);
                    resultSetCount++;
                    // With two result sets, the first pass leaves the reader open and yields
                    // ResultSet0, and the second closes it and yields ResultSet1, then the loop
                    // breaks.
                    if (dbDataReader.IsClosed)
                        break;
                }
            }
            catch (Exception e)
            {
                if (e != null)
                {
                    // Tables already built are dropped along with the failure, and the caller sees
                    // only the wrapped exception.
                    throw new VSCommandException("Could not  execute query:", e);
                }
            }
            return dataSet;
        }
    }
}
