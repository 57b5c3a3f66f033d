using System;
using System.Collections.Generic;
using System.Globalization;
using System.Runtime.InteropServices;
using System.Windows;

namespace ConvBspfToBkp
{
    public partial class MainWindow : Window
    {
        // Input and output file names, set by the file and folder dialogs.
        private string msBspfFullFilePathName = "";
        private string msBspfFullFilePath = "";
        private string msBspfFileName = "";
        private string msBkpFileName = "";
        private string msBkpFullFilePath = "";
        private string msBkpFullFilePathName = "";
        private string msBkpExt = ".bkp";

        // UOMTable rows of the unit set in use; GetRowCol and GetACMUnit read it.
        private List<UOMtruct> mstrCurrUOMList = new List<UOMtruct>();
        // Full lines of the variables that ParseAndCreateVariableBkpStringList could not convert.
        private List<string> msSkipVariables = new List<string>();

        // Stream paragraph header; "*" is replaced by the stream ID.
        private string sMatStreamHeader = "";
        private string sDummyStream = "";
        // Long names of the charge streams (keys of sDicStreamLongToShort).
        private List<string> sChargeStreamsINM0_0 = null;
        // Set when side-draw receivers are written as extra outlet streams (M1-0).
        private bool bfAddM1_0StreamOut = false;
        // Side-draw receiver long name to its outlet stream ID, filled by GetSDRInfo.
        private Dictionary<string, string> sDicSRDLongNToStreamN = null;

        // .bspf words (upper-case, unquoted) to .bkp words.
        private Dictionary<string, string> sDicInitialCond = null;
        private Dictionary<string, string> sDicHeatingOptions = null;
        private Dictionary<string, string> sDicControlLongShort = null;
        private Dictionary<string, string> sDicReactMode = null;
        private Dictionary<string, string> sDicReatClass = null;
        private Dictionary<string, string> sDicReatPhase = null;
        private Dictionary<string, string> sDicReatCBasis = null;
        private Dictionary<string, string> sDicReatPresUnit = null;
        // Reactions paragraph header; "#" is replaced by the reaction model ID.
        private string sReactH = "";

        public MainWindow()
        {
            InitializeComponent();

            Title = "Convert .bspf to .bkp";
            bOpenFileDlg.Content = "Open .bspf file";
            bChangeBkpDir.Content = "Change .bkp folder";
            bConvertBspfToBkp.Content = "Convert";
            bOpenConvFile.Content = "Open converted file";
            bClearMsgs.Content = "Clear messages";
            lInputBspf.Content = "";
            lOutputBkp.Content = "";

            bOpenFileDlg.Click += bOpenFileDlg_Click;
            bChangeBkpDir.Click += bChangeBkpDir_Click;
            bConvertBspfToBkp.Click += bConvertBspfToBkp_Click;
            bOpenConvFile.Click += bOpenConvFile_Click;
            bClearMsgs.Click += bClearMsgs_Click;
            txtBoxBkpName.KeyDown += TextBox_KeyDown;
        }

        /// <summary>
        /// Returns the number of stages, the value of the "NStage :" line, or "" without one.
        /// </summary>
        private string GetNStageN(ref List<string> sVariableListUpp)
        {
            string sFind = "NStage :";
            string sNStages = "";
            FindLineVal(ref sVariableListUpp, ref sFind, ref sNStages);
            return sNStages;
        }

        /// <summary>
        /// Returns the number of stages and the default end and start stage of a column section:
        /// stage 1 is the condenser and stage N the pot, so the column runs from 2 to N - 1.
        /// Without a whole stage count the two stages are left unchanged.
        /// </summary>
        private void GetNStageESN(ref List<string> sVariableListUpp, ref string sEndStage, ref string sStartStage, ref string sNStages)
        {
            sNStages = GetNStageN(ref sVariableListUpp);
            int iNStages = 0;
            if (int.TryParse(sNStages, out iNStages))
            {
                sStartStage = "2";
                sEndStage = (iNStages - 1).ToString();
            }
        }

