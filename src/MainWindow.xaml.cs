/*
 * Declares cdecl bindings into the native attPsr library and builds the window's controls in code.
 * The lookups form a chain: the vendor, material and pack-size calls take by reference the records
 * returned by earlier calls, so pack type is resolved first, then vendor, then material.
 */
using Microsoft.Win32;
using System;
using System.Runtime.InteropServices;
using System.Diagnostics;
using System.Windows;
using System.Windows.Controls;

namespace ConvBspfToBkp
{
    public partial class MainWindow : Window
    {

        [DllImport("attPsr", CallingConvention = CallingConvention.Cdecl)]
        public static extern Int32 ATTPSR_getPackTypeByCode(Int32 Code, out CodeNameDesc_Type pPackType);

        [DllImport("attPsr", CallingConvention = CallingConvention.Cdecl)]
        public static extern Int32 ATTPSR_getVendorByCode(Int32 Code, ref CodeNameDesc_Type pPacktype, out CodeNameDesc_Type pVendor);

        [DllImport("attPsr", CallingConvention = CallingConvention.Cdecl)]
        public static extern Int32 ATTPSR_getMaterialByCode(Int32 Code, ref CodeNameDesc_Type pPacktype, ref CodeNameDesc_Type pVendor, out CodeName_Type pMaterial);

        [DllImport("attPsr", CallingConvention = CallingConvention.Cdecl)]
        public static extern Int32 ATTPSR_getPackSizeByCode(Int32 Code, ref CodeNameDesc_Type pPacktype, ref CodeNameDesc_Type pVendor, ref CodeName_Type pMaterial, out CodeName_Type pPackSize);

        /// <summary>
        /// CharSet.None marshals the file name as an ANSI string, the same as CharSet.Ansi.
        /// </summary>
        [DllImport("KERNEL32.DLL", CharSet = CharSet.None)]
        private static extern IntPtr LoadLibrary(string lpFileName);

        private const Int32 ATTPSR_MAX_NAME_SIZE = 20;
        private const Int32 ATTPSR_MAX_DESC_SIZE = 100;

        private const String AspenPlusInternalVersion = "38.0";
        bool bfEmpy = false;
        public bool bfPot = false;
        public bool bfPotOverCond = false;
        public bool bfBatchDistilColumn = false;

        ProcessStartInfo stinfo;

        string sFilePathName;

        internal Button bOpenFileDlg;
        internal Label lInputBspf;
        internal Label lOutputBkp;
        internal TextBox txtBoxBkpName;
        internal Button bChangeBkpDir;
        internal Button bConvertBspfToBkp;
        internal Button bOpenConvFile;
        internal Button bClearMsgs;
        internal ListBox lstMsgBox;

        /// <summary>
        /// The control fields stay null until this runs. The top panel stacks its children in the
        /// order added; the message list, added last with no dock set, fills the remaining space
        /// because DockPanel fills its last child by default.
        /// </summary>
        private void InitializeComponent()
        {
            bOpenFileDlg = new Button();
            lInputBspf = new Label();
            lOutputBkp = new Label();
            txtBoxBkpName = new TextBox();
            bChangeBkpDir = new Button();
            bConvertBspfToBkp = new Button();
            bOpenConvFile = new Button();
            bClearMsgs = new Button();
            lstMsgBox = new ListBox();

            StackPanel topPanel = new StackPanel();
            topPanel.Children.Add(bOpenFileDlg);
            topPanel.Children.Add(lInputBspf);
            topPanel.Children.Add(lOutputBkp);
            topPanel.Children.Add(txtBoxBkpName);
            topPanel.Children.Add(bChangeBkpDir);
            topPanel.Children.Add(bConvertBspfToBkp);
            topPanel.Children.Add(bOpenConvFile);
            topPanel.Children.Add(bClearMsgs);

            DockPanel rootPanel = new DockPanel();
            DockPanel.SetDock(topPanel, Dock.Top);
            rootPanel.Children.Add(topPanel);
            rootPanel.Children.Add(lstMsgBox);

            Content = rootPanel;
        }
    }
}
