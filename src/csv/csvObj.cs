using System;
using System.IO;

namespace csv
{
	/// <summary>
	/// Parses a definition table whose first lines carry metadata: header row count, data row count
	/// and column count, then the column names. Column 0 of every data row holds the row's own
	/// zero-based index.
	/// </summary>
	public class csvObj
	{

		public string csvFilePath;
		public int cols,rowsData,rowsHeader;
		public string [,] data;
		public string [,] info;
		public string [] reservedInfo;
		public string [] colName;
		public string [] codes;
		public string [] codesDescription;
		public string [] reservedData;

		public csvObj(string filePath)
		{

			StreamReader sr = null;
			try
			{
				csvFilePath = filePath;
				sr = File.OpenText(csvFilePath);
				string input;
				int j,k;
				int i=1;
				while ((input = sr.ReadLine()) != null)
				{
					if(i==2)
					{
						// Each metadata line is "label,value". Convert.ToInt16 throws on a
						// non-number, and the catch below rethrows with the same message.
						rowsData = Convert.ToInt16(input.Substring(input.IndexOf(',')+1));
						i++;
					}
					else if(i==3)
					{
						// One extra column is reserved at index 0 for the row number, so a table
						// declaring 5 columns gets cols = 6.
						cols = Convert.ToInt16(input.Substring(input.IndexOf(',')+1)) + 1;
						colName = new string[cols];
						i++;
					}
					else if(i==4)
					{
						j = 0;
						colName[0] = "RowsNumber";
						// The loop takes the text before each comma; a last name with no comma
						// after it is taken below.
						while(input.IndexOf(',')>0)
						{
							colName[j+1] = input.Substring(0,input.IndexOf(','));
							input = input.Substring(input.IndexOf(',')+1);
							j++;
						}
						if(input != "")
							colName[j+1] = input;
						// Only the first four lines are needed for sizing, so reading stops here
						// and the file is reopened below.
						break;
					}
					else if(i==1)
					{
						rowsHeader = Convert.ToInt16(input.Substring(input.IndexOf(',')+1));
						i++;
					}
				}
				sr.Close();
				
				data = new string[rowsData,cols];
				info = new string[rowsHeader,1];
				sr = File.OpenText(csvFilePath);
				i = 0;
				while ((input = sr.ReadLine()) != null)
				{
					if(i<rowsHeader)
					{
						// Header rows are kept whole, label included, so csv_reserved can find
						// its label.
						info[i,0] = input;
					}
					 
					if(i>=rowsHeader)
					{
						data[i-rowsHeader,0] = (i-rowsHeader).ToString();
					
						// A row that has no comma is left all null apart from its index; an empty
						// field is kept as an empty string.
						while(input.IndexOf(',')>=0)
						{
							data[i-rowsHeader,1] = input.Substring(0,input.IndexOf(','));
							input = input.Substring(input.IndexOf(',')+1);
							k = 2;
							while(input.IndexOf(',')>=0)
							{
								data[i-rowsHeader,k] = input.Substring(0,input.IndexOf(','));
								input = input.Substring(input.IndexOf(',')+1);
								k++;
							}
							// The text after the last comma always goes into the final column,
							// even when the row has fewer fields than declared.
							data[i-rowsHeader,cols-1]=input;
							break;
						}
					}
					i++;
				}
			
				csv_reserved();
				sr.Close();
			}
			catch(Exception e)
			{
			if(sr != null)
				sr.Close();
			throw new Exception(e.Message, e);
			}
		}

		/// <summary>
		/// Finds the last header row whose label is "#Reserved Data", copies the header rows from
		/// there into reservedInfo and splits that row's fields into reservedData. When no such
		/// row exists, i reaches rowsHeader and the copy, which would start at row -1, throws.
		/// </summary>
		public void csv_reserved()
		{
			int i=0;
			while(rowsHeader - i > 0)
			{
				if(0 < info[rowsHeader - i - 1,0].IndexOf(','))
				{
					if(info[rowsHeader - i - 1,0].Substring(0,info[rowsHeader - i - 1,0].IndexOf(',')) == "#Reserved Data")
					{
						break;
					}
				}
				i ++;
			}
			reservedInfo = new string [i + 1];
			for(int k=0;k<=i;k++)
			{
				reservedInfo[k] = info[rowsHeader-i-1+k,0];
			}

			while(reservedInfo[0].IndexOf(',')>0)
			{
				string reservedInfoValue;
				reservedInfoValue = reservedInfo[0].Substring(0,reservedInfo[0].IndexOf(','));
				reservedInfo[0] = reservedInfo[0].Substring(reservedInfo[0].IndexOf(',')+1);
				string reservedFields = reservedInfo[0];
				i = 0;
				while(reservedInfo[0].IndexOf(',')>=0)
				{
					i++;
					reservedInfo[0] = reservedInfo[0].Substring(reservedInfo[0].IndexOf(',')+1);
				}
				// Allocated with 20 slots for every pass, so more than 19 extra fields overflow.
				reservedData = new string [20];
				reservedData[0] = reservedInfoValue;
				int j = 0;
				while(j <= i)
				{
					j++;
					if(j<=i)
					{
						reservedInfoValue = reservedFields.Substring(0,reservedFields.IndexOf(','));
						reservedFields = reservedFields.Substring(reservedFields.IndexOf(',')+1);
						reservedData[j] = reservedInfoValue;
					}
					else 
					{
						reservedData[j] = reservedFields;
					}
				}
			}
			
		}
	}

}
