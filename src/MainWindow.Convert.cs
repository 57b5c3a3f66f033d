/*
 * Converts a chosen .bspf file into the lines of a .bkp file. The click handler checks the input
 * file and the output name, then switches the thread to the invariant culture while
 * ConvertBspfToBkpLines runs. It writes the result only after every line has been built.
 * ConvertBspfToBkpLines reads the filtered, upper-cased lines and pulls out the reaction models,
 * components and configuration. It then gives the streams short IDs and runs the Fix writers in a
 * fixed order, which fill shared lists and window fields. Finally it joins everything in this
 * order: version line, stream paragraphs, block line, block sentences, variables, reactions.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading;
using System.Windows;

namespace ConvBspfToBkp
{
    public partial class MainWindow : Window
    {
        /// <summary>
        /// Converts the chosen .bspf into the .bkp named by the output folder label and the name
        /// box. The whole file is built in memory first, so a conversion that throws writes nothing.
        /// </summary>
        private void bConvertBspfToBkp_Click(object sender, RoutedEventArgs e)
        {
            // The folder text is joined to the file name by plain concatenation when the full path
            // is built, so it must already end with a path separator.
            string sNewBkpDir = lOutputBkp.Content.ToString().Trim();
            string sNewBkpFile = txtBoxBkpName.Text.Trim();
            e.Handled = true;

            if (string.IsNullOrWhiteSpace(msBspfFullFilePathName) || !File.Exists(msBspfFullFilePathName))
            {
                System.Windows.Forms.MessageBox.Show("Batch Modeler file is not selected or does not exist.",
                    "Warning", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Warning, System.Windows.Forms.MessageBoxDefaultButton.Button1);
                return;
            }
            // fileIndex is 0 for ".bkp" and -1 for a name with no dot, and both are rejected. The
            // extension is compared in lower case, so "Run.BKP" passes while "run.bkp.txt" does
            // not.
            int fileIndex = sNewBkpFile.LastIndexOf('.');
            if (string.IsNullOrWhiteSpace(sNewBkpDir) || fileIndex <= 0 || sNewBkpFile.Substring(fileIndex + 1).ToLower() != "bkp")
            {
                System.Windows.Forms.MessageBox.Show("Aspen Plus File name " + sNewBkpFile + " is not correct.",
                    "Warning", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Warning, System.Windows.Forms.MessageBoxDefaultButton.Button1);
                return;
            }
            string sBkpFullFilePathName = sNewBkpDir + sNewBkpFile;

            // Numbers are read and written the same way whatever the machine's decimal separator.
            CultureInfo ciCurrent = Thread.CurrentThread.CurrentCulture;
            Thread.CurrentThread.CurrentCulture = CultureInfo.InvariantCulture;
            try
            {
                // A failure while building or writing lands in the catch and appears only in the
                // message list. The button that opens the converted file is enabled only after a
                // successful write.
                List<string> sBkpLines = ConvertBspfToBkpLines();
                File.WriteAllLines(sBkpFullFilePathName, sBkpLines);
                lstMsgBox.Items.Add("Converted file written to " + sBkpFullFilePathName);
                bOpenConvFile.IsEnabled = true;
            }
            catch (Exception ex)
            {
                lstMsgBox.Items.Add("Conversion failed: " + ex.Message);
            }
            finally
            {
                // The restore sits in finally, so the window thread gets its own culture back even
                // when the conversion throws.
                Thread.CurrentThread.CurrentCulture = ciCurrent;
            }
        }

        /// <summary>
        /// Reads msBspfFullFilePathName, fills the tables and runs every writer; returns the lines
        /// of the .bkp.
        /// </summary>
        private List<string> ConvertBspfToBkpLines()
        {
            List<string> sVariableListUpp = ReadBspfLines();
            string sFind = "";
            string sFound = "";

            sFind = "ReactionModelsSet :";
            FindLineVal(ref sVariableListUpp, ref sFind, ref sFound);
            List<string> sReactModels = GetNameList(sFound);
            // A line counts as a reaction line when the text before its first '.' is exactly a
            // model name. For example, "R1.K : 3" is kept when "R1" is in the model list. A line
            // that starts with '.' or has no '.' is never kept.
            List<string> sReactionListUpp = sVariableListUpp.Where(s => s.IndexOf('.') > 0 && sReactModels.Contains(s.Substring(0, s.IndexOf('.')))).ToList();

            sFind = "Components :";
            FindLineVal(ref sVariableListUpp, ref sFind, ref sFound);
            sCompDefList = GetNameList(sFound);

            sFind = "Configuration :";
            FindLineVal(ref sVariableListUpp, ref sFind, ref sFound);
            // The comparisons are exact on the upper-cased value. Any other configuration text
            // leaves all three flags false, and POT ONLY sets only bfPot.
            bfPotOverCond = sFound == "POT WITH OVERHEAD CONDENSER";
            bfBatchDistilColumn = sFound == "BATCH DISTILLATION COLUMN";
            bfPot = bfPotOverCond || bfBatchDistilColumn || sFound == "POT ONLY";

            mstrCurrUOMList = UOMTable.Where(u => u.acmUOMset == "Metric").ToList();
            // The skip list is reset on each run, so the messages at the end list only this
            // conversion's variables.
            msSkipVariables = new List<string>();
            FillBkpWordTables();

            // Charges and side-draw receivers are named by the index of their lines.
            string sPrefix = "C-";
            // For lines "CHARGE("F1").T" and "CHARGE("F1").P" this gives one name, F1. A name of
            // at most 8 characters is then kept as its ID; longer ones become C-1, C-2 and so on,
            // in list order.
            sChargeStreamsINM0_0 = GetIndexNames(sVariableListUpp, "CHARGE(\"");
            sDicStreamLongToShort = new Dictionary<string, string>();
            GetDicLongShort(ref sDicStreamLongToShort, ref sPrefix, ref sChargeStreamsINM0_0);

            // Union merges the receivers named under either keyword, drops repeats and keeps
            // first-seen order, so the S-n numbering follows the lines.
            List<string> sSDRNames = GetIndexNames(sVariableListUpp, "SDRECV(\"").Union(GetIndexNames(sVariableListUpp, "SDRECEIVERS(\"")).ToList();
            sPrefix = "S-";
            sDicSRDLongToShort = new Dictionary<string, string>();
            GetDicLongShort(ref sDicSRDLongToShort, ref sPrefix, ref sSDRNames);
            sDicSRDLongNToStreamN = new Dictionary<string, string>();
            bfAddM1_0StreamOut = sDicSRDLongToShort.Count > 0;

            // The dummy stream repeats the first charge at port M0-0; the charges follow at M1-0.
            msBkpChargeStreamsLine = "\\ BLOCK B1 ( ";
            // If CheckDummyString leaves the name as DUMMY, charges FEED and WATER give "\ BLOCK
            // B1 ( DUMMY M0-0 FEED M1-0 WATER M1-0 ) \ ". With no charges, the line holds only the
            // side-draw part that GetSDRInfo adds.
            if (sChargeStreamsINM0_0.Count > 0)
            {
                sDummyStream = "DUMMY";
                CheckDummyString();
                msBkpChargeStreamsLine += sDummyStream + " M0-0 ";
            }
            foreach (string sLong in sChargeStreamsINM0_0)
            {
                msBkpChargeStreamsLine += sDicStreamLongToShort[sLong] + " M1-0 ";
            }
            msBkpChargeStreamsLine += ") \\ ";
            // GetSDRInfo appends the receiver outlets to the block line and fills the
            // receiver-to-stream table that the M1-0 stream loop below reads.
            GetSDRInfo(ref msBkpChargeStreamsLine, ref sDicSRDLongToShort, ref sDicSRDLongNToStreamN);

            List<string> sGlobalBlockList = new List<string>();
            List<string> sGlobalReactionList = new List<string>();
            List<string> sVarListBkp = new List<string>();
            // Each writer appends to sGlobalBlockList in call order, and that order is the order
            // of the block sentences in the output. Load_ATTPSR runs only when a vendor line is
            // found, and always before FixColInternals.
            FixSetupConfig(ref sVariableListUpp, ref sGlobalBlockList);
            FixSetupPot(ref sVariableListUpp, ref sGlobalBlockList);
            FixPotGeometry(ref sVariableListUpp, ref sGlobalBlockList);
            FixJacketHeating(ref sVariableListUpp, ref sGlobalBlockList);
            FixInitConditions(ref sVariableListUpp, ref sGlobalBlockList);
            FixInitConfig(ref sVariableListUpp, ref sGlobalBlockList);
            FixEfficiencies(ref sVariableListUpp, ref sGlobalBlockList);
            if (FindVendorLine(ref sVariableListUpp, ref sFound))
            {
                Load_ATTPSR();
            }
            FixColInternals(ref sVariableListUpp, ref sGlobalBlockList);
            FixSDRStreams(ref sVariableListUpp, ref sGlobalBlockList);
            FixControllers(ref sVariableListUpp, ref sGlobalBlockList);
            CreateBkpReactionSection(ref sVariableListUpp, ref sReactionListUpp, ref sGlobalBlockList, ref sGlobalReactionList);
            ParseAndCreateVariableBkpStringList(ref sVariableListUpp, ref sVarListBkp);

            List<string> sBkpLines = new List<string>();
            sBkpLines.Add("\\ VERSION " + AspenPlusInternalVersion + " \\ ");
            List<string> sStreamBkpLines = new List<string>();
            // Only the stream paragraphs read the dummy's entry: its value is the charge it repeats.
            if (sChargeStreamsINM0_0.Count > 0)
            {
                // The dummy is added only after the block line is built, so the short-ID lookup of
                // the charge loop above never meets it. Its value is a long charge name, not a
                // short ID.
                sDicStreamLongToShort.Add(sDummyStream, sChargeStreamsINM0_0[0]);
            }
            foreach (string sLong in sDicStreamLongToShort.Keys)
            {
                // The same list is passed on every pass, and its contents are appended to the
                // output after each call.
                GetMatStreamSents(sLong, ref sStreamBkpLines, ref sVariableListUpp);
                sBkpLines.AddRange(sStreamBkpLines);
            }
            foreach (string sStream in sDicSRDLongNToStreamN.Values)
            {
                GetMatStreamSentsM1_0(sStream, ref sStreamBkpLines, ref sVariableListUpp);
                sBkpLines.AddRange(sStreamBkpLines);
            }
            sBkpLines.Add(msBkpChargeStreamsLine);
            sBkpLines.AddRange(sGlobalBlockList);
            sBkpLines.AddRange(sVarListBkp);
            sBkpLines.AddRange(sGlobalReactionList);

            // Skipped variables are reported only after the whole file has been assembled.
            foreach (string sSkip in msSkipVariables)
            {
                lstMsgBox.Items.Add("Variable not converted: " + sSkip);
            }
            FixVariablesWarning("Pot");
            return sBkpLines;
        }

        /// <summary>
        /// The .bspf lines outside "Task ... End", trimmed, without the trailing ";" and a trailing
        /// specification word (", Fixed"), with index blanks closed ("( 1)" to "(1)"), upper-cased.
        /// </summary>
        private List<string> ReadBspfLines()
        {
            List<string> sVariableListUpp = new List<string>();
            bool bfFoundTask = false;
            foreach (string sRawLine in File.ReadAllLines(msBspfFullFilePathName))
            {
                string sLine = sRawLine.Trim();
                // The match is case-sensitive on the trimmed original line. Every line from "Task
                // ..." through the line that is exactly "End" is dropped, including both of those
                // lines.
                if (sLine.IndexOf("Task ", StringComparison.Ordinal) == 0)
                {
                    bfFoundTask = true;
                }
                if (bfFoundTask)
                {
                    bfFoundTask = sLine != "End";
                    continue;
                }
                // The semicolon is removed first so that the next step sees "T : 300, Fixed"
                // rather than "T : 300, Fixed;", and reduces it to "T : 300".
                sLine = sLine.TrimEnd(';').Trim();
                sLine = Regex.Replace(sLine, @",\s*[A-Za-z]+$", "");
                // Together with the next step, "X( 1 )" becomes "X(1)", so index lookups need not
                // allow for blanks.
                sLine = Regex.Replace(sLine, @"\(\s+", "(");
                sLine = Regex.Replace(sLine, @"\s+\)", ")");
                // Lines that are blank after trimming are dropped, so no entry is ever empty.
                if (sLine.Length > 0)
                {
                    sVariableListUpp.Add(sLine.ToUpper());
                }
            }
            return sVariableListUpp;
        }

        /// <summary>
        /// The names of a list value such as ["A", "B"], unquoted and without repeats.
        /// </summary>
        private List<string> GetNameList(string sValue)
        {
            // For example, ["A", "B", "A"] gives A, B. An empty value splits into one empty name,
            // which is filtered out, so the result is an empty list.
            return sValue.Trim().TrimStart('[').TrimEnd(']').Split(',').Select(s => s.Trim().Trim('"')).Where(s => s.Length > 0).Distinct().ToList();
        }

        /// <summary>
        /// The distinct names that follow sPrefix ("CHARGE(\"") at the start of a line, in order.
        /// </summary>
        private List<string> GetIndexNames(List<string> sVariableListUpp, string sPrefix)
        {
            // A line must start with the prefix and have a closing quote and parenthesis after it.
            // For example, "CHARGE("F1").T" gives F1. Distinct keeps the first occurrence of each
            // name in line order.
            return sVariableListUpp.Where(s => s.IndexOf(sPrefix, StringComparison.Ordinal) == 0 && s.IndexOf("\")", sPrefix.Length, StringComparison.Ordinal) > 0)
                .Select(s => s.Substring(sPrefix.Length, s.IndexOf("\")", sPrefix.Length, StringComparison.Ordinal) - sPrefix.Length)).Distinct().ToList();
        }

        /// <summary>
        /// The tables from .bspf words (upper-case, unquoted) to .bkp words, and the templates.
        /// </summary>
        private void FillBkpWordTables()
        {
            sMatStreamHeader = "\\ STREAM * \\ ";
            sReactH = "\\ REACTIONS # \\ ";

            // Every table is created anew on each conversion, so the Add calls cannot meet keys
            // left over from an earlier run.
            sDicInitialCond = new Dictionary<string, string>();
            sDicInitialCond.Add("TOTAL REFLUX", "TOTAL");
            sDicInitialCond.Add("INITIAL CHARGE", "CHARGE");

            sDicHeatingOptions = new Dictionary<string, string>();
            sDicHeatingOptions.Add("SPECIFIED DUTY", "DUTY");
            sDicHeatingOptions.Add("SPECIFIED MEDIUM TEMPERATURE", "TEMP");
            sDicHeatingOptions.Add("SPECIFIED MEDIUM INLET TEMPERATURE", "LMTD");
            sDicHeatingOptions.Add("CONDENSING STEAM", "STEAM");

            sDicSpecType = new Dictionary<string, string>();
            sDicSpecType.Add("REFLUX RATIO", "REFLUXRATIO");
            sDicSpecType.Add("REFLUX MOLE FLOW RATE", "FRREFLUX");
            sDicSpecType.Add("REFLUX MASS FLOW RATE", "FMRREFLUX");
            sDicSpecType.Add("DISTILLATE MOLE FLOW RATE", "FRDIST");
            sDicSpecType.Add("DISTILLATE MASS FLOW RATE", "FMRDIST");

            // This table starts empty on each conversion.
            sDicControlLongShort = new Dictionary<string, string>();

            sDicReactMode = new Dictionary<string, string>();
            sDicReactMode.Add("POT ONLY", "POT-ONLY");
            sDicReactMode.Add("ALL STAGES", "ALL-VLL");

            sDicReatClass = new Dictionary<string, string>();
            sDicReatClass.Add("POWERLAW", "POWERLAW");
            sDicReatClass.Add("CUSTOM", "CUSTOM");
            sDicReatClass.Add("LHHW", "LHHW");
            sDicReatClass.Add("EQUIL", "EQUIL");

            sDicReatPhase = new Dictionary<string, string>();
            sDicReatPhase.Add("LIQUID", "LIQUID");
            sDicReatPhase.Add("VAPOR", "VAPOR");

            sDicReatCBasis = new Dictionary<string, string>();
            sDicReatCBasis.Add("MOLARITY", "MOLARITY");
            sDicReatCBasis.Add("MOLE FRACTION", "MOLE-FRAC");
            sDicReatCBasis.Add("MASS FRACTION", "MASS-FRAC");
            sDicReatCBasis.Add("MASS CONCENTRATION", "MASS-CONC");
            sDicReatCBasis.Add("TEMPERATURE", "TEMPERATURE");
            sDicReatCBasis.Add("PRESSURE", "PRESSURE");
            sDicReatCBasis.Add("PARTIAL PRESSURE", "PARTIALPRES");
            sDicReatCBasis.Add("FUGACITY", "FUGACITY");
            sDicReatCBasis.Add("SATURATION PRESSURE", "SATURATIONP");

            // The pressure units of UOMTable: .bspf symbol to the quoted .bkp symbol.
            sDicReatPresUnit = new Dictionary<string, string>();
            // The indexer is used instead of Add, so a symbol that appears in more than one unit
            // set keeps the last row rather than throwing. A row with symbols bar and bar gives
            // the key BAR and the value "BAR" with quotes.
            foreach (UOMtruct uom in UOMTable.Where(u => u.acmUOMtype == "Pressure"))
            {
                sDicReatPresUnit[uom.acmUOMsymbol.ToUpper()] = "\"" + uom.mmUOMsymbol.ToUpper() + "\"";
            }
        }
    }
}
