/*
 * Reads a delimited text file whose first line names the columns, splits every later line on
 * commas or semicolons, and sorts those rows into two tables: a row with a non-empty first field
 * goes to reservedData, and a row starting with an empty field goes to data. The path constructor
 * loads at once, while the parameterless one leaves the tables for the caller to set. toString
 * renders both tables under RESERVED and DATA headings. The static write saves a header line, then
 * the reserved rows, then the data rows, always joined with ';'.
 */
using System;
namespace csv
{
    class csvObj : IDisposable
    {

        public string path;
        /// <summary>
        /// Header fields in file order; load sizes this array to cols, the field count of the
        /// header line.
        /// </summary>
        public string[] colName;
        /// <summary>
        /// After load this is exactly rowsReserved by cols, so Length / cols in write gives back
        /// the row count.
        /// </summary>
        public string[,] reservedData;
        public string[,] data;
        public int rowsReserved;
        public int rowsData;
        public int cols;

        /// <summary>
        /// Leaves path, the arrays and cols unset; toString still works while both row counts are
        /// zero and returns only the two headings with their blank lines.
        /// </summary>
        public csvObj()
        {
            rowsData = 0;
            rowsReserved = 0;
        }

        public csvObj(string p)
        {   
            path = p;
            rowsData = 0;
            rowsReserved = 0;
            load();
        }

        /// <summary>
        /// Each row is its cols fields joined by ';', rows are joined by newlines with none after
        /// the last, and a blank line separates the sections; one reserved row A,1 with no data
        /// gives RESERVED, A;1, an empty line, then DATA, each on its own line.
        /// </summary>
        public string toString()
        {
            string s = "";

            int row, col;

            row = 0;

            s += "RESERVED\n";
            // The if before each do-while makes it act as a plain while loop, so an empty table
            // adds nothing.
            if (row < rowsReserved)
            {
                do
                {
                    col = 0;
                    if (col < cols)
                    {
                        do
                        {
                            s += reservedData.GetValue(row, col);
                            if (col + 1 != cols)
                                s += ";";

                            col += 1;
                        } while (col < cols);
                    }
                    if (row + 1 != rowsReserved)
                        s += "\n";

                    row += 1;
                } while (row < rowsReserved);
            }
            row = 0;
            s += "\n\nDATA\n";
            if (row < rowsData)
            {
                do
                {
                    col = 0;
                    if (col < cols)
                    {
                        do
                        {
                            s += data.GetValue(row, col);
                            if (col + 1 != cols)
                                s += ";";

                            col += 1;
                        } while (col < cols);
                    }
                    if (row + 1 != rowsData)
                        s += "\n";

                    row += 1;
                } while (row < rowsData);
            }

            return s;
        }

