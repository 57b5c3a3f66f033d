/*
 * Turns controller settings from an upper-cased list of variable lines into CONTROLLERS
 * statements, appends them to a global block list, and posts notes to lstMsgBox. FixControllers
 * first reads the UserControllers list and asks GetDicLongShort to fill the shared
 * sDicControlLongShort field, which maps each long name to a short name; every later pass looks
 * controllers up there. It then runs one pass per ContParam or Cont property, and each pass writes
 * one statement per matching line. The per-controller loop must run before the PVmin and PVmax
 * passes, because it records which controllers get the extra TEMP statements.
 */
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;

namespace ConvBspfToBkp {
    /// <summary>
    /// Interaction logic for MainWindow.xaml
    /// </summary>
    public partial class MainWindow : Window {
        #region
        /// <summary>
        /// The method only appends to sGlobalBlockList and posts to lstMsgBox; it never removes
        /// entries from either list or reassigns it. Every search text is upper-cased before use,
        /// so sVariableListUpp is expected to hold upper-cased lines. The method returns early,
        /// writing nothing, when no user controllers are found or none of them gets a short name.
        /// </summary>
        private void FixControllers(ref List<string> sVariableListUpp, ref List<string> sGlobalBlockList) {
            // Maps each upper-cased PVType text to a finished PVTYPE clause that is pasted into
            // the statement as it stands. Dictionary.Add throws on a repeated key, so every key
            // here must stay distinct. Most codes are quoted because they contain a hyphen, while
            // REFLUX RATIO maps to the bare RR.
            Dictionary<string, string> sDicPVType = new Dictionary<string, string>();
            sDicPVType.Add("COILS HEATING DUTY", "PVTYPE = \"COIL-HDUTY\"");
            sDicPVType.Add("COILS HEATING T DIFF", "PVTYPE = \"COIL-HDELT\"");
            sDicPVType.Add("COLUMN PRESSURE DROP", "PVTYPE = \"COL-PDROP\"");
            sDicPVType.Add("CONDENSER LIQUID MASS FLOW RATE", "PVTYPE = \"C-L-MASSFLOW\"");
            sDicPVType.Add("CONDENSER LIQUID MOLAR FLOW RATE", "PVTYPE = \"C-L-MOLEFLOW\"");
            sDicPVType.Add("CONDENSER MASS FRACTION", "PVTYPE = \"C-MASSFRAC\"");
            sDicPVType.Add("CONDENSER MOLE FRACTION", "PVTYPE = \"C-MOLEFRAC\"");
            sDicPVType.Add("CONDENSER TEMPERATURE", "PVTYPE = \"COND-TEMP\"");
            sDicPVType.Add("CONDENSER VAPOR MASS FLOW RATE", "PVTYPE = \"C-V-MASSFLOW\"");
            sDicPVType.Add("CONDENSER VAPOR MOLAR FLOW RATE", "PVTYPE = \"C-V-MOLEFLOW\"");
            sDicPVType.Add("DISTILLATE MASS FRACTION", "PVTYPE = \"D-MASSFRAC\"");
            sDicPVType.Add("DISTILLATE MOLE FRACTION", "PVTYPE = \"D-MOLEFRAC\"");
            sDicPVType.Add("POT LIQUID LEVEL", "PVTYPE = \"P-LIQLEVEL\"");
            sDicPVType.Add("POT LIQUID MASS HOLDUP", "PVTYPE = \"P-MASSHOLDUP\"");
            sDicPVType.Add("POT LIQUID MOLE HOLDUP", "PVTYPE = \"P-MOLEHOLDUP\"");
            sDicPVType.Add("POT LIQUID VOLUME", "PVTYPE = \"P-LIQVOLUME\"");
            sDicPVType.Add("POT MASS FRACTION", "PVTYPE = \"P-MASSFRAC\"");
            sDicPVType.Add("POT MOLE FRACTION", "PVTYPE = \"P-MOLEFRAC\"");
            sDicPVType.Add("POT TEMPERATURE", "PVTYPE = \"POT-TEMP\"");
            sDicPVType.Add("REFLUX RATIO", "PVTYPE = RR");
            sDicPVType.Add("STAGE LIQUID LEVEL", "PVTYPE = \"STG-LIQLEVEL\"");
            sDicPVType.Add("STAGE MASS FRACTION", "PVTYPE = \"STAGE-MASFRA\"");
            sDicPVType.Add("STAGE MOLE FRACTION", "PVTYPE = \"STAGE-MOLFRA\"");
            sDicPVType.Add("STAGE TEMPERATURE", "PVTYPE = \"STAGE-TEMP\"");
            sDicPVType.Add("CONDENSER 2 TEMPERATURE", "PVTYPE = \"COND2-TEMP\"");
            sDicPVType.Add("COILS COOLING T DIFF", "PVTYPE = \"COIL-DELT\"");
            sDicPVType.Add("EXTERNAL EXCHANGER COOLING T DIFF", "PVTYPE = \"EX-CDELT\"");
            sDicPVType.Add("EXTERNAL EXCHANGER HEATING T DIFF", "PVTYPE = \"EX-HDELT\"");
            sDicPVType.Add("JACKET COOLING T DIFF", "PVTYPE = \"JACK-CDELT\"");
            sDicPVType.Add("JACKET HEATING T DIFF", "PVTYPE = \"JACK-HDELT\"");
            sDicPVType.Add("COILS COOLING DUTY", "PVTYPE = \"COIL-CDUTY\"");
            sDicPVType.Add("EXTERNAL EXCHANGER COOLING DUTY", "PVTYPE = \"EX-CDUTY\"");
            sDicPVType.Add("EXTERNAL EXCHANGER HEATING DUTY", "PVTYPE = \"EX-HDUTY\"");
            sDicPVType.Add("JACKET COOLING DUTY", "PVTYPE = \"JACK-CDUTY\"");
            sDicPVType.Add("JACKET HEATING DUTY", "PVTYPE = \"JACK-HDUTY\"");
            sDicPVType.Add("CONDENSER 2 MOLE FRACTION", "PVTYPE = \"C2-MOLEFRAC\"");
            sDicPVType.Add("CONDENSER 2 MASS FRACTION", "PVTYPE = \"C2-MASSFRAC\"");
            sDicPVType.Add("POT PRESSURE", "PVTYPE = \"POT-PRES\"");

            // FindLineVal puts the text that follows this key into sUserControllersVal. Worked
            // example: a value of ["TC1","FC2"] loses its brackets and then its outer quotes,
            // which leaves TC1","FC2. The split and the per-item trims below then yield TC1 and
            // FC2.
            string sSearch = "UserControllers :";
            sSearch = sSearch.ToUpper();
            string sUserControllersVal = "";
            FindLineVal(ref sVariableListUpp, ref sSearch, ref sUserControllersVal);
            sUserControllersVal = sUserControllersVal.Trim();
            // An absent or blank UserControllers line ends the method here, before anything is
            // written.
            if (string.IsNullOrEmpty(sUserControllersVal)) {
                return;
            }
            // The brackets are stripped before the outer quotes because the quotes sit inside the
            // brackets. The inner quotes on either side of each comma are removed item by item
            // after the split.
            sUserControllersVal = sUserControllersVal.TrimStart('[');
            sUserControllersVal = sUserControllersVal.TrimEnd(']');
            sUserControllersVal = sUserControllersVal.Trim();
            sUserControllersVal = sUserControllersVal.Trim('"');
            // A value of just [] or "" becomes empty at this point and also ends the method.
            if (string.IsNullOrEmpty(sUserControllersVal)) {
                return;
            }

            List<string> sControlLongNameList = new List<string>();
            // Every comma splits the value. Empty items, such as those left by a trailing comma,
            // are skipped. Duplicate names are kept and passed on to GetDicLongShort.
            string[] sArr = sUserControllersVal.Split(',');
            int nLenAr = sArr.Length;
            for (int i = 0; i < nLenAr; i++) {
                sArr[i] = sArr[i].Trim();
                sArr[i] = sArr[i].Trim('"');
                if (!string.IsNullOrEmpty(sArr[i])) {
                    sControlLongNameList.Add(sArr[i]);
                }
            }
            if (sControlLongNameList.Count == 0) {
                return;
            }

            // sDicControlLongShort is a class field shared with other methods. It is cleared first
            // so that names from an earlier call do not remain, and then GetDicLongShort fills it
            // from the long names using the CTRL- prefix. Every pass below indexes this map
            // directly with the long name taken from a line.
            string sControlPrefix = "CTRL-";
            sDicControlLongShort.Clear();
            GetDicLongShort(ref sDicControlLongShort, ref sControlPrefix, ref sControlLongNameList);
            // Without any mapping there is no short name to put in the statements, so the method
            // stops.
            if (sDicControlLongShort.Count() == 0) {
                return;
            }

            //Retrive PVType
            List<string> sCollectList = new List<string>();
            // Both parts are upper-cased to match the list. A line qualifies when it contains both
            // pieces anywhere, and lines are kept in list order. Two PVType lines for the same
            // controller therefore produce two statements.
            string str1 = "ContParam(";
            str1 = str1.ToUpper();
            string str2 = ").PVType :";
            str2 = str2.ToUpper();
            int nLen = sVariableListUpp.Count;
            for (int i = 0; i < nLen; i++) {
                if (sVariableListUpp[i].Contains(str1) && sVariableListUpp[i].Contains(str2)) {
                    sCollectList.Add(sVariableListUpp[i]);
                }
            }
            nLen = sCollectList.Count;
            // When no line matches, this pass adds nothing and the method moves on to the next
            // property.
            if (nLen > 0) {
                int nPos1 = 0;
                int nPos2 = 0;
                int nPos3 = 0;
                string sControlKey = "";
                string sControlValue = "";
                string sOrderVal = "";
                string sScreenStat = "";
                for (int i = 0; i < nLen; i++) {
                    // The positions are those of the first '(', ')' and ':' in the line. For
                    // CONTPARAM("TC1").PVTYPE : "POT TEMPERATURE"; the key is "TC1" with its
                    // quotes still on. The value becomes POT TEMPERATURE after the surrounding
                    // spaces, the final semicolon and the quotes are trimmed.
                    nPos1 = sCollectList[i].IndexOf('(');
                    nPos2 = sCollectList[i].IndexOf(')');
                    nPos3 = sCollectList[i].IndexOf(':');
                    sControlKey = sCollectList[i].Substring(nPos1 + 1, (nPos2 - nPos1 - 1));
                    sControlKey = sControlKey.Trim();
                    sOrderVal = sCollectList[i].Substring(nPos3 + 1);
                    sOrderVal = sOrderVal.Trim();
                    sOrderVal = sOrderVal.TrimEnd(';');
                    sOrderVal = sOrderVal.Trim();
                    sOrderVal = sOrderVal.Trim('"');
                    string sFoundVal = "";
                    if (!string.IsNullOrEmpty(sControlKey)) {
                        // The quotes are trimmed from the key only for this lookup. The indexer
                        // throws KeyNotFoundException when the name is not in
                        // sDicControlLongShort, and that ends the whole method. Every later pass
                        // looks up names the same way. The short name is then wrapped in quotes
                        // for the statement.
                        sControlValue = sDicControlLongShort[sControlKey.Trim('"')];
                        sControlValue = '"' + sControlValue + '"';
                        // For POT TEMPERATURE the statement is a backslash, then CONTROLLERS
                        // CONTROL-NAME = followed by the quoted short name, then PVTYPE =
                        // "POT-TEMP", and a closing backslash.
                        if (sDicPVType.ContainsKey(sOrderVal)) {
                            if (sDicPVType.TryGetValue(sOrderVal, out sFoundVal)) {
                                sScreenStat = "\\ CONTROLLERS CONTROL-NAME = " + sControlValue + " " + sFoundVal + " " + "\\ ";
                            }
                            else {
                                sScreenStat = "\\ CONTROLLERS CONTROL-NAME = " + sControlValue + " " + "PVTYPE = \"STAGE-TEMP\"" + " " + "\\ ";
                                lstMsgBox.Items.Add("Controllers: Value of Process Variable Type for " + sControlKey + " is defaulted to \"Stage temperature\" .");
                            }
                        }
                        else {
                            // A PVType text that is missing from sDicPVType, including an empty
                            // value, is written as STAGE-TEMP and reported in lstMsgBox. As a
                            // result, every collected line with a non-empty name yields exactly
                            // one statement.
                            sScreenStat = "\\ CONTROLLERS CONTROL-NAME = " + sControlValue + " " + "PVTYPE = \"STAGE-TEMP\"" + " " + "\\ ";
                            lstMsgBox.Items.Add("Controllers: Value of Process Variable Type for " + sControlKey + " is defaulted to \"Stage temperature\".");
                        }
                        sGlobalBlockList.Add(sScreenStat);
                    }
                }
            }

            //Retrive OPHTMode 
            sCollectList.Clear();
            // The OPHTMode pass parses lines the same way as the PVType pass. It skips a line
            // whose value is empty and writes the value as found, with no lookup table and no
            // quotes added.
            str1 = "ContParam(";
            str1 = str1.ToUpper();
            str2 = ").OPHTMode :";
            str2 = str2.ToUpper();
            nLen = sVariableListUpp.Count;
            for (int i = 0; i < nLen; i++) {
                if (sVariableListUpp[i].Contains(str1) && sVariableListUpp[i].Contains(str2)) {
                    sCollectList.Add(sVariableListUpp[i]);
                }
            }
            nLen = sCollectList.Count;
            if (nLen > 0) {
                int nPos1 = 0;
                int nPos2 = 0;
                int nPos3 = 0;
                string sControlKey = "";
                string sControlValue = "";
                string sOrderVal = "";
                string sScreenStat = "";
                for (int i = 0; i < nLen; i++) {
                    nPos1 = sCollectList[i].IndexOf('(');
                    nPos2 = sCollectList[i].IndexOf(')');
                    nPos3 = sCollectList[i].IndexOf(':');
                    sControlKey = sCollectList[i].Substring(nPos1 + 1, (nPos2 - nPos1 - 1));
                    sControlKey = sControlKey.Trim();
                    sOrderVal = sCollectList[i].Substring(nPos3 + 1);
                    sOrderVal = sOrderVal.Trim();
                    sOrderVal = sOrderVal.TrimEnd(';');
                    sOrderVal = sOrderVal.Trim();
                    sOrderVal = sOrderVal.Trim('"');
                    if (!string.IsNullOrEmpty(sControlKey) && !string.IsNullOrEmpty(sOrderVal)) {
                        sControlValue = sDicControlLongShort[sControlKey.Trim('"')];
                        sControlValue = '"' + sControlValue + '"';
                        // The value follows OPHTMODE = unchanged, so whatever case and spelling
                        // the upper-cased line carries goes straight into the statement.
                        sScreenStat = "\\ CONTROLLERS CONTROL-NAME = " + sControlValue + " " + "OPHTMODE = " + sOrderVal + " " + "\\ ";
                        sGlobalBlockList.Add(sScreenStat);
                    }
                }
            }
            //Get end stage, start stage and number of stages
            string sEndStage = "";
            string sStartStage = "";
            string sNStages = "";
            // GetNStageESN fills all three strings from the variable list. This method uses only
            // sEndStage and sNStages, both for the PVStage default further down.
            GetNStageESN(ref sVariableListUpp, ref sEndStage, ref sStartStage, ref sNStages);
            string sControlName = "";
            string sContShort = "";
            string sPVtype = "";
            string sContParamVal = "";
            string sScreen = "";
            bool bPVTempStat = false;
            // The keys are the unquoted short names of controllers whose PV code is a
            // temperature-type code, each with the value Y. The PVmin and PVmax passes look up
            // this dictionary to decide whether to add PVMINTEMP and PVMAXTEMP statements.
            var sControlShortForTempDic = new Dictionary<string, string>();
            // The loop runs once for each mapped controller, in dictionary enumeration order, and
            // finds that controller's lines by full name instead of scanning the whole list.
            // Unlike the other passes, the statements here use the short name without surrounding
            // quotes.
            foreach (var myDicControlLS in sDicControlLongShort) {
                sControlName = myDicControlLS.Key; //control name
                sContShort = myDicControlLS.Value; ////shortcut
                bPVTempStat = false;
                str2 = "ContParam(\"" + sControlName + "\").PVType :";
                // The sPVtype, sContParamVal and str2 values are reused from one iteration to the
                // next. Their state depends on FindLineVal setting the output even when nothing is
                // found.
                FindLineVal(ref sVariableListUpp, ref str2, ref sPVtype);
                if (!string.IsNullOrEmpty(sPVtype)) {
                    if (sDicPVType.ContainsKey(sPVtype)) {
                        // TryGetValue writes into str2, replacing the search text with the clause,
                        // which is then cut down to the bare code. For example, POT TEMPERATURE
                        // gives PVTYPE = "POT-TEMP", then POT-TEMP; that code appears in the list
                        // below and sets bPVTempStat.
                        if (sDicPVType.TryGetValue(sPVtype, out str2)) {
                            str2 = str2.Replace("PVTYPE = ", "");
                            str2 = str2.Trim();
                            str2 = str2.Trim('"');
                            // The ten codes tested here are the ones ending in TEMP or DELT. Duty,
                            // flow, fraction, level, holdup, pressure and RR codes leave the flag
                            // false, and so does an empty or unknown PVType.
                            if (str2 == "COND-TEMP" || str2 == "POT-TEMP" || str2 == "STAGE-TEMP" ||
                                str2 == "COND2-TEMP" || str2 == "COIL-DELT" ||
                                str2 == "EX-CDELT" || str2 == "COIL-HDELT" ||
                                str2 == "EX-HDELT" || str2 == "JACK-CDELT" ||
                                str2 == "JACK-HDELT") {
                                bPVTempStat = true;
                            }

                        }
                    }
                }
                //Set Point
                str2 = "Cont(\"" + sControlName + "\").SP :";
                FindLineVal(ref sVariableListUpp, ref str2, ref sContParamVal);
                // A missing set point is replaced by 50., so the branch below always runs. CONT-SP
                // is therefore written for every mapped controller, and a check note is posted in
                // every case.
                if (string.IsNullOrEmpty(sContParamVal)) {
                    sContParamVal = "50.";
                }
                if (!string.IsNullOrEmpty(sContParamVal)) {
                    sContParamVal = TrancateTo18(sContParamVal);
                    // The value is passed through TrancateTo18 and followed by the fixed text <0>
                    // <0>. The range and gain passes further down build their values the same way.
                    sScreen = "\\ CONTROLLERS CONTROL-NAME = " + sContShort + " CONT-SP = " + sContParamVal + " <0> <0> " + "\\ ";
                    sGlobalBlockList.Add(sScreen);
                    // For temperature-type PVs the same value is repeated as CONT-SPTEMP. The
                    // dictionary is keyed by short name, so Add throws if two long names share one
                    // short name and both are temperature-type.
                    if (bPVTempStat) {
                        sScreen = "\\ CONTROLLERS CONTROL-NAME = " + sContShort + " CONT-SPTEMP = " + sContParamVal + " <0> <0> " + "\\ ";
                        sGlobalBlockList.Add(sScreen);
                        sControlShortForTempDic.Add(sContShort, "Y");
                    }
                    string sCheckCtrName = "";
                    // The note shows only the short name when it equals the long name, and
                    // short/long otherwise, so the user can find the controller under either name.
                    if (sContShort == sControlName) {
                        sCheckCtrName = sContShort;
                    }
                    else {
                        sCheckCtrName = sContShort + "/" + sControlName;
                    }
                    lstMsgBox.Items.Add("Controllers: Check Value of Set Point for " + sCheckCtrName + ".");
                }

                // PVComp and PVPhase are written only when found. Their values go into the
                // statement raw, with no truncation and no added quotes.
                str2 = "ContParam(\"" + sControlName + "\").PVComp :";
                FindLineVal(ref sVariableListUpp, ref str2, ref sContParamVal);
                if (!string.IsNullOrEmpty(sContParamVal)) {
                    sScreen = "\\ CONTROLLERS CONTROL-NAME = " + sContShort + " PVCOMP = " + sContParamVal + " " + "\\ ";
                    sGlobalBlockList.Add(sScreen);
                }
                str2 = "ContParam(\"" + sControlName + "\").PVPhase :";
                FindLineVal(ref sVariableListUpp, ref str2, ref sContParamVal);
                if (!string.IsNullOrEmpty(sContParamVal)) {
                    sScreen = "\\ CONTROLLERS CONTROL-NAME = " + sContShort + " PVPHASE = " + sContParamVal + " " + "\\ ";
                    sGlobalBlockList.Add(sScreen);
                }

                str2 = "ContParam(\"" + sControlName + "\").PVStage :";
                FindLineVal(ref sVariableListUpp, ref str2, ref sContParamVal);

                // Parsed freshly for each controller, but it depends only on sNStages, so the
                // result is the same every time. A non-numeric stage count leaves 0, which disables the
                // default.
                int nNStages = 0;
                int nTemp = 0;
                if (int.TryParse(sNStages, out nTemp)) {
                    nNStages = nTemp;
                }
                // With no PVStage given and a stage count above 2, the stage defaults to the
                // end stage (N - 1) from GetNStageESN. For example, NStage : 10 writes
                // PVSTAGE = 9.
                if (string.IsNullOrEmpty(sContParamVal) && nNStages > 2) {
                    sContParamVal = sEndStage;
                }

                // With neither a PVStage line nor the end-stage default, no PVSTAGE statement is
                // written for this controller.
                if (!string.IsNullOrEmpty(sContParamVal)) {
                    sScreen = "\\ CONTROLLERS CONTROL-NAME = " + sContShort + " PVSTAGE = " + sContParamVal + " " + "\\ ";
                    sGlobalBlockList.Add(sScreen);
                }
            }


            //Retrive OPCharge 
            sCollectList.Clear();
            // In the OPCharge pass the value is a stream long name. It is converted through the
            // shared sDicStreamLongToShort map, which must already be filled when this method
            // runs. A value not in that map, including an empty one, is skipped without any note.
            str1 = "ContParam(";
            str1 = str1.ToUpper();
            str2 = ").OPCharge :";
            str2 = str2.ToUpper();
            nLen = sVariableListUpp.Count;
            for (int i = 0; i < nLen; i++) {
                if (sVariableListUpp[i].Contains(str1) && sVariableListUpp[i].Contains(str2)) {
                    sCollectList.Add(sVariableListUpp[i]);
                }
            }
            nLen = sCollectList.Count;
            if (nLen > 0) {
                int nPos1 = 0;
                int nPos2 = 0;
                int nPos3 = 0;
                string sControlKey = "";
                string sControlValue = "";
                string sOrderVal = "";
                string sShortVal = "";
                string sScreenStat = "";
                for (int i = 0; i < nLen; i++) {
                    nPos1 = sCollectList[i].IndexOf('(');
                    nPos2 = sCollectList[i].IndexOf(')');
                    nPos3 = sCollectList[i].IndexOf(':');
                    sControlKey = sCollectList[i].Substring(nPos1 + 1, (nPos2 - nPos1 - 1));
                    sControlKey = sControlKey.Trim();
                    sOrderVal = sCollectList[i].Substring(nPos3 + 1);
                    sOrderVal = sOrderVal.Trim();
                    sOrderVal = sOrderVal.TrimEnd(';');
                    sOrderVal = sOrderVal.Trim();
                    sOrderVal = sOrderVal.Trim('"');
                    if (!string.IsNullOrEmpty(sControlKey) && sDicStreamLongToShort.ContainsKey(sOrderVal)) {
                        sControlValue = sDicControlLongShort[sControlKey.Trim('"')];
                        sControlValue = '"' + sControlValue + '"';
                        sShortVal = sDicStreamLongToShort[sOrderVal];
                        // The ! and # in the template are replaced by the quoted controller short
                        // name and the stream short name. Here the block name is written as
                        // "CONTROLLERS" in quotes, unlike in the other statements.
                        sScreenStat = "\\ \"CONTROLLERS\" CONTROL-NAME = ! OPCHARGE = # \\ ";
                        sScreenStat = sScreenStat.Replace("!", sControlValue);
                        sScreenStat = sScreenStat.Replace("#", sShortVal);
                        sGlobalBlockList.Add(sScreenStat);
                    }
                }
            }

            // Maps upper-cased output location texts to OPLOC clauses. The keys must stay distinct
            // because Add throws on a repeated key.
            var sOpLocDic = new Dictionary<string, string>();
            sOpLocDic.Add("CHARGE STREAM", "OPLOC = \"CHARGE-STRM\"");
            sOpLocDic.Add("COILS", "OPLOC = COILS");
            sOpLocDic.Add("CONDENSER", "OPLOC = CONDENSER");
            sOpLocDic.Add("REFLUX SPLITTER", "OPLOC = SPLITTER");
            sOpLocDic.Add("SIDE DRAW", "OPLOC = \"SIDE-DRAW\"");
            sOpLocDic.Add("JACKET", "OPLOC = JACKET");
            sOpLocDic.Add("2ND CONDENSER", "OPLOC = CONDENSER2");
            sOpLocDic.Add("POT", "OPLOC = POT");
            sOpLocDic.Add("EXTERNAL EXCHANGER", "OPLOC = EXCHANGER");

            //Retrive OPLoc
            str1 = "ContParam(";
            str1 = str1.ToUpper();
            str2 = ").OPLoc :";
            str2 = str2.ToUpper();
            sCollectList.Clear();
            nLen = sVariableListUpp.Count;
            for (int i = 0; i < nLen; i++) {
                if (sVariableListUpp[i].Contains(str1) && sVariableListUpp[i].Contains(str2)) {
                    sCollectList.Add(sVariableListUpp[i]);
                }
            }
            nLen = sCollectList.Count;
            if (nLen > 0) {
                int nPos1 = 0;
                int nPos2 = 0;
                int nPos3 = 0;
                string sControlKey = "";
                string sControlValue = "";
                string sOrderVal = "";
                string sOpLocVal = "";
                for (int i = 0; i < nLen; i++) {
                    nPos1 = sCollectList[i].IndexOf('(');
                    nPos2 = sCollectList[i].IndexOf(')');
                    nPos3 = sCollectList[i].IndexOf(':');
                    sControlKey = sCollectList[i].Substring(nPos1 + 1, (nPos2 - nPos1 - 1));
                    sControlKey = sControlKey.Trim();
                    sOrderVal = sCollectList[i].Substring(nPos3 + 1);
                    sOrderVal = sOrderVal.Trim();
                    sOrderVal = sOrderVal.TrimEnd(';');
                    sOrderVal = sOrderVal.Trim();
                    sOrderVal = sOrderVal.Trim('"');
                    string sScreening = "";
                    if (!string.IsNullOrEmpty(sControlKey)) {
                        sControlValue = sDicControlLongShort[sControlKey.Trim('"')];
                        sControlValue = '"' + sControlValue + '"';
                        // A known location adds one OPLOC statement. An unknown or empty location
                        // adds nothing and posts a note that names the controller as it appears in
                        // the line, quotes included.
                        if (sOpLocDic.ContainsKey(sOrderVal)) {
                            if (sOpLocDic.TryGetValue(sOrderVal, out sScreening)) {
                                sOpLocVal = "\\ CONTROLLERS CONTROL-NAME = " + sControlValue + " " + sScreening + " " + "\\ ";
                                sGlobalBlockList.Add(sOpLocVal);
                            }
                            else {
                                lstMsgBox.Items.Add("Controllers: Value of Output Location Type for " + sControlKey + " is not defined.");
                            }
                        }
                        else {
                            lstMsgBox.Items.Add("Controllers: Value of Output Location Type for " + sControlKey + " is not defined.");
                        }
                    }
                }
            }

            //Retrive OPType
            var sOpTypeDic = new Dictionary<string, string>();
            sOpTypeDic.Add("REFLUX RATIO", "OPTYPE = RFXRATIO");
            sOpTypeDic.Add("MOLE FLOW RATE", "OPTYPE = OPMLFLOW");
            sOpTypeDic.Add("MEDIUM TEMPERATURE", "OPTYPE = OPMDTEMP");
            sOpTypeDic.Add("PRESSURE", "OPTYPE = PRESSURE");
            sOpTypeDic.Add("TEMPERATURE", "OPTYPE = TEMPERTURE");
            sOpTypeDic.Add("DUTY", "OPTYPE = DUTY");
            sOpTypeDic.Add("MEDIUM INLET TEMPERATURE", "OPTYPE = MDINTEMP");
            sOpTypeDic.Add("SUBCOOLED TEMPERATURE", "OPTYPE = SUBCTEMP");
            sOpTypeDic.Add("DEGREE OF SUBCOOLING", "OPTYPE = SUBCOOLING");
            sOpTypeDic.Add("STEAM PRESSURE", "OPTYPE = STMPRES");
            sOpTypeDic.Add("DISTILLATE MOLE FLOW RATE", "OPTYPE = MOLE-D");
            sOpTypeDic.Add("REFLUX MOLE FLOW RATE", "OPTYPE = RMOLEFLOW");
            sOpTypeDic.Add("MEDIUM MASS FLOW RATE", "OPTYPE = MDMSFLRT");
            sOpTypeDic.Add("STEAM MASS FLOW RATE", "OPTYPE = STMFRATE");
            sOpTypeDic.Add("COOLANT MASS FLOW RATE", "OPTYPE = CLMSFLOW");
            sOpTypeDic.Add("MASS FLOW RATE", "OPTYPE = MSFLRATE");
            sOpTypeDic.Add("DISTILLATE MASS FLOW RATE", "OPTYPE = DMASSFLOW");
            sOpTypeDic.Add("REFLUX MASS FLOW RATE", "OPTYPE = RMASSFLOW");
            sOpTypeDic.Add("FRACTION VAPORIZED", "OPTYPE = OPFRCVAP");
            sOpTypeDic.Add("MASS BOILUP RATE", "OPTYPE = MASSBOILUP");
            sOpTypeDic.Add("MOLE BOILUP RATE", "OPTYPE = MOLEBOILUP");

            str1 = "ContParam(";
            str1 = str1.ToUpper();
            str2 = ").OPType :";
            str2 = str2.ToUpper();
            sCollectList.Clear();
            nLen = sVariableListUpp.Count;
            for (int i = 0; i < nLen; i++) {
                if (sVariableListUpp[i].Contains(str1) && sVariableListUpp[i].Contains(str2)) {
                    sCollectList.Add(sVariableListUpp[i]);
                }
            }
            nLen = sCollectList.Count;
            if (nLen > 0) {
                int nPos1 = 0;
                int nPos2 = 0;
                int nPos3 = 0;
                string sControlKey = "";
                string sControlValue = "";
                string sOrderVal = "";
                string sOpTypeVal = "";
                for (int i = 0; i < nLen; i++) {
                    nPos1 = sCollectList[i].IndexOf('(');
                    nPos2 = sCollectList[i].IndexOf(')');
                    nPos3 = sCollectList[i].IndexOf(':');
                    sControlKey = sCollectList[i].Substring(nPos1 + 1, (nPos2 - nPos1 - 1));
                    sControlKey = sControlKey.Trim();
                    sOrderVal = sCollectList[i].Substring(nPos3 + 1);
                    sOrderVal = sOrderVal.Trim();
                    sOrderVal = sOrderVal.TrimEnd(';');
                    sOrderVal = sOrderVal.Trim();
                    sOrderVal = sOrderVal.Trim('"');
                    string sScreening = "";
                    if (!string.IsNullOrEmpty(sControlKey)) {
                        sControlValue = sDicControlLongShort[sControlKey.Trim('"')];
                        sControlValue = '"' + sControlValue + '"';
                        // Handled like OPLoc: an exact match adds one OPTYPE statement, and any
                        // other value, empty included, only posts a note.
                        if (sOpTypeDic.ContainsKey(sOrderVal)) {
                            if (sOpTypeDic.TryGetValue(sOrderVal, out sScreening)) {
                                sOpTypeVal = "\\ CONTROLLERS CONTROL-NAME = " + sControlValue + " " + sScreening + " " + "\\ ";
                                sGlobalBlockList.Add(sOpTypeVal);
                            }
                            else {
                                lstMsgBox.Items.Add("Controllers: Value of Output Location Type for " + sControlKey + " is not defined.");
                            }
                        }
                        else {
                            lstMsgBox.Items.Add("Controllers: Value of Output Location Type for " + sControlKey + " is not defined.");
                        }
                    }
                }
            }


            //Retrive "Action"
            sCollectList.Clear();
            // From here on the passes scan Cont( lines instead of ContParam( lines. CONTPARAM(
            // does not contain CONT(, because PARAM sits between CONT and the parenthesis, so the
            // two kinds of line never get mixed up.
            str1 = "Cont(";
            str1 = str1.ToUpper();
            str2 = ").Action :";
            str2 = str2.ToUpper();
            nLen = sVariableListUpp.Count;
            for (int i = 0; i < nLen; i++) {
                if (sVariableListUpp[i].Contains(str1) && sVariableListUpp[i].Contains(str2)) {
                    sCollectList.Add(sVariableListUpp[i]);
                }
            }
            nLen = sCollectList.Count;
            if (nLen > 0) {
                int nPos1 = 0;
                int nPos2 = 0;
                int nPos3 = 0;
                string sControlKey = "";
                string sControlValue = "";
                string sOrderVal = "";
                string sScreenStat = "";
                for (int i = 0; i < nLen; i++) {
                    nPos1 = sCollectList[i].IndexOf('(');
                    nPos2 = sCollectList[i].IndexOf(')');
                    nPos3 = sCollectList[i].IndexOf(':');
                    sControlKey = sCollectList[i].Substring(nPos1 + 1, (nPos2 - nPos1 - 1));
                    sControlKey = sControlKey.Trim();
                    sOrderVal = sCollectList[i].Substring(nPos3 + 1);
                    sOrderVal = sOrderVal.Trim();
                    sOrderVal = sOrderVal.TrimEnd(';');
                    sOrderVal = sOrderVal.Trim();
                    sOrderVal = sOrderVal.Trim('"');
                    // An empty Action defaults to DIRECT. A line such as CONT("TC1").ACTION : "";
                    // therefore still writes ACTION = DIRECT.
                    if (string.IsNullOrEmpty(sOrderVal)) {
                        sOrderVal = "DIRECT";
                    }
                    if (!string.IsNullOrEmpty(sControlKey) && !string.IsNullOrEmpty(sOrderVal)) {
                        sControlValue = sDicControlLongShort[sControlKey.Trim('"')];
                        sControlValue = '"' + sControlValue + '"';
                        sScreenStat = "\\ CONTROLLERS CONTROL-NAME = " + sControlValue + " " + "ACTION = " + sOrderVal + " " + "\\ ";
                        sGlobalBlockList.Add(sScreenStat);
                    }
                }
            }

            //Retrive"PVTrack"
            sCollectList.Clear();
            str1 = "Cont(";
            str1 = str1.ToUpper();
            str2 = ").PVTrack :";
            str2 = str2.ToUpper();
            nLen = sVariableListUpp.Count;
            for (int i = 0; i < nLen; i++) {
                if (sVariableListUpp[i].Contains(str1) && sVariableListUpp[i].Contains(str2)) {
                    sCollectList.Add(sVariableListUpp[i]);
                }
            }
            nLen = sCollectList.Count;
            if (nLen > 0) {
                int nPos1 = 0;
                int nPos2 = 0;
                int nPos3 = 0;
                string sControlKey = "";
                string sControlValue = "";
                string sOrderVal = "";
                string sScreenStat = "";
                for (int i = 0; i < nLen; i++) {
                    nPos1 = sCollectList[i].IndexOf('(');
                    nPos2 = sCollectList[i].IndexOf(')');
                    nPos3 = sCollectList[i].IndexOf(':');
                    sControlKey = sCollectList[i].Substring(nPos1 + 1, (nPos2 - nPos1 - 1));
                    sControlKey = sControlKey.Trim();
                    sOrderVal = sCollectList[i].Substring(nPos3 + 1);
                    sOrderVal = sOrderVal.Trim();
                    sOrderVal = sOrderVal.TrimEnd(';');
                    sOrderVal = sOrderVal.Trim();
                    sOrderVal = sOrderVal.Trim('"');
                    // An empty PVTrack defaults to NO, so every PVTrack line with a non-empty name
                    // produces a statement.
                    if (string.IsNullOrEmpty(sOrderVal)) {
                        sOrderVal = "NO";
                    }
                    if (!string.IsNullOrEmpty(sControlKey) && !string.IsNullOrEmpty(sOrderVal)) {
                        sControlValue = sDicControlLongShort[sControlKey.Trim('"')];
                        sControlValue = '"' + sControlValue + '"';
                        sScreenStat = "\\ CONTROLLERS CONTROL-NAME = " + sControlValue + " " + "PVTRACK = " + sOrderVal + " " + "\\ ";
                        sGlobalBlockList.Add(sScreenStat);
                    }
                }
            }


            //Retrive"Cascade"
            sCollectList.Clear();
            str1 = "Cont(";
            str1 = str1.ToUpper();
            str2 = ").Cascade :";
            str2 = str2.ToUpper();
            nLen = sVariableListUpp.Count;
            for (int i = 0; i < nLen; i++) {
                if (sVariableListUpp[i].Contains(str1) && sVariableListUpp[i].Contains(str2)) {
                    sCollectList.Add(sVariableListUpp[i]);
                }
            }
            nLen = sCollectList.Count;
            if (nLen > 0) {
                int nPos1 = 0;
                int nPos2 = 0;
                int nPos3 = 0;
                string sControlKey = "";
                string sControlValue = "";
                string sOrderVal = "";
                string sScreenStat = "";
                for (int i = 0; i < nLen; i++) {
                    nPos1 = sCollectList[i].IndexOf('(');
                    nPos2 = sCollectList[i].IndexOf(')');
                    nPos3 = sCollectList[i].IndexOf(':');
                    sControlKey = sCollectList[i].Substring(nPos1 + 1, (nPos2 - nPos1 - 1));
                    sControlKey = sControlKey.Trim();
                    sOrderVal = sCollectList[i].Substring(nPos3 + 1);
                    sOrderVal = sOrderVal.Trim();
                    sOrderVal = sOrderVal.TrimEnd(';');
                    sOrderVal = sOrderVal.Trim();
                    sOrderVal = sOrderVal.Trim('"');
                    // An empty Cascade defaults to 0., which is written as CASCADE = 0. for that
                    // controller.
                    if (string.IsNullOrEmpty(sOrderVal)) {
                        sOrderVal = "0.";
                    }
                    if (!string.IsNullOrEmpty(sControlKey) && !string.IsNullOrEmpty(sOrderVal)) {
                        sControlValue = sDicControlLongShort[sControlKey.Trim('"')];
                        sControlValue = '"' + sControlValue + '"';
                        sScreenStat = "\\ CONTROLLERS CONTROL-NAME = " + sControlValue + " " + "CASCADE = " + sOrderVal + " " + "\\ ";
                        sGlobalBlockList.Add(sScreenStat);
                    }
                }
            }

            // This count is taken after the per-controller loop has finished filling the
            // dictionary. A count of zero lets the PVmin and PVmax passes skip the temperature
            // lookup altogether.
            int nTotalTCount = sControlShortForTempDic.Count;

            //Retrive"PVmin"
            sCollectList.Clear();
            str1 = "Cont(";
            str1 = str1.ToUpper();
            str2 = ").PVmin :";
            str2 = str2.ToUpper();
            nLen = sVariableListUpp.Count;
            for (int i = 0; i < nLen; i++) {
                if (sVariableListUpp[i].Contains(str1) && sVariableListUpp[i].Contains(str2)) {
                    sCollectList.Add(sVariableListUpp[i]);
                }
            }
            nLen = sCollectList.Count;
            if (nLen > 0) {
                int nPos1 = 0;
                int nPos2 = 0;
                int nPos3 = 0;
                string sControlKey = "";
                string sControlValue = "";
                string sOrderVal = "";
                string sScreenStat = "";
                for (int i = 0; i < nLen; i++) {
                    nPos1 = sCollectList[i].IndexOf('(');
                    nPos2 = sCollectList[i].IndexOf(')');
                    nPos3 = sCollectList[i].IndexOf(':');
                    sControlKey = sCollectList[i].Substring(nPos1 + 1, (nPos2 - nPos1 - 1));
                    sControlKey = sControlKey.Trim();
                    sOrderVal = sCollectList[i].Substring(nPos3 + 1);
                    sOrderVal = sOrderVal.Trim();
                    sOrderVal = sOrderVal.TrimEnd(';');
                    sOrderVal = sOrderVal.Trim();
                    sOrderVal = sOrderVal.Trim('"');
                    string sChangedValue = "";
                    // Lines with an empty value are skipped. The value is truncated by
                    // TrancateTo18 before it is written, and the same truncated value is reused
                    // for PVMINTEMP.
                    if (!string.IsNullOrEmpty(sControlKey) && !string.IsNullOrEmpty(sOrderVal)) {
                        sControlValue = sDicControlLongShort[sControlKey.Trim('"')];
                        sControlValue = '"' + sControlValue + '"';
                        sOrderVal = TrancateTo18(sOrderVal);
                        sScreenStat = "\\ CONTROLLERS CONTROL-NAME = " + sControlValue + " " + "PVMIN = " + sOrderVal + " <0> <0> " + "\\ ";
                        sGlobalBlockList.Add(sScreenStat);
                        if (nTotalTCount > 0) {
                            // The quotes are trimmed because sControlShortForTempDic is keyed by
                            // the bare short name, while sControlValue carries quotes.
                            sChangedValue = sControlValue.Trim('"');
                            if (sControlShortForTempDic.ContainsKey(sChangedValue)) {
                                // TryGetValue overwrites str1, the scan prefix, with Y. The next
                                // pass reassigns str1 before it scans, so keep that reassignment
                                // if the passes are ever reordered.
                                if (sControlShortForTempDic.TryGetValue(sChangedValue, out str1)) {
                                    if (str1 == "Y") {
                                        sScreenStat = "\\ CONTROLLERS CONTROL-NAME = " + sControlValue + " " + "PVMINTEMP = " + sOrderVal + " <0> <0> " + "\\ ";
                                        sGlobalBlockList.Add(sScreenStat);
                                    }
                                }
                            }
                        }
                        string sCheckCtrName = "";
                        // Both sides keep their quotes in this comparison. The note therefore
                        // shows a single quoted name when the short and long names match, and
                        // "short"/"long" otherwise.
                        if (sControlValue == sControlKey) {
                            sCheckCtrName = sControlValue;
                        }
                        else {
                            sCheckCtrName = sControlValue + "/" + sControlKey;
                        }
                        lstMsgBox.Items.Add("Controllers: Check value of PV Range minimum for " + sCheckCtrName + ".");
                    }
                }
            }

            //Retrive"PVmax"
            sCollectList.Clear();
            // The PVmax pass mirrors PVmin. It adds PVMAXTEMP only for temperature-type
            // controllers and posts a check note for every line it writes.
            str1 = "Cont(";
            str1 = str1.ToUpper();
            str2 = ").PVmax :";
            str2 = str2.ToUpper();
            nLen = sVariableListUpp.Count;
            for (int i = 0; i < nLen; i++) {
                if (sVariableListUpp[i].Contains(str1) && sVariableListUpp[i].Contains(str2)) {
                    sCollectList.Add(sVariableListUpp[i]);
                }
            }
            nLen = sCollectList.Count;
            if (nLen > 0) {
                int nPos1 = 0;
                int nPos2 = 0;
                int nPos3 = 0;
                string sControlKey = "";
                string sControlValue = "";
                string sOrderVal = "";
                string sScreenStat = "";
                for (int i = 0; i < nLen; i++) {
                    nPos1 = sCollectList[i].IndexOf('(');
                    nPos2 = sCollectList[i].IndexOf(')');
                    nPos3 = sCollectList[i].IndexOf(':');
                    sControlKey = sCollectList[i].Substring(nPos1 + 1, (nPos2 - nPos1 - 1));
                    sControlKey = sControlKey.Trim();
                    sOrderVal = sCollectList[i].Substring(nPos3 + 1);
                    sOrderVal = sOrderVal.Trim();
                    sOrderVal = sOrderVal.TrimEnd(';');
                    sOrderVal = sOrderVal.Trim();
                    sOrderVal = sOrderVal.Trim('"');
                    string sChangedValue = "";
                    if (!string.IsNullOrEmpty(sControlKey) && !string.IsNullOrEmpty(sOrderVal)) {
                        sControlValue = sDicControlLongShort[sControlKey.Trim('"')];
                        sControlValue = '"' + sControlValue + '"';
                        sOrderVal = TrancateTo18(sOrderVal);
                        sScreenStat = "\\ CONTROLLERS CONTROL-NAME = " + sControlValue + " " + "PVMAX = " + sOrderVal + " <0> <0> " + "\\ ";
                        sGlobalBlockList.Add(sScreenStat);
                        if (nTotalTCount > 0) {
                            sChangedValue = sControlValue.Trim('"');
                            if (sControlShortForTempDic.ContainsKey(sChangedValue)) {
                                if (sControlShortForTempDic.TryGetValue(sChangedValue, out str1)) {
                                    if (str1 == "Y") {
                                        sScreenStat = "\\ CONTROLLERS CONTROL-NAME = " + sControlValue + " " + "PVMAXTEMP = " + sOrderVal + " <0> <0> " + "\\ ";
                                        sGlobalBlockList.Add(sScreenStat);
                                    }
                                }
                            }
                        }
                        string sCheckCtrName = "";
                        if (sControlValue == sControlKey) {
                            sCheckCtrName = sControlValue;
                        }
                        else {
                            sCheckCtrName = sControlValue + "/" + sControlKey;
                        }
                        lstMsgBox.Items.Add("Controllers: Check value of PV Range maximum for " + sCheckCtrName + ".");
                    }
                }
            }

            //Retrive"OPmin"
            sCollectList.Clear();
            str1 = "Cont(";
            str1 = str1.ToUpper();
            str2 = ").OPmin :";
            str2 = str2.ToUpper();
            nLen = sVariableListUpp.Count;
            for (int i = 0; i < nLen; i++) {
                if (sVariableListUpp[i].Contains(str1) && sVariableListUpp[i].Contains(str2)) {
                    sCollectList.Add(sVariableListUpp[i]);
                }
            }
            nLen = sCollectList.Count;
            if (nLen > 0) {
                int nPos1 = 0;
                int nPos2 = 0;
                int nPos3 = 0;
                string sControlKey = "";
                string sControlValue = "";
                string sOrderVal = "";
                string sScreenStat = "";
                for (int i = 0; i < nLen; i++) {
                    nPos1 = sCollectList[i].IndexOf('(');
                    nPos2 = sCollectList[i].IndexOf(')');
                    nPos3 = sCollectList[i].IndexOf(':');
                    sControlKey = sCollectList[i].Substring(nPos1 + 1, (nPos2 - nPos1 - 1));
                    sControlKey = sControlKey.Trim();
                    sOrderVal = sCollectList[i].Substring(nPos3 + 1);
                    sOrderVal = sOrderVal.Trim();
                    sOrderVal = sOrderVal.TrimEnd(';');
                    sOrderVal = sOrderVal.Trim();
                    sOrderVal = sOrderVal.Trim('"');
                    if (!string.IsNullOrEmpty(sControlKey) && !string.IsNullOrEmpty(sOrderVal)) {
                        double dOPMin = 0.0;
                        // A value that parses as a negative number is replaced by 0.0, with a
                        // warning that quotes the whole upper-cased line. A non-numeric value, or
                        // a number of 0 or more, passes unchanged. For example, -5 becomes OPMIN =
                        // 0.0, while ABC is written as ABC.
                        if (double.TryParse(sOrderVal, out dOPMin) && dOPMin < 0.0) {
                            lstMsgBox.Items.Add("Warning : Value of variable " + sCollectList[i] + " has been changed to 0.0 (default).");
                            sOrderVal = "0.0";
                        }
                        sControlValue = sDicControlLongShort[sControlKey.Trim('"')];
                        sControlValue = '"' + sControlValue + '"';
                        sOrderVal = TrancateTo18(sOrderVal);
                        sScreenStat = "\\ CONTROLLERS CONTROL-NAME = " + sControlValue + " " + "OPMIN = " + sOrderVal + " <0> <0> " + "\\ ";
                        sGlobalBlockList.Add(sScreenStat);

                        string sCheckCtrName = "";
                        if (sControlValue == sControlKey) {
                            sCheckCtrName = sControlValue;
                        }
                        else {
                            sCheckCtrName = sControlValue + "/" + sControlKey;
                        }
                        lstMsgBox.Items.Add("Controllers: Check value of OP Range minimum for " + sCheckCtrName + ".");
                    }
                }
            }

            //Retrive"OPmax"
            sCollectList.Clear();
            // The OPmax pass has no bound check. The value is truncated and written, and a check
            // note follows.
            str1 = "Cont(";
            str1 = str1.ToUpper();
            str2 = ").OPmax :";
            str2 = str2.ToUpper();
            nLen = sVariableListUpp.Count;
            for (int i = 0; i < nLen; i++) {
                if (sVariableListUpp[i].Contains(str1) && sVariableListUpp[i].Contains(str2)) {
                    sCollectList.Add(sVariableListUpp[i]);
                }
            }
            nLen = sCollectList.Count;
            if (nLen > 0) {
                int nPos1 = 0;
                int nPos2 = 0;
                int nPos3 = 0;
                string sControlKey = "";
                string sControlValue = "";
                string sOrderVal = "";
                string sScreenStat = "";
                for (int i = 0; i < nLen; i++) {
                    nPos1 = sCollectList[i].IndexOf('(');
                    nPos2 = sCollectList[i].IndexOf(')');
                    nPos3 = sCollectList[i].IndexOf(':');
                    sControlKey = sCollectList[i].Substring(nPos1 + 1, (nPos2 - nPos1 - 1));
                    sControlKey = sControlKey.Trim();
                    sOrderVal = sCollectList[i].Substring(nPos3 + 1);
                    sOrderVal = sOrderVal.Trim();
                    sOrderVal = sOrderVal.TrimEnd(';');
                    sOrderVal = sOrderVal.Trim();
                    sOrderVal = sOrderVal.Trim('"');
                    if (!string.IsNullOrEmpty(sControlKey) && !string.IsNullOrEmpty(sOrderVal)) {
                        sControlValue = sDicControlLongShort[sControlKey.Trim('"')];
                        sControlValue = '"' + sControlValue + '"';
                        sOrderVal = TrancateTo18(sOrderVal);
                        sScreenStat = "\\ CONTROLLERS CONTROL-NAME = " + sControlValue + " " + "OPMAX = " + sOrderVal + " <0> <0> " + "\\ ";
                        sGlobalBlockList.Add(sScreenStat);

                        string sCheckCtrName = "";
                        if (sControlValue == sControlKey) {
                            sCheckCtrName = sControlValue;
                        }
                        else {
                            sCheckCtrName = sControlValue + "/" + sControlKey;
                        }
                        lstMsgBox.Items.Add("Controllers: Check value of OP Range maximum for " + sCheckCtrName + ".");
                    }
                }
            }

            //Retrive"Gain"
            sCollectList.Clear();
            // Gain is written with the same <0> <0> suffix as the range values, and this pass
            // posts no note.
            str1 = "Cont(";
            str1 = str1.ToUpper();
            str2 = ").Gain :";
            str2 = str2.ToUpper();
            nLen = sVariableListUpp.Count;
            for (int i = 0; i < nLen; i++) {
                if (sVariableListUpp[i].Contains(str1) && sVariableListUpp[i].Contains(str2)) {
                    sCollectList.Add(sVariableListUpp[i]);
                }
            }
            nLen = sCollectList.Count;
            if (nLen > 0) {
                int nPos1 = 0;
                int nPos2 = 0;
                int nPos3 = 0;
                string sControlKey = "";
                string sControlValue = "";
                string sOrderVal = "";
                string sScreenStat = "";
                for (int i = 0; i < nLen; i++) {
                    nPos1 = sCollectList[i].IndexOf('(');
                    nPos2 = sCollectList[i].IndexOf(')');
                    nPos3 = sCollectList[i].IndexOf(':');
                    sControlKey = sCollectList[i].Substring(nPos1 + 1, (nPos2 - nPos1 - 1));
                    sControlKey = sControlKey.Trim();
                    sOrderVal = sCollectList[i].Substring(nPos3 + 1);
                    sOrderVal = sOrderVal.Trim();
                    sOrderVal = sOrderVal.TrimEnd(';');
                    sOrderVal = sOrderVal.Trim();
                    sOrderVal = sOrderVal.Trim('"');
                    if (!string.IsNullOrEmpty(sControlKey) && !string.IsNullOrEmpty(sOrderVal)) {
                        sControlValue = sDicControlLongShort[sControlKey.Trim('"')];
                        sControlValue = '"' + sControlValue + '"';
                        sOrderVal = TrancateTo18(sOrderVal);
                        sScreenStat = "\\ CONTROLLERS CONTROL-NAME = " + sControlValue + " " + "GAIN = " + sOrderVal + " <0> <0> " + "\\ ";
                        sGlobalBlockList.Add(sScreenStat);
                    }
                }
            }

            //Retrive"INTEGRALTIME"
            sCollectList.Clear();
            str1 = "Cont(";
            str1 = str1.ToUpper();
            str2 = ").INTEGRALTIME :";
            str2 = str2.ToUpper();
            nLen = sVariableListUpp.Count;
            for (int i = 0; i < nLen; i++) {
                if (sVariableListUpp[i].Contains(str1) && sVariableListUpp[i].Contains(str2)) {
                    sCollectList.Add(sVariableListUpp[i]);
                }
            }
            nLen = sCollectList.Count;
            if (nLen > 0) {
                int nPos1 = 0;
                int nPos2 = 0;
                int nPos3 = 0;
                string sControlKey = "";
                string sControlValue = "";
                string sOrderVal = "";
                string sTimeVal = "";
                string sScreenStat = "";
                for (int i = 0; i < nLen; i++) {
                    nPos1 = sCollectList[i].IndexOf('(');
                    nPos2 = sCollectList[i].IndexOf(')');
                    nPos3 = sCollectList[i].IndexOf(':');
                    sControlKey = sCollectList[i].Substring(nPos1 + 1, (nPos2 - nPos1 - 1));
                    sControlKey = sControlKey.Trim();
                    sOrderVal = sCollectList[i].Substring(nPos3 + 1);
                    sOrderVal = sOrderVal.Trim();
                    sOrderVal = sOrderVal.TrimEnd(';');
                    sOrderVal = sOrderVal.Trim();
                    sOrderVal = sOrderVal.Trim('"');
                    if (!string.IsNullOrEmpty(sControlKey) && !string.IsNullOrEmpty(sOrderVal)) {
                        // GetRowCol("TimeMin") is called once for each written line. Its result is
                        // appended directly after the value, with no space in between, and comes
                        // just before the closing backslash; the <0> <0> suffix is not used here.
                        sTimeVal = GetRowCol("TimeMin");
                        sControlValue = sDicControlLongShort[sControlKey.Trim('"')];
                        sControlValue = '"' + sControlValue + '"';
                        sOrderVal = TrancateTo18(sOrderVal);
                        sScreenStat = "\\ CONTROLLERS CONTROL-NAME = " + sControlValue + " " + "INTEGRALTIME = " + sOrderVal + sTimeVal + "\\ ";
                        sGlobalBlockList.Add(sScreenStat);
                    }
                }
            }

            //Retrive"DERIVTIME"
            sCollectList.Clear();
            // DERIVTIME follows the INTEGRALTIME pattern, including the GetRowCol("TimeMin") text
            // after the value.
            str1 = "Cont(";
            str1 = str1.ToUpper();
            str2 = ").DERIVTIME :";
            str2 = str2.ToUpper();
            nLen = sVariableListUpp.Count;
            for (int i = 0; i < nLen; i++) {
                if (sVariableListUpp[i].Contains(str1) && sVariableListUpp[i].Contains(str2)) {
                    sCollectList.Add(sVariableListUpp[i]);
                }
            }
            nLen = sCollectList.Count;
            if (nLen > 0) {
                int nPos1 = 0;
                int nPos2 = 0;
                int nPos3 = 0;
                string sControlKey = "";
                string sControlValue = "";
                string sOrderVal = "";
                string sTimeVal = "";
                string sScreenStat = "";
                for (int i = 0; i < nLen; i++) {
                    nPos1 = sCollectList[i].IndexOf('(');
                    nPos2 = sCollectList[i].IndexOf(')');
                    nPos3 = sCollectList[i].IndexOf(':');
                    sControlKey = sCollectList[i].Substring(nPos1 + 1, (nPos2 - nPos1 - 1));
                    sControlKey = sControlKey.Trim();
                    sOrderVal = sCollectList[i].Substring(nPos3 + 1);
                    sOrderVal = sOrderVal.Trim();
                    sOrderVal = sOrderVal.TrimEnd(';');
                    sOrderVal = sOrderVal.Trim();
                    sOrderVal = sOrderVal.Trim('"');
                    if (!string.IsNullOrEmpty(sControlKey) && !string.IsNullOrEmpty(sOrderVal)) {
                        sTimeVal = GetRowCol("TimeMin");
                        sControlValue = sDicControlLongShort[sControlKey.Trim('"')];
                        sControlValue = '"' + sControlValue + '"';
                        sOrderVal = TrancateTo18(sOrderVal);
                        sScreenStat = "\\ CONTROLLERS CONTROL-NAME = " + sControlValue + " " + "DERIVTIME = " + sOrderVal + sTimeVal + "\\ ";
                        sGlobalBlockList.Add(sScreenStat);
                    }
                }
            }

            //Retrive"PVFILTER" 
            sCollectList.Clear();
            // PVFILTER is the last pass and is built like INTEGRALTIME. After it the method ends,
            // leaving all its statements in sGlobalBlockList in pass order.
            str1 = "Cont(";
            str1 = str1.ToUpper();
            str2 = ").PVFILTER :";
            str2 = str2.ToUpper();
            nLen = sVariableListUpp.Count;
            for (int i = 0; i < nLen; i++) {
                if (sVariableListUpp[i].Contains(str1) && sVariableListUpp[i].Contains(str2)) {
                    sCollectList.Add(sVariableListUpp[i]);
                }
            }
            nLen = sCollectList.Count;
            if (nLen > 0) {
                int nPos1 = 0;
                int nPos2 = 0;
                int nPos3 = 0;
                string sControlKey = "";
                string sControlValue = "";
                string sOrderVal = "";
                string sTimeVal = "";
                string sScreenStat = "";
                for (int i = 0; i < nLen; i++) {
                    nPos1 = sCollectList[i].IndexOf('(');
                    nPos2 = sCollectList[i].IndexOf(')');
                    nPos3 = sCollectList[i].IndexOf(':');
                    sControlKey = sCollectList[i].Substring(nPos1 + 1, (nPos2 - nPos1 - 1));
                    sControlKey = sControlKey.Trim();
                    sOrderVal = sCollectList[i].Substring(nPos3 + 1);
                    sOrderVal = sOrderVal.Trim();
                    sOrderVal = sOrderVal.TrimEnd(';');
                    sOrderVal = sOrderVal.Trim();
                    sOrderVal = sOrderVal.Trim('"');
                    if (!string.IsNullOrEmpty(sControlKey) && !string.IsNullOrEmpty(sOrderVal)) {
                        sTimeVal = GetRowCol("TimeMin");
                        sControlValue = sDicControlLongShort[sControlKey.Trim('"')];
                        sControlValue = '"' + sControlValue + '"';
                        sOrderVal = TrancateTo18(sOrderVal);
                        sScreenStat = "\\ CONTROLLERS CONTROL-NAME = " + sControlValue + " " + "PVFILTER = " + sOrderVal + sTimeVal + "\\ ";
                        sGlobalBlockList.Add(sScreenStat);
                    }
                }
            }

        }
        #endregion
    }
}
