/*
 * Starts the program: Main runs in a single-threaded apartment and passes zero and null pointers
 * to __CxxPureMSILEntry, which returns Generate's result as the exit code. Module1 also holds two
 * native pointers that the reset methods set to null, and helpers that match a subsystem against a
 * member entry. Form1 is a plain 300 by 300 window that disposes its component container, and
 * NativeValue is an empty struct whose Assign does nothing.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

internal partial class Module1
{
    internal static unsafe std.NativeValue* LocaleFacetPrimary;
    internal static unsafe std.NativeValue* LocaleFacetSecondary;

    [System.STAThread]
    internal static unsafe int Main()
    {
        return __CxxPureMSILEntry(0, null, null);
    }

    internal static unsafe int __CxxPureMSILEntry(int argc, sbyte** argv, sbyte** envp)
    {
        return Generate();
    }

    internal static unsafe void ResetSecondaryFacet()
    {
        LocaleFacetSecondary = null;
    }

    internal static unsafe void ResetPrimaryFacet()
    {
        LocaleFacetPrimary = null;
    }

    /// <summary>
    /// Joins the words of a CamelCase subsystem name with '_', e.g. ElettronicServices gives
    /// Elettronic_Services.
    /// </summary>
    internal static string subsystemSeparator(string subsystem)
    {
        // Only a lower-case letter followed by a capital gets a '_', so a run of capitals stays
        // joined: ECUPower comes back unchanged.
        return System.Text.RegularExpressions.Regex.Replace(subsystem, "(?<=[a-z])(?=[A-Z])", "_");
    }

    /// <summary>
    /// True when the _MEMBER_IDX line holds the subsystem's member, named after the subsystem or
    /// after its member name, in upper case with "_ME" appended.
    /// </summary>
    internal static bool subsystem_compare(string member, string subsystem, string subsystemMember)
    {
        // Surrounding whitespace and trailing commas are removed, so "  ELETTRONIC_SERVICES_ME,"
        // matches subsystem ElettronicServices; only the names are upper-cased, so the entry must
        // already be in capitals.
        string entry = member.Trim().TrimEnd(',');
        return entry == subsystemSeparator(subsystem).ToUpper() + "_ME" || entry == subsystemMember.ToUpper() + "_ME";
    }
}


namespace DiagnosisCodeGenerator
{
    public class Form1 : Form
    {
        private Container components;

        public Form1()
        {
            // The flag lets the finally dispose the base form only when InitializeComponent
            // throws.
            bool initialized = false;

            try
            {
                InitializeComponent();
                initialized = true;
            }
            finally
            {
                if (!initialized)
                {
                    base.Dispose(true);
                }
            }
        }

        private void DisposeComponents()
        {
            if (components != null)
            {
                components.Dispose();
            }
        }

        private void InitializeComponent()
        {
            components = new Container();
            Size = new Size(300, 300);
            Text = "Form1";
            Padding = new System.Windows.Forms.Padding(0);
            AutoScaleMode = AutoScaleMode.Font;
        }

        protected override void Dispose(bool disposing)
        {
            // The return inside try still runs the finally, so the components are disposed first,
            // then the base form.
            if (disposing)
            {
                try
                {
                    DisposeComponents();
                    return;
                }
                finally
                {
                    base.Dispose(true);
                }
            }

            base.Dispose(false);
        }
    }
}
namespace std
{
    [Microsoft.VisualC.MiscellaneousBits(64)]
    [System.Runtime.CompilerServices.NativeCppClass]
    [Microsoft.VisualC.DebugInfoInPDB]
    internal struct NativeValue
    {
        [System.Runtime.CompilerServices.SpecialName]
        public static unsafe void Assign(NativeValue* target, NativeValue* source)
        {
        }
    }
}
