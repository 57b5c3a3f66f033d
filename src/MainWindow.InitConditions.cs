/*
 * Turns initial-condition settings from the variable list sVariableListUpp into keyword lines
 * appended to sGlobalBlockList. FixInitConditions covers the pot, the inert gas, the charge type,
 * the pot charges and the distillate receivers. FixSDRStreams covers the side-draw receivers
 * listed in sDicSRDLongToShort, and only when bfAddM1_0StreamOut is set. Both methods look each
 * setting up by a key text through FindLineVal and fill defaults for some missing values,
 * sometimes posting a note to lstMsgBox. They format numbers through TrancateTo18 and unit
 * suffixes from GetRowCol. Both read the shared component list sCompDefList, whose order sets the
 * order of every per-component line, and both only ever append, so output order follows call
 * order.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using Microsoft.Win32;
using System.Windows.Threading;
using System.Security;




namespace ConvBspfToBkp
{
    public partial class MainWindow
    {
        /// <summary>
        /// Writes the INICONDITION lines in a fixed order: initial condition, inert, temperature,
        /// pressure, drum volume fraction, charge type, pot basis and charges, fresh charges, then
        /// distillate receivers. sLine, sVal and sLineCont are reused by every section, so each
        /// section sets its own key in sLine before calling FindLineVal. This method never
        /// reassigns either list reference itself; it only reads sVariableListUpp and appends to
        /// sGlobalBlockList.
        /// </summary>
        private void FixInitConditions
        (
            ref List<string> sVariableListUpp,
            ref List<string> sGlobalBlockList
        )
        {

            string sLine;
            string sVal = "";
            // Total Reflux
            sLine = "InitialCond :";
            FindLineVal(
                ref sVariableListUpp,
                ref sLine,
                ref sVal);
            // A missing InitialCond falls back to TOTAL REFLUX, so sVal is never empty afterwards
            // and the block below always adds exactly one INITIALCOND line.
            if (string.IsNullOrEmpty(sVal))
            {
                sVal = "TOTAL REFLUX";
            }
            string sTmpStr1;
            string sLineCont = "";
            if (!string.IsNullOrEmpty(sVal))
            {
                // A value found as a key in sDicInitialCond is written as its mapped text. Any
                // other value, including the TOTAL REFLUX default when it is not a key, is written
                // as TOTAL.
                if (sDicInitialCond.ContainsKey(sVal))
                {
                    if (sDicInitialCond.TryGetValue(sVal, out sTmpStr1))
                    {
                        sLineCont = "\\ INICONDITION INITIALCOND = " + sTmpStr1 + " \\ ";
                    }
                    else
                    {
                        sLineCont = "\\ INICONDITION INITIALCOND = TOTAL \\ ";
                    }
                }
                else
                {
                    sLineCont = "\\ INICONDITION INITIALCOND = TOTAL \\ ";
                }
                sGlobalBlockList.Add(sLineCont);
            }

            sTmpStr1 = "";
            // Inert
            sLine = "Inert :";
            // Unlike the other settings, Inert is not passed to FindLineVal. The key is uppercased
            // to "INERT :" and the whole matching entry of sVariableListUpp is taken, not just its
            // value.
            sLine = sLine.ToUpper();
            sVal = "";
            int iCount1;
            iCount1 = sVariableListUpp.Count;
            // The scan stops at the first entry containing the key text anywhere, so later matches
            // are ignored. An entry where the text is only the tail of a longer key also matches.
            for (int iCount = 0; iCount < iCount1; iCount++)
            {
                if (sVariableListUpp[iCount].Contains(sLine))
                {
                    sVal = sVariableListUpp[iCount];
                    break;
                }
            }
            if (!string.IsNullOrEmpty(sVal))
            {
                // GetValueR takes the value from the matched entry, which is then stripped of
                // spaces, surrounding double quotes and spaces again; a result of ' "N2" ' becomes
                // N2. If that leaves nothing, no INERT line is written and the component fallback
                // below is not tried either.
                sTmpStr1 = GetValueR(ref sVal);
                sTmpStr1 = sTmpStr1.Trim();
                sTmpStr1 = sTmpStr1.Trim('"');
                sTmpStr1 = sTmpStr1.Trim();
                if (!string.IsNullOrEmpty(sTmpStr1))
                {
                    sLineCont = "\\ INICONDITION INERT = " + sTmpStr1 + " \\ ";
                    sGlobalBlockList.Add(sLineCont);
                }
            }
            else
            {
                // With no Inert entry at all, sCompDefList is searched for the exact names N2 or
                // NITROGEN. Each match adds its own INERT line, so a list holding both adds two
                // lines and the note names the last one matched. When neither name is present,
                // nothing is added and no note is posted.
                int iCompCount = sCompDefList.Count;

                bool bf2 = false;
                string sTmpStr3 = "";
                if (iCompCount > 0)
                {
                    for (int ii = 0; ii < iCompCount; ii++)
                    {
                        if (sCompDefList[ii] == "N2" || sCompDefList[ii] == "NITROGEN")
                        {
                            sTmpStr3 = sCompDefList[ii];
                            sLineCont = "\\ INICONDITION INERT = " + sCompDefList[ii] + " \\ ";
                            sGlobalBlockList.Add(sLineCont);
                            bf2 = true;
                        }
                    }
                }
                if (bf2) { lstMsgBox.Items.Add("Initial Conditions: Value of Inert component/pad gas set to default (" + sTmpStr3 + ")."); }

            }

            // Code: TInitial1 :

            sLine = "TInitial1 :";
            // The temperature value is written with the suffix GetRowCol returns for
            // "Temperature". The line is skipped when sVal is empty after the lookup. PInitial1
            // below follows the same pattern with the "Pressure" suffix.
            FindLineVal(
                ref sVariableListUpp,
                ref sLine,
                ref sVal);

            string sRowCol;

            if (!string.IsNullOrEmpty(sVal))
            {
                sRowCol = GetRowCol("Temperature");
                sVal = TrancateTo18(sVal);
                sLineCont = "\\ INICONDITION TINITIAL = " + sVal + sRowCol + "\\ ";

                sGlobalBlockList.Add(sLineCont);
            }

            // Code: PInitial1 :
            sLine = "PInitial1 :";
            FindLineVal(
                ref sVariableListUpp,
                ref sLine,
                ref sVal);
            if (!string.IsNullOrEmpty(sVal))
            {
                sRowCol = GetRowCol("Pressure");
                sVal = TrancateTo18(sVal);
                sLineCont = "\\ INICONDITION PINITIAL = " + sVal + sRowCol + "\\ ";

                sGlobalBlockList.Add(sLineCont);
            }

            // Code: DrumVolFracInitial :
            sLine = "DrumVolFracInitial :";
            FindLineVal(
                ref sVariableListUpp,
                ref sLine,
                ref sVal);
            if (!string.IsNullOrEmpty(sVal))
            {
                // The drum volume fraction gets the fixed " <0> <0> " suffix instead of a
                // GetRowCol result.
                sRowCol = " <0> <0> ";
                sVal = TrancateTo18(sVal);

                sLineCont = "\\ INICONDITION DRUMVOLFRAC = " + sVal + sRowCol + "\\ ";
                sGlobalBlockList.Add(sLineCont);
            }

            // Code: InitialChargeType :
            sLine = "InitialChargeType :";
            FindLineVal(
                ref sVariableListUpp,
                ref sLine,
                ref sVal);
            // An absent or unknown charge type is written as INITIAL.
            if (!string.IsNullOrEmpty(sVal))
            {
                // Matching is exact and case-sensitive, so only the literal text TOTAL FRESH
                // CHARGE selects FRESH. A value in different case or with extra characters keeps
                // the INITIAL line set just above.
                sLineCont = "\\ INICONDITION CHARGETYPE = INITIAL \\ ";
                if (sVal == "TOTAL FRESH CHARGE") sLineCont = "\\ INICONDITION CHARGETYPE = FRESH \\ ";
                if (sVal == "TOTAL INITIAL CHARGE") sLineCont = "\\ INICONDITION CHARGETYPE = INITIAL \\ ";
                sGlobalBlockList.Add(sLineCont);
            }
            else
            {
                sLineCont = "\\ INICONDITION CHARGETYPE = INITIAL \\ ";
                sGlobalBlockList.Add(sLineCont);
            }


            sLine = "Pot.CompBasis :";
            // sVal is cleared before this lookup, and a missing basis defaults to MOLE-FRAC, so
            // the P-HLDUPBASIS line below is always written.
            sVal = "";
            FindLineVal(
                ref sVariableListUpp,
                ref sLine,
                ref sVal);
            if (string.IsNullOrEmpty(sVal))
            {
                sVal = "MOLE-FRAC";
            }
            /*
             * Legal Vlaues:
             * MOLE-HOLDUP
             * MASS-HOLDUP
             * MOLE-FRAC
             * MASS-FRAC
            */
            if (!string.IsNullOrEmpty(sVal))
            {
                string sTmpStr = "";
                // P-HLDUPBASIS takes only the MASS or MOLE part of the basis. A value outside the
                // four listed leaves sTmpStr empty, and the line is still written with nothing
                // after the equals sign.
                if (sVal == "MASS-HOLDUP" || sVal == "MASS-FRAC")
                    sTmpStr = "MASS";
                if (sVal == "MOLE-FRAC" || sVal == "MOLE-HOLDUP")
                    sTmpStr = "MOLE";
                sLineCont = "\\ INICONDITION P-HLDUPBASIS = " + sTmpStr + " \\ ";
                // The four basis tests below run one after another on sVal, and each branch reuses
                // sVal for its own lookups. A branch that runs therefore changes what the tests
                // after it compare against.
                sGlobalBlockList.Add(sLineCont);
                // if MASS-FRAC
                if (sVal == "MASS-FRAC")
                {
                    // For MASS-FRAC, only the total mass charge Pot.MmInitial is written, as
                    // P-MMINITIAL with the Mass suffix. No default is supplied, so a missing value
                    // writes nothing.
                    sLine = "Pot.MmInitial :";
                    FindLineVal(
                        ref sVariableListUpp,
                        ref sLine,
                        ref sVal);
                    if (!string.IsNullOrEmpty(sVal))
                    {
                        sRowCol = GetRowCol("Mass");
                        sVal = TrancateTo18(sVal);

                        sLineCont = "\\ INICONDITION P-MMINITIAL = " + sVal + sRowCol + "\\ ";
                        sGlobalBlockList.Add(sLineCont);
                    }
                }

                // if MASS-HOLDUP
                if (sVal == "MASS-HOLDUP")
                {
                    // For MASS-HOLDUP, the per-component fresh mass charges Pot.MmcFresh("name")
                    // are summed into one total written as P-MMINITIAL. Each key quotes the
                    // component name, for example Pot.MmcFresh("N2") :. An empty result is
                    // skipped, and text that double.TryParse rejects adds nothing.
                    int iCount = sCompDefList.Count();

                    string sStr1 = "Pot.MmcFresh(";
                    string sStr3 = ") :";
                    double dSum = 0.0d;
                    double dTmpVal = 0.0d;
                    for (int ii = 0; ii < iCount; ii++)
                    {
                        sLine = sStr1 + "\"" + sCompDefList[ii] + "\"" + sStr3;
                        FindLineVal(
                              ref sVariableListUpp,
                              ref sLine,
                              ref sVal);
                        if (!string.IsNullOrEmpty(sVal))
                        {
                            dTmpVal = 0.0d;
                            // double.TryParse here and dSum.ToString below both use the current
                            // culture, so the decimal separator follows the machine settings. For
                            // example, 2.5 and 1.5 sum to 4, which ToString writes as "4" before
                            // TrancateTo18.
                            if (double.TryParse(sVal, out dTmpVal))
                            {
                                dSum = dSum + dTmpVal;
                            }
                        }
                    } // iCount

                    sRowCol = GetRowCol("Mass");
                    sVal = dSum.ToString();
                    sVal = TrancateTo18(sVal);

                    sLineCont = "\\ INICONDITION P-MMINITIAL = " + sVal + sRowCol + "\\ ";
                    // The line is built first but added only when the total reaches 1e-10. A zero,
                    // negative or entirely unparsed total therefore writes no P-MMINITIAL line.
                    if (dSum >= 0.0000000001)
                    {
                        sGlobalBlockList.Add(sLineCont);
                    }
                }

                // if MOLE-FRAC
                if (sVal == "MOLE-FRAC")
                {
                    // A missing total initial mole charge defaults to 10. and posts a note, so
                    // with this basis a P-MINITIAL line is always written, using the Moles suffix.
                    sLine = "POT.MINITIAL :";
                    FindLineVal(
                        ref sVariableListUpp,
                        ref sLine,
                        ref sVal);
                    if (string.IsNullOrEmpty(sVal))
                    {
                        sVal = "10.";
                        lstMsgBox.Items.Add("Initial Conditions: Value of Total initial charge (mole) set to default (10 kmol).");
                    }
                    if (!string.IsNullOrEmpty(sVal))
                    {
                        sRowCol = GetRowCol("Moles");
                        sVal = TrancateTo18(sVal);

                        sLineCont = "\\ INICONDITION P-MINITIAL = " + sVal + sRowCol + "\\ ";
                        sGlobalBlockList.Add(sLineCont);
                    }
                }

                // if MOLE-HOLDUP
                if (sVal == "MOLE-HOLDUP")
                {
                    // Mirrors the MASS-HOLDUP branch with Pot.McFresh keys and the Moles suffix.
                    // The summed total is written as P-MINITIAL under the same 1e-10 threshold.
                    int iCount = sCompDefList.Count();

                    string sStr1 = "Pot.McFresh(";
                    string sStr3 = ") :";
                    double dSum = 0.0d;
                    double dTmpVal = 0.0d;
                    for (int ii = 0; ii < iCount; ii++)
                    {
                        sLine = sStr1 + "\"" + sCompDefList[ii] + "\"" + sStr3;
                        FindLineVal(
                              ref sVariableListUpp,
                              ref sLine,
                              ref sVal);
                        if (!string.IsNullOrEmpty(sVal))
                        {
                            dTmpVal = 0.0d;
                            if (double.TryParse(sVal, out dTmpVal))
                            {
                                dSum = dSum + dTmpVal;
                            }
                        }
                    } // iCount

                    sRowCol = GetRowCol("Moles");
                    sVal = dSum.ToString();
                    sVal = TrancateTo18(sVal);

                    sLineCont = "\\ INICONDITION P-MINITIAL = " + sVal + sRowCol + "\\ ";
                    if (dSum >= 0.0000000001)
                    {
                        sGlobalBlockList.Add(sLineCont);
                    }
                }


            }
            // Pot.MmFresh is checked for every basis and written only when present, with no
            // default. POT.MFRESH below instead defaults to 10. with a note, so its P-MFRESH line
            // is always written.
            sLine = "Pot.MmFresh :";
            FindLineVal(
                ref sVariableListUpp,
                ref sLine,
                ref sVal);
            if (!string.IsNullOrEmpty(sVal))
            {
                sRowCol = GetRowCol("Mass");
                sVal = TrancateTo18(sVal);

                sLineCont = "\\ INICONDITION P-MMFRESH = " + sVal + sRowCol + "\\ ";
                sGlobalBlockList.Add(sLineCont);
            }

            sLine = "POT.MFRESH :";
            FindLineVal(
                ref sVariableListUpp,
                ref sLine,
                ref sVal);
            if (string.IsNullOrEmpty(sVal))
            {
                sVal = "10.";
                lstMsgBox.Items.Add("Initial Conditions: Value of Total fresh charge (mole) set to default (10 kmol).");
            }
            if (!string.IsNullOrEmpty(sVal))
            {
                sRowCol = GetRowCol("Moles");
                sVal = TrancateTo18(sVal);

                sLineCont = "\\ INICONDITION P-MFRESH = " + sVal + sRowCol + "\\ ";
                sGlobalBlockList.Add(sLineCont);
            }

            // ----------------
            // Distillate Receiver Initial Conditions
            // NDistRecv
            sLine = "NDistRecv :";
            // The receiver count defaults to "1" when absent, and sVal is cleared first. For
            // example, "3" makes the loops below visit receivers 1, 2 and 3; a parsed 0 or
            // negative count skips the whole receiver block.
            sVal = "";
            FindLineVal(
                ref sVariableListUpp,
                ref sLine,
                ref sVal);
            if (string.IsNullOrEmpty(sVal))
            {
                sVal = "1";
            }

            int iDistRecv;
            int iTmpInt;
            iDistRecv = 1;
            iTmpInt = 0;
            // TryParse sets iTmpInt to 0 on failure, so the assignment is guarded to keep the
            // default 1 for text it rejects, such as "2.0".
            if (int.TryParse(sVal, out iTmpInt))
            {
                iDistRecv = iTmpInt;
            }
            string sDCompBasis;
            sDCompBasis = "";
            sLine = "DistRecCompBasis :";
            FindLineVal(
                ref sVariableListUpp,
                ref sLine,
                ref sVal);
            // The DCOMPBASIS line copies the looked-up text unchanged through the "$" placeholder.
            // sDCompBasis keeps it with double quotes trimmed for the basis tests, so a quoted
            // "MOLE-HOLDUP" is written quoted but still matches MOLE-HOLDUP.
            if (!string.IsNullOrEmpty(sVal))
            {
                sDCompBasis = sVal;
                sDCompBasis = sDCompBasis.Trim('"');
                sLineCont = "\\ INICONDITION DCOMPBASIS = $ \\ ";
                sLineCont = sLineCont.Replace("$", sVal);
                sGlobalBlockList.Add(sLineCont);
            }


            // In each basis branch below, sCompDefList2 collects the component ID entries and
            // sCompDefList3 collects the per-receiver value rows. sDicTmpVals holds one receiver's
            // values at a time, keyed by component name.
            if (iDistRecv > 0)
            {
                Dictionary<string, string> sDicTmpVals = new Dictionary<string, string>();
                int iCompDefList = this.sCompDefList.Count;
                List<string> sCompDefList3 = new List<string>();
                List<string> sCompDefList2 = new List<string>();
                
                // This D-RECV1 = 1 header line is always the first output of the block, written
                // before any basis-specific lines.
                sLineCont = "\\ \"D-COMPOSIT1\" D-RECV1 = 1 \\ ";
                sGlobalBlockList.Add(sLineCont);

                // A missing basis is treated as MOLE-FRAC. A value matching none of the four bases
                // writes nothing after the header line above.
                if (string.IsNullOrWhiteSpace(sDCompBasis)) { sDCompBasis = "MOLE-FRAC"; }
                if (sDCompBasis == "MOLE-FRAC")
                {
                    // mole fraction distRecv mMInit
                    // build d-compsite cmds for distrecv MolFrac
                    string sStrTmp1 = "";
                    string sStrTmp2 = "";
                    // One D-COMPOSIT1 line is written per receiver with its total initial moles,
                    // which default to "0." when absent. When that receiver's
                    // UpdateIniValuesFromResults lookup gives exactly TRUE, D-UPDATEINI = 1 is
                    // appended.
                    for (int ii = 1; ii <= iDistRecv; ii++)
                    {
                        sLine = "DistRecv(" + ii.ToString() + ").MInitial :";
                        FindLineVal(
                            ref sVariableListUpp,
                            ref sLine,
                            ref sVal);
                        if (string.IsNullOrEmpty(sVal))
                        {
                            sVal = "0.";
                        }
                        /*
                        \"D-COMPOSIT1\" D-RECV1 = 3 D-MINITIAL = 100. \\
                        \"D-COMPOSIT1\" D-RECV1 = 3 D-MINITIAL = 200. D-UPDATEINI = 1 \\                    
                        */                       
                        sStrTmp1 = "DistRecv(" + ii.ToString() + ").UpdateIniValuesFromResults :";
                        FindLineVal(
                           ref sVariableListUpp,
                           ref sStrTmp1,
                           ref sStrTmp2);
                        // Trimming happens after the default is applied, so a value made only of
                        // spaces ends up empty and writes no line, while a missing value still
                        // writes 0.
                        sVal = sVal.Trim();
                        if (!string.IsNullOrEmpty(sVal))
                        {
                            sRowCol = GetRowCol("Moles");
                            sVal = TrancateTo18(sVal);
                            if (sStrTmp2 == "TRUE")
                            {
                                sLineCont = "\\ \"D-COMPOSIT1\" D-RECV1 = # D-MINITIAL = !? D-UPDATEINI = 1 \\ ";
                            }
                            else
                            {
                                sLineCont = "\\ \"D-COMPOSIT1\" D-RECV1 = # D-MINITIAL = !? \\ ";
                            }
                           
                            // The placeholders are replaced in the order #, ! then ?, so "!?"
                            // becomes the value immediately followed by the GetRowCol text. For
                            // example, receiver 2 with 100. gives D-RECV1 = 2 D-MINITIAL = 100.
                            // followed by the Moles suffix.
                            sLineCont = sLineCont.Replace("#", ii.ToString());
                            sLineCont = sLineCont.Replace("!", sVal);
                            sLineCont = sLineCont.Replace("?", sRowCol);
                            sGlobalBlockList.Add(sLineCont);
                        }
                    }

                    // bCidListBuilt makes the ID list get built once, on the first receiver that
                    // has any ZInitial value. It then lists every component in sCompDefList, not
                    // only those with values. If no receiver has a value, both lists stay empty
                    // and no D-COMPOSIT2 lines are written.
                    bool bCidListBuilt = false;
                    int iDRCnt;
                    sCompDefList3.Clear();
                    for (int ii = 1; ii <= iDistRecv; ii++)
                    {
                        sDicTmpVals.Clear();
                        for (int iComp = 0; iComp < iCompDefList; iComp++)
                        {
                            // The key names both the receiver and the component, for example
                            // DistRecv(1).ZInitial("N2") :.
                            sLine = "DistRecv(" + ii.ToString() + ").ZInitial(\"" + this.sCompDefList[iComp] + "\") :";
                            FindLineVal(
                                ref sVariableListUpp,
                                ref sLine,
                                ref sVal);
                            if (!string.IsNullOrEmpty(sVal))
                            {
                                sVal = TrancateTo18(sVal);
                                // The component name is the dictionary key, so Add throws if
                                // sCompDefList holds the same name twice.
                                sDicTmpVals.Add(this.sCompDefList[iComp],sVal);
                            }
                        }
                        iDRCnt = sDicTmpVals.Count;
                        if (iDRCnt != 0)
                        {
                            if (!bCidListBuilt)
                            {
                                bCidListBuilt = true;
                                for (int iComp = 0; iComp < iCompDefList; iComp++)
                                {
                                    sLineCont = "1 D-CID = " + this.sCompDefList[iComp];
                                    sCompDefList2.Add(sLineCont);
                                }
                            }

                        }
                        if (iDRCnt != 0)
                        {
                            // One row is written per stored value, so components without a
                            // ZInitial entry get no row for that receiver. The value already
                            // passed through TrancateTo18 when stored and passes through it again
                            // here. Each row ends with the fixed " <0> <0>" suffix.
                            foreach (KeyValuePair<string, string> pair in sDicTmpVals)
                            {
                               sLineCont = "D-RECV2 = " + ii.ToString() + " D-CID = " + pair.Key + " D-ZINITIAL = " + TrancateTo18(pair.Value) + " <0> <0>";
                               sCompDefList3.Add(sLineCont);
                            }

                        }
                    }

                    int iCompDef;
                    iCompDef = sCompDefList2.Count;
                    // The first ID entry goes on the D-COMPOSIT2 header line, and the rest follow
                    // three per line, each prefixed with "/ ". For example, five components give
                    // the header holding the first, one line with the second to fourth, and a last
                    // line with the fifth.
                    if (iCompDef > 0)
                    {
                        sLineCont = "\\ D-COMPOSIT2 " + sCompDefList2[0] + " ";
                        sGlobalBlockList.Add(sLineCont);
                        iDRCnt = 0;
                        sLineCont = "";
                        for (int ii = 1; ii < iCompDef; ii++)
                        {
                            if (iDRCnt == 2)
                            {
                                sLineCont = sLineCont + "/ " + sCompDefList2[ii] + " ";
                                sGlobalBlockList.Add(sLineCont);
                                sLineCont = "";
                                iDRCnt = 0;
                            }
                            else
                            {
                                sLineCont = sLineCont + "/ " + sCompDefList2[ii] + " ";
                                iDRCnt = iDRCnt + 1;
                            }
                        }
                        // The remainder is added even when empty, so with one or four components
                        // an empty string follows the last full line.
                        sGlobalBlockList.Add(sLineCont);
                        
                        // Value rows are written two per line, and the closing "\ " goes on
                        // whichever line holds the last row: the paired line when the count is
                        // even, the leftover line below when it is odd. Rows always exist when IDs
                        // do, so this part always closes the D-COMPOSIT2 statement.
                        iCompDef = sCompDefList3.Count;
                        iDRCnt = 0;
                        sLineCont = "";
                        for (int ii = 0; ii < iCompDef; ii++)
                        {
                            if (iDRCnt == 1)
                            {
                                sLineCont = sLineCont + "/ " + sCompDefList3[ii] + " ";
                                if (ii == iCompDef - 1) { sLineCont += "\\ "; }
                                sGlobalBlockList.Add(sLineCont);
                                sLineCont = "";
                                iDRCnt = 0;
                            }
                            else
                            {
                                sLineCont = sLineCont + "/ " + sCompDefList3[ii] + " ";
                                iDRCnt = iDRCnt + 1;
                            }
                        }
                        if (!string.IsNullOrEmpty(sLineCont))
                        {
                            sLineCont += "\\ ";
                            sGlobalBlockList.Add(sLineCont);
                        }
                    }
                }
                // end of distrecv mole fraction basis

                // start of distrecv mole holdup basis

                if (sDCompBasis == "MOLE-HOLDUP")
                {
                    // Uses the same two-list layout as MOLE-FRAC, but from McInitial holdups. No
                    // per-receiver total line is written, and rows carry the Moles GetRowCol text,
                    // fetched once into sHoldupRowCol before the loop.
                    bool bCidListBuilt = false;
                    int iDRCnt = 0;
                    sCompDefList3.Clear();
                    string sHoldupRowCol = GetRowCol("Moles");
                    int iCntOfCmpDef;
                    for (int ii = 1; ii <= iDistRecv; ii++)
                    {
                        sDicTmpVals.Clear();
                        for (int iComp = 0; iComp < iCompDefList; iComp++)
                        {
                            sLine = "DistRecv(" + ii.ToString() + ").McInitial(\"" + this.sCompDefList[iComp] + "\") :";
                            FindLineVal(
                                ref sVariableListUpp,
                                ref sLine,
                                ref sVal);
                            if (!string.IsNullOrEmpty(sVal))
                            {
                                sVal = TrancateTo18(sVal);
                                sDicTmpVals.Add(this.sCompDefList[iComp], sVal);
                            }
                        }
                        iDRCnt = sDicTmpVals.Count;
                        if (iDRCnt != 0)
                        {
                            if (!bCidListBuilt)
                            {
                                bCidListBuilt = true;
                                for (int iComp = 0; iComp < iCompDefList; iComp++)
                                {
                                    sLineCont = "1 D-CID = " + this.sCompDefList[iComp];
                                    sCompDefList2.Add(sLineCont);
                                }

                            }

                        }
                        if (iDRCnt != 0)
                        {
                            foreach (KeyValuePair<string, string> pair in sDicTmpVals)
                            {
                                // Holdup rows use the D-MCINITIAL keyword with the unit suffix in
                                // place of the fixed " <0> <0>" used for fractions.
                                sLineCont = "D-RECV2 = " + ii.ToString() + " D-CID = " + pair.Key + " D-MCINITIAL = " + TrancateTo18(pair.Value) + " " + sHoldupRowCol;
                                sCompDefList3.Add(sLineCont);
                            }

                        }
                    }

                    // Packing matches the MOLE-FRAC branch: the first ID goes on the header, then
                    // three IDs per line, then two value rows per line with the closing "\ " on
                    // the last.
                    iCntOfCmpDef = sCompDefList2.Count;
                    if (iCntOfCmpDef > 0)
                    {
                        sLineCont = "\\ D-COMPOSIT2 " + sCompDefList2[0] + " ";
                        sGlobalBlockList.Add(sLineCont);
                        iDRCnt = 0;
                        sLineCont = "";
                        for (int ii = 1; ii < iCntOfCmpDef; ii++)
                        {
                            if (iDRCnt == 2)
                            {
                                sLineCont = sLineCont + "/ " + sCompDefList2[ii] + " ";
                                sGlobalBlockList.Add(sLineCont);
                                sLineCont = "";
                                iDRCnt = 0;
                            }
                            else
                            {
                                sLineCont = sLineCont + "/ " + sCompDefList2[ii] + " ";
                                iDRCnt += 1;
                            }
                        }
                        sGlobalBlockList.Add(sLineCont);

                        iCntOfCmpDef = sCompDefList3.Count;
                        iDRCnt = 0;
                        sLineCont = "";
                        for (int ii = 0; ii < iCntOfCmpDef; ii++)
                        {
                            if (iDRCnt == 1)
                            {
                                sLineCont = sLineCont + "/ " + sCompDefList3[ii] + " ";
                                if (ii == iCntOfCmpDef - 1) { sLineCont += "\\ "; }
                                sGlobalBlockList.Add(sLineCont);
                                sLineCont = "";
                                iDRCnt = 0;
                            }
                            else
                            {
                                sLineCont = sLineCont + "/ " + sCompDefList3[ii] + " ";
                                iDRCnt += 1;
                            }
                        }
                        if (!string.IsNullOrEmpty(sLineCont))
                        {
                            sLineCont += "\\ ";
                            sGlobalBlockList.Add(sLineCont);
                        }
                    }
                }
                //  end of distrecv mole holdup

                if (sDCompBasis == "MASS-FRAC")
                {
                    // mass fraction distRecv mMInit
                    // build d-compsite cmds for distrecv MassFrac
                    for (int ii = 1; ii <= iDistRecv; ii++)
                    {
                        // Works like MOLE-FRAC, but the per-receiver totals come from MmInitial
                        // with the Mass suffix and have no D-UPDATEINI option. Rows use ZmInitial
                        // values under the D-MZINITIAL keyword.
                        sLine = "DistRecv(" + ii.ToString() + ").MmInitial :";
                        FindLineVal(
                            ref sVariableListUpp,
                            ref sLine,
                            ref sVal);
                        // The "0." default means one D-MMINITIAL line is always written for each
                        // receiver.
                        if (string.IsNullOrEmpty(sVal))
                        {
                            sVal = "0.";
                        }
                        if (!string.IsNullOrEmpty(sVal))
                        {
                            sRowCol = GetRowCol("Mass");
                            sVal = TrancateTo18(sVal);
                            sLineCont = "\\ \"D-COMPOSIT1\" D-RECV1 = # D-MMINITIAL = !? \\ ";
                            sLineCont = sLineCont.Replace("#", ii.ToString());
                            sLineCont = sLineCont.Replace("!", sVal);
                            sLineCont = sLineCont.Replace("?", sRowCol);
                            sGlobalBlockList.Add(sLineCont);
                        }
                    }

                    // The ID list is built once and the rows are packed the same way as in the
                    // MOLE-FRAC branch.
                    bool bCidListBuilt = false;
                    int iDRCnt;
                    sCompDefList3.Clear();
                    for (int ii = 1; ii <= iDistRecv; ii++)
                    {
                        sDicTmpVals.Clear();
                        for (int iComp = 0; iComp < iCompDefList; iComp++)
                        {
                            sLine = "DistRecv(" + ii.ToString() + ").ZmInitial(\"" + this.sCompDefList[iComp] + "\") :";
                            FindLineVal(
                                ref sVariableListUpp,
                                ref sLine,
                                ref sVal);
                            if (!string.IsNullOrEmpty(sVal))
                            {
                                sVal = TrancateTo18(sVal);
                                sDicTmpVals.Add(this.sCompDefList[iComp], sVal);
                            }
                        }
                        iDRCnt = sDicTmpVals.Count;
                        if (iDRCnt != 0)
                        {
                            if (!bCidListBuilt)
                            {
                                bCidListBuilt = true;
                                for (int iComp = 0; iComp < iCompDefList; iComp++)
                                {
                                    sLineCont = "1 D-CID = " + this.sCompDefList[iComp];
                                    sCompDefList2.Add(sLineCont);
                                }

                            }

                        }
                        if (iDRCnt != 0)
                        {
                            foreach (KeyValuePair<string, string> pair in sDicTmpVals)
                            {
                                sLineCont = "D-RECV2 = " + ii.ToString() + " D-CID = " + pair.Key + " D-MZINITIAL = " + TrancateTo18(pair.Value) + " <0> <0>";
                                sCompDefList3.Add(sLineCont);
                            }

                        }
                    }

                    int iCompDef;
                    iCompDef = sCompDefList2.Count;
                    if (iCompDef > 0)
                    {
                        sLineCont = "\\ D-COMPOSIT2 " + sCompDefList2[0] + " ";
                        sGlobalBlockList.Add(sLineCont);
                        iDRCnt = 0;
                        sLineCont = "";
                        for (int ii = 1; ii < iCompDef; ii++)
                        {
                            if (iDRCnt == 2)
                            {
                                sLineCont = sLineCont + "/ " + sCompDefList2[ii] + " ";
                                sGlobalBlockList.Add(sLineCont);
                                sLineCont = "";
                                iDRCnt = 0;
                            }
                            else
                            {
                                sLineCont = sLineCont + "/ " + sCompDefList2[ii] + " ";
                                iDRCnt = iDRCnt + 1;
                            }
                        }
                        sGlobalBlockList.Add(sLineCont);

                        iCompDef = sCompDefList3.Count;
                        iDRCnt = 0;
                        sLineCont = "";
                        for (int ii = 0; ii < iCompDef; ii++)
                        {
                            if (iDRCnt == 1)
                            {
                                sLineCont = sLineCont + "/ " + sCompDefList3[ii] + " ";
                                if(ii == iCompDef - 1) { sLineCont += "\\ "; }
                                sGlobalBlockList.Add(sLineCont);
                                sLineCont = "";
                                iDRCnt = 0;
                            }
                            else
                            {
                                sLineCont = sLineCont + "/ " + sCompDefList3[ii] + " ";
                                iDRCnt = iDRCnt + 1;
                            }
                        }
                        if (!string.IsNullOrEmpty(sLineCont))
                        {
                            sLineCont += "\\ ";
                            sGlobalBlockList.Add(sLineCont);
                        }
                    }
                }

                // start of distrecv mass holdup

                if (sDCompBasis == "MASS-HOLDUP")
                {
                    // Mass counterpart of the MOLE-HOLDUP branch: MmcInitial holdups are written
                    // as D-MMCINITIAL rows with the Mass suffix and packed the same way.
                    bool bCidListBuilt = false;
                    int iDRCnt = 0;
                    sCompDefList3.Clear();
                    string sHoldupRowCol = GetRowCol("Mass");
                    int iCntOfCmpDef;
                    for (int ii = 1; ii <= iDistRecv; ii++)
                    {
                        sDicTmpVals.Clear();
                        for (int iComp = 0; iComp < iCompDefList; iComp++)
                        {
                            sLine = "DistRecv(" + ii.ToString() + ").MmcInitial(\"" + this.sCompDefList[iComp] + "\") :";
                            FindLineVal(
                                ref sVariableListUpp,
                                ref sLine,
                                ref sVal);
                            if (!string.IsNullOrEmpty(sVal))
                            {
                                sVal = TrancateTo18(sVal);
                                sDicTmpVals.Add(this.sCompDefList[iComp], sVal);
                            }
                        }
                        iDRCnt = sDicTmpVals.Count;
                        if (iDRCnt != 0)
                        {
                            if (!bCidListBuilt)
                            {
                                bCidListBuilt = true;
                                for (int iComp = 0; iComp < iCompDefList; iComp++)
                                {
                                    sLineCont = "1 D-CID = " + this.sCompDefList[iComp];
                                    sCompDefList2.Add(sLineCont);
                                }

                            }

                        }
                        if (iDRCnt != 0)
                        {
                            foreach (KeyValuePair<string, string> pair in sDicTmpVals)
                            {
                                sLineCont = "D-RECV2 = " + ii.ToString() + " D-CID = " + pair.Key + " D-MMCINITIAL = " + TrancateTo18(pair.Value) + " " + sHoldupRowCol;
                                sCompDefList3.Add(sLineCont);
                            }

                        }
                    }

                    iCntOfCmpDef = sCompDefList2.Count;
                    if (iCntOfCmpDef > 0)
                    {
                        sLineCont = "\\ D-COMPOSIT2 " + sCompDefList2[0] + " ";
                        sGlobalBlockList.Add(sLineCont);
                        iDRCnt = 0;
                        sLineCont = "";
                        for (int ii = 1; ii < iCntOfCmpDef; ii++)
                        {
                            if (iDRCnt == 2)
                            {
                                sLineCont = sLineCont + "/ " + sCompDefList2[ii] + " ";
                                sGlobalBlockList.Add(sLineCont);
                                sLineCont = "";
                                iDRCnt = 0;
                            }
                            else
                            {
                                sLineCont = sLineCont + "/ " + sCompDefList2[ii] + " ";
                                iDRCnt += 1;
                            }
                        }
                        sGlobalBlockList.Add(sLineCont);

                        iCntOfCmpDef = sCompDefList3.Count;
                        iDRCnt = 0;
                        sLineCont = "";
                        for (int ii = 0; ii < iCntOfCmpDef; ii++)
                        {
                            if (iDRCnt == 1)
                            {
                                sLineCont = sLineCont + "/ " + sCompDefList3[ii] + " ";
                                if (ii == iCntOfCmpDef - 1) { sLineCont += "\\ "; }
                                sGlobalBlockList.Add(sLineCont);
                                sLineCont = "";
                                iDRCnt = 0;
                            }
                            else
                            {
                                sLineCont = sLineCont + "/ " + sCompDefList3[ii] + " ";
                                iDRCnt += 1;
                            }
                        }
                        if (!string.IsNullOrEmpty(sLineCont))
                        {
                            sLineCont += "\\ ";
                            sGlobalBlockList.Add(sLineCont);
                        }
                    }
                }
                //  end of distrecv mass holdup


            } // NDISTRECV
            // -------------------
        }


        /// <summary>
        /// Appends the side-draw receiver lines, and only when bfAddM1_0StreamOut is set; otherwise
        /// it writes nothing. For each entry of sDicSRDLongToShort it writes a PRODUCT line, an
        /// SD-COMPOSIT1 update line, a total-charge line for the fraction bases, and an
        /// SD-COMPOSIT2 statement split into one list entry per "/" part. The dictionary key is
        /// used in the lookups, and its value is the receiver name written out.
        /// </summary>
        private void FixSDRStreams
        (
            ref List<string> sVariableListUpp,
            ref List<string> sGlobalBlockList
        )
        {
            if (bfAddM1_0StreamOut)
            {
                // Sd Receivers added as needed
                // Pot liquid SDR
                // Pot vapor SDR
                string sNStages = "";
                string sEndStage = "";
                string sStartStage = "";
                // Of the three strings passed to GetNStageESN, only sNStages is read afterwards,
                // as the default stage for receivers with no Stage entry.
                GetNStageESN
                    (ref sVariableListUpp,
                     ref sEndStage,
                     ref sStartStage,
                     ref sNStages);

                int iCompDef;
                iCompDef = this.sCompDefList.Count;
                string sLineCont = "";
                string sLine;
                string sVal = "";
                string sRowCol = "";
                string sCidList = "";
                string sSDRecCompBasis = "";

                sLine = "SDRecCompBasis :";
                FindLineVal(
                    ref sVariableListUpp,
                    ref sLine,
                    ref sVal);
                // The SDCOMPBASIS line keeps the value as found, while the basis used for
                // branching has quotes trimmed. With no value, no line is written, but the basis
                // still defaults to MOLE-FRAC below.
                if (!string.IsNullOrEmpty(sVal))
                {
                    sLineCont = "\\ INICONDITION SDCOMPBASIS = " + sVal + " \\ ";
                    sGlobalBlockList.Add(sLineCont);
                    sSDRecCompBasis = sVal.Trim('"');
                }
                if (string.IsNullOrWhiteSpace(sSDRecCompBasis))
                { sSDRecCompBasis = "MOLE-FRAC"; }

                string sKey;
                string sValue;
                // Entries are handled in the dictionary's enumeration order, and each one writes
                // its full set of lines before the next begins.
                foreach (KeyValuePair<string, string> pair
                    in sDicSRDLongToShort)
                {
                    sKey = pair.Key;
                    sValue = pair.Value;
                    // The PRODUCT line is assembled piece by piece (stage, phase, flow basis,
                    // stream) and closed with "\ " before being added as one entry.
                    sLineCont = "\\ PRODUCT SDRECV-NAME = " + sValue + " ";

                    // SDRecv(\"potTotalOnStageN\").Stage
                    sLine = "SDRecv(\"" + sKey + "\").Stage :";
                    sVal = "";
                    FindLineVal(
                             ref sVariableListUpp,
                             ref sLine,
                             ref sVal);
                    // A receiver with no Stage entry takes sNStages; if that is also empty,
                    // SDRECV-STAGE is left out of the line.
                    if (string.IsNullOrEmpty(sVal))
                    {
                        sVal = sNStages;
                    }
                    if (!string.IsNullOrEmpty(sVal))
                    {
                        sLineCont = sLineCont + "SDRECV-STAGE = " + sVal + " ";
                    }

                    // SDRecv("potTotalOnStageN").Phase
                    sLine = "SDRecv(\"" + sKey + "\").Phase :";
                    sVal = "";
                    FindLineVal(
                             ref sVariableListUpp,
                             ref sLine,
                             ref sVal);
                    // With no Phase entry, POTVAPORPRODUCT defaults to VAPOR and every other key
                    // to LIQUID.
                    if (string.IsNullOrEmpty(sVal))
                    {
                        if ( sKey != "POTLIQUIDPRODUCT" 
                          && sKey != "POTVAPORPRODUCT" )
                            { sVal = "LIQUID"; }
                        if (sKey == "POTLIQUIDPRODUCT")
                            { sVal = "LIQUID"; }
                        if (sKey == "POTVAPORPRODUCT")
                            { sVal = "VAPOR"; }
                    }
                    if (!string.IsNullOrEmpty(sVal))
                    {
                        sLineCont = sLineCont + "SDRECV-PHASE = " + sVal + " ";
                    }

                    // SDRecv("potTotalOnStageN").FlowBasis
                    // legal values - MASS, MOLE
                    sLine = "SDRecv(\"" + sKey + "\").FlowBasis :";
                    sVal = "";
                    FindLineVal(
                             ref sVariableListUpp,
                             ref sLine,
                             ref sVal);
                    // A missing FlowBasis defaults to MOLE, so SDRECV-BASIS is always present.
                    if (string.IsNullOrEmpty(sVal))
                    {
                        sVal = "MOLE";
                    }
                    if (!string.IsNullOrEmpty(sVal))
                    {
                        sLineCont = sLineCont + "SDRECV-BASIS = " + sVal + " ";
                    }

                    // The stream name is read by key from sDicSRDLongNToStreamN with no check that
                    // the key exists, so that map needs an entry for each key handled here.
                    sLineCont = sLineCont + "SDRECV-STRM = " + sDicSRDLongNToStreamN[sKey] + " ";

                    sLineCont = sLineCont + "\\ ";
                    sGlobalBlockList.Add(sLineCont);

                    // end of reciver name declaration


                    // SDReceiversUpdateIniValuesFromResults
                    sLine = "SDReceivers(\"" + sKey + "\").UpdateIniValuesFromResults :";
                    sVal = "";
                        FindLineVal(
                                          ref sVariableListUpp,
                                          ref sLine,
                                          ref sVal);
                    // UpdateIniValuesFromResults defaults to FALSE and is written as the text
                    // found, so this SD-COMPOSIT1 line is always added. The distillate receivers
                    // differ: they write D-UPDATEINI = 1 only for TRUE.
                    if (string.IsNullOrEmpty(sVal))
                    {
                       sVal = "FALSE";
                    }
                    if (!string.IsNullOrEmpty(sVal))
                    {
                            sLineCont = "\\ SD-COMPOSIT1 1 / SD-RECV1 = " + sValue + " SD-UPDATEINI = " + sVal + " \\ ";
                            sGlobalBlockList.Add(sLineCont);
                    }

                        // SDReceivers MmInitial or MInitial
                        if (sSDRecCompBasis == "MASS-FRAC")
                        {
                            // MmInitial
                            sLine = "SDReceivers(\"" + sKey + "\").MmInitial :";
                            // Only the two fraction bases write a total-charge line: SD-MMINITIAL
                            // with the Mass suffix here, SD-MINITIAL with the Moles suffix below.
                            // Each defaults to "0.", so the line is always written for those
                            // bases, and the holdup bases write none.
                            sVal = "";
                            FindLineVal(
                                     ref sVariableListUpp,
                                     ref sLine,
                                     ref sVal);
                            if (string.IsNullOrEmpty(sVal))
                            {
                               sVal = "0.";
                            }
                            if (!string.IsNullOrEmpty(sVal))
                            {
                               sRowCol = GetRowCol("Mass");
                               sVal = TrancateTo18(sVal);
                               sLineCont = "\\ SD-COMPOSIT1 1 / SD-RECV1 = " + sValue + " SD-MMINITIAL = " + sVal + sRowCol + "\\ ";
                               sGlobalBlockList.Add(sLineCont);
                            }
                        }
                        if (sSDRecCompBasis == "MOLE-FRAC")
                        {
                            // MInitial
                            sLine = "SDReceivers(\"" + sKey + "\").MInitial :";
                            sVal = "";
                            FindLineVal(
                                     ref sVariableListUpp,
                                     ref sLine,
                                     ref sVal);
                            if (string.IsNullOrEmpty(sVal))
                            {
                                sVal = "0.";
                            }
                            if (!string.IsNullOrEmpty(sVal))
                            {
                                sRowCol = GetRowCol("Moles");
                                sVal = TrancateTo18(sVal);
                                sLineCont = "\\ SD-COMPOSIT1 1 / SD-RECV1 = " + sValue + " SD-MINITIAL = " + sVal + sRowCol + "\\ ";
                                sGlobalBlockList.Add(sLineCont);
                            }
                        }

                        // ------------------------
                        if (sSDRecCompBasis == "MOLE-FRAC")
                        {
                            // sCidList gathers the ID list and sLineCont one row per component,
                            // both in sCompDefList order. Every component gets a row even without
                            // a ZInitial value, in which case the row has no SD-ZINITIAL part. The
                            // last row ends with "\ " and the others with "/ ".
                            sRowCol = " <0> <0> ";
                            sCidList = "\\ SD-COMPOSIT2 ";
                            sLineCont = "";
                            string[] sTmpBits;
                            int iTmpBits;
                            for (int ii = 0; ii < iCompDef; ii++)
                            {
                                sCidList = sCidList + "1 SD-CID = " + this.sCompDefList[ii] + " / ";
                                sLineCont = sLineCont + "SD-RECV2 = " + sValue + " SD-CID = " + this.sCompDefList[ii] + " ";
                                
                                sLine = "SDReceivers(\"" + sKey + "\").ZInitial(\"" + this.sCompDefList[ii] + "\") :";
                                sVal = "";
                                FindLineVal(
                                        ref sVariableListUpp,
                                        ref sLine,
                                        ref sVal);
                                if (!string.IsNullOrEmpty(sVal))
                                {
                                    sVal = TrancateTo18(sVal);
                                    sLineCont = sLineCont + "SD-ZINITIAL = " + sVal + sRowCol;
                                }
                                if (ii == iCompDef - 1) { sLineCont += "\\ "; } else { sLineCont += "/ "; }
                            }
                            // The ID list is placed before the rows, and the whole text is split
                            // on "/", with each part after the first regaining its "/" prefix, so
                            // every ID and every row becomes its own list entry. For example,
                            // components A and B give four entries: the header with A's ID, "/ 1
                            // SD-CID = B ", A's row, and B's row ending in "\ ". A "/" inside a
                            // name or value would split there too.
                            sLineCont = sCidList + sLineCont;
                            sTmpBits = sLineCont.Split('/');
                            iTmpBits = sTmpBits.Length;
                            // With no components the text holds no "/", so only the header text is
                            // added, as a single entry.
                            if (iTmpBits > 1)
                            {
                                for (int ii = 0; ii < iTmpBits; ii++)
                                {
                                    if (ii == 0)
                                    {
                                        sGlobalBlockList.Add(sTmpBits[0]);
                                    }
                                    else
                                    {
                                        sGlobalBlockList.Add("/" + sTmpBits[ii]);
                                    }

                                }
                            }
                            else
                            {
                                sGlobalBlockList.Add(sLineCont);
                            }

                        }

                        // ------------------------
                        if (sSDRecCompBasis == "MOLE-HOLDUP")
                        {
                            // Same layout as MOLE-FRAC, using McInitial holdups under SD-MCINITIAL
                            // with the Moles GetRowCol suffix, which is fetched once before the
                            // loop.
                            sRowCol = GetRowCol("Moles");
                            sCidList = "\\ SD-COMPOSIT2 ";
                            sLineCont = "";
                            string[] sTmpBits;
                            int iTmpBits;
                            for (int ii = 0; ii < iCompDef; ii++)
                            {
                                sCidList = sCidList + "1 SD-CID = " + this.sCompDefList[ii] + " / ";
                                sLineCont = sLineCont + "SD-RECV2 = " + sValue + " SD-CID = " + this.sCompDefList[ii] + " ";

                                sLine = "SDReceivers(\"" + sKey + "\").McInitial(\"" + this.sCompDefList[ii] + "\") :";
                                sVal = "";
                                FindLineVal(
                                        ref sVariableListUpp,
                                        ref sLine,
                                        ref sVal);
                                if (!string.IsNullOrEmpty(sVal))
                                {
                                    sVal = TrancateTo18(sVal);
                                    sLineCont = sLineCont + "SD-MCINITIAL = " + sVal + sRowCol;
                                }
                                if (ii == iCompDef - 1) { sLineCont += "\\ "; } else { sLineCont += "/ "; }
                            }
                            sLineCont = sCidList + sLineCont;
                            // The split and re-prefix step works as in the MOLE-FRAC branch,
                            // giving one entry per ID and per row.
                            sTmpBits = sLineCont.Split('/');
                            iTmpBits = sTmpBits.Length;
                            if (iTmpBits > 1)
                            {
                                for (int ii = 0; ii < iTmpBits; ii++)
                                {
                                    if (ii == 0)
                                    {
                                        sGlobalBlockList.Add(sTmpBits[0]);
                                    }
                                    else
                                    {
                                        sGlobalBlockList.Add("/" + sTmpBits[ii]);
                                    }

                                }
                            }
                            else
                            {
                                sGlobalBlockList.Add(sLineCont);
                            }

                        }

                        // ------------------------
                        if (sSDRecCompBasis == "MASS-FRAC")
                        {
                            // Same layout, using ZmInitial mass fractions under SD-ZMINITIAL with
                            // the fixed " <0> <0> " suffix.
                            sRowCol = " <0> <0> ";
                            sCidList = "\\ SD-COMPOSIT2 ";
                            sLineCont = "";
                            string[] sTmpBits;
                            int iTmpBits;
                            for (int ii = 0; ii < iCompDef; ii++)
                            {
                                sCidList = sCidList + "1 SD-CID = " + this.sCompDefList[ii] + " / ";
                                sLineCont = sLineCont + "SD-RECV2 = " + sValue + " SD-CID = " + this.sCompDefList[ii] + " ";

                                sLine = "SDReceivers(\"" + sKey + "\").ZmInitial(\"" + this.sCompDefList[ii] + "\") :";
                                sVal = "";
                                FindLineVal(
                                        ref sVariableListUpp,
                                        ref sLine,
                                        ref sVal);
                                if (!string.IsNullOrEmpty(sVal))
                                {
                                    sVal = TrancateTo18(sVal);
                                    sLineCont = sLineCont + "SD-ZMINITIAL = " + sVal + sRowCol;
                                }
                                if (ii == iCompDef - 1) { sLineCont += "\\ "; } else { sLineCont += "/ "; }
                            }
                            sLineCont = sCidList + sLineCont;
                            sTmpBits = sLineCont.Split('/');
                            iTmpBits = sTmpBits.Length;
                            if (iTmpBits > 1)
                            {
                                for (int ii = 0; ii < iTmpBits; ii++)
                                {
                                    if (ii == 0)
                                    {
                                        sGlobalBlockList.Add(sTmpBits[0]);
                                    }
                                    else
                                    {
                                        sGlobalBlockList.Add("/" + sTmpBits[ii]);
                                    }

                                }
                            }
                            else
                            {
                                sGlobalBlockList.Add(sLineCont);
                            }

                        }

                        // ------------------------
                        if (sSDRecCompBasis == "MASS-HOLDUP")
                        {
                            // Same layout, using MmcInitial mass holdups written under the
                            // SD-MMCINIT keyword with the Mass GetRowCol suffix.
                            sRowCol = GetRowCol("Mass");
                            sCidList = "\\ SD-COMPOSIT2 ";
                            sLineCont = "";
                            string[] sTmpBits;
                            int iTmpBits;
                            for (int ii = 0; ii < iCompDef; ii++)
                            {
                                sCidList = sCidList + "1 SD-CID = " + this.sCompDefList[ii] + " / ";
                                sLineCont = sLineCont + "SD-RECV2 = " + sValue + " SD-CID = " + this.sCompDefList[ii] + " ";

                                sLine = "SDReceivers(\"" + sKey + "\").MmcInitial(\"" + this.sCompDefList[ii] + "\") :";
                                sVal = "";
                                FindLineVal(
                                        ref sVariableListUpp,
                                        ref sLine,
                                        ref sVal);
                                if (!string.IsNullOrEmpty(sVal))
                                {
                                    sVal = TrancateTo18(sVal);
                                    sLineCont = sLineCont + "SD-MMCINIT = " + sVal + sRowCol;
                                }
                                if (ii == iCompDef - 1) { sLineCont += "\\ "; } else { sLineCont += "/ "; }
                            }
                            sLineCont = sCidList + sLineCont;
                            // Split and re-prefix as in the other bases; as there, a component
                            // with no MmcInitial value still gets a row without a value part.
                            sTmpBits = sLineCont.Split('/');
                            iTmpBits = sTmpBits.Length;
                            if (iTmpBits > 1)
                            {
                                for (int ii = 0; ii < iTmpBits; ii++)
                                {
                                    if (ii == 0)
                                    {
                                        sGlobalBlockList.Add(sTmpBits[0]);
                                    }
                                    else
                                    {
                                        sGlobalBlockList.Add("/" + sTmpBits[ii]);
                                    }

                                }
                            }
                            else
                            {
                                sGlobalBlockList.Add(sLineCont);
                            }

                        }
                    

                } 

            }
        }
    }
}
