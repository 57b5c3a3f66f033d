/*
 * Converts model settings read from a source model file into backslash-delimited keyword lines and
 * message-box warnings, working through fields shared across the partial class. CheckDummyString
 * changes sDummyStream until it differs from reserved names and every charge stream's short name.
 * FixSetupPot reads pot settings from a variable list, filling in defaults where a value is
 * missing, and appends keyword lines to a caller-owned block list. FixVariablesWarning rescans the
 * source file for a block's variables that are set inside Task sections and lists them in
 * lstMsgBox. GetSDRInfo gives each stream entry except the dummy an unused SDR name and inserts it
 * into msBkpChargeStreamsLine.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;

namespace ConvBspfToBkp
{
    /// <summary>
    /// Interaction logic for MainWindow.xaml
    /// </summary>
    public partial class MainWindow : Window
    {
        /// <summary>
        /// Builds the set of taken names, then appends an increasing counter to sDummyStream until
        /// it is free. The counter is appended rather than substituted, so if "D" and "D1" are both
        /// taken, "D" becomes "D1" and then "D12".
        /// </summary>
        private void CheckDummyString()
        {
            List<string> sUsedNames = new List<string>();
            sUsedNames.Add("R1");          // RxDataCollector condensor
            sUsedNames.Add("BOT");         // RxDataCollector final receiver

            // Add streams
            int INMtotal = sChargeStreamsINM0_0.Count;
            string sLongCharge = "";
            string sShortCharge = "";
            for (int INMi = 0; INMi < INMtotal; INMi++)
            {
                sLongCharge = sChargeStreamsINM0_0[INMi];
                // The dictionary indexer throws KeyNotFoundException if a charge stream has no
                // short-name entry.
                sShortCharge = sDicStreamLongToShort[sLongCharge];
                sShortCharge = sShortCharge.ToUpper();
                sShortCharge = sShortCharge.Trim();
                sUsedNames.Add(sShortCharge);
            }

            // Modify the string so that it is dummy unique
            int iAddVal = 1;
            // List.Contains uses ordinal, case-sensitive equality, so the upper-casing above only
            // produces a match when sDummyStream is upper case too.
            while (sUsedNames.Contains(sDummyStream))
            {
                sDummyStream = sDummyStream + iAddVal.ToString();
                iAddVal++;
            }
        }

        /// <summary>
        /// Does nothing unless bfPot is set. Each setting follows the same pattern: upper-case the
        /// search key, look it up with FindLineVal, trim the value, substitute a default if it is
        /// empty, and append one keyword line to sGlobalBlockList. Appends happen in a fixed order:
        /// model, duty or temperature, basis, volume, initial condition, vent, vent pressure,
        /// equilibrium, then KLA.
        /// </summary>
        private void FixSetupPot(ref List<string> sVariableListUpp, ref List<string> sGlobalBlockList)
        {
            if (!(bfPot))
            {
                return;
            }

            List<string> sPotVariableList = new List<string>();
            int nVarListTotal = sVariableListUpp.Count;
            for (int i = 0; i < nVarListTotal; i++)
                if (sVariableListUpp[i].Contains("POT.") && ((sVariableListUpp[i].IndexOf("POT.", StringComparison.OrdinalIgnoreCase) == 0)))
                {
                    sPotVariableList.Add(sVariableListUpp[i]);
                }

            // Modeling
            string sFindVar = "Pot.ModelDetail :";
            sFindVar = sFindVar.ToUpper();
            string sReturnVal = "";
            FindLineVal(ref sPotVariableList, ref sFindVar, ref sReturnVal);
            sReturnVal = sReturnVal.Trim();
            if (string.IsNullOrEmpty(sReturnVal))
            {
                sReturnVal = "SHORTCUT";
            }

            // Set Model
            string sBkpLocModelShortCuts = "\\ HEATTRANSFER H-TRANS-MODE = SHORTCUT \\ ";
            string sBkpLocModelDetailed = "\\ HEATTRANSFER H-TRANS-MODE = DETAILED \\ ";
            // An empty value has already become SHORTCUT, but a value other than DETAILED or
            // SHORTCUT adds no model line.
            if (sReturnVal.Equals("DETAILED"))
            {
                sGlobalBlockList.Add(sBkpLocModelDetailed);
            }

            if (sReturnVal.Equals("SHORTCUT"))
            {
                sGlobalBlockList.Add(sBkpLocModelShortCuts);
            } 

            // ThermalSpec
            sFindVar = "Pot.ThermalSpec :";
            sFindVar = sFindVar.ToUpper();
            sReturnVal = "";
            FindLineVal(ref sPotVariableList, ref sFindVar, ref sReturnVal);
            sReturnVal = sReturnVal.Trim();
            if (string.IsNullOrEmpty(sReturnVal))
            {
                sReturnVal = "TEMPERATURE";
            }
            // ThermalSpec defaults to TEMPERATURE, and only DUTY and TEMPERATURE produce a
            // heat-transfer line, so any other value emits neither of the next two lines.
            string sThermalSpec = sReturnVal;

            // Q
            sFindVar = "Pot.QR :";
            sFindVar = sFindVar.ToUpper();
            sReturnVal = "";
            FindLineVal(ref sPotVariableList, ref sFindVar, ref sReturnVal);
            sReturnVal = sReturnVal.Trim();
            if (string.IsNullOrEmpty(sReturnVal))
            {
                sReturnVal = "0.0";
            }
            // QR is always read, but it is used only when the thermal spec is DUTY.
            string sPOT_QR_Val = sReturnVal;

            if (sThermalSpec.Equals("DUTY"))
            {
                // The unit text from GetRowCol is concatenated directly after the truncated
                // number.
                string sUnitRC = GetRowCol("HeatFlow");
                sReturnVal = TrancateTo18(sPOT_QR_Val);
                string sBkpLocDuty = "\\ HEATTRANSFER HT-SPEC = DUTY HT-DUTY = " + sReturnVal + sUnitRC + "\\ ";
                sGlobalBlockList.Add(sBkpLocDuty);
            }

            // TR
            sFindVar = "Pot.TR :";
            sFindVar = sFindVar.ToUpper();
            sReturnVal = "";
            FindLineVal(ref sPotVariableList, ref sFindVar, ref sReturnVal);
            sReturnVal = sReturnVal.Trim();
            if (string.IsNullOrEmpty(sReturnVal))
            {
                sReturnVal = "25.0";
            }
            // TR defaults to 25.0 and is written only for the TEMPERATURE spec.
            string sPOT_TR_Val = sReturnVal;

            if (sThermalSpec.Equals("TEMPERATURE"))
            {
                string sUnitRC = GetRowCol("Temperature");
                sReturnVal = TrancateTo18(sPOT_TR_Val);
                string sBkpLocTemp = "\\ HEATTRANSFER HT-SPEC = TEMPERATURE HT-TEMP = " + sReturnVal + sUnitRC + "\\ ";
                sGlobalBlockList.Add(sBkpLocTemp);
            }

            // Basis
            sFindVar = "Pot.CompBasis :";
            sFindVar = sFindVar.ToUpper();
            sReturnVal = "";
            FindLineVal(ref sPotVariableList, ref sFindVar, ref sReturnVal);
            sReturnVal = sReturnVal.Trim();
            // CompBasis has no default, so an empty or unrecognised basis adds no charge-basis
            // line; the two mole forms and the two mass forms each collapse to MOLE or MASS.
            if ((sReturnVal.Equals("MOLE-FRAC")) || (sReturnVal.Equals("MOLE-HOLDUP")))
            {
                string sBkpLocChargeBasisMole = "\\ \"COL-CONFIG\" CONFIG = POT CHARGE-BASIS = MOLE \\ ";
                if (bfPot)
                {
                    sGlobalBlockList.Add(sBkpLocChargeBasisMole);
                }
            }
            if ((sReturnVal.Equals("MASS-HOLDUP")) || (sReturnVal.Equals("MASS-FRAC")))
            {
                string sBkpLocChargeBasisMass = "\\ \"COL-CONFIG\" CONFIG = POT CHARGE-BASIS = MASS \\ ";
                if (bfPot)
                {
                    sGlobalBlockList.Add(sBkpLocChargeBasisMass);
                }
            }

            // VReactor
            sFindVar = "Pot.VReactor :";
            sFindVar = sFindVar.ToUpper();
            sReturnVal = "";
            FindLineVal(ref sPotVariableList, ref sFindVar, ref sReturnVal);
            sReturnVal = sReturnVal.Trim();
            if (string.IsNullOrEmpty(sReturnVal))
            {
                // When VReactor is missing, 0.6 is used, in whatever unit GetRowCol returns for
                // Volume.
                sReturnVal = "0.6";
            }
            string sVolumeRC = GetRowCol("Volume");
            sReturnVal = TrancateTo18(sReturnVal);
            string sBkpLocVReactor = "\\ \"COL-CONFIG\" CONFIG = POT VREACTOR = " + sReturnVal + sVolumeRC + "\\ ";
            if (bfPot)
            {
                sGlobalBlockList.Add(sBkpLocVReactor);
            }

            // Initial Condition
            sFindVar = "InitialCond :";
            sFindVar = sFindVar.ToUpper();
            sReturnVal = "";
            // InitialCond is searched in the full list, not the pot list, because its key has no
            // POT. prefix.
            FindLineVal(ref sVariableListUpp, ref sFindVar, ref sReturnVal);
            sReturnVal = sReturnVal.Trim();
            if (string.IsNullOrEmpty(sReturnVal))
            {
                sReturnVal = "INITIAL CHARGE";
            }
            // Example: a missing value becomes INITIAL CHARGE and then CHARGE, and TOTAL REFLUX
            // also becomes CHARGE; any other value is written through unchanged.
            if ((sReturnVal.Equals("TOTAL REFLUX")) || (sReturnVal.Equals("INITIAL CHARGE")))
            {
                sReturnVal = "CHARGE";
            }
            string sBkpLocInitCond = "\\ INICONDITION POTINITCOND = " + sReturnVal + " \\ ";
            sGlobalBlockList.Add(sBkpLocInitCond);

            // Vent Vapor
            sFindVar = "Pot.Vent_Vapor :";
            sFindVar = sFindVar.ToUpper();
            sReturnVal = "";
            FindLineVal(ref sPotVariableList, ref sFindVar, ref sReturnVal);
            sReturnVal = sReturnVal.Trim();
            if (string.IsNullOrEmpty(sReturnVal))
            {
                sReturnVal = "FALSE";
            }
            // Maps the boolean text to 0 or 1; any other text is written as it stands.
            if (sReturnVal.Equals("FALSE"))
            {
                sReturnVal = "0";
            }
            if (sReturnVal.Equals("TRUE"))
            {
                sReturnVal = "1";
            }
            string sBkpVentVapor = "\\ \"COL-CONFIG\" CONFIG = POT VENT-VAPOR = " + sReturnVal + " \\ ";
            if (bfPot)
            {
                sGlobalBlockList.Add(sBkpVentVapor);
            }

            // P_vent
            sFindVar = "Pot.P_vent :";
            sFindVar = sFindVar.ToUpper();
            sReturnVal = "";
            FindLineVal(ref sPotVariableList, ref sFindVar, ref sReturnVal);
            sReturnVal = sReturnVal.Trim();
            // P_vent has no default, so its line appears only when the source has a value.
            if (!(string.IsNullOrEmpty(sReturnVal)))
            {
                string sPressureRC = GetRowCol("Pressure");
                sReturnVal = TrancateTo18(sReturnVal);
                string sBkpLocPVent = "\\ \"COL-CONFIG\" CONFIG = POT P-VENT = " + sReturnVal + sPressureRC + "\\ ";
                if (bfPot)
                {
                    sGlobalBlockList.Add(sBkpLocPVent);
                }
            }

            // PhaseEquilibrium
            sFindVar = "Pot.PhaseEquilibrium :";
            sFindVar = sFindVar.ToUpper();
            sReturnVal = "";
            FindLineVal(ref sPotVariableList, ref sFindVar, ref sReturnVal);
            sReturnVal = sReturnVal.Trim();
            if (string.IsNullOrEmpty(sReturnVal))
            {
                sReturnVal = "YES";
            }
            string sBkpPhaseEquilibrium = "\\ \"COL-CONFIG\" CONFIG = POT PHASE-EQUIL = " + sReturnVal + " \\ ";
            if (bfPot)
            {
                sGlobalBlockList.Add(sBkpPhaseEquilibrium);
            }

            // KLA
            sFindVar = "Pot.KLA :";
            sFindVar = sFindVar.ToUpper();
            sReturnVal = "";
            FindLineVal(ref sPotVariableList, ref sFindVar, ref sReturnVal);
            sReturnVal = sReturnVal.Trim();
            if (string.IsNullOrEmpty(sReturnVal))
            {
                sReturnVal = "1.0";
            }
            // KLA uses the VolumetricFlow unit, and its default is 1.0.
            string sFlowRC = GetRowCol("VolumetricFlow");
            sReturnVal = TrancateTo18(sReturnVal);
            string sBkpLocKLA = "\\ \"COL-CONFIG\" CONFIG = POT KLA = " + sReturnVal + sFlowRC + "\\ ";
            if (bfPot)
            {
                sGlobalBlockList.Add(sBkpLocKLA);
            }
        }

        /// <summary>
        /// Reads the file at msBspfFullFilePathName line by line and tracks whether the current
        /// line is inside a Task section. A section starts at a trimmed line that begins with "Task
        /// " and ends at a line that is exactly "End". Inside a section, it collects lines that
        /// assign a variable of sBlockName or ramp one, then lists them in lstMsgBox as a warning.
        /// If nothing is collected, it writes no message.
        /// </summary>
        private void FixVariablesWarning(string sBlockName)
        {
            List<string> sVariableListUpp = null;

            using (StreamReader readerBSPF = new StreamReader(msBspfFullFilePathName))
            {
                string sSearchTask = "Task ";
                string sSearchEnd = "End";
                bool bfFoundTask = false;

                string StrLine;
                string sBlockDot = sBlockName + ".";            // For blockname Pot , then Pot.ModelDetail will be found
                bool bfHasVar = false;
                while ((StrLine = readerBSPF.ReadLine()) != null)
                {
                    StrLine = StrLine.Trim();

                    // Task ----------------------------------------------------------
                    if ((StrLine.Contains(sSearchTask)) && ((StrLine.IndexOf(sSearchTask, StringComparison.Ordinal) == 0)))
                    {
                        bfFoundTask = true;
                    }

                    // End -----------------------------------------------------------
                    if (bfFoundTask)
                    {
                        // Only a line equal to "End" closes the section, so lines such as
                        // "EndTime" or "End Task" leave it open.
                        if ((StrLine.Contains(sSearchEnd)) && StrLine == sSearchEnd && ((StrLine.IndexOf(sSearchEnd, StringComparison.Ordinal) == 0)))
                        {
                            bfFoundTask = false;
                        }
                    }

                    // This flag is reset on every line, so it marks only the current line for
                    // collection.
                    bool bfInTask = false;
                    if (bfFoundTask)
                    {
                        // A direct assignment must start with the block prefix and contain both
                        // ':' and ';'.
                        if (StrLine.IndexOf(sBlockDot) == 0 && StrLine.Contains(':') && StrLine.Contains(';'))
                        {
                            bfInTask = true;
                        }
                        if (StrLine.Contains("ramp") && StrLine.Contains(sBlockDot) && StrLine.Contains(';') && StrLine.IndexOf("ramp", StringComparison.Ordinal) == 0)
                        {
                            bfInTask = true;
                        }
                    }

                    if (bfInTask)
                    {
                        // The list is created on the first match, so a null list after the loop
                        // means no matching lines were found.
                        if (!bfHasVar)
                        {
                            sVariableListUpp = new List<string>();
                            bfHasVar = true;
                        }

                        // Rewrites a ramp call into the same "name : value;" form as an
                        // assignment. Example: "ramp(Pot.TR, 50, 10);" becomes "(Pot.TR, 50,
                        // 10);", then "Pot.TR, 50, 10", then "Pot.TR : 50;". Replace removes every
                        // occurrence of "ramp" in the line, not only the leading one.
                        if (StrLine.Contains("ramp") && StrLine.IndexOf("ramp", StringComparison.Ordinal) == 0)
                        {
                            StrLine = StrLine.Replace("ramp", "");
                            StrLine = StrLine.Trim();
                            StrLine = StrLine.TrimEnd(';');
                            StrLine = StrLine.Trim();
                            StrLine = StrLine.TrimStart('(');
                            StrLine = StrLine.TrimEnd(')');
                            StrLine = StrLine.Trim();
                            string[] sToken = StrLine.Split(',');
                            if (sToken.Length >= 2)
                            {
                                StrLine = sToken[0].Trim() + " : " + sToken[1].Trim() + ";";
                            }
                        }

                        // Lines containing "EndTime : Time;" are never reported.
                        if (!(StrLine.Contains("EndTime : Time;")))
                        {
                            sVariableListUpp.Add(StrLine);
                        }
                    }
                }
                readerBSPF.Close();
            }

            if (sVariableListUpp == null)
            {
                return;
            }

            int totalVarPotUpp = sVariableListUpp.Count();
            if (totalVarPotUpp > 0)
            {
                lstMsgBox.Items.Add("");
                lstMsgBox.Items.Add("Warning - The following variables have been modified in an operating step and may be");
                lstMsgBox.Items.Add("                  incorrect in Aspen Plus :");
                for (int vi = 0; vi < totalVarPotUpp; vi++)
                {
                    lstMsgBox.Items.Add("     " + sVariableListUpp[vi]);
                }
                lstMsgBox.Items.Add("Please review these values in Aspen Plus. You can also do following in Aspen Batch Modeler");
                lstMsgBox.Items.Add("to ensure consistency : Load simulation in Aspen Batch Modeler, reinitialize and save it.");
                lstMsgBox.Items.Add("Convert the saved .bspf file to a .bkp file and use in Aspen Plus.");
                lstMsgBox.Items.Add("");
            }
        }

        /// <summary>
        /// Runs only when bfAddM1_0StreamOut is set. For each key in sDicSRDLongToShort except the
        /// current sDummyStream, it picks the lowest SDR0 to SDR9999 name that does not occur in
        /// the working copy of the charge-streams line. It records that name in
        /// sDicSRDLongNToStreamN and inserts it, followed by M1-0, before every ") \ " in the line.
        /// </summary>
        private void GetSDRInfo(ref string sInOut , ref Dictionary<string, string> sDicSRDLongToShort, ref Dictionary<string, string> sDicSRDLongNToStreamN)
        {
            if (bfAddM1_0StreamOut)
            {
                string sLong = "";
                string sBkp = msBkpChargeStreamsLine;
                string sSDRPrefix = "SDR";
                string sOutStr = "";
                foreach (KeyValuePair<string, string> DicMem in sDicSRDLongToShort)
                {
                    sLong = DicMem.Key;
                    if (sLong == sDummyStream)
                        continue;

                    // SDRi's should be found
                    for (int srdi = 0; srdi < 10000; srdi++)
                    {
                        sOutStr = sSDRPrefix + srdi.ToString();
                        // This is a substring test, so SDR1 counts as taken if SDR12 already
                        // appears. Each insertion makes its name visible to the next key, giving
                        // SDR0, SDR1 and so on in order.
                        if (!(sBkp.Contains(sOutStr)))
                        {
                            // Dictionary.Add throws ArgumentException if the output dictionary
                            // already holds this key.
                            sDicSRDLongNToStreamN.Add(sLong, sOutStr);
                            // Example: "( F1 ) \ " becomes "( F1 SDR0 M1-0 ) \ ".
                            sBkp = sBkp.Replace(") \\ ", sOutStr + " M1-0 ) \\ ");

                            break;
                        }
                    }
                }
                // The edited line replaces the shared field only after every key has been handled.
                msBkpChargeStreamsLine = sBkp;
            }
        }

    }

}
