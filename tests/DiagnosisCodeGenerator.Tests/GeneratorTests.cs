/*
 * Runs the generator's entry point against a private temp copy of the example project and checks
 * what it writes. Each run captures the message boxes the program shows. After a successful run,
 * the regenerated files must match the example exactly and the old text must be saved as ".old"
 * backups. When a run reports errors, the source files must stay unchanged. The last test reads a
 * metadata-headed CSV directly through the csv library.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using Xunit;

// The program works on the current directory, which is process-wide, so these tests share one
// class and run one at a time.
public class GeneratorTests
{
    /// <summary>
    /// Each captured box is "caption|text", so a successful run yields exactly this one string,
    /// which must match character for character.
    /// </summary>
    const string Success = "Diagnosis Code Generator|Diagnosis Code Generator v0.6\n\nCode generation process successfully!";
    /// <summary>
    /// Every error box uses this caption; each test appends the exact message text it expects.
    /// </summary>
    const string Errors = "Entry Diagnosis Code Generator Errors|";
    /// <summary>
    /// The example tree next to the test binaries serves two purposes: it is the source that gets
    /// copied, and it is the expected output after regeneration.
    /// </summary>
    static readonly string Example = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "example");
    /// <summary>
    /// These are the generated files, relative to the tree root; tests pick entries by index, so
    /// the order matters (2 is the types header, 3 is the default table).
    /// </summary>
    static readonly string[] Sources =
    {
        "Diagnosis/Source/diagnosis_constructor.c",
        "Diagnosis/Interface/diagnosis_idx.h",
        "Diagnosis/Source/diagnosis_types.h",
        "Diagnosis/Source/diagnosis_table_default.c",
        "Diagnosis/Source/diagnosis_table_default.h",
        "Diagnosis/Interface/diagnosis.h",
        "Diagnosis/Source/diagnosis_attributes.h",
        "Diagnosis/Interface/diagnosisCompileTimeDefinitions.h"
    };

    /// <summary>
    /// Gives each test its own writable tree under a random temp folder, so edits never touch the
    /// shared example.
    /// </summary>
    static string CopyExample()
    {
        string root = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
        foreach (string file in Directory.GetFiles(Example, "*", SearchOption.AllDirectories))
        {
            // This uses concatenation rather than Path.Combine because the substring keeps its
            // leading separator, which Path.Combine would treat as rooted and then drop root. For
            // example, root "/tmp/x" plus "/Diagnosis/a.csv" gives "/tmp/x/Diagnosis/a.csv".
            string target = root + file.Substring(Example.Length);
            Directory.CreateDirectory(Path.GetDirectoryName(target));
            File.Copy(file, target);
        }
        return root;
    }

    static string Read(string root, string file)
    {
        return File.ReadAllText(Path.Combine(root, file));
    }

    /// <summary>
    /// The Contains assert makes a changed example fail here instead of silently replacing nothing;
    /// Replace changes every occurrence.
    /// </summary>
    static void Edit(string root, string file, string old, string replacement)
    {
        string text = Read(root, file);
        Assert.Contains(old, text);
        File.WriteAllText(Path.Combine(root, file), text.Replace(old, replacement));
    }

    static Dictionary<string, string> Snapshot(string root)
    {
        // Files that don't exist are skipped, so tests that delete a source can still compare
        // snapshots with dictionary equality.
        return Sources.Where(s => File.Exists(Path.Combine(root, s))).ToDictionary(s => s, s => Read(root, s));
    }

    // Starts the program from root's Generators folder; each message box it shows is read as
    // "caption|text" and closed by a timer that ticks inside the box's modal loop.
    static List<string> Run(string root)
    {
        var boxes = new List<string>();
        var timer = new Timer { Interval = 50 };
        timer.Tick += (sender, e) =>
        {
            // The forms are copied to an array first, because Close removes each form from
            // OpenForms while the loop is still running.
            foreach (Form box in Application.OpenForms.Cast<Form>().ToArray())
            {
                // The caption comes from Text, and the body is read from the box's non-public
                // instance field msgbox_text.
                boxes.Add(box.Text + "|" + box.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(box));
                box.Close();
            }
        };
        timer.Start();
        // The program resolves its "..\\Diagnosis\\..." paths from here, so this must be set
        // before the entry point runs.
        Directory.SetCurrentDirectory(Path.Combine(root, "Generators"));
        // The entry point is invoked with no arguments, and it returns its exit code boxed as an
        // object.
        object code = typeof(DiagnosisCodeGenerator.Form1).Assembly.EntryPoint.Invoke(null, null);
        // Disposing the timer stops it, so no ticks carry over into the next test.
        timer.Dispose();
        Assert.Equal(0, code);
        return boxes;
    }

    [Fact]
    public void GenerateRewritesEveryTaggedSection()
    {
        string root = CopyExample();
        foreach (string source in Sources)
        {
            // Empties every tagged section but keeps both tags. Group 2 holds the tag name, and
            // the lazy body stops at the matching end tag through the backreference lookahead. For
            // example, "//@CodeGen start@ <A>\nx\n//@CodeGen end@ <A>" becomes "//@CodeGen start@
            // <A>\n//@CodeGen end@ <A>".
            File.WriteAllText(Path.Combine(root, source), Regex.Replace(Read(root, source), @"(//@CodeGen start@ <([^>]+)>\n)[\s\S]*?(?=//@CodeGen end@ <\2>)", "$1"));
        }
        // The blanked text is kept so it can be compared with the ".old" backups after the run.
        Dictionary<string, string> blanked = Snapshot(root);
        // More than 100 rows load; switches with other names change nothing.
        File.AppendAllText(Path.Combine(root, "Diagnosis/Definition/Diagnosis_compilingSwitches.csv"), string.Concat(Enumerable.Range(0, 100).Select(i => ",UNUSED_" + i + ",\n")));

        Assert.Equal(new[] { Success }, Run(root));

        foreach (string source in Sources)
        {
            Assert.Equal(File.ReadAllText(Path.Combine(Example, source)), Read(root, source));
            // The backup must hold the file as it was just before the run, which here means the
            // blanked version.
            Assert.Equal(blanked[source], Read(root, source + ".old"));
        }
        // Alarm words: 15 bits need 2, 7 bits 1, 8 bits 2.
        string types = Read(root, Sources[2]);
        Assert.Contains(" elettronicservicesAlarm[2];\n    T_DIAGNOSIS_ALARM coordinatorAlarm[1];\n    T_DIAGNOSIS_ALARM hartAlarm[2];", types);
        // Fast outputs of COORDINATOR_ME, none of ELETTRONIC_SERVICES_ME, then HART_ME's, whose
        // enum behaviour "Alarm Status" is written with '_'.
        string table = Read(root, Sources[3]);
        Assert.Contains("    {ELETTRONIC_SERVICES_ME,\n    diagnosisDynamic.elettronicservicesAlarm,", table);
        Assert.Contains("&inputTable[3],\n    &diagnosisStaticFrequentConstantDefault.Alarm_Status},", table);
        Assert.Contains("[MEMBER_IDX_NUM_ELEMENTS] = {\n{0,1},\n{0,0},\n{1,2}\n};", table);
        // Masking lists the non-FAILURE conditions under their defined names.
        Assert.Contains("{\n  DIAGNOSIS_CONDITION_CB_NV_WARNING,\n  DIAGNOSIS_CONDITION_TASK_TIMEOUT,\n  DIAGNOSIS_CONDITION_COMM_ERROR\n};", Read(root, Sources[0]));
        // The names come back exactly as stored, so this checks that no capitalized variant of the
        // constructor file was written.
        Assert.DoesNotContain("Diagnosis_constructor.c", Directory.GetFiles(Path.Combine(root, "Diagnosis/Source")).Select(Path.GetFileName));
    }

    [Fact]
    public void WithoutConfigurableBehaviourNoConstantDataclassIsIndexed()
    {
        string root = CopyExample();
        // Removing this switch row drops the constant dataclass, so the dataclass enum in
        // diagnosis.h then opens with the dynamic index.
        Edit(root, "Diagnosis/Definition/Diagnosis_compilingSwitches.csv", ",DIAGNOSIS_USE_CONFIGURABLE_BEHAVIOUR,\n", "");

        Assert.Equal(new[] { Success }, Run(root));

        Assert.DoesNotContain("CONSTRUCTOR_DC_CONSTANT", Read(root, Sources[0]));
        Assert.Contains("{\n  DIAGNOSIS_DC_IDX_DYNAMIC,", Read(root, Sources[5]));
    }

    [Fact]
    public void CommunicationTypeAndVariantChooseTheSubfolders()
    {
        string root = CopyExample();
        // The two value rows, Profibus and Slave, select the subfolder name; the run first shows
        // an extra box with an empty caption naming that folder.
        File.WriteAllText(Path.Combine(root, "Generators/Diagnosis_Communication_Type.csv"), "#,Value\n,Profibus\n,Slave\n");
        // Only the top-level files of each folder are moved, so the generator can find its inputs
        // and outputs only in the new subfolder.
        foreach (string folder in new[] { "Definition", "Source", "Interface" })
        {
            string from = Path.Combine(root, "Diagnosis", folder);
            Directory.CreateDirectory(Path.Combine(from, "Profibus_Slave"));
            foreach (string file in Directory.GetFiles(from))
            {
                File.Move(file, Path.Combine(from, "Profibus_Slave", Path.GetFileName(file)));
            }
        }

        Assert.Equal(new[] { "|Profibus-Slave-Profibus_Slave\\", Success }, Run(root));

        string table = Read(root, "Diagnosis/Source/Profibus_Slave/diagnosis_table_default.c");
        // The output sits one folder deeper, so the include path climbs one more level.
        Assert.Contains("#include \"..\\..\\..\\Hart\\Interface\\Hart.h\"", table);
        // HART_ME sits in #ifdef HART_COMMUNICATION: it opens no input-table entry and gets no range.
        Assert.DoesNotContain("{HART_ME", table);
        Assert.Contains("    {COORDINATOR_ME,", table);
        Assert.Contains("[MEMBER_IDX_NUM_ELEMENTS] = {\n{0,1},\n{0,0}\n};", table);
    }

    [Fact]
    public void MissingFilesAreListedInOneBox()
    {
        string root = CopyExample();
        // Two input files and one generated source are deleted. The expected message shows that a
        // missing source is reported as "Missing" rather than "Missing File", and that the inputs
        // are listed before it.
        File.Delete(Path.Combine(root, "Diagnosis/Definition/Diagnosis_output.csv"));
        File.Delete(Path.Combine(root, "Diagnosis/Interface/diagnosis.h"));
        File.Delete(Path.Combine(root, "Coordinator/Interface/subsystem_idx.h"));
        Dictionary<string, string> before = Snapshot(root);

        Assert.Equal(new[] { Errors + "Missing File --> ..\\Diagnosis\\Definition\\Diagnosis_output.csv\n\nMissing File --> ..\\Coordinator\\Interface\\subsystem_idx.h\n\nMissing --> ..\\Diagnosis\\Interface\\diagnosis.h\n" }, Run(root));

        Assert.Equal(before, Snapshot(root));
        // A run that fails must not create any ".old" backups.
        Assert.Empty(Directory.GetFiles(root, "*.old", SearchOption.AllDirectories));
    }

    [Theory]
    [InlineData("Diagnosis/Source/diagnosis_types.h", "//@CodeGen start@ <CONSTANT TYPES>\n", "Tag not found in diagnosis_types.h:\nThere isn't the tag //@CodeGen start@ <CONSTANT TYPES>\n\n")]
    [InlineData("Diagnosis/Interface/diagnosisCompileTimeDefinitions.h", "1.2.0", "Module revision doesn't match with diagnosis code version!")]
    public void SourceChecksStopTheRun(string source, string removed, string message)
    {
        string root = CopyExample();
        // Edit removes every occurrence of the text, so for the revision row no "1.2.0" is left in
        // the header.
        Edit(root, source, removed, "");
        Dictionary<string, string> before = Snapshot(root);

        Assert.Equal(new[] { Errors + message }, Run(root));

        Assert.Equal(before, Snapshot(root));
    }

    [Fact]
    public void DataErrorsAreReportedBySectionWithoutRewrite()
    {
        string root = CopyExample();
        // Each edit below causes exactly one expected error line. This one blanks row 0's Output
        // column, and the next one drops the descriptor from row 1.
        Edit(root, "Diagnosis/Definition/Diagnosis_output.csv", ",Hart_Status,", ",,");
        Edit(root, "Diagnosis/Definition/Diagnosis_output.csv", ",Coordinator_Fail,coordinatorFailDescriptor", ",Coordinator_Fail");
        // Renaming one behaviour to "Alarm Status" collides with an existing object; the error is
        // reported on row 0 and points to row 1.
        Edit(root, "Diagnosis/Definition/Diagnosis_behaviour.csv", ",failsafeLevel,", ",Alarm Status,");
        Edit(root, "Diagnosis/Definition/Diagnosis_inputTable.csv", ",COMM_ERROR,4,", ",COMM_ERROR,1,");
        // The new rows 0 and 3 carry 29 and 48, just outside the range 30-47, while 30 and 47
        // pass.
        Edit(root, "Diagnosis/Definition/Diagnosis_userOutputCondition.csv", ",Task Timeout,30\n,Comm Error,31\n", ",Below,29\n,Low,30\n,High,47\n,Above,48\n");
        Edit(root, "Diagnosis/Definition/Diagnosis_compilingSwitches.csv", "_MSEC,100", "_MSEC,fast");
        Dictionary<string, string> before = Snapshot(root);

        // The errors are grouped into one box by section, each section followed by a blank line,
        // and the text must match verbatim.
        Assert.Equal(new[] { Errors +
            "--- Output Subsystems Data Errors --- \nRow 0 - Column Output is empty\nRow 1 - Column Descriptor is empty\n\n" +
            "--- Behaviour Objects Data Errors --- \nRow 0 - Duplicate object name at row 1\n\n" +
            "--- Input Table Data Errors --- \nRow 3 - There is the same output condition or priority on row 0 but the other columns doesn't match!\n\n" +
            "--- Output Conditions Data Errors --- \nRow 0 - Column Value contains a valua that isn't in the range 30-47\nRow 3 - Column Value contains a valua that isn't in the range 30-47\n\n" +
            "--- Compiling Switches Data Errors --- \nRow 0 - DIAGNOSIS_UPDATE_RATE_MSEC value is not a number\n\n" }, Run(root));

        Assert.Equal(before, Snapshot(root));
    }

    [Fact]
    public void InputTableEntryOpensWithTheMemberNamedAfterTheSubsystemMember()
    {
        string root = CopyExample();
        // Renaming the member in subsystem_idx.h makes the input-table entry open with the new
        // name, while the index row still pairs the new prefix with the old member name.
        Edit(root, "Coordinator/Interface/subsystem_idx.h", "ELETTRONIC_SERVICES_ME,", "ELETTRONICSERVICES_ME,");

        Assert.Equal(new[] { Success }, Run(root));

        string table = Read(root, Sources[3]);
        Assert.Contains("    {ELETTRONICSERVICES_ME,\n    diagnosisDynamic.elettronicservicesAlarm,", table);
        Assert.Contains("{ELETTRONICSERVICES_IDX_alarmSimulation,ELETTRONIC_SERVICES_ME},", table);
    }

    [Fact]
    public void CsvLibraryReadsAMetadataHeadedTable()
    {
        // The first three rows declare 5 header rows, 2 data rows and 3 columns. Header row 4 is
        // the "#Reserved Data" line, and the two data rows follow it.
        const string Table = "Header rows,5\nData rows,2\nColumns,3\nCode,Description,Value\n#Reserved Data,0x01,,0x03\nE01,Sensor failure,1\n,Board failure,2\n";
        string path = Path.GetTempFileName();
        File.WriteAllText(path, Table);

        var table = new csv.csvObj(path);

        // The column count becomes 4 because the library adds a leading RowsNumber column, which
        // holds each data row's index as a string.
        Assert.Equal(new[] { "RowsNumber", "Code", "Description", "Value" }, table.colName);
        Assert.Equal(new[,] { { "0", "E01", "Sensor failure", "1" }, { "1", "", "Board failure", "2" } }, table.data);
        // info keeps each header line whole, while reservedData splits that line into fields and
        // leaves the remaining slots null.
        Assert.Equal("#Reserved Data,0x01,,0x03", table.info[4, 0]);
        Assert.Equal(new[] { "#Reserved Data", "0x01", "", "0x03", null }, table.reservedData.Take(5));
        Assert.Equal(new[] { 5, 2, 4 }, new[] { table.rowsHeader, table.rowsData, table.cols });

        // Without the "#Reserved Data" marker in the expected header row, constructing the table
        // throws.
        File.WriteAllText(path, Table.Replace("#Reserved Data", "Notes"));
        Assert.ThrowsAny<Exception>(() => new csv.csvObj(path));
    }
}