        /// <summary>
        /// Reads a "InternalsSections(n).Field : UomType = number" line: sValue is the number as
        /// written (the text after "=", or after ":" without one), or sDefVal when the line is
        /// missing or empty; sUnit is GetRowCol(sUOMType).
        /// </summary>
        private void GetInternalsVar(ref List<string> sVariableListUpp, ref string sFind, ref string sUOMType, ref string sDefVal, ref string sValue, ref string sUnit)
        {
            string sLine = "";
            FindLine(ref sVariableListUpp, ref sFind, ref sLine);
            sValue = GetValueR(ref sLine);
            int iPos = sValue.IndexOf('=');
            if (iPos >= 0)
            {
                sValue = sValue.Substring(iPos + 1).Trim();
            }
            if (string.IsNullOrEmpty(sValue))
            {
                sValue = sDefVal;
            }
            sUnit = GetRowCol(sUOMType);
        }

        /// <summary>
        /// As FindLineVal, but the key matches whether or not the line quotes an index, so that
        /// "RXNPARAM("R1").EXPONENT(A) :" finds the line of Exponent("A").
        /// </summary>
        private void FindReactLineValue(ref List<string> sVariableListUpp, ref string sFind, ref string sFound)
        {
            sFind = sFind.ToUpper();
            sFound = "";
            string sKey = sFind.Replace("\"", "");
            foreach (string sLine in sVariableListUpp)
            {
                if (sLine.Replace("\"", "").IndexOf(sKey, StringComparison.Ordinal) == 0)
                {
                    sFound = sLine.Trim();
                    sFound = GetValueR(ref sFound).Trim('"').Trim();
                    break;
                }
            }
        }

        /// <summary>
        /// Fills sDicNameCoef with component to stoichiometric coefficient from the reaction's
        /// "RXNPARAM("R").CSTOICH("C") : coef" lines.
        /// </summary>
        private void FindReactDicCompNameCoef(ref Dictionary<string, double> sDicNameCoef, ref List<string> sStoichList, string sRxnNameFull)
        {
            string sPrefix = ("RxnParam(\"" + sRxnNameFull + "\").CStoich(").ToUpper();
            foreach (string sLine in sStoichList)
            {
                if (sLine.IndexOf(sPrefix, StringComparison.Ordinal) != 0)
                    continue;
                string sComp = sLine.Substring(sPrefix.Length);
                sComp = sComp.Substring(0, sComp.IndexOf(')')).Trim().Trim('"');
                string sFound = sLine;
                double dCoef = 0;
                if (double.TryParse(GetValueR(ref sFound), NumberStyles.Float, CultureInfo.InvariantCulture, out dCoef))
                {
                    sDicNameCoef[sComp] = dCoef;
                }
            }
        }

        /// <summary>
        /// Gives every long name of sLongNameList, in list order, a unique short .bkp ID: a name
        /// of at most 8 characters is kept, others get sPrefix and a running number.
        /// </summary>
        private void GetDicLongShort(ref Dictionary<string, string> sDicLongShort, ref string sPrefix, ref List<string> sLongNameList)
        {
            int iNum = 1;
            foreach (string sLong in sLongNameList)
            {
                if (sDicLongShort.ContainsKey(sLong))
                    continue;
                string sShort = sLong;
                while (sShort.Length > 8 || sDicLongShort.ContainsValue(sShort))
                {
                    sShort = sPrefix + iNum.ToString();
                    iNum++;
                }
                sDicLongShort.Add(sLong, sShort);
            }
        }

        /// <summary>
        /// Code, name and description record that the attPsr lookups fill.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
        public struct CodeNameDesc_Type
        {
            public Int32 code;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = ATTPSR_MAX_NAME_SIZE)]
            public string name;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = ATTPSR_MAX_DESC_SIZE)]
            public string desc;
        }

        /// <summary>
        /// Code and name record that the attPsr material and size lookups fill.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
        public struct CodeName_Type
        {
            public Int32 code;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = ATTPSR_MAX_NAME_SIZE)]
            public string name;
        }
    }
}
