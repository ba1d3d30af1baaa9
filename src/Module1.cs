/*
 * Regenerates the C sources of a diagnosis module from CSV definition tables. Generate first picks
 * an optional communication subfolder, then loads seven definition tables through csvObj and opens
 * eight template sources plus the coordinator's subsystem_idx.h. It copies each template to a .old
 * backup while checking that its //@CodeGen start and end tags are present. After validating the
 * tables it builds the generated text in string lists, then rewrites each source from its backup,
 * replacing everything between a start tag and its end tag. csvObj reads a file whose first lines
 * give the header row count, data row count, column count and column names; its data array keeps
 * the row index in column 0 and the fields from column 1 on. Every failure is raised as an
 * Exception whose message the outer catch shows in a message box.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using csv;

internal partial class Module1
{
	/// <summary>
	/// Runs the whole generation once and reports only through message boxes. Source files are
	/// rewritten only when every check passes. The phases must run in this order, because the .old
	/// backups written during the tag check are what the rewrite loops read later.
	/// </summary>
	internal static int Generate()
	{
		// Declared outside the try so the finally block can close whichever readers were opened
		// before an error.
		StreamReader subsystemReader = null;
		StreamReader[] sourceReaders = null;
		try
		{
			string communication = "";
			string variant = "";
			string subFolder = "";
			string missingFiles = "";
			// Relative paths resolve against the current directory, so the program must be started
			// from a folder that sits beside Diagnosis, Generators and Coordinator.
			string diagnosisFolder = "..\\Diagnosis";
			string line;

			try
			{
				// The Diagnosis_Communication_Type table names the communication in row 0, column
				// 1 and an optional variant in row 1, column 1. Together they select a subfolder
				// below the Definition, Source and Interface folders.
				csvObj communicationType = null;
				bool communicationTypeFound = false;
				try
				{
					// The two attempts differ only in the case of the folder name. On a
					// case-insensitive file system both succeed and the second load replaces the
					// first; if either succeeds the flag stays set.
					communicationType = new csvObj("..\\Generators\\Diagnosis_Communication_Type.csv");
					communicationTypeFound = true;
				}
				catch (Exception)
				{
				}
				try
				{
					communicationType = new csvObj("..\\generators\\Diagnosis_Communication_Type.csv");
					communicationTypeFound = true;
				}
				catch (Exception)
				{
				}
				if (communicationTypeFound)
				{
					// Column 0 of data holds the row index, so column 1 is the first field.
					// Example: communication ABC with variant V2 gives subFolder ABC_V2\, without
					// a variant it gives ABC\, and an empty communication leaves it empty so files
					// come from the folders themselves.
					communication = communicationType.data[0, 1];
					if (communication != "")
					{
						subFolder = communication + "\\";
						// A table with a single data row throws on index 1. The catch keeps the
						// communication-only subfolder and clears the variant.
						try
						{
							variant = communicationType.data[1, 1];
							if (variant != "")
							{
								subFolder = communication + "_" + variant + "\\";
							}
						}
						catch (Exception)
						{
							variant = "";
						}
						// Shows the chosen communication, variant and subfolder before anything
						// else is loaded, and blocks until the box is closed.
						MessageBox.Show(communication + "-" + variant + "-" + subFolder);
					}
				}
			}
			catch (Exception)
			{
				// Any other failure, such as a table without a column 1, falls back to no
				// subfolder at all, so the unqualified Definition and source paths are used.
				communication = "";
				variant = "";
				subFolder = "";
			}

			// The order of these names fixes the indexes read back into the named tables further
			// down, from 0 for inputs to 6 for user output conditions. Inserting a file here means
			// shifting those indexes too.
			string[] definitionFiles =
			{
				"Diagnosis_input.csv",
				"Diagnosis_output.csv",
				"Diagnosis_behaviour.csv",
				"Diagnosis_inputTable.csv",
				"Diagnosis_fastOutputTable.csv",
				"Diagnosis_compilingSwitches.csv",
				"Diagnosis_userOutputCondition.csv"
			};
			csvObj[] definitions = new csvObj[definitionFiles.Length];
			for (int i = 0; i < definitionFiles.Length; i++)
			{
				try
				{
					// A file that fails to load or parse leaves its slot null and adds one line to
					// missingFiles instead of stopping, so every missing file is reported
					// together.
					definitions[i] = new csvObj(diagnosisFolder + "\\Definition\\" + subFolder + definitionFiles[i]);
				}
				catch (Exception)
				{
					missingFiles += "Missing File --> ..\\Diagnosis\\Definition\\" + subFolder + definitionFiles[i] + "\n";
				}
			}

			string coordinatorFolder = "..\\Coordinator";
			try
			{
				// subsystem_idx.h is read from the coordinator's Interface folder without the
				// communication subfolder. Its member enumeration is parsed only later, during
				// generation.
				subsystemReader = new StreamReader(coordinatorFolder + "\\Interface\\subsystem_idx.h");
			}
			catch (Exception)
			{
				// The extra newline separates the definition-file messages from this one in the
				// combined message.
				if (missingFiles != "")
				{
					missingFiles += "\n";
				}
				missingFiles += "Missing File --> ..\\Coordinator\\Interface\\subsystem_idx.h\n";
			}
			if (missingFiles != "")
			{
				missingFiles += "\n";
			}

			// These four arrays are parallel and indexed by file number 0 to 7: folder, source
			// name, output name and the name used in tag error messages. outputFiles equals
			// sourceFiles, so each source is overwritten in place; tagReportNames differs only at
			// indexes 3 and 4.
			string[] sourceFolders = { "\\Source\\", "\\Interface\\", "\\Source\\", "\\Source\\", "\\Source\\", "\\Interface\\", "\\Source\\", "\\Interface\\" };
			string[] sourceFiles =
			{
				"diagnosis_constructor.c",
				"diagnosis_idx.h",
				"diagnosis_types.h",
				"diagnosis_table_default.c",
				"diagnosis_table_default.h",
				"diagnosis.h",
				"diagnosis_attributes.h",
				"diagnosisCompileTimeDefinitions.h"
			};
			string[] outputFiles =
			{
				"diagnosis_constructor.c",
				"diagnosis_idx.h",
				"diagnosis_types.h",
				"diagnosis_table_default.c",
				"diagnosis_table_default.h",
				"diagnosis.h",
				"diagnosis_attributes.h",
				"diagnosisCompileTimeDefinitions.h"
			};
			string[] tagReportNames =
			{
				"diagnosis_constructor.c",
				"diagnosis_idx.h",
				"diagnosis_types.h",
				"diagnosis_table.c",
				"diagnosis_table.h",
				"diagnosis.h",
				"diagnosis_attributes.h",
				"diagnosisCompileTimeDefinitions.h"
			};
			// Terminator added after each missing-tag message, chosen by file index; file 6 gets a
			// blank line after each message.
			string[] tagMessageEnds = { "\n", "\n", "\n", "\n", "\n", "\n", "\n\n", "\n" };
			// Tags that each source must contain as both a start and an end marker, grouped by
			// file index. The rewrite loops handle these same tags plus STATIC_CYCLIC INIT, which
			// is not checked here.
			string[][] sourceTags =
			{
				new string[] { "DYNAMIC INIT", "DESCRIPTORS", "OBJECTS", "BEHAVIOUR", "DETAILS", "CONSTANT INIT", "STATIC_FREQUENT_CONSTANT_DEFAULT INIT", "DETAILS INIT", "INCLUDE", "ALARM CONDITIONS", "MASKING DESCRIPTOR", "DATACLASS LIST", "INPUT_ALARM_HISTORY INIT", "INPUT_ALARM_HISTORY" },
				new string[] { "IDX" },
				new string[] { "STATIC_FREQUENT_CONSTANT_DEFAULT TYPES", "CONSTANT TYPES", "DYNAMIC TYPES", "DETAILS TYPES", "INPUT_ALARM_HISTORY TYPES" },
				new string[] { "INPUT_TABLE", "FAST_OUTPUT_TABLE", "SIMULATION_TABLE", "INCLUDE" },
				new string[] { "INPUT_TABLE", "FAST_OUTPUT_TABLE", "SIMULATION OBJECTS" },
				new string[] { "ALARM CONDITIONS", "T_DIAGNOSIS_GROUPS", "E_DIAGNOSIS_DC_INDEXES" },
				new string[] { "ATTRIBUTE DATACLASS" },
				new string[] { "COMPILE TIME DEFINITIONS", "MACROS" }
			};
			// Readers stay null for files that failed to open, and the finally block skips those.
			sourceReaders = new StreamReader[sourceFiles.Length];
			string[] outputPaths = new string[sourceFiles.Length];
			for (int i = 0; i < sourceFiles.Length; i++)
			{
				// Each output path joins folder, subfolder and name, for example
				// ..\Diagnosis\Source\ABC_V2\diagnosis_constructor.c. The same path with .old
				// appended later holds the backup.
				outputPaths[i] = diagnosisFolder + sourceFolders[i] + subFolder + outputFiles[i];
				try
				{
					// Each opened reader stays open until its file is copied in the tag check
					// below, or until the finally block runs.
					sourceReaders[i] = new StreamReader(diagnosisFolder + sourceFolders[i] + subFolder + sourceFiles[i]);
				}
				catch (Exception)
				{
					missingFiles += "Missing --> ..\\Diagnosis" + sourceFolders[i] + subFolder + sourceFiles[i] + "\n";
				}
			}
			if (missingFiles != "")
			{
				// Thrown only after the definition files, subsystem_idx.h and all eight sources
				// were tried, so one message lists every missing file.
				throw new Exception(missingFiles);
			}

			// Named views of the definition tables, taken by their position in definitionFiles.
			csvObj inputs = definitions[0];
			csvObj outputs = definitions[1];
			csvObj behaviour = definitions[2];
			csvObj inputTable = definitions[3];
			csvObj fastOutputTable = definitions[4];
			csvObj compileSwitches = definitions[5];
			csvObj outputConditions = definitions[6];

			string tagErrors = "";
			string versionError = "";
			// Copies each source line by line into its .old backup while recording which start and
			// end tags occur. The backup is written before any table data is validated, so an
			// existing .old file is replaced even when the run stops later with data errors.
			for (int fileIndex = 0; fileIndex < sourceFiles.Length; fileIndex++)
			{
				// When files 0 to 6 already had tag errors, the run stops before the last file.
				// That file is then neither backed up nor checked, and the version test is
				// skipped.
				if (fileIndex == sourceFiles.Length - 1 && tagErrors != "")
				{
					throw new Exception(tagErrors);
				}
				string[] tags = sourceTags[fileIndex];
				bool[] startFound = new bool[tags.Length];
				bool[] endFound = new bool[tags.Length];
				// Creating the writer replaces any existing backup of the same name.
				StreamWriter backupWriter = new StreamWriter(outputPaths[fileIndex] + ".old");
				while ((line = sourceReaders[fileIndex].ReadLine()) != null)
				{
					backupWriter.WriteLine(line);
					// Only the last file, diagnosisCompileTimeDefinitions.h, is version-checked:
					// any line mentioning DIAGNOSIS_VERSION must also contain a value from the
					// reserved data of the compiling-switches table. A mismatch is only recorded
					// here and raised after the tag errors.
					if (fileIndex == sourceFiles.Length - 1 && line.Contains("DIAGNOSIS_VERSION") && !line.Contains(compileSwitches.reservedData[1, 2]))
					{
						versionError = "Module revision doesn't match with diagnosis code version!";
					}
					for (int t = 0; t < tags.Length; t++)
					{
						// Tags are found by substring, so a marker may sit anywhere on a line, but
						// the text in angle brackets must match exactly, spaces and case included.
						// The order of start and end is not checked here.
						if (line.Contains("//@CodeGen start@ <" + tags[t] + ">"))
						{
							startFound[t] = true;
						}
						if (line.Contains("//@CodeGen end@ <" + tags[t] + ">"))
						{
							endFound[t] = true;
						}
					}
				}
				// From here on the source is read only through its .old backup.
				sourceReaders[fileIndex].Close();
				backupWriter.Close();

				string fileTagErrors = "";
				for (int t = 0; t < tags.Length; t++)
				{
					if (!startFound[t])
					{
						fileTagErrors += "There isn't the tag //@CodeGen start@ <" + tags[t] + ">" + tagMessageEnds[fileIndex];
					}
					if (!endFound[t])
					{
						fileTagErrors += "There isn't the tag //@CodeGen end@ <" + tags[t] + ">" + tagMessageEnds[fileIndex];
					}
				}
				if (fileTagErrors != "")
				{
					tagErrors += "Tag not found in " + tagReportNames[fileIndex] + ":\n" + fileTagErrors + "\n";
				}
			}
			// Tag errors take precedence over a version mismatch; only one of the two messages is
			// shown per run.
			if (tagErrors != "")
			{
				throw new Exception(tagErrors);
			}
			if (versionError != "")
			{
				throw new Exception(versionError);
			}

			bool useConfigurableBehaviour = false;
			bool useAlarmDetailedHistory = false;
			// Rows 0 to 2 of the compiling-switches table hold numeric settings, so switch names
			// are searched from row 3 on. These two flags steer validation; the switch list is
			// processed again during generation.
			for (int row = 3; row < compileSwitches.rowsData; row++)
			{
				if (compileSwitches.data[row, 1].Contains("DIAGNOSIS_USE_CONFIGURABLE_BEHAVIOUR"))
				{
					useConfigurableBehaviour = true;
				}
				if (compileSwitches.data[row, 1].Contains("DIAGNOSIS_USE_ALARM_DETAILED_HISTORY"))
				{
					useAlarmDetailedHistory = true;
				}
			}

			string inputErrors = "";
			// The empty-cell checks skip column 0, which is the row index. They report 0-based
			// data row numbers together with the column name from the table header.
			for (int row = 0; row < inputs.rowsData; row++)
			{
				for (int col = 1; col < inputs.cols; col++)
				{
					if (inputs.data[row, col] == "")
					{
						inputErrors += "Row " + row + " - Column " + inputs.colName[col] + " is empty\n";
					}
				}
			}

			string outputErrors = "";
			for (int row = 0; row < outputs.rowsData; row++)
			{
				for (int col = 1; col < outputs.cols; col++)
				{
					if (outputs.data[row, col] == "")
					{
						outputErrors += "Row " + row + " - Column " + outputs.colName[col] + " is empty\n";
					}
				}
			}

			string behaviourErrors = "";
			// Behaviour rows are validated only when configurable behaviour is switched on.
			// Duplicate names in column 1 are compared pairwise, so three rows sharing one name
			// give three messages: rows 0 and 1, 0 and 2, and 1 and 2.
			if (useConfigurableBehaviour)
			{
				for (int row = 0; row < behaviour.rowsData; row++)
				{
					for (int col = 1; col < behaviour.cols; col++)
					{
						if (behaviour.data[row, col] == "")
						{
							behaviourErrors += "Row " + row + " - Column " + behaviour.colName[col] + " is empty\n";
						}
					}
					for (int other = row + 1; other < behaviour.rowsData; other++)
					{
						if (behaviour.data[row, 1] == behaviour.data[other, 1])
						{
							behaviourErrors += "Row " + row + " - Duplicate object name at row " + other + "\n";
						}
					}
				}
			}

			string conditionErrors = "";
			for (int row = 0; row < outputConditions.rowsData; row++)
			{
				for (int col = 1; col < outputConditions.cols; col++)
				{
					if (outputConditions.data[row, col] == "")
					{
						conditionErrors += "Row " + row + " - Column " + outputConditions.colName[col] + " is empty\n";
					}
					else if (col == 2)
					{
						// Column 2 holds the condition number. A value that is not a 16-bit
						// integer becomes 0 and so fails the range test; for example 29 and 48 are
						// rejected, while 30 and 47 are accepted.
						int conditionValue;
						try
						{
							conditionValue = Convert.ToInt16(outputConditions.data[row, 2]);
						}
						catch (Exception)
						{
							conditionValue = 0;
						}
						if (conditionValue < 30 || conditionValue > 47)
						{
							conditionErrors += "Row " + row + " - Column " + outputConditions.colName[col] + " contains a valua that isn't in the range 30-47\n";
						}
					}
				}
			}

			string inputTableErrors = "";
			// Input-table rows that pass the filter are packed at the front of inputRows and
			// inputConditions, shifted left by one column so data column 1 lands at index 0. The
			// resulting layout is: 0 subsystem, 1 alarm name, 2 priority, 3 classification, 4
			// group, 5 condition, 6 input details, 7 condition details. inputCount counts the kept
			// rows.
			string[,] inputRows = new string[inputTable.rowsData, inputTable.cols];
			string[,] inputConditions = new string[inputTable.rowsData, inputTable.cols - 1];
			int inputCount = 0;
			for (int row = 0; row < inputTable.rowsData; row++)
			{
				bool skipRow = false;
				// Columns 1 to cols-3 must be filled and the priority column must parse as a
				// 16-bit integer, while the last two columns may be empty. A row that fails is
				// dropped without any error message.
				for (int col = 1; col < inputTable.cols - 2; col++)
				{
					if (inputTable.data[row, col] == "")
					{
						// Column 7 may stay empty when detailed alarm history is off; with it on,
						// an empty column 7 drops the row.
						if (col == 7 && !useAlarmDetailedHistory)
						{
							continue;
						}
						skipRow = true;
						break;
					}
					if (col == 3)
					{
						try
						{
							Convert.ToInt16(inputTable.data[row, 3]);
						}
						catch (Exception)
						{
							skipRow = true;
							break;
						}
					}
				}
				if (!skipRow)
				{
					for (int col = 1; col < inputTable.cols; col++)
					{
						inputRows[inputCount, col - 1] = inputTable.data[row, col];
						inputConditions[inputCount, col - 1] = inputTable.data[row, col];
					}
					// Index 8 is overwritten with the original data row number, which fast-output
					// rows refer to and error messages quote; inputConditions keeps the copied
					// value there instead. The table needs at least nine columns counting the
					// index column, or this index is out of range.
					inputRows[inputCount, 8] = row.ToString();
					inputCount++;
				}
			}

			// Checks every pair of kept rows. Two rows that share a condition or a priority must
			// also share classification, group and condition, and the first row's priority must
			// not be 0. Example: priority 5 with conditions X and Y is reported, while two rows
			// with condition X, equal classification and group, and priorities 5 and 6 pass.
			for (int i = 0; i < inputCount; i++)
			{
				try
				{
					int priority = Convert.ToInt16(inputRows[i, 2]);
					string classification = inputRows[i, 3];
					string group = inputRows[i, 4];
					string condition = inputRows[i, 5];
					for (int j = i + 1; j < inputCount; j++)
					{
						string otherCondition = inputRows[j, 5];
						int otherPriority;
						try
						{
							otherPriority = Convert.ToInt16(inputRows[j, 2]);
						}
						catch (Exception)
						{
							otherPriority = -1;
						}
						if (otherCondition == condition || otherPriority == priority)
						{
							string otherClassification = inputRows[j, 3];
							string otherGroup = inputRows[j, 4];
							if (otherClassification == classification && otherGroup == group && priority != 0 && otherCondition == condition)
							{
								continue;
							}
							inputTableErrors += "Row " + inputRows[j, 8] + " - There is the same output condition or priority on row " + inputRows[i, 8] + " but the other columns doesn't match!\n";
						}
					}
				}
				catch (Exception)
				{
					// The message quotes i, the position among the kept rows, not the data row
					// number held at index 8.
					inputTableErrors += "Row " + i + " - Column " + inputTable.colName[3] + " is not a number\n";
				}
			}

			// A fast-output row is kept only when its column 2 names the data row number of a kept
			// input row and none of its fields from column 1 on is empty; other rows are dropped
			// silently. Kept rows are shifted like the input rows: index 0 is the member, 1 the
			// input reference and 2 the behaviour name.
			string[,] fastOutputRows = new string[fastOutputTable.rowsData, fastOutputTable.cols - 1];
			int fastOutputCount = 0;
			for (int row = 0; row < fastOutputTable.rowsData; row++)
			{
				bool inputFound = false;
				bool complete = true;
				string inputIndex = null;
				string inputRow = fastOutputTable.data[row, 2];
				for (int k = 0; k < inputCount; k++)
				{
					if (inputRow == inputRows[k, 8])
					{
						inputFound = true;
						inputIndex = k.ToString();
						break;
					}
				}
				if (!inputFound)
				{
					continue;
				}
				for (int col = 1; col < fastOutputTable.cols; col++)
				{
					if (fastOutputTable.data[row, col] == "")
					{
						complete = false;
						break;
					}
				}
				if (complete)
				{
					for (int col = 1; col < fastOutputTable.cols; col++)
					{
						fastOutputRows[fastOutputCount, col - 1] = fastOutputTable.data[row, col];
					}
					// The input reference is replaced by that input row's position among the kept
					// rows, which is its index in the generated inputTable. Example: with input
					// rows 0 and 2 kept, a fast row naming row 2 gets 1.
					fastOutputRows[fastOutputCount, 1] = inputIndex;
					fastOutputCount++;
				}
			}

			string switchErrors = "";
			// The first three rows must be complete and have a 16-bit integer in column 2. They
			// become the three macros below, in this row order, so the table needs at least three
			// data rows.
			for (int row = 0; row < 3; row++)
			{
				for (int col = 1; col < compileSwitches.cols; col++)
				{
					if (compileSwitches.data[row, col] == "")
					{
						switchErrors += "Row " + row + " - Column " + compileSwitches.colName[col] + " is empty\n";
					}
					else if (col == 2)
					{
						try
						{
							Convert.ToInt16(compileSwitches.data[row, 2]);
						}
						catch (Exception)
						{
							switchErrors += "Row " + row + " - " + compileSwitches.data[row, 1] + " value is not a number\n";
						}
					}
				}
			}

			// Generation runs only when every validation string is empty. Otherwise the else
			// branch groups the messages by table and throws them.
			if (inputErrors == "" && outputErrors == "" && behaviourErrors == "" && inputTableErrors == "" && conditionErrors == "" && switchErrors == "")
			{
				List<string> macroLines = new List<string>();
				List<string> compileDefinitionLines = new List<string>();
				List<string> groupLines = new List<string>();
				// An optional fourth row named conditionDetailsListSize adds a fourth macro and
				// moves the first switch row from 3 to 4.
				int firstSwitchRow = 3;
				bool useConditionDetails = false;
				macroLines.Add("#define DIAGNOSIS_UPDATE_RATE_MSEC                    " + compileSwitches.data[0, 2]);
				macroLines.Add("#define DIAGNOSIS_ACTIVE_CONDITION_MAX_GROUP_NUMBER   " + compileSwitches.data[1, 2]);
				macroLines.Add("#define DIAGNOSIS_ACTIVE_CONDITION_MAX_NUMBER         " + compileSwitches.data[2, 2]);
				if (compileSwitches.rowsData > 3 && compileSwitches.data[3, 1] == "conditionDetailsListSize")
				{
					macroLines.Add("#define DIAGNOSIS_CONDITION_DETAILS_MAX_NUMBER         " + compileSwitches.data[3, 2]);
					firstSwitchRow = 4;
				}
				string[] knownSwitches =
				{
					"DIAGNOSIS_USE_CONFIGURABLE_BEHAVIOUR",
					"DIAGNOSIS_USE_ACCESS_RIGHT_MANAGEMENT",
					"DIAGNOSIS_USE_SYSTEM_TIME",
					"DIAGNOSIS_USE_ALARM_DETAILED_HISTORY",
					"DIAGNOSIS_USE_CONDITION_DETAILS"
				};
				groupLines.Add("typedef enum _T_DIAGNOSIS_GROUPS");
				groupLines.Add("{");
				int groupCount = 0;
				// Known switch names, matched by substring, become #define lines in the
				// compile-time definitions file. The fifth one, DIAGNOSIS_USE_CONDITION_DETAILS,
				// also changes the layout of inputTable entries. Any row whose name contains GROUP
				// becomes an enumerator, so GROUP_A and GROUP_B give DIAGNOSIS_GROUP_A = 0,
				// DIAGNOSIS_GROUP_B and a count of 2; a row can be both a switch and a group.
				for (int row = firstSwitchRow; row < compileSwitches.rowsData; row++)
				{
					bool knownSwitch = false;
					for (int k = 0; k < knownSwitches.Length; k++)
					{
						if (compileSwitches.data[row, 1].Contains(knownSwitches[k]))
						{
							if (k == 4)
							{
								useConditionDetails = true;
							}
							knownSwitch = true;
							break;
						}
					}
					if (knownSwitch)
					{
						compileDefinitionLines.Add("#define " + compileSwitches.data[row, 1]);
					}
					if (compileSwitches.data[row, 1].Contains("GROUP"))
					{
						if (groupCount == 0)
						{
							groupLines.Add("  DIAGNOSIS_" + compileSwitches.data[row, 1] + " = 0,");
						}
						else
						{
							groupLines.Add("  DIAGNOSIS_" + compileSwitches.data[row, 1] + ",");
						}
						groupCount++;
					}
				}
				groupLines.Add("  DIAGNOSIS_GROUPS_NUM_ELEMENTS = " + groupCount + ",");
				groupLines.Add("  DIAGNOSIS_GROUP_ALL = 0xFF");
				groupLines.Add("} T_DIAGNOSIS_GROUPS;");

				// Blanks the condition of each later row that repeats an earlier one, so every
				// distinct condition remains only at its first occurrence in inputConditions; the
				// masking list and condition enum rely on this. Example: conditions X, Y, X with
				// classifications WARNING, FAILURE, WARNING give conditionCount 2 and maskingCount
				// 1, since only X is not a FAILURE.
				int maskingCount = 0;
				int conditionCount = 0;
				for (int i = 0; i < inputCount; i++)
				{
					string condition = inputConditions[i, 5];
					if (condition != "")
					{
						if (inputConditions[i, 3] != "FAILURE")
						{
							maskingCount++;
						}
						conditionCount++;
						for (int j = i + 1; j < inputCount; j++)
						{
							if (condition == inputConditions[j, 5])
							{
								inputConditions[j, 5] = "";
							}
						}
					}
				}

				// Counts the rows with Yes in the input-details and condition-details columns; the
				// exact text Yes is required.
				int inputDetailsCount = 0;
				int conditionDetailsCount = 0;
				for (int i = 0; i < inputCount; i++)
				{
					if (inputRows[i, 6] == "Yes")
					{
						inputDetailsCount++;
					}
					if (inputRows[i, 7] == "Yes")
					{
						conditionDetailsCount++;
					}
				}

				// Collects the lines of the _MEMBER_IDX enumeration in subsystem_idx.h. With a
				// communication set, each line containing ifdef turns collection on only if it
				// mentions the upper-case communication followed by _COMMUNICATION, or the
				// upper-case variant. A line containing endif turns collection back on, and
				// without a communication the ifdef lines change nothing.
				List<string> subsystemMembers = new List<string>();
				bool inMemberEnum = false;
				bool activeBlock = true;
				int memberCount = 0;
				while ((line = subsystemReader.ReadLine()) != null)
				{
					if (line.Contains("ifdef"))
					{
						if (communication != "")
						{
							if (line.Contains(communication.ToUpper() + "_COMMUNICATION"))
							{
								activeBlock = true;
							}
							else if (variant != "" && line.Contains(variant.ToUpper()))
							{
								activeBlock = true;
							}
							else
							{
								activeBlock = false;
							}
						}
					}
					else if (line.Contains("endif"))
					{
						activeBlock = true;
					}
					// Skips ahead to the line holding the opening brace, so members start on the
					// line after it; the marker and brace lines themselves are never collected.
					if (line.Contains("_MEMBER_IDX"))
					{
						while ((line = subsystemReader.ReadLine()) != null)
						{
							if (line.Contains("{"))
							{
								inMemberEnum = true;
								break;
							}
						}
						continue;
					}
					// Inside the enumeration, every active line with a comma is kept whole,
					// comments included. The first active line containing }; ends the scan.
					if (inMemberEnum && activeBlock)
					{
						if (line.Contains(","))
						{
							subsystemMembers.Add(line);
							memberCount++;
						}
						else if (line.Contains("};"))
						{
							break;
						}
					}
				}
				subsystemReader.Close();
				// Without member lines neither the addressing table nor the member references can
				// be built, so the run stops here. At this point the sources have been backed up
				// but not yet rewritten.
				if (memberCount == 0)
				{
					throw new Exception("Coordinator\\subsystem_idx.h doesn't contain _MEMBER_IDX enumeration\nFast Output Table and Fast Output Addressing Table cannot be created.");
				}

				// Builds one {start,end} pair per collected member. The number of fast-output rows
				// whose upper-case member name appears in the member line sets the length of a
				// range that starts where the previous one ended. Example: members A, B and C,
				// with two rows for A and one for C, give {0,2},{0,0},{2,3}. The ranges come from
				// counts only, not from where the rows sit in fastOutputRows.
				List<string> addressingLines = new List<string>();
				addressingLines.Add("const T_DIAGNOSIS_TABLE_ADDRESSING FASTOutputTableAddressing[MEMBER_IDX_NUM_ELEMENTS] = {");
				int rangeStart = 0;
				int matchedCount = 0;
				int memberIndex = 0;
				foreach (string member in subsystemMembers)
				{
					bool hasFastOutput = false;
					for (int k = 0; k < fastOutputCount; k++)
					{
						string fastMember = fastOutputRows[k, 0];
						// Matching is by substring and counts only when configurable behaviour is
						// on; otherwise every entry is {0,0}.
						if (member.Contains(fastMember.ToUpper()) && useConfigurableBehaviour)
						{
							hasFastOutput = true;
							matchedCount++;
						}
					}
					memberIndex++;
					if (hasFastOutput)
					{
						int rangeEnd = rangeStart + matchedCount;
						// The last member's pair has no trailing comma, which relies on
						// memberIndex reaching memberCount at the last collected line.
						if (memberIndex < memberCount)
						{
							addressingLines.Add("{" + rangeStart + "," + rangeEnd + "},");
						}
						else
						{
							addressingLines.Add("{" + rangeStart + "," + rangeEnd + "}");
						}
						rangeStart = rangeEnd;
						matchedCount = 0;
					}
					else
					{
						if (memberIndex < memberCount)
						{
							addressingLines.Add("{0,0},");
						}
						else
						{
							addressingLines.Add("{0,0}");
						}
					}
				}
				addressingLines.Add("};");

				// idxLines accumulates the DIAGNOSIS_IDX enumerators in generation order, closing
				// with DIAGNOSIS_IDX_NUM_ELEMENTS after the classification entries. The
				// alarmMasking entry exists only when some condition is maskable, just like its
				// object below.
				List<string> idxLines = new List<string>();
				idxLines.Add("    //alarmHistory");
				idxLines.Add("    //datatype          : T_DIAGNOSIS_ALARM[32]");
				idxLines.Add("    //typequalifier     : ARRAY");
				idxLines.Add("    //storage qualifier : NON_VOLATILE");
				idxLines.Add("    //direction         : INOUT");
				idxLines.Add("    DIAGNOSIS_IDX_alarmHistory,");
				idxLines.Add("");
				if (maskingCount > 0)
				{
					idxLines.Add("    //alarmMasking");
					idxLines.Add("    //datatype          : T_DIAGNOSIS_ALARM[32]");
					idxLines.Add("    //typequalifier     : ARRAY");
					idxLines.Add("    //storage qualifier : NON_VOLATILE");
					idxLines.Add("    //direction         : INOUT");
					idxLines.Add("    DIAGNOSIS_IDX_alarmMasking,");
					idxLines.Add("");
				}
				idxLines.Add("    //simulationStatus");
				idxLines.Add("    //datatype          : TABENUM8");
				idxLines.Add("    //typequalifier     : SIMPLE");
				idxLines.Add("    //storage qualifier : RAM");
				idxLines.Add("    //direction         : INOUT");
				idxLines.Add("    DIAGNOSIS_IDX_simulationStatus,");
				idxLines.Add("");

				// The object and index lists for the fixed members are filled in the same order,
				// alarmHistory, then the optional alarmMasking, then simulationStatus, before the
				// per-subsystem entries are appended.
				List<string> dynamicInitLines = new List<string>();
				dynamicInitLines.Add("    DIAGNOSIS_SIMULATION_DISABLED,    //simulationStatus");
				List<string> inputDescriptorLines = new List<string>();
				List<string> objectLines = new List<string>();
				List<string> dynamicTypeLines = new List<string>();
				List<string> simulationTableLines = new List<string>();
				string lastSimulationObject = "";
				string firstSimulationObject = "";

				objectLines.Add("    //alarmHistory");
				objectLines.Add("    CONSTRUCT_ALARM(");
				objectLines.Add("    diagnosisStaticCyclic.alarmHistory,");
				objectLines.Add("    6 * sizeof(T_DIAGNOSIS_ALARM),");
				objectLines.Add("    NON_VOLATILE,");
				objectLines.Add("    &alarmHistoryDescriptor),");
				objectLines.Add("");
				if (maskingCount > 0)
				{
					objectLines.Add("    //alarmMasking");
					objectLines.Add("    CONSTRUCT_ALARM(");
					objectLines.Add("    diagnosisStaticFrequentConstantDefault.alarmMasking,");
					objectLines.Add("    6 * sizeof(T_DIAGNOSIS_ALARM),");
					objectLines.Add("    NON_VOLATILE,");
					objectLines.Add("    &alarmMaskingDescriptor),");
					objectLines.Add("");
				}
				objectLines.Add("    //simulationStatus");
				objectLines.Add("     CONSTRUCT_TABENUM8(");
				objectLines.Add("    &diagnosisDynamic.simulationStatus,");
				objectLines.Add("    RAM,");
				objectLines.Add("    &simulationStatusDescriptor),");
				objectLines.Add("");

				// The first pass over the input subsystems emits each subsystem's alarm array: a
				// dynamic initializer, an extern descriptor, a type member, an object and an index
				// entry.
				for (int row = 0; row < inputs.rowsData; row++)
				{
					string subsystem = inputs.data[row, 1];
					string descriptor = inputs.data[row, 3];
					string alarmSize = inputs.data[row, 7];
					// The division is integer division, so Math.Floor has no effect and the size
					// is n/8 + 1; for example 7 gives 1, 8 gives 2 and 16 gives 3. Size 1 is
					// written as a scalar initializer 0 with a plain sizeof, and larger sizes as
					// {0, 0, ...} with that many zeros and size * sizeof.
					alarmSize = (Math.Floor((double)(Convert.ToInt16(alarmSize) / 8)) + 1d).ToString();
					string alarmInit;
					if (alarmSize != "1")
					{
						alarmInit = "{0";
						for (int k = 0; k < Convert.ToInt16(alarmSize) - 1; k++)
						{
							alarmInit += ", 0";
						}
						alarmInit += "}";
					}
					else
					{
						alarmInit = "0";
					}
					dynamicInitLines.Add("    " + alarmInit + ",    //" + subsystem.ToLower() + "Alarm");
					inputDescriptorLines.Add("extern const SLOW T_RANGE_E8 " + descriptor + ";");
					dynamicTypeLines.Add("    T_DIAGNOSIS_ALARM " + subsystem.ToLower() + "Alarm[" + alarmSize + "];");
					objectLines.Add("    //" + subsystem.ToLower() + "Alarm Object");
					objectLines.Add("    CONSTRUCT_ALARM(");
					objectLines.Add("    diagnosisDynamic." + subsystem.ToLower() + "Alarm,");
					if (alarmSize != "1")
					{
						objectLines.Add("    " + alarmSize + " * sizeof(T_DIAGNOSIS_ALARM),");
					}
					else
					{
						objectLines.Add("    sizeof(T_DIAGNOSIS_ALARM),");
					}
					objectLines.Add("    RAM,");
					objectLines.Add("    &" + descriptor + "),");
					objectLines.Add("");
					idxLines.Add("    //" + subsystem.ToLower() + "Alarm");
					if (alarmSize != "1")
					{
						idxLines.Add("    //datatype          : T_DIAGNOSIS_ALARM[" + alarmSize + "]");
					}
					else
					{
						idxLines.Add("    //datatype          : T_DIAGNOSIS_ALARM");
					}
					idxLines.Add("    //typequalifier     : SIMPLE");
					idxLines.Add("    //storage qualifier : RAM");
					idxLines.Add("    //direction         : INOUT");
					idxLines.Add("    DIAGNOSIS_IDX_" + subsystem.ToLower() + "Alarm,");
					idxLines.Add("");
				}

				// The second pass adds the simulation alarms, so all Alarm entries precede all
				// AlarmSimulation entries in each list. It also fills the simulation table with
				// one pair per row, the last without a comma. It records the first and last
				// simulation index names too, which stay empty when the input table has no rows.
				for (int row = 0; row < inputs.rowsData; row++)
				{
					string subsystem = inputs.data[row, 1];
					string memberName = inputs.data[row, 2];
					string descriptor = inputs.data[row, 3];
					string simulationIndex = inputs.data[row, 4];
					string alarmSize = inputs.data[row, 7];
					alarmSize = (Math.Floor((double)(Convert.ToInt16(alarmSize) / 8)) + 1d).ToString();
					string alarmInit;
					if (alarmSize != "1")
					{
						alarmInit = "{0";
						for (int k = 0; k < Convert.ToInt16(alarmSize) - 1; k++)
						{
							alarmInit += ", 0";
						}
						alarmInit += "}";
					}
					else
					{
						alarmInit = "0";
					}
					dynamicInitLines.Add("    " + alarmInit + ",    //" + subsystem.ToLower() + "AlarmSimulation");
					bool lastRow = row + 1 >= inputs.rowsData;
					if (!lastRow)
					{
						// The pair combines the member name from column 2, the simulation index
						// from column 4 and the value subsystemSeparator returns for the
						// subsystem.
						simulationTableLines.Add("    {" + memberName.ToUpper() + "_IDX_" + simulationIndex + "," + subsystemSeparator(subsystem).ToUpper() + "_ME},");
						simulationTableLines.Add("");
					}
					else
					{
						simulationTableLines.Add("    {" + memberName.ToUpper() + "_IDX_" + simulationIndex + "," + subsystemSeparator(subsystem).ToUpper() + "_ME}");
					}
					dynamicTypeLines.Add("    T_DIAGNOSIS_ALARM " + subsystem.ToLower() + "AlarmSimulation[" + alarmSize + "];");
					objectLines.Add("    //" + subsystem.ToLower() + "AlarmSimulation Object");
					objectLines.Add("    CONSTRUCT_ALARM(");
					objectLines.Add("    diagnosisDynamic." + subsystem.ToLower() + "AlarmSimulation,");
					if (alarmSize != "1")
					{
						objectLines.Add("    " + alarmSize + " * sizeof(T_DIAGNOSIS_ALARM),");
					}
					else
					{
						objectLines.Add("    sizeof(T_DIAGNOSIS_ALARM),");
					}
					objectLines.Add("    RAM,");
					idxLines.Add("    //" + subsystem.ToLower() + "AlarmSimulation");
					if (alarmSize != "1")
					{
						idxLines.Add("    //datatype          : T_DIAGNOSIS_ALARM[" + alarmSize + "]");
					}
					else
					{
						idxLines.Add("    //datatype          : T_DIAGNOSIS_ALARM");
					}
					idxLines.Add("    //typequalifier     : SIMPLE");
					idxLines.Add("    //storage qualifier : RAM");
					idxLines.Add("    //direction         : INOUT");
					idxLines.Add("    DIAGNOSIS_IDX_" + subsystem.ToLower() + "AlarmSimulation,");
					idxLines.Add("");
					if (row == 0)
					{
						firstSimulationObject = "DIAGNOSIS_IDX_" + subsystem.ToLower() + "AlarmSimulation";
					}
					objectLines.Add("    &" + descriptor + "),");
					objectLines.Add("");
					if (lastRow)
					{
						lastSimulationObject = "DIAGNOSIS_IDX_" + subsystem.ToLower() + "AlarmSimulation";
					}
				}

				// Fixed trailing members. Their types are written separately in the DYNAMIC TYPES
				// section, and their initializers follow below in the same order.
				objectLines.Add("    //diagnosisConditionIdx");
				objectLines.Add("    CONSTRUCT_TABENUM8(");
				objectLines.Add("    &diagnosisDynamic.diagnosisConditionIdx,");
				objectLines.Add("    RAM,");
				objectLines.Add("    &alarmHistoryDescriptor),");
				objectLines.Add("");
				objectLines.Add("    //diagnosisOutputConditionSimulation");
				objectLines.Add("    CONSTRUCT_ARRAY_SIMPLE_U8(");
				objectLines.Add("    &diagnosisDynamic.diagnosisOutputConditionSimulation,");
				objectLines.Add("    6,");
				objectLines.Add("    RAM),");
				objectLines.Add("");
				objectLines.Add("    //diagnosisCounter");
				objectLines.Add("    CONSTRUCT_SIMPLE_U16(");
				objectLines.Add("    &diagnosisDynamic.diagnosisCounter,");
				objectLines.Add("    RAM),");
				idxLines.Add("    //diagnosisConditionIdx");
				idxLines.Add("    //datatype          : TABENUM8");
				idxLines.Add("    //typequalifier     : SIMPLE");
				idxLines.Add("    //storage qualifier : RAM");
				idxLines.Add("    //direction         : INOUT");
				idxLines.Add("    DIAGNOSIS_IDX_diagnosisConditionIdx,");
				idxLines.Add("");
				idxLines.Add("    //diagnosisOutputConditionSimulation");
				idxLines.Add("    //datatype          : T_SIMPLE_U8[6]");
				idxLines.Add("    //typequalifier     : SIMPLE");
				idxLines.Add("    //storage qualifier : RAM");
				idxLines.Add("    //direction         : INOUT");
				idxLines.Add("    DIAGNOSIS_IDX_diagnosisOutputConditionSimulation,");
				idxLines.Add("");
				idxLines.Add("    //diagnosisCounter");
				idxLines.Add("    //datatype          : T_SIMPLE_U8");
				idxLines.Add("    //typequalifier     : SIMPLE");
				idxLines.Add("    //storage qualifier : RAM");
				idxLines.Add("    //direction         : INOUT");
				idxLines.Add("    DIAGNOSIS_IDX_diagnosisCounter,");
				idxLines.Add("");
				dynamicInitLines.Add("    0,     //diagnosisConditionIdx");
				dynamicInitLines.Add("    {0,0,0,0,0,0},     //diagnosisOutputConditionSimulation");
				dynamicInitLines.Add("    0,     //diagnosisCounter");

				List<string> outputDescriptorLines = new List<string>();
				// An extern descriptor is declared for each output row, in the order of
				// Diagnosis_output.csv.
				for (int row = 0; row < outputs.rowsData; row++)
				{
					outputDescriptorLines.Add("extern const SLOW T_RANGE_E8 " + outputs.data[row, 3] + ";");
				}

				List<string> constantObjectLines = new List<string>();
				List<string> behaviourObjectLines = new List<string>();
				List<string> constantInitLines = new List<string>();
				List<string> staticInitLines = new List<string>();
				List<string> constantTypeLines = new List<string>();
				List<string> staticTypeLines = new List<string>();
				int constantCount = 0;
				int enumCount = 0;
				// Rows typed TABENUM8 in column 2 are enum behaviours and all others are
				// constants. These counts size the arrays below and are then reset and reused as
				// fill indexes.
				for (int row = 0; row < behaviour.rowsData; row++)
				{
					if (behaviour.data[row, 2] == "TABENUM8")
					{
						enumCount++;
					}
					else
					{
						constantCount++;
					}
				}
				if (maskingCount > 0)
				{
					staticInitLines.Add("    {0,0,0,0,0,0},   //alarmMasking[6]");
					staticTypeLines.Add("    T_DIAGNOSIS_ALARM alarmMasking[6];");
				}

				string[,] enumBehaviours = null;
				// Behaviour objects are generated only with configurable behaviour on; otherwise
				// the constant structure and the behaviour objects stay empty.
				if (useConfigurableBehaviour)
				{
					string[,] constantBehaviours = new string[constantCount, behaviour.cols];
					enumBehaviours = new string[enumCount, behaviour.cols];
					constantCount = 0;
					enumCount = 0;
					for (int row = 0; row < behaviour.rowsData; row++)
					{
						if (behaviour.data[row, 2] == "TABENUM8")
						{
							for (int col = 0; col < behaviour.cols; col++)
							{
								enumBehaviours[enumCount, col] = behaviour.data[row, col];
							}
							enumCount++;
						}
						else
						{
							for (int col = 0; col < behaviour.cols; col++)
							{
								constantBehaviours[constantCount, col] = behaviour.data[row, col];
							}
							constantCount++;
						}
					}
					// The constant struct and its initializer are opened here and closed by the
					// last constant in the loop below.
					if (constantCount > 0)
					{
						constantTypeLines.Add("typedef struct _T_DIAGNOSIS_CONSTANT");
						constantTypeLines.Add("{");
						constantInitLines.Add("const SLOW T_DIAGNOSIS_CONSTANT diagnosisConstant=");
						constantInitLines.Add("{");
					}

					// Each enum behaviour looks up its output descriptor (column 3) in the output
					// table to get the output name, then becomes a TUSIGN8 member of the static
					// frequent structure. Example: behaviour Fail Safe on a descriptor whose
					// output name is ao, with default HIGH, gives member Fail_Safe initialized to
					// AO_HIGH.
					for (int i = 0; i < enumCount; i++)
					{
						string enumOutputName = null;
						string behaviourName = enumBehaviours[i, 1];
						string outputDescriptor = enumBehaviours[i, 3];
						string defaultValue = enumBehaviours[i, 4];
						for (int k = 0; k < outputs.rowsData; k++)
						{
							if (outputDescriptor == outputs.data[k, 3])
							{
								enumOutputName = outputs.data[k, 2];
								break;
							}
						}
						// A descriptor that the outputs table lacks stops the run.
						if (enumOutputName == null)
						{
							throw new Exception("Output descriptor " + outputDescriptor + " of behaviour " + behaviourName + " isn't in Diagnosis_output.csv");
						}
						// Spaces in behaviour names become underscores so the name can serve as a
						// C member name.
						behaviourName = string.Join("_", behaviourName.Split(' '));
						staticTypeLines.Add("    TUSIGN8 " + behaviourName + ";");
						behaviourObjectLines.Add("    //" + behaviourName + " Behavior Object");
						behaviourObjectLines.Add("    CONSTRUCT_TABENUM8(");
						behaviourObjectLines.Add("    &diagnosisStaticFrequentConstantDefault." + behaviourName + ",");
						behaviourObjectLines.Add("    NON_VOLATILE,");
						idxLines.Add("    //" + outputDescriptor + "_" + behaviourName);
						idxLines.Add("    //datatype          : TABENUM8");
						idxLines.Add("    //typequalifier     : SIMPLE");
						idxLines.Add("    //storage qualifier : NON_VOLATILE");
						idxLines.Add("    //direction         : INOUT");
						idxLines.Add("    DIAGNOSIS_IDX_" + behaviourName + ",");
						idxLines.Add("");
						behaviourObjectLines.Add("    &" + outputDescriptor + "),");
						behaviourObjectLines.Add("");
						staticInitLines.Add("    " + enumOutputName.ToUpper() + "_" + defaultValue + ",    //" + behaviourName);
					}

					// Constants are handled like enum behaviours but go into diagnosisConstant as
					// CONST_U8 objects. The last constant closes the struct and initializer and
					// leaves its initializer without a trailing comma.
					for (int i = 0; i < constantCount; i++)
					{
						string constantOutputName = null;
						string behaviourName = constantBehaviours[i, 1];
						string outputDescriptor = constantBehaviours[i, 3];
						string defaultValue = constantBehaviours[i, 4];
						for (int k = 0; k < outputs.rowsData; k++)
						{
							if (outputDescriptor == outputs.data[k, 3])
							{
								constantOutputName = outputs.data[k, 2];
								break;
							}
						}
						if (constantOutputName == null)
						{
							throw new Exception("Output descriptor " + outputDescriptor + " of behaviour " + behaviourName + " isn't in Diagnosis_output.csv");
						}
						behaviourName = string.Join("_", behaviourName.Split(' '));
						constantTypeLines.Add("    TUSIGN8 " + behaviourName + ";");
						constantObjectLines.Add("    //" + behaviourName + " Behavior Object");
						constantObjectLines.Add("    CONSTRUCT_CONST_U8(");
						idxLines.Add("    //" + outputDescriptor + "_" + behaviourName);
						idxLines.Add("    //datatype          : CONST_U8");
						idxLines.Add("    //typequalifier     : SIMPLE");
						idxLines.Add("    //storage qualifier : ROM");
						idxLines.Add("    //direction         : INOUT");
						idxLines.Add("    DIAGNOSIS_IDX_" + behaviourName + ",");
						idxLines.Add("");
						if (i + 1 < constantCount)
						{
							constantObjectLines.Add("    &diagnosisConstant." + behaviourName + "),");
							constantObjectLines.Add("");
							constantInitLines.Add("    " + constantOutputName.ToUpper() + "_" + defaultValue + ",    //" + behaviourName);
						}
						else
						{
							// The last constant object keeps its comma only when detail objects
							// will follow: with detailed history on, when any input or condition
							// details exist; otherwise only when condition details exist.
							if (useAlarmDetailedHistory)
							{
								if (inputDetailsCount <= 0 && conditionDetailsCount <= 0)
								{
									constantObjectLines.Add("    &diagnosisConstant." + behaviourName + ")");
								}
								else
								{
									constantObjectLines.Add("    &diagnosisConstant." + behaviourName + "),");
								}
							}
							else if (conditionDetailsCount > 0)
							{
								constantObjectLines.Add("    &diagnosisConstant." + behaviourName + "),");
							}
							else
							{
								constantObjectLines.Add("    &diagnosisConstant." + behaviourName + ")");
							}
							constantInitLines.Add("    " + constantOutputName.ToUpper() + "_" + defaultValue + "    //" + behaviourName);
							constantTypeLines.Add("} T_DIAGNOSIS_CONSTANT;");
							constantInitLines.Add("};");
						}
					}
				}

				List<string> detailsInitLines = new List<string>();
				List<string> detailsTypeLines = new List<string>();
				List<string> inputTableLines = new List<string>();
				List<string> maskingLines = new List<string>();
				List<string> detailsObjectLines = new List<string>();
				List<string> classificationNames = new List<string>();
				// Builds one inputTable entry per kept input row, in kept order, which is why
				// fast-output references use the kept position.
				string[] conditionDetailNames = new string[conditionDetailsCount];
				int conditionDetailNameCount = 0;
				for (int row = 0; row < inputCount; row++)
				{
					string subsystemMember = null;
					string subsystem = inputRows[row, 0];
					string alarmName = inputRows[row, 1];
					string priority = inputRows[row, 2];
					string classification = inputRows[row, 3];
					string group = inputRows[row, 4];
					string condition = inputRows[row, 5];
					string inputDetails = inputRows[row, 6];
					string conditionDetails = inputRows[row, 7];
					// Finds the member name of the row's subsystem in Diagnosis_input.csv. With
					// several matches the last one wins, and a subsystem not listed there stops
					// the run.
					for (int k = 0; k < inputs.rowsData; k++)
					{
						if (subsystem == inputs.data[k, 1])
						{
							subsystemMember = inputs.data[k, 2];
						}
					}
					if (subsystemMember == null)
					{
						throw new Exception("Subsystem " + subsystem + " of the input table isn't in Diagnosis_input.csv");
					}
					// The array header is written together with the first entry, so no header
					// appears when no input rows were kept.
					if (row == 0)
					{
						inputTableLines.Add("const T_DIAGNOSIS_INPUT_TABLE inputTable[INPUT_TABLE_SIZE] = {");
					}
					// With condition details switched on, each entry starts with the last
					// space-separated word of the first member line that subsystem_compare
					// accepts, followed by the alarm pointer on its own line. Otherwise the entry
					// starts directly with the alarm pointer.
					if (useConditionDetails)
					{
						foreach (string member in subsystemMembers)
						{
							if (subsystem_compare(member, subsystem, subsystemMember))
							{
								string[] memberParts = member.Split(' ');
								inputTableLines.Add("    {" + memberParts[memberParts.Length - 1]);
								break;
							}
						}
						inputTableLines.Add("    diagnosisDynamic." + subsystem.ToLower() + "Alarm,");
					}
					else
					{
						inputTableLines.Add("    {diagnosisDynamic." + subsystem.ToLower() + "Alarm,");
					}
					inputTableLines.Add("    " + subsystemMember.ToUpper() + "_" + alarmName + ",");
					inputTableLines.Add("    " + priority + ",");
					string conditionName = string.Join("_", condition.Split(' '));
					// One configurable classification member is created per distinct condition
					// name, lower-cased with spaces turned into underscores. Its default comes
					// from the classification of the first row with that condition.
					if (!classificationNames.Contains(conditionName.ToLower()))
					{
						classificationNames.Add(conditionName.ToLower());
						staticInitLines.Add("    DIAGNOSIS_CLASS_" + classification + ", //configurableClassification_" + conditionName.ToLower());
						staticTypeLines.Add("    TUSIGN8 configurableClassification_" + conditionName.ToLower() + ";");
					}
					inputTableLines.Add("    &diagnosisStaticFrequentConstantDefault.configurableClassification_" + conditionName.ToLower() + ",");
					inputTableLines.Add("    DIAGNOSIS_GROUP_" + group + ",");
					inputTableLines.Add("    DIAGNOSIS_CONDITION_" + conditionName.ToUpper() + ",");
					// The input-details field exists only with detailed alarm history on, while
					// the condition-details pointer is always the last field.
					if (useAlarmDetailedHistory)
					{
						if (inputDetails == "Yes")
						{
							inputTableLines.Add("    &diagnosisStaticCyclic." + subsystem.ToLower() + "_" + alarmName.ToLower() + "Details,");
						}
						else
						{
							inputTableLines.Add("    NULL,");
						}
					}
					// Every entry but the last ends with a closing brace, a comma and a blank
					// line. The last ends with a closing brace and closes the array.
					if (row + 1 < inputCount)
					{
						if (conditionDetails == "Yes")
						{
							inputTableLines.Add("    &diagnosisStaticCyclic.diagnosisCondition_" + conditionName.ToLower() + "Details},");
						}
						else
						{
							inputTableLines.Add("    NULL},");
						}
						inputTableLines.Add("");
					}
					else
					{
						if (conditionDetails == "Yes")
						{
							inputTableLines.Add("    &diagnosisStaticCyclic.diagnosisCondition_" + conditionName.ToLower() + "Details}");
						}
						else
						{
							inputTableLines.Add("    NULL}");
						}
						inputTableLines.Add("};");
					}
					// A details counter for the input is generated only when detailed history is
					// on and the row says Yes. Blank separator lines appear only when there is
					// more than one such counter.
					if (useAlarmDetailedHistory && inputDetails == "Yes")
					{
						string detailsName = subsystem.ToLower() + "_" + alarmName.ToLower() + "Details";
						detailsTypeLines.Add("    T_DIAGNOSIS_ALARM_COUNTER " + detailsName + ";");
						detailsInitLines.Add("    {0, 0, 0, 0, 0},    //" + detailsName);
						idxLines.Add("    //datatype          : T_DIAGNOSIS_ALARM_COUNTER");
						idxLines.Add("    //typequalifier     : STRUCT");
						idxLines.Add("    //storage qualifier : NON_VOLATILE");
						idxLines.Add("    //direction         : INOUT");
						idxLines.Add("    DIAGNOSIS_IDX_" + detailsName + ",");
						idxLines.Add("");
						detailsObjectLines.Add("    //" + detailsName + " Details Object");
						detailsObjectLines.Add("    CONSTRUCT_ALARM_COUNTER(&diagnosisStaticCyclic." + detailsName + "),");
						if (inputDetailsCount > 1)
						{
							detailsObjectLines.Add("");
						}
					}
					// A condition's details name is recorded once, at the last row that has Yes
					// for it, so names follow the order of last occurrence. conditionDetailNames
					// is sized by the count of Yes rows, which is at least the number of distinct
					// names.
					if (conditionDetails == "Yes")
					{
						bool lastOccurrence = true;
						for (int k = row + 1; k < inputCount; k++)
						{
							string otherCondition = string.Join("_", inputRows[k, 5].Split(' '));
							string otherDetails = inputRows[k, 7];
							if (otherDetails == "Yes" && conditionName == otherCondition)
							{
								lastOccurrence = false;
								break;
							}
						}
						if (lastOccurrence)
						{
							conditionDetailNames[conditionDetailNameCount] = conditionName;
							conditionDetailNameCount++;
						}
					}
				}

				// Condition detail counters follow the input detail counters in
				// detailsObjectLines, with a blank line between entries but none after the last.
				for (int i = 0; i < conditionDetailNameCount; i++)
				{
					string detailsName = "diagnosisCondition_" + conditionDetailNames[i].ToLower() + "Details";
					idxLines.Add("    //" + detailsName);
					idxLines.Add("    //datatype          : T_DIAGNOSIS_ALARM_COUNTER");
					idxLines.Add("    //typequalifier     : STRUCT");
					idxLines.Add("    //storage qualifier : NON_VOLATILE");
					idxLines.Add("    //direction         : INOUT");
					idxLines.Add("    DIAGNOSIS_IDX_" + detailsName + ",");
					idxLines.Add("");
					detailsObjectLines.Add("    //" + detailsName + " Details Object");
					detailsObjectLines.Add("    CONSTRUCT_ALARM_COUNTER(&diagnosisStaticCyclic." + detailsName + "),");
					if (i + 1 < conditionDetailNameCount)
					{
						detailsObjectLines.Add("");
					}
					detailsTypeLines.Add("    T_DIAGNOSIS_ALARM_COUNTER " + detailsName + ";");
					detailsInitLines.Add("    {0, 0, 0, 0, 0},     //" + detailsName);
				}

				// Lists every distinct non-FAILURE condition once, using the blanked
				// inputConditions. maskingIndex reaches maskingCount exactly at the last one,
				// because both come from the same rows and the same test.
				if (maskingCount > 0)
				{
					maskingLines.Add("static const SLOW TUSIGN8 outputAlarmMaskingCodes[] =");
					maskingLines.Add("{");
					int maskingIndex = 0;
					for (int i = 0; i < inputCount; i++)
					{
						string classification = inputConditions[i, 3];
						string condition = string.Join("_", inputConditions[i, 5].Split(' '));
						if (condition != "" && classification != "FAILURE")
						{
							maskingIndex++;
							if (maskingIndex < maskingCount)
							{
								maskingLines.Add("  DIAGNOSIS_CONDITION_" + condition.ToUpper() + ",");
							}
							else
							{
								maskingLines.Add("  DIAGNOSIS_CONDITION_" + condition.ToUpper());
							}
						}
					}
					maskingLines.Add("};");
					maskingLines.Add("");
					maskingLines.Add("static const SLOW T_RANGE_E8 alarmMaskingDescriptor =");
					maskingLines.Add("{");
					maskingLines.Add("  outputAlarmMaskingCodes,");
					maskingLines.Add("  DIAGNOSIS_MASKING_NUM_ELEMENTS");
					maskingLines.Add("};");
				}

				List<string> fastOutputLines = new List<string>();
				if (useConfigurableBehaviour)
				{
					// Column 3 of a fast-output row names its behaviour as the descriptor, an
					// underscore or space, then the behaviour name. Example: outA_Fail_Safe splits
					// into prefix outA and name Fail_Safe, which points into
					// diagnosisStaticFrequentConstantDefault if an enum behaviour of that name
					// uses descriptor outA. NULL gives a null pointer, and any other name is taken
					// as a member of diagnosisConstant.
					for (int i = 0; i < fastOutputCount; i++)
					{
						string member = fastOutputRows[i, 0];
						string inputIndex = fastOutputRows[i, 1];
						string behaviourName = fastOutputRows[i, 2];
						bool isEnumBehaviour = false;
						string[] nameParts = behaviourName.Split(new char[] { '_', ' ' });
						if (nameParts.Length > 1)
						{
							string outputPrefix = nameParts[0];
							behaviourName = string.Join("_", nameParts, 1, nameParts.Length - 1);
							for (int k = 0; k < enumCount; k++)
							{
								if (string.Join("_", enumBehaviours[k, 1].Split(' ')) == behaviourName && outputPrefix == enumBehaviours[k, 3])
								{
									isEnumBehaviour = true;
									break;
								}
							}
						}
						if (i == 0)
						{
							fastOutputLines.Add("const T_DIAGNOSIS_FASTOUTPUT_TABLE FASTOutputTable[FASTOUTPUT_TABLE_SIZE] = {");
						}
						fastOutputLines.Add("    {" + member.ToUpper() + "_IDX,");
						fastOutputLines.Add("    &inputTable[" + inputIndex + "],");
						string ending = i + 1 < fastOutputCount ? "}," : "}";
						if (behaviourName == "NULL")
						{
							fastOutputLines.Add("    NULL" + ending);
						}
						else if (isEnumBehaviour)
						{
							fastOutputLines.Add("    &diagnosisStaticFrequentConstantDefault." + behaviourName + ending);
						}
						else
						{
							fastOutputLines.Add("    &diagnosisConstant." + behaviourName + ending);
						}
						if (i + 1 < fastOutputCount)
						{
							fastOutputLines.Add("");
						}
						else
						{
							fastOutputLines.Add("};");
						}
					}
				}

				// Sources placed one subfolder deeper need one more ..\ in their include paths.
				string includePrefix = communication == "" ? "#include \"..\\..\\" : "#include \"..\\..\\..\\";
				// Writes one include per run of equal consecutive output subsystems, so A, A, B, A
				// gives A, B, A.
				List<string> outputIncludeLines = new List<string>();
				string previousSubsystem = "";
				for (int row = 0; row < outputs.rowsData; row++)
				{
					string subsystem = outputs.data[row, 1];
					if (subsystem != previousSubsystem)
					{
						if (row != 0)
						{
							outputIncludeLines.Add(includePrefix + previousSubsystem + "\\Interface\\" + previousSubsystem + ".h\"");
						}
						previousSubsystem = subsystem;
					}
					if (row + 1 == outputs.rowsData)
					{
						outputIncludeLines.Add(includePrefix + previousSubsystem + "\\Interface\\" + previousSubsystem + ".h\"");
					}
				}

				List<string> inputIncludeLines = new List<string>();
				// Every input row adds both headers of its subsystem, with no removal of repeats.
				for (int row = 0; row < inputs.rowsData; row++)
				{
					string subsystem = inputs.data[row, 1];
					inputIncludeLines.Add(includePrefix + subsystem + "\\Interface\\" + subsystem + ".h\"");
					inputIncludeLines.Add(includePrefix + subsystem + "\\Interface\\" + subsystem + "_idx.h\"");
				}

				List<string> conditionDefineLines = new List<string>();
				List<string> conditionEnumLines = new List<string>();
				// The fixed values here run from 0 to 26, below the 30 to 47 range that the
				// output-condition check enforces for the user conditions appended after them.
				conditionDefineLines.Add("#define DIAGNOSIS_CONDITION_PV_SENSOR_FAILURE\t\t0");
				conditionDefineLines.Add("#define DIAGNOSIS_CONDITION_SV_SENSOR_FAILURE\t\t1");
				conditionDefineLines.Add("#define DIAGNOSIS_CONDITION_TV_SENSOR_FAILURE\t\t2");
				conditionDefineLines.Add("#define DIAGNOSIS_CONDITION_FV_SENSOR_FAILURE\t\t3");
				conditionDefineLines.Add("#define DIAGNOSIS_CONDITION_PV_SENSOR_OUT_LIMS\t\t4");
				conditionDefineLines.Add("#define DIAGNOSIS_CONDITION_SV_SENSOR_OUT_LIMS\t\t5");
				conditionDefineLines.Add("#define DIAGNOSIS_CONDITION_TV_SENSOR_OUT_LIMS\t\t6");
				conditionDefineLines.Add("#define DIAGNOSIS_CONDITION_FV_SENSOR_OUT_LIMS\t\t7");
				conditionDefineLines.Add("#define DIAGNOSIS_CONDITION_PV_SENSOR_OUT_RANGE\t10");
				conditionDefineLines.Add("#define DIAGNOSIS_CONDITION_SV_SENSOR_OUT_RANGE\t11");
				conditionDefineLines.Add("#define DIAGNOSIS_CONDITION_TV_SENSOR_OUT_RANGE\t12");
				conditionDefineLines.Add("#define DIAGNOSIS_CONDITION_FV_SENSOR_OUT_RANGE\t13");
				conditionDefineLines.Add("#define DIAGNOSIS_CONDITION_FE_BOARD_FAILURE\t\t16");
				conditionDefineLines.Add("#define DIAGNOSIS_CONDITION_FE_NV_FAILURE\t\t\t17");
				conditionDefineLines.Add("#define DIAGNOSIS_CONDITION_FE_NV_WARNING\t\t\t18");
				conditionDefineLines.Add("#define DIAGNOSIS_CONDITION_FE_BOARD_NOT_DETECTED\t19");
				conditionDefineLines.Add("#define DIAGNOSIS_CONDITION_FE_BOARD_COMM_ERROR\t20");
				conditionDefineLines.Add("#define DIAGNOSIS_CONDITION_CB_NV_FAILURE\t\t\t23");
				conditionDefineLines.Add("#define DIAGNOSIS_CONDITION_CB_NV_WARNING\t\t\t24");
				conditionDefineLines.Add("#define DIAGNOSIS_CONDITION_NV_STORAGE_ACTIVE\t\t25");
				conditionDefineLines.Add("#define DIAGNOSIS_CONDITION_NV_CONCISTENCY_CHECK\t26");
				for (int row = 0; row < outputConditions.rowsData; row++)
				{
					string conditionName = string.Join("_", outputConditions.data[row, 1].Split(' '));
					string conditionValue = outputConditions.data[row, 2];
					conditionDefineLines.Add("#define DIAGNOSIS_CONDITION_" + conditionName.ToUpper() + " " + conditionValue);
				}
				// Counts the distinct conditions from the input table, not the defines above.
				conditionDefineLines.Add("#define DIAGNOSIS_CONDITIONS_NUM_ELEMENTS " + conditionCount + " \t\t\t\t//Diagnosis conditions number");
				if (maskingCount > 0)
				{
					conditionDefineLines.Add("#define DIAGNOSIS_MASKING_NUM_ELEMENTS " + maskingCount);
				}
				conditionDefineLines.Add("#define DIAGNOSIS_CONDITIONS_UNSET 255");

				int conditionIndex = 0;
				// Enumerates the distinct conditions in first-occurrence order. conditionIndex
				// reaches conditionCount at the last one, which drops the comma.
				for (int i = 0; i < inputCount; i++)
				{
					string condition = inputConditions[i, 5];
					if (condition != "")
					{
						string conditionName = string.Join("_", condition.Split(' '));
						conditionIndex++;
						if (conditionIndex < conditionCount)
						{
							conditionEnumLines.Add("  DIAGNOSIS_CONDITION_" + conditionName.ToUpper() + ",");
						}
						else
						{
							conditionEnumLines.Add("  DIAGNOSIS_CONDITION_" + conditionName.ToUpper());
						}
					}
				}

				idxLines.Add("");
				// Classification index entries come last, just before the terminating
				// DIAGNOSIS_IDX_NUM_ELEMENTS.
				foreach (string classificationName in classificationNames)
				{
					idxLines.Add("    //configurableClassification_" + classificationName);
					idxLines.Add("    //datatype          : T_SIMPLE_U8");
					idxLines.Add("    //typequalifier     : SIMPLE");
					idxLines.Add("    //storage qualifier : NON_VOLATILE");
					idxLines.Add("    //direction         : INOUT");
					idxLines.Add("    DIAGNOSIS_IDX_configurableClassification_" + classificationName + ",");
					idxLines.Add("");
				}
				idxLines.Add("    DIAGNOSIS_IDX_NUM_ELEMENTS");

				// Each of the eight rewrites reads the .old backup and writes the source path.
				// Lines outside tags are copied; a start tag is written followed by the generated
				// lines and copying stops; the matching end tag is written and copying resumes.
				// Whatever the template held between the tags is discarded, an end tag with no
				// preceding start is copied as a plain line, and a start tag with no later end tag
				// drops the rest of the file.
				StreamReader oldReader;
				StreamWriter writer;
				bool copying;

				oldReader = new StreamReader(outputPaths[0] + ".old");
				writer = new StreamWriter(outputPaths[0]);
				copying = true;
				while ((line = oldReader.ReadLine()) != null)
				{
					if (line.Contains("//@CodeGen start@ <DYNAMIC INIT>"))
					{
						writer.WriteLine("//@CodeGen start@ <DYNAMIC INIT>");
						foreach (string entry in dynamicInitLines)
						{
							writer.WriteLine(entry);
						}
						copying = false;
					}
					else if (line.Contains("//@CodeGen end@ <DYNAMIC INIT>") && !copying)
					{
						writer.WriteLine("//@CodeGen end@ <DYNAMIC INIT>");
						copying = true;
					}
					else if (line.Contains("//@CodeGen start@ <DESCRIPTORS>"))
					{
						writer.WriteLine("//@CodeGen start@ <DESCRIPTORS>");
						foreach (string entry in inputDescriptorLines)
						{
							writer.WriteLine(entry);
						}
						foreach (string entry in outputDescriptorLines)
						{
							writer.WriteLine(entry);
						}
						copying = false;
					}
					else if (line.Contains("//@CodeGen end@ <DESCRIPTORS>") && !copying)
					{
						writer.WriteLine("//@CodeGen end@ <DESCRIPTORS>");
						copying = true;
					}
					else if (line.Contains("//@CodeGen start@ <STATIC_CYCLIC INIT>"))
					{
						// STATIC_CYCLIC INIT is not among the checked tags; when the template
						// lacks it, nothing is written for it.
						writer.WriteLine("//@CodeGen start@ <STATIC_CYCLIC INIT>");
						writer.WriteLine("    {0,0,0,0,0,0},    //alarmHistory[6]");
						copying = false;
					}
					else if (line.Contains("//@CodeGen end@ <STATIC_CYCLIC INIT>") && !copying)
					{
						writer.WriteLine("//@CodeGen end@ <STATIC_CYCLIC INIT>");
						copying = true;
					}
					else if (line.Contains("//@CodeGen start@ <OBJECTS>"))
					{
						writer.WriteLine("//@CodeGen start@ <OBJECTS>");
						foreach (string entry in objectLines)
						{
							writer.WriteLine(entry);
						}
						copying = false;
					}
					else if (line.Contains("//@CodeGen end@ <OBJECTS>") && !copying)
					{
						writer.WriteLine("//@CodeGen end@ <OBJECTS>");
						copying = true;
					}
					else if (line.Contains("//@CodeGen start@ <BEHAVIOUR>"))
					{
						writer.WriteLine("//@CodeGen start@ <BEHAVIOUR>");
						foreach (string entry in behaviourObjectLines)
						{
							writer.WriteLine(entry);
						}
						foreach (string entry in constantObjectLines)
						{
							writer.WriteLine(entry);
						}
						copying = false;
					}
					else if (line.Contains("//@CodeGen end@ <BEHAVIOUR>") && !copying)
					{
						writer.WriteLine("//@CodeGen end@ <BEHAVIOUR>");
						copying = true;
					}
					else if (line.Contains("//@CodeGen start@ <DETAILS>"))
					{
						writer.WriteLine("//@CodeGen start@ <DETAILS>");
						foreach (string entry in detailsObjectLines)
						{
							writer.WriteLine(entry);
						}
						copying = false;
					}
					else if (line.Contains("//@CodeGen end@ <DETAILS>") && !copying)
					{
						writer.WriteLine("//@CodeGen end@ <DETAILS>");
						copying = true;
					}
					else if (line.Contains("//@CodeGen start@ <CONSTANT INIT>"))
					{
						writer.WriteLine("//@CodeGen start@ <CONSTANT INIT>");
						foreach (string entry in constantInitLines)
						{
							writer.WriteLine(entry);
						}
						copying = false;
					}
					else if (line.Contains("//@CodeGen end@ <CONSTANT INIT>") && !copying)
					{
						writer.WriteLine("//@CodeGen end@ <CONSTANT INIT>");
						copying = true;
					}
					else if (line.Contains("//@CodeGen start@ <STATIC_FREQUENT_CONSTANT_DEFAULT INIT>"))
					{
						writer.WriteLine("//@CodeGen start@ <STATIC_FREQUENT_CONSTANT_DEFAULT INIT>");
						foreach (string entry in staticInitLines)
						{
							writer.WriteLine(entry);
						}
						copying = false;
					}
					else if (line.Contains("//@CodeGen end@ <STATIC_FREQUENT_CONSTANT_DEFAULT INIT>") && !copying)
					{
						writer.WriteLine("//@CodeGen end@ <STATIC_FREQUENT_CONSTANT_DEFAULT INIT>");
						copying = true;
					}
					else if (line.Contains("//@CodeGen start@ <DETAILS INIT>"))
					{
						writer.WriteLine("//@CodeGen start@ <DETAILS INIT>");
						foreach (string entry in detailsInitLines)
						{
							writer.WriteLine(entry);
						}
						copying = false;
					}
					else if (line.Contains("//@CodeGen end@ <DETAILS INIT>") && !copying)
					{
						writer.WriteLine("//@CodeGen end@ <DETAILS INIT>");
						copying = true;
					}
					else if (line.Contains("//@CodeGen start@ <INCLUDE>"))
					{
						writer.WriteLine("//@CodeGen start@ <INCLUDE>");
						foreach (string entry in outputIncludeLines)
						{
							writer.WriteLine(entry);
						}
						copying = false;
					}
					else if (line.Contains("//@CodeGen end@ <INCLUDE>") && !copying)
					{
						writer.WriteLine("//@CodeGen end@ <INCLUDE>");
						copying = true;
					}
					else if (line.Contains("//@CodeGen start@ <ALARM CONDITIONS>"))
					{
						writer.WriteLine("//@CodeGen start@ <ALARM CONDITIONS>");
						foreach (string entry in conditionEnumLines)
						{
							writer.WriteLine(entry);
						}
						copying = false;
					}
					else if (line.Contains("//@CodeGen end@ <ALARM CONDITIONS>") && !copying)
					{
						writer.WriteLine("//@CodeGen end@ <ALARM CONDITIONS>");
						copying = true;
					}
					else if (line.Contains("//@CodeGen start@ <MASKING DESCRIPTOR>"))
					{
						writer.WriteLine("//@CodeGen start@ <MASKING DESCRIPTOR>");
						foreach (string entry in maskingLines)
						{
							writer.WriteLine(entry);
						}
						copying = false;
					}
					else if (line.Contains("//@CodeGen end@ <MASKING DESCRIPTOR>") && !copying)
					{
						writer.WriteLine("//@CodeGen end@ <MASKING DESCRIPTOR>");
						copying = true;
					}
					else if (line.Contains("//@CodeGen start@ <DATACLASS LIST>"))
					{
						writer.WriteLine("//@CodeGen start@ <DATACLASS LIST>");
						writer.WriteLine("const SLOW T_DATACLASS diagnosisDataClassList[]=");
						writer.WriteLine("{");
						// The constant dataclass is listed only when diagnosisConstant was
						// generated, keeping the list in step with the index enum and the extern
						// declaration.
						if (useConfigurableBehaviour && constantCount > 0)
						{
							writer.WriteLine("    CONSTRUCTOR_DC_CONSTANT(diagnosisConstant),");
						}
						writer.WriteLine("    CONSTRUCTOR_DC_DYNAMIC(diagnosisDynamic,diagnosisDynamicInitializer),");
						writer.WriteLine("    CONSTRUCTOR_DC_STATIC_CONSTDEF(diagnosisStaticFrequentConstantDefault,diagnosisStaticFrequentConstantDefaultInitializer),");
						writer.WriteLine("    CONSTRUCTOR_DC_STATIC_NODEF(diagnosisStaticCyclic, diagnosisStaticCyclicInitializer)");
						writer.WriteLine("};");
						copying = false;
					}
					else if (line.Contains("//@CodeGen end@ <DATACLASS LIST>") && !copying)
					{
						writer.WriteLine("//@CodeGen end@ <DATACLASS LIST>");
						copying = true;
					}
					else if (line.Contains("//@CodeGen start@ <INPUT_ALARM_HISTORY INIT>"))
					{
						// Writes one zero per kept input row; with no rows it still writes a
						// single zero.
						writer.WriteLine("//@CodeGen start@ <INPUT_ALARM_HISTORY INIT>");
						string historyInit = "    {0";
						for (int i = 1; i < inputCount; i++)
						{
							historyInit += ",0";
						}
						historyInit += "}";
						writer.WriteLine(historyInit);
						copying = false;
					}
					else if (line.Contains("//@CodeGen end@ <INPUT_ALARM_HISTORY INIT>") && !copying)
					{
						writer.WriteLine("//@CodeGen end@ <INPUT_ALARM_HISTORY INIT>");
						copying = true;
					}
					else if (line.Contains("//@CodeGen start@ <INPUT_ALARM_HISTORY>"))
					{
						// Writes the classification objects first, then the history array sized by
						// inputCount, which matches the inputAlarmHistory member written to
						// diagnosis_types.h.
						writer.WriteLine("//@CodeGen start@ <INPUT_ALARM_HISTORY>");
						foreach (string classificationName in classificationNames)
						{
							writer.WriteLine("    //configurableClassification_" + classificationName);
							writer.WriteLine("    CONSTRUCT_SIMPLE_U8(");
							writer.WriteLine("    &diagnosisStaticFrequentConstantDefault.configurableClassification_" + classificationName + ",");
							writer.WriteLine("    NON_VOLATILE),");
							writer.WriteLine("");
						}
						writer.WriteLine("");
						writer.WriteLine("    CONSTRUCT_ARRAY_SIMPLE(");
						writer.WriteLine("    diagnosisStaticCyclic.inputAlarmHistory,");
						writer.WriteLine("    ST_U8,");
						writer.WriteLine("    " + inputCount + ",");
						writer.WriteLine("    NON_VOLATILE)");
						copying = false;
					}
					else if (line.Contains("//@CodeGen end@ <INPUT_ALARM_HISTORY>") && !copying)
					{
						writer.WriteLine("//@CodeGen end@ <INPUT_ALARM_HISTORY>");
						copying = true;
					}
					else if (copying)
					{
						writer.WriteLine(line);
					}
				}
				oldReader.Close();
				writer.Close();

				// diagnosis_idx.h receives the whole index enumeration in the order idxLines was
				// filled.
				oldReader = new StreamReader(outputPaths[1] + ".old");
				writer = new StreamWriter(outputPaths[1]);
				copying = true;
				while ((line = oldReader.ReadLine()) != null)
				{
					if (line.Contains("//@CodeGen start@ <IDX>"))
					{
						writer.WriteLine("//@CodeGen start@ <IDX>");
						foreach (string entry in idxLines)
						{
							writer.WriteLine(entry);
						}
						copying = false;
					}
					else if (line.Contains("//@CodeGen end@ <IDX>") && !copying)
					{
						writer.WriteLine("//@CodeGen end@ <IDX>");
						copying = true;
					}
					else if (copying)
					{
						writer.WriteLine(line);
					}
				}
				oldReader.Close();
				writer.Close();

				// diagnosis_types.h receives the structure members; the three fixed dynamic
				// members match the fixed objects and initializers built above.
				oldReader = new StreamReader(outputPaths[2] + ".old");
				writer = new StreamWriter(outputPaths[2]);
				copying = true;
				while ((line = oldReader.ReadLine()) != null)
				{
					if (line.Contains("//@CodeGen start@ <STATIC_FREQUENT_CONSTANT_DEFAULT TYPES>"))
					{
						writer.WriteLine("//@CodeGen start@ <STATIC_FREQUENT_CONSTANT_DEFAULT TYPES>");
						foreach (string entry in staticTypeLines)
						{
							writer.WriteLine(entry);
						}
						copying = false;
					}
					else if (line.Contains("//@CodeGen end@ <STATIC_FREQUENT_CONSTANT_DEFAULT TYPES>") && !copying)
					{
						writer.WriteLine("//@CodeGen end@ <STATIC_FREQUENT_CONSTANT_DEFAULT TYPES>");
						copying = true;
					}
					else if (line.Contains("//@CodeGen start@ <STATIC_CYCLIC INIT>"))
					{
						// Also an unchecked tag; the six-element alarmHistory member matches the
						// initializer written into the constructor file.
						writer.WriteLine("//@CodeGen start@ <STATIC_CYCLIC INIT>");
						writer.WriteLine("    T_DIAGNOSIS_ALARM alarmHistory[6];");
						copying = false;
					}
					else if (line.Contains("//@CodeGen end@ <STATIC_CYCLIC INIT>") && !copying)
					{
						writer.WriteLine("//@CodeGen end@ <STATIC_CYCLIC INIT>");
						copying = true;
					}
					else if (line.Contains("//@CodeGen start@ <CONSTANT TYPES>"))
					{
						writer.WriteLine("//@CodeGen start@ <CONSTANT TYPES>");
						foreach (string entry in constantTypeLines)
						{
							writer.WriteLine(entry);
						}
						copying = false;
					}
					else if (line.Contains("//@CodeGen end@ <CONSTANT TYPES>") && !copying)
					{
						writer.WriteLine("//@CodeGen end@ <CONSTANT TYPES>");
						copying = true;
					}
					else if (line.Contains("//@CodeGen start@ <DYNAMIC TYPES>"))
					{
						writer.WriteLine("//@CodeGen start@ <DYNAMIC TYPES>");
						foreach (string entry in dynamicTypeLines)
						{
							writer.WriteLine(entry);
						}
						writer.WriteLine("    TUSIGN8 diagnosisConditionIdx;");
						writer.WriteLine("    TUSIGN8 diagnosisOutputConditionSimulation[6];");
						writer.WriteLine("    TUSIGN16 diagnosisCounter;");
						copying = false;
					}
					else if (line.Contains("//@CodeGen end@ <DYNAMIC TYPES>") && !copying)
					{
						writer.WriteLine("//@CodeGen end@ <DYNAMIC TYPES>");
						copying = true;
					}
					else if (line.Contains("//@CodeGen start@ <DETAILS TYPES>"))
					{
						writer.WriteLine("//@CodeGen start@ <DETAILS TYPES>");
						foreach (string entry in detailsTypeLines)
						{
							writer.WriteLine(entry);
						}
						copying = false;
					}
					else if (line.Contains("//@CodeGen end@ <DETAILS TYPES>") && !copying)
					{
						writer.WriteLine("//@CodeGen end@ <DETAILS TYPES>");
						copying = true;
					}
					else if (line.Contains("//@CodeGen start@ <INPUT_ALARM_HISTORY TYPES>"))
					{
						writer.WriteLine("//@CodeGen start@ <INPUT_ALARM_HISTORY TYPES>");
						writer.WriteLine("    TUSIGN8 inputAlarmHistory[" + inputCount + "];");
						copying = false;
					}
					else if (line.Contains("//@CodeGen end@ <INPUT_ALARM_HISTORY TYPES>") && !copying)
					{
						writer.WriteLine("//@CodeGen end@ <INPUT_ALARM_HISTORY TYPES>");
						copying = true;
					}
					else if (copying)
					{
						writer.WriteLine(line);
					}
				}
				oldReader.Close();
				writer.Close();

				// The table source gets inputTable, the fast-output and addressing tables inside
				// an #ifdef on DIAGNOSIS_USE_CONFIGURABLE_BEHAVIOUR, the simulation table and the
				// input subsystem includes.
				oldReader = new StreamReader(outputPaths[3] + ".old");
				writer = new StreamWriter(outputPaths[3]);
				copying = true;
				while ((line = oldReader.ReadLine()) != null)
				{
					if (line.Contains("//@CodeGen start@ <INPUT_TABLE>"))
					{
						writer.WriteLine("//@CodeGen start@ <INPUT_TABLE>");
						foreach (string entry in inputTableLines)
						{
							writer.WriteLine(entry);
						}
						copying = false;
					}
					else if (line.Contains("//@CodeGen end@ <INPUT_TABLE>") && !copying)
					{
						writer.WriteLine("//@CodeGen end@ <INPUT_TABLE>");
						copying = true;
					}
					else if (line.Contains("//@CodeGen start@ <FAST_OUTPUT_TABLE>"))
					{
						writer.WriteLine("//@CodeGen start@ <FAST_OUTPUT_TABLE>");
						writer.WriteLine("#ifdef DIAGNOSIS_USE_CONFIGURABLE_BEHAVIOUR");
						foreach (string entry in fastOutputLines)
						{
							writer.WriteLine(entry);
						}
						writer.WriteLine("");
						foreach (string entry in addressingLines)
						{
							writer.WriteLine(entry);
						}
						writer.WriteLine("#endif");
						copying = false;
					}
					else if (line.Contains("//@CodeGen end@ <FAST_OUTPUT_TABLE>") && !copying)
					{
						writer.WriteLine("//@CodeGen end@ <FAST_OUTPUT_TABLE>");
						copying = true;
					}
					else if (line.Contains("//@CodeGen start@ <SIMULATION_TABLE>"))
					{
						writer.WriteLine("//@CodeGen start@ <SIMULATION_TABLE>");
						writer.WriteLine("const T_DIAGNOSIS_SIMULATION_OBJ_ADDRESSING simulationObjTable[SIMULATION_OBJ_TABLE_SIZE] = {");
						foreach (string entry in simulationTableLines)
						{
							writer.WriteLine(entry);
						}
						writer.WriteLine("};");
						copying = false;
					}
					else if (line.Contains("//@CodeGen end@ <SIMULATION_TABLE>") && !copying)
					{
						writer.WriteLine("//@CodeGen end@ <SIMULATION_TABLE>");
						copying = true;
					}
					else if (line.Contains("//@CodeGen start@ <INCLUDE>"))
					{
						writer.WriteLine("//@CodeGen start@ <INCLUDE>");
						foreach (string entry in inputIncludeLines)
						{
							writer.WriteLine(entry);
						}
						copying = false;
					}
					else if (line.Contains("//@CodeGen end@ <INCLUDE>") && !copying)
					{
						writer.WriteLine("//@CodeGen end@ <INCLUDE>");
						copying = true;
					}
					else if (copying)
					{
						writer.WriteLine(line);
					}
				}
				oldReader.Close();
				writer.Close();

				oldReader = new StreamReader(outputPaths[4] + ".old");
				writer = new StreamWriter(outputPaths[4]);
				copying = true;
				while ((line = oldReader.ReadLine()) != null)
				{
					if (line.Contains("//@CodeGen start@ <INPUT_TABLE>"))
					{
						writer.WriteLine("//@CodeGen start@ <INPUT_TABLE>");
						// The size and declaration of inputTable are written only when rows were
						// kept.
						if (inputCount > 0)
						{
							writer.WriteLine("#define INPUT_TABLE_SIZE " + inputCount);
							writer.WriteLine("extern const T_DIAGNOSIS_INPUT_TABLE inputTable[INPUT_TABLE_SIZE];");
						}
						copying = false;
					}
					else if (line.Contains("//@CodeGen end@ <INPUT_TABLE>") && !copying)
					{
						writer.WriteLine("//@CodeGen end@ <INPUT_TABLE>");
						copying = true;
					}
					else if (line.Contains("//@CodeGen start@ <FAST_OUTPUT_TABLE>"))
					{
						writer.WriteLine("//@CodeGen start@ <FAST_OUTPUT_TABLE>");
						writer.WriteLine("#ifdef DIAGNOSIS_USE_CONFIGURABLE_BEHAVIOUR");
						// The fast-output table size is defined only when rows exist, while the
						// addressing table is always declared inside the #ifdef.
						if (useConfigurableBehaviour && fastOutputCount > 0)
						{
							writer.WriteLine("#define FASTOUTPUT_TABLE_SIZE " + fastOutputCount);
							writer.WriteLine("extern const T_DIAGNOSIS_FASTOUTPUT_TABLE FASTOutputTable[FASTOUTPUT_TABLE_SIZE];");
						}
						writer.WriteLine("extern const T_DIAGNOSIS_TABLE_ADDRESSING FASTOutputTableAddressing[MEMBER_IDX_NUM_ELEMENTS];");
						writer.WriteLine("#endif");
						copying = false;
					}
					else if (line.Contains("//@CodeGen end@ <FAST_OUTPUT_TABLE>") && !copying)
					{
						writer.WriteLine("//@CodeGen end@ <FAST_OUTPUT_TABLE>");
						copying = true;
					}
					else if (line.Contains("//@CodeGen start@ <SIMULATION OBJECTS>"))
					{
						writer.WriteLine("//@CodeGen start@ <SIMULATION OBJECTS>");
						// Both names are empty when the input table has no rows.
						writer.WriteLine("#define LAST_SIMULATION_OBJECT " + lastSimulationObject);
						writer.WriteLine("#define FIRST_SIMULATION_OBJECT " + firstSimulationObject);
						copying = false;
					}
					else if (line.Contains("//@CodeGen end@ <SIMULATION OBJECTS>") && !copying)
					{
						writer.WriteLine("//@CodeGen end@ <SIMULATION OBJECTS>");
						copying = true;
					}
					else if (copying)
					{
						writer.WriteLine(line);
					}
				}
				oldReader.Close();
				writer.Close();

				// diagnosis.h receives the condition defines, the group enum and the dataclass
				// index enum.
				oldReader = new StreamReader(outputPaths[5] + ".old");
				writer = new StreamWriter(outputPaths[5]);
				copying = true;
				while ((line = oldReader.ReadLine()) != null)
				{
					if (line.Contains("//@CodeGen start@ <ALARM CONDITIONS>"))
					{
						writer.WriteLine("//@CodeGen start@ <ALARM CONDITIONS>");
						foreach (string entry in conditionDefineLines)
						{
							writer.WriteLine(entry);
						}
						copying = false;
					}
					else if (line.Contains("//@CodeGen end@ <ALARM CONDITIONS>") && !copying)
					{
						writer.WriteLine("//@CodeGen end@ <ALARM CONDITIONS>");
						copying = true;
					}
					else if (line.Contains("//@CodeGen start@ <T_DIAGNOSIS_GROUPS>"))
					{
						writer.WriteLine("//@CodeGen start@ <T_DIAGNOSIS_GROUPS>");
						foreach (string entry in groupLines)
						{
							writer.WriteLine(entry);
						}
						copying = false;
					}
					else if (line.Contains("//@CodeGen end@ <T_DIAGNOSIS_GROUPS>") && !copying)
					{
						writer.WriteLine("//@CodeGen end@ <T_DIAGNOSIS_GROUPS>");
						copying = true;
					}
					else if (line.Contains("//@CodeGen start@ <E_DIAGNOSIS_DC_INDEXES>"))
					{
						writer.WriteLine("//@CodeGen start@ <E_DIAGNOSIS_DC_INDEXES>");
						writer.WriteLine("enum _E_DIAGNOSIS_DC_INDEXES");
						writer.WriteLine("{");
						// This must stay in line with the dataclass list written for the
						// constructor, so it checks useConfigurableBehaviour as well.
						if (useConfigurableBehaviour && constantCount > 0)
						{
							writer.WriteLine("  DIAGNOSIS_DC_IDX_CONSTANT,");
						}
						writer.WriteLine("  DIAGNOSIS_DC_IDX_DYNAMIC,");
						writer.WriteLine("  DIAGNOSIS_DC_IDX_STATIC_FREQUENT_CONSTANT_DEFAULT,");
						writer.WriteLine("  DIAGNOSIS_DC_IDX_STATIC_CYCLIC,");
						writer.WriteLine("  DIAGNOSIS_DC_IDX_NUMBER_OF_DATACLASSES");
						writer.WriteLine("};");
						copying = false;
					}
					else if (line.Contains("//@CodeGen end@ <E_DIAGNOSIS_DC_INDEXES>") && !copying)
					{
						writer.WriteLine("//@CodeGen end@ <E_DIAGNOSIS_DC_INDEXES>");
						copying = true;
					}
					else if (copying)
					{
						writer.WriteLine(line);
					}
				}
				oldReader.Close();
				writer.Close();

				oldReader = new StreamReader(outputPaths[6] + ".old");
				writer = new StreamWriter(outputPaths[6]);
				copying = true;
				while ((line = oldReader.ReadLine()) != null)
				{
					if (line.Contains("//@CodeGen start@ <ATTRIBUTE DATACLASS>"))
					{
						writer.WriteLine("//@CodeGen start@ <ATTRIBUTE DATACLASS>");
						// Matches the dataclass list: diagnosisConstant is declared only when it
						// was generated.
						if (useConfigurableBehaviour && constantCount > 0)
						{
							writer.WriteLine("extern const SLOW T_DIAGNOSIS_CONSTANT diagnosisConstant;");
						}
						writer.WriteLine("extern FAST T_DIAGNOSIS_DYNAMIC diagnosisDynamic;");
						writer.WriteLine("extern const SLOW T_DIAGNOSIS_DYNAMIC diagnosisDynamicInitializer;");
						copying = false;
					}
					else if (line.Contains("//@CodeGen end@ <ATTRIBUTE DATACLASS>") && !copying)
					{
						writer.WriteLine("//@CodeGen end@ <ATTRIBUTE DATACLASS>");
						copying = true;
					}
					else if (copying)
					{
						writer.WriteLine(line);
					}
				}
				oldReader.Close();
				writer.Close();

				// The compile-time definitions file receives the known switches and the settings
				// macros.
				oldReader = new StreamReader(outputPaths[7] + ".old");
				writer = new StreamWriter(outputPaths[7]);
				copying = true;
				while ((line = oldReader.ReadLine()) != null)
				{
					if (line.Contains("//@CodeGen start@ <COMPILE TIME DEFINITIONS>"))
					{
						writer.WriteLine("//@CodeGen start@ <COMPILE TIME DEFINITIONS>");
						foreach (string entry in compileDefinitionLines)
						{
							writer.WriteLine(entry);
						}
						copying = false;
					}
					else if (line.Contains("//@CodeGen end@ <COMPILE TIME DEFINITIONS>") && !copying)
					{
						writer.WriteLine("//@CodeGen end@ <COMPILE TIME DEFINITIONS>");
						copying = true;
					}
					else if (line.Contains("//@CodeGen start@ <MACROS>"))
					{
						writer.WriteLine("//@CodeGen start@ <MACROS>");
						foreach (string entry in macroLines)
						{
							writer.WriteLine(entry);
						}
						copying = false;
					}
					else if (line.Contains("//@CodeGen end@ <MACROS>") && !copying)
					{
						writer.WriteLine("//@CodeGen end@ <MACROS>");
						copying = true;
					}
					else if (copying)
					{
						writer.WriteLine(line);
					}
				}
				oldReader.Close();
				writer.Close();

				// Shown only after all eight files were rewritten.
				string successMessage = "Diagnosis Code Generator v0.6\n\n";
				successMessage += "Code generation process successfully!";
				MessageBox.Show(successMessage, "Diagnosis Code Generator", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
			}
			else
			{
				// Each non-empty error group gets a heading and a trailing blank line; the
				// combined text is thrown to the outer catch.
				string dataErrors = "";
				if (inputErrors != "")
				{
					dataErrors += "--- Input Subsystems Data Errors --- \n";
					dataErrors += inputErrors + "\n";
				}
				if (outputErrors != "")
				{
					dataErrors += "--- Output Subsystems Data Errors --- \n";
					dataErrors += outputErrors + "\n";
				}
				if (behaviourErrors != "")
				{
					dataErrors += "--- Behaviour Objects Data Errors --- \n";
					dataErrors += behaviourErrors + "\n";
				}
				if (inputTableErrors != "")
				{
					dataErrors += "--- Input Table Data Errors --- \n";
					dataErrors += inputTableErrors + "\n";
				}
				if (conditionErrors != "")
				{
					dataErrors += "--- Output Conditions Data Errors --- \n";
					dataErrors += conditionErrors + "\n";
				}
				if (switchErrors != "")
				{
					dataErrors += "--- Compiling Switches Data Errors --- \n";
					dataErrors += switchErrors + "\n";
				}
				throw new Exception(dataErrors);
			}
		}
		catch (Exception ex)
		{
			// Every error, whether a missing file, a tag, the version, the data or a generation
			// step, ends here as a message box and is not rethrown.
			MessageBox.Show(ex.Message, "Entry Diagnosis Code Generator Errors", MessageBoxButtons.OK, MessageBoxIcon.Hand);
		}
		finally
		{
			// Readers that an error left open are closed here; closing a closed reader does nothing.
			if (subsystemReader != null)
			{
				subsystemReader.Close();
			}
			if (sourceReaders != null)
			{
				foreach (StreamReader reader in sourceReaders)
				{
					if (reader != null)
					{
						reader.Close();
					}
				}
			}
		}
		// The return value is 0 whether or not generation succeeded.
		return 0;
	}
}
