using System.ComponentModel;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Windows.Forms;

internal partial class Module1
{
    /// <summary>
    /// Entry point that returns the result of Generate as the process exit code.
    /// </summary>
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
}


namespace DiagnosisCodeGenerator
{
    public class Form1 : Form
    {
        private Container components;

        /// <summary>
        /// If InitializeComponent throws, the finally disposes the half-built form before the
        /// exception leaves the constructor.
        /// </summary>
        public Form1()
        {
            bool c = false;

            try
            {
                InitializeComponent();
                c = true;
            }
            finally
            {
                if (!c)
                {
                    base.Dispose(true);
                }
            }
        }

        private void DisposeComponents()
        {
            Container c = components;

            if (c != null)
            {
                c.Dispose();
            }
        }

        private void InitializeComponent()
        {
            components = new Container();
            Size p = new Size(300, 300);
            Size = p;
            Text = "Form1";
            System.Windows.Forms.Padding c;
            c = new System.Windows.Forms.Padding(0);
            Padding = c;
            AutoScaleMode = AutoScaleMode.Font;
        }

        /// <summary>
        /// With a true argument the container is disposed first, and the finally still runs base
        /// disposal even though the try returns.
        /// </summary>
        protected override void Dispose([MarshalAs(UnmanagedType.U1)] bool c)
        {
            if (c)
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

            // A false argument skips the components container and only runs base disposal.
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