        /// <summary>
        /// Static, so it needs no loaded instance; cols must equal the second dimension of both
        /// arrays, since each table's row count is its Length / cols, e.g. a 3 by 4 array has
        /// Length 12 and yields 3 rows.
        /// </summary>
        public static void write(string path, string[] colName, string[,] reservedData, string[,] data, int cols)
        {
            string s = null;

            int col, dataRow, reservedCol, reservedRow;

            // This StreamWriter constructor overwrites any existing file at path.
            var writer = new System.IO.StreamWriter(path);

            col = 0;
            if (col < cols)
            {
                do
                {
                    s += colName[col];
                    if (col + 1 != cols)
                        s += ";";

                    col += 1;
                } while (col < cols);
            }
            writer.WriteLine(s);
            reservedRow = 0;
            if (reservedRow < reservedData.Length / cols)
            {
                do
                {
                    s = "";
                    reservedCol = 0;
                    if (reservedCol < cols)
                    {
                        do
                        {
                            s += reservedData.GetValue(reservedRow, reservedCol);
                            if (reservedCol + 1 != cols)
                                s += ";";

                            reservedCol += 1;
                        } while (reservedCol < cols);
                    }
                    writer.WriteLine(s);
                    reservedRow += 1;
                } while (reservedRow < reservedData.Length / cols);
            }
            dataRow = 0;
            if (dataRow < data.Length / cols)
            {
                do
                {
                    s = "";
                    col = 0;
                    if (col < cols)
                    {
                        do
                        {
                            s += data.GetValue(dataRow, col);
                            if (col + 1 != cols)
                                s += ";";

                            col += 1;
                        } while (col < cols);
                    }
                    writer.WriteLine(s);
                    dataRow += 1;
                } while (dataRow < data.Length / cols);
            }
            writer.Close();
        }
        /// <summary>
        /// Reads the header to fix cols, stages every later line into one of two oversized buffers,
        /// then copies each buffer into an exact-size array so row counts and array lengths agree.
        /// </summary>
        private void load()
        {
            char[] delimiter;
            int col, dataRow, reservedRow;
            string[] fields;
            string line;
            string[,] dataBuffer, reservedBuffer;
            System.IO.StreamReader reader = null;
            // Either character splits a field, so a value cannot contain a comma or semicolon, and
            // one line may mix both.
            delimiter = new char[2];
            delimiter[0] = ',';
            delimiter[1] = ';';
            dataRow = 0;
            reservedRow = 0;
            col = 0;

            String missingFileMessage = "Missing File --> " + path;
            // A file or folder that cannot be found is rewrapped with the path.
            try
            {
                reader = new System.IO.StreamReader(path);
            } catch (System.IO.IOException)
            {
                throw new NullReferenceException(missingFileMessage);
            }
            try
            {
                // An empty file makes line null, so Split throws; the outer catch closes the
                // reader and rethrows.
                line = reader.ReadLine();
                fields = line.Split(delimiter);
                cols = fields.Length;
                // Staging buffers have a row for every line of the file, enough for either kind.
                int fileLines = System.IO.File.ReadAllLines(path).Length;
                reservedBuffer = new string[fileLines, cols];
                dataBuffer = new string[fileLines, cols];
                colName =new string[cols];
                // Column count is fixed by the header; a later row's missing fields are left empty,
                // extra fields are dropped.
                while (col < cols)
                {
                    colName[col] = fields[col];
                    col += 1;
                }
                while (true)
                {
                    line = reader.ReadLine();
                    if (line == null)
                        break;

                    fields = line.Split(delimiter);
                    col = 0;
                    // A;1;2 has first field A and becomes a reserved row, while ;1;2 has an empty
                    // first field and becomes a data row that keeps its empty first column.
                    if (fields[0] != "")
                    {
                        while (col < cols)
                        {
                            reservedBuffer.SetValue(col < fields.Length ? fields[col] : "", reservedRow, col);
                            col += 1;
                        }
                        reservedRow += 1;
                    }
                    else
                    {
                        while (col < cols)
                        {
                            dataBuffer.SetValue(col < fields.Length ? fields[col] : "", dataRow, col);
                            col += 1;
                        }
                        dataRow += 1;
                    }
                }
                reader.Close();
                rowsReserved = reservedRow;
                rowsData = dataRow;
                // With a header and five lines, two reserved and three data, both buffers are 6 by
                // cols, and these copies shrink them to 2 by cols and 3 by cols.
                reservedData = new string[rowsReserved, cols];
                reservedRow = 0;
                while (reservedRow < rowsReserved)
                {
                    col = 0;
                    while (col < cols)
                    {
                        reservedData.SetValue(reservedBuffer.GetValue(reservedRow, col), reservedRow, col);
                        col += 1;
                    }
                    reservedRow += 1;
                }
                data = new string[rowsData, cols];
                dataRow = 0;
                while (dataRow < rowsData)
                {
                    col = 0;
                    while (col < cols)
                    {
                        data.SetValue(dataBuffer.GetValue(dataRow, col), dataRow, col);
                        col += 1;
                    }
                    dataRow += 1;
                }
            } catch (System.Exception e)
            {
                reader.Close();
                throw e;
            }
        }

        /// <summary>
        /// Holds no resources to release; subclasses can override it.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
        }

        /// <summary>
        /// Runs the hook with disposing true, then tells the runtime this object needs no
        /// finalization.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
    }
}
