using System;
namespace csv
{
    /// <summary>
    /// Holds one table: a header of column names, reserved rows whose first field is non-empty, and
    /// data rows whose first field is empty.
    /// </summary>
    class csvObj : IDisposable
    {

        public string path;
        public string[] colName;
        public string[,] reservedData;
        public string[,] data;
        public int rowsReserved;
        public int rowsData;
        public int cols;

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
        /// Renders reserved rows, then data rows, with fields joined by ';' and no trailing newline
        /// after either block.
        /// </summary>
        public string toString()
        {
            string s = "";

            int colIterator, rowIterator, colIteratorNested;

            rowIterator = 0;

            s += "RESERVED\n";
            if (rowIterator < rowsReserved)
            {
                do
                {
                    colIteratorNested = 0;
                    if (colIteratorNested < cols)
                    {
                        do
                        {
                            s += reservedData.GetValue(rowIterator, colIteratorNested);
                            if (colIteratorNested + 1 != cols)
                                s += ";";

                            colIteratorNested += 1;
                        } while (colIteratorNested < cols);
                    }
                    if (rowIterator + 1 != rowsReserved)
                        s += "\n";

                    rowIterator += 1;
                } while (rowIterator < rowsReserved);
            }
            colIterator = 0;
            s += "\n\nDATA\n";
            // colIterator walks rows and rowIterator walks columns here, the reverse of the names.
            if (colIterator < rowsData)
            {
                do
                {
                    rowIterator = 0;
                    if (rowIterator < cols)
                    {
                        do
                        {
                            s += data.GetValue(colIterator, rowIterator);
                            if (rowIterator + 1 != cols)
                                s += ";";

                            rowIterator += 1;
                        } while (rowIterator < cols);
                    }
                    if (colIterator + 1 != rowsData)
                        s += "\n";

                    colIterator += 1;
                } while (colIterator < rowsData);
            }

            return s;
        }

        /// <summary>
        /// Writes the header, reserved rows, then data rows, always joined by ';' even if the input
        /// used ','.
        /// </summary>
        public static void write(string path, string[] colName, string[,] reservedData, string[,] data, int cols)
        {
            // Starts null so the header is built by appending; with cols of zero an empty line is
            // written.
            string s = null;

            int NextLine, RowToWrite, dataloop, resreve;

            var write = new System.IO.StreamWriter(path);

            NextLine = 0;
            if (NextLine < cols)
            {
                do
                {
                    s += colName[NextLine];
                    if (NextLine + 1 != cols)
                        s += ";";

                    NextLine += 1;
                } while (NextLine < cols);
            }
            write.WriteLine(s);
            resreve = 0;
            // Row count comes from Length / cols, so cols must be non-zero and match the arrays'
            // width, e.g. 12 cells over 3 columns gives 4 rows.
            if (resreve < reservedData.Length / cols)
            {
                do
                {
                    s = "";
                    dataloop = 0;
                    if (dataloop < cols)
                    {
                        do
                        {
                            s += reservedData.GetValue(resreve, dataloop);
                            if (dataloop + 1 != cols)
                                s += ";";

                            dataloop += 1;
                        } while (dataloop < cols);
                    }
                    write.WriteLine(s);
                    resreve += 1;
                } while (resreve < reservedData.Length / cols);
            }
            RowToWrite = 0;
            if (RowToWrite < data.Length / cols)
            {
                do
                {
                    s = "";
                    NextLine = 0;
                    if (NextLine < cols)
                    {
                        do
                        {
                            s += data.GetValue(RowToWrite, NextLine);
                            if (NextLine + 1 != cols)
                                s += ";";

                            NextLine += 1;
                        } while (NextLine < cols);
                    }
                    write.WriteLine(s);
                    RowToWrite += 1;
                } while (RowToWrite < data.Length / cols);
            }
            // Closed only on success; an exception in the loops leaves the file handle open.
            write.Close();
        }
        /// <summary>
        /// Reads path into colName, reservedData and data, setting cols, rowsReserved and rowsData.
        /// </summary>
        private void load()
        {
            char[] delimiter;
            int NextLine, NextDataLine, nextResDataLine;
            string[] ColName;
            string line;
            string[,] id, idx;
            int x;
            System.IO.StreamReader read = null;
            // Both ',' and ';' split fields, so a line may mix them.
            delimiter = new char[2];
            delimiter[0] = ',';
            delimiter[1] = ';';
            NextDataLine = 0;
            nextResDataLine = 0;
            NextLine = 0;

            String Exception1 = "Missing File --> " + path;
            // A file or folder that cannot be found is rewrapped with the path.
            try
            {
                read = new System.IO.StreamReader(path);
            } catch (System.IO.IOException)
            {
                NullReferenceException invalidDataException = new NullReferenceException(Exception1);
                throw invalidDataException;
            }
            try
            {
                line = read.ReadLine();
                // An empty file gives a null line and a NullReferenceException here.
                ColName = line.Split(delimiter);
                x = ColName.Length;
                cols = x;
                // Staging buffers have a row for every line of the file, enough for either kind.
                int fileLines = System.IO.File.ReadAllLines(path).Length;
                idx = new string[fileLines, x];
                id = new string[fileLines, cols];
                colName =new string[cols];
                // Column count is fixed by the header; a later row's missing fields are left empty,
                // extra fields are dropped.
                while (NextLine < cols)
                {
                    colName[NextLine] = ColName[NextLine];
                    NextLine += 1;
                }
                while (true)
                {
                    line = read.ReadLine();
                    if (line == null)
                        break;

                    ColName = line.Split(delimiter);
                    NextLine = 0;
                    // The first field decides the row kind: non-empty means reserved, empty means
                    // data.
                    if (ColName[0] != "")
                    {
                        while (NextLine < cols)
                        {
                            idx.SetValue(NextLine < ColName.Length ? ColName[NextLine] : "", nextResDataLine, NextLine);
                            NextLine += 1;
                        }
                        nextResDataLine += 1;
                    }
                    else
                    {
                        while (NextLine < cols)
                        {
                            id.SetValue(NextLine < ColName.Length ? ColName[NextLine] : "", NextDataLine, NextLine);
                            NextLine += 1;
                        }
                        NextDataLine += 1;
                    }
                }
                read.Close();
                rowsReserved = nextResDataLine;
                rowsData = NextDataLine;
                // Buffers are copied into arrays sized exactly to the row counts, so Length / cols
                // in write gives the real row count.
                reservedData = new string[rowsReserved, cols];
                nextResDataLine = 0;
                while (nextResDataLine < rowsReserved)
                {
                    NextLine = 0;
                    while (NextLine < cols)
                    {
                        reservedData.SetValue(idx.GetValue(nextResDataLine, NextLine), nextResDataLine, NextLine);
                        NextLine += 1;
                    }
                    nextResDataLine += 1;
                }
                data = new string[rowsData, cols];
                NextDataLine = 0;
                while (NextDataLine < rowsData)
                {
                    NextLine = 0;
                    while (NextLine < cols)
                    {
                        data.SetValue(id.GetValue(NextDataLine, NextLine), NextDataLine, NextLine);
                        NextLine += 1;
                    }
                    NextDataLine += 1;
                }
            } catch (System.Exception e)
            {
                read.Close();
                // Rethrowing with throw e resets the stack trace to this method.
                throw e;
            }
        }

        protected virtual void Dispose(bool disposing)
        {
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
    }
}
