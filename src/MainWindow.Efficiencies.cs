/*
 * Turns values read from an uppercased list of variable lines into backslash-delimited rows that
 * are appended to a global block list. Each method builds a lookup key such as "EffType :" or
 * "StageEffSections(3).Eff :", reads its value through FindLineVal, FindLine or FindVariableLine,
 * fills in a default when nothing comes back, and writes the value into a row template.
 * FixEfficiencies writes the EFFICIENCY row, then either STAGE-EFF or COMP-EFF rows. FixInitConfig
 * writes the SD-RECEIVER list. FixSetupConfig writes the receiver, pressure, reflux-spec and
 * charge-basis rows. The fields declared here are read by these methods, so they must be set
 * before the methods are called.
 */
using System;
using System.Collections.Generic;
using System.Windows;

namespace ConvBspfToBkp
{
    /// <summary>
    /// Interaction logic for MainWindow.xaml
    /// </summary>
    public partial class MainWindow : Window
    {
        /// <summary>
        /// Maps long stream names (the keys) to short names (the values); FixSetupConfig scans it
        /// to turn the short charge-stream name back into the long name used in the CHARGE lookup
        /// key.
        /// </summary>
        public Dictionary<string, string> sDicStreamLongToShort = null;
        /// <summary>
        /// Holds a stream line that FixSetupConfig searches for "M1-0"; the token just before that
        /// marker is taken as the charge stream's short name.
        /// </summary>
        private string msBkpChargeStreamsLine = "";
        /// <summary>
        /// Maps receiver long names (the keys, quoted into the SDReceivers lookup key) to short
        /// names (the values, written into the SD-RECEIVER row with surrounding quotes trimmed).
        /// </summary>
        private Dictionary<string, string> sDicSRDLongToShort = null;
        /// <summary>
        /// Component names for COMP-EFF rows; each name is quoted into an Effc("...") lookup key
        /// and written as CEFF-COMP.
        /// </summary>
        public List<string> sCompDefList = null;
        /// <summary>
        /// Maps a condenser spec description such as "REFLUX RATIO" to the keyword written after
        /// SPECTYPE; lookups use the indexer, so a description that is missing from the map throws
        /// KeyNotFoundException.
        /// </summary>
        private Dictionary<string, string> sDicSpecType = null;

        /// <summary>
        /// Writes one EFFICIENCY row, then per-stage rows for the STAGE method or per-component
        /// rows for the COMPONENT method; any other method writes only the EFFICIENCY row.
        /// </summary>
        private void FixEfficiencies(ref List<string> sVariableListUpp, ref List<string> sGlobalBlockList)
        {
            //########## vars ##########
            string sLine = "";
            // Holds each row as it is built from a template with placeholder text before it is
            // appended.
            string sRow = "";
            string sFlag = "";
            string sValue = "";
            string sCheck = "";

            //########## Efficiency ##########
            sLine = @"EffMethod :";
            // The method is read into sCheck and the type into sValue; both are stripped of spaces
            // and double quotes, so a value such as "\"STAGE\"" compares equal to STAGE below.
            FindLineVal(ref sVariableListUpp, ref sLine, ref sCheck);
            sCheck = sCheck.Trim();
            sCheck = sCheck.Trim('"');
            sCheck = sCheck.Trim();
            if (string.IsNullOrWhiteSpace(sCheck))
            {
                // A missing method defaults to IDEAL, which matches neither STAGE nor COMPONENT,
                // so only the EFFICIENCY row is written.
                sCheck = "IDEAL";
            }

            sLine = @"EffType :";
            FindLineVal(ref sVariableListUpp, ref sLine, ref sValue);
            sValue = sValue.Trim();
            sValue = sValue.Trim('"');
            sValue = sValue.Trim();
            if (string.IsNullOrWhiteSpace(sValue))
            {
                sValue = "MURPHREE";
            }

            // \ EFFICIENCY EFFTYPE = MURPHREE EFFMETHOD = COMPONENT \ 
            sRow = @"\ EFFICIENCY EFFTYPE = $Value$ EFFMETHOD = %Flag% \ ";
            // The type replaces $Value$ and the method replaces %Flag%, e.g. MURPHREE and
            // COMPONENT give "\ EFFICIENCY EFFTYPE = MURPHREE EFFMETHOD = COMPONENT \ ".
            sRow = sRow.Replace(@"$Value$", sValue);
            sRow = sRow.Replace(@"%Flag%", sCheck);
            sGlobalBlockList.Add(sRow);

            // The comparison is case-sensitive and exact, so only the literal STAGE takes this
            // branch.
            if (sCheck == "STAGE")
            {
                sLine = @"StageEffSec :"; // [1:2, 4, 6:7]
                sFlag = "";
                // FindLine is given the key and its result is treated as containing the key text,
                // which is stripped out below to leave only the bracketed list.
                FindLine(ref sVariableListUpp, ref sLine, ref sFlag);
                if (!string.IsNullOrEmpty(sFlag))
                {
                    // Removing the key, the spaces and the outer brackets leaves, e.g., "1:2, 4,
                    // 6:7".
                    sFlag = sFlag.Replace(sLine, "");
                    sFlag = sFlag.Trim();
                    sFlag = sFlag.TrimStart('[');
                    sFlag = sFlag.TrimEnd(']');
                    sFlag = sFlag.Trim();

                    // Each comma-separated item is either a single index or an inclusive start:end
                    // range; "1:2, 4, 6:7" expands to 1, 2, 4, 6, 7 in that order. Duplicates are
                    // kept.
                    string[] sAryComps = sFlag.Split(',');
                    int numComps = sAryComps.Length;
                    List<int> sStageEffSections = new List<int>();

                    for (int i = 0; i < numComps; i++)
                    {
                        // int.TryParse accepts leading and trailing spaces by default, so " 4"
                        // parses as 4 without a separate Trim.
                        string[] sAryCompItem = sAryComps[i].Split(':');
                        int numCompItem = sAryCompItem.Length;

                        // An item with more than one colon splits into three or more parts and
                        // matches neither branch, so it is dropped.
                        if (numCompItem == 2)
                        {
                            int iCompStart = -1;
                            int iCompEnd = -1;

                            int iTemp = 0;
                            // Either bound defaults to -1 when it fails to parse, which makes the
                            // range check below reject the whole item.
                            if (int.TryParse(sAryCompItem[0], out iTemp))
                            {
                                iCompStart = iTemp;
                            }
                            iTemp = 0;
                            if (int.TryParse(sAryCompItem[1], out iTemp))
                            {
                                iCompEnd = iTemp;
                            }

                            // A range is kept only when both bounds are non-negative and start <=
                            // end; "5:3" or "a:4" adds nothing.
                            if (iCompStart >= 0 && iCompEnd >= 0 && iCompStart <= iCompEnd)
                            {
                                for (int j = iCompStart; j <= iCompEnd; j++)
                                {
                                    sStageEffSections.Add(j);
                                }
                            }
                        }
                        else if (numCompItem == 1)
                        {
                            // A single item that fails to parse is skipped; a negative single
                            // index is still kept, because no range check applies here.
                            int iComp = 0;
                            if (int.TryParse(sAryCompItem[0], out iComp))
                            {
                                sStageEffSections.Add(iComp);
                            }
                        }
                    }
                    // An empty or wholly unparsable list produces no STAGE-EFF rows.
                    if (sStageEffSections.Count > 0)
                    {
                        //########## read and do ##########
                        int iSection = 1;
                        // iSection numbers the rows 1, 2, 3… in list order, independent of the
                        // section indices being read; for the list 2, 5 the rows get STEFF-SECNO 1
                        // and 2.
                        foreach (var iIdxJ in sStageEffSections)
                        {
                            string sSection = "";
                            string sSecStart = "";
                            string sSecEnd = "";
                            string sSecEff = "";

                            sSection = iIdxJ.ToString();
                            // The section index is placed inside the key, e.g.
                            // "StageEffSections(4).StartStage :".
                            sLine = @"StageEffSections(" + sSection + @").StartStage :";
                            FindLineVal(ref sVariableListUpp, ref sLine, ref sSecStart);
                            // A missing start stage defaults to 1.
                            if (string.IsNullOrEmpty(sSecStart))
                            {
                                sSecStart = "1";
                            }

                            if (!string.IsNullOrEmpty(sSecStart))
                            {
                                sLine = @"StageEffSections(" + sSection + @").EndStage :";
                                FindLineVal(ref sVariableListUpp, ref sLine, ref sSecEnd);
                                // A missing end stage equals the start, giving a one-stage
                                // section.
                                if (string.IsNullOrEmpty(sSecEnd))
                                {
                                    sSecEnd = sSecStart;
                                }

                                if (!string.IsNullOrEmpty(sSecEnd))
                                {
                                    sLine = @"StageEffSections(" + sSection + @").Eff :";
                                    FindLineVal(ref sVariableListUpp, ref sLine, ref sSecEff);
                                    // A missing efficiency defaults to "1.", and every value then
                                    // passes through TrancateTo18 before it goes into the row.
                                    if (string.IsNullOrEmpty(sSecEff))
                                    {
                                        sSecEff = "1.";
                                    }
                                    sSecEff = TrancateTo18(sSecEff);

                                    // \ STAGE-EFF STEFF-SECNO = 1 STEFF-STAGE1 = 1 STEFF-STAGE2 = 5 STEFF-SEC = 0.9 <0> <0> \ 
                                    sRow = @"\ STAGE-EFF STEFF-SECNO = ? STEFF-STAGE1 = # STEFF-STAGE2 = % STEFF-SEC = $ <0> <0> \ ";
                                    // The placeholders ? # % $ take the row number, start stage,
                                    // end stage and efficiency; section 1, stages 1 to 5 and
                                    // efficiency 0.9 give the sample row in the comment above.
                                    sRow = sRow.Replace("?", iSection.ToString());
                                    sRow = sRow.Replace("#", sSecStart);
                                    sRow = sRow.Replace("%", sSecEnd);
                                    sRow = sRow.Replace("$", sSecEff);
                                    sGlobalBlockList.Add(sRow);

                                    // The row counter advances only when a row is written.
                                    iSection += 1;
                                }
                            }
                        }
                    }
                }
            }

            // The COMPONENT method calls GetNStageN before reading sections, then parses
            // CompEffSec with the same range rules as StageEffSec.
            if (sCheck == "COMPONENT")
            {
                // GetNStageN
                GetNStageN(ref sVariableListUpp);

                // The same bracketed range syntax applies, e.g. "[1:2, 4]" yields sections 1, 2,
                // 4.
                sLine = @"CompEffSec :"; // [1:2, 4, 6:7]
                sFlag = "";
                FindLine(ref sVariableListUpp, ref sLine, ref sFlag);
                if (!string.IsNullOrEmpty(sFlag))
                {
                    sFlag = sFlag.Replace(sLine, "");
                    sFlag = sFlag.Trim();
                    sFlag = sFlag.TrimStart('[');
                    sFlag = sFlag.TrimEnd(']');
                    sFlag = sFlag.Trim();

                    string[] sAryComps = sFlag.Split(',');
                    int numComps = sAryComps.Length;
                    List<int> sCompEffSection = new List<int>();

                    for (int i = 0; i < numComps; i++)
                    {
                        string[] sAryCompItem = sAryComps[i].Split(':');
                        int numCompItem = sAryCompItem.Length;

                        if (numCompItem == 2)
                        {
                            int iCompStart = -1;
                            int iCompEnd = -1;

                            int iTemp = 0;
                            if (int.TryParse(sAryCompItem[0], out iTemp))
                            {
                                iCompStart = iTemp;
                            }
                            iTemp = 0;
                            if (int.TryParse(sAryCompItem[1], out iTemp))
                            {
                                iCompEnd = iTemp;
                            }

                            if (iCompStart >= 0 && iCompEnd >= 0 && iCompStart <= iCompEnd)
                            {
                                for (int j = iCompStart; j <= iCompEnd; j++)
                                {
                                    sCompEffSection.Add(j);
                                }
                            }
                        }
                        else if (numCompItem == 1)
                        {
                            int iComp = 0;
                            if (int.TryParse(sAryCompItem[0], out iComp))
                            {
                                sCompEffSection.Add(iComp);
                            }
                        }
                    }

                    // set up Eff stage start-end
                    int nEffSec = sCompEffSection.Count;
                    // sEffStageStart and sEffStageEnd run parallel to sCompEffSection, so index i
                    // in all three refers to the same section.
                    List<int> sEffStageStart = new List<int>();
                    List<int> sEffStageEnd = new List<int>();
                    string sSecStart = "";
                    string sSecEnd = "";
                    string sEffSecStart = "";
                    string sEffSecEnd = "";
                    int iEffSecStart = 0;
                    int iEffSecEnd = 0;
                    int iTemp2 = 0;

                    // Start and end stages are gathered for every section first, so the emit loop
                    // below can index them by section position.
                    for (int i = 0; i < nEffSec; i++)
                    {
                        sEffSecStart = @"CompEffSections(" + (sCompEffSection[i]) + @").StartStage :";
                        sEffSecEnd = @"CompEffSections(" + (sCompEffSection[i]) + @").EndStage :";
                        FindLineVal(ref sVariableListUpp, ref sEffSecStart, ref sSecStart);
                        FindLineVal(ref sVariableListUpp, ref sEffSecEnd, ref sSecEnd);

                        // When only one bound is present the other copies it, giving a
                        // single-stage section; when both are missing both become "0", which the
                        // emit loop treats as "skip this section".
                        if (string.IsNullOrWhiteSpace(sSecStart) && !string.IsNullOrWhiteSpace(sSecEnd))
                        {
                            sSecStart = sSecEnd;
                        }
                        else if (!string.IsNullOrWhiteSpace(sSecStart) && string.IsNullOrWhiteSpace(sSecEnd))
                        {
                            sSecEnd = sSecStart;
                        }
                        else if (string.IsNullOrWhiteSpace(sSecStart) && string.IsNullOrWhiteSpace(sSecEnd))
                        {
                            sSecStart = "0";
                            sSecEnd = "0";
                        }

                        iEffSecStart = 0;
                        iEffSecEnd = 0;
                        iTemp2 = 0;

                        // Text that is not an integer becomes 0, so an unparsable start also
                        // causes the section to be skipped.
                        if (int.TryParse(sSecStart, out iTemp2))
                        {
                            iEffSecStart = iTemp2;
                        }
                        iTemp2 = 0;
                        if (int.TryParse(sSecEnd, out iTemp2))
                        {
                            iEffSecEnd = iTemp2;
                        }

                        sEffStageStart.Add(iEffSecStart);
                        sEffStageEnd.Add(iEffSecEnd);
                    }

                    //########## read and do ##########
                    int iStageEffS = 0;
                    int iStageEffE = 0;
                    // sCompDefList must be non-null here; each section is crossed with each
                    // component, so 2 sections and 3 components mean 6 lookups.
                    int nCompDef = sCompDefList.Count;

                    for (int i = 0; i < nEffSec; i++)
                    {
                        for (int j = 0; j < nCompDef; j++)
                        {
                            string sSecEff = "";

                            // The component name is quoted inside the key, e.g.
                            // CompEffSections(1).Effc("NC4H10") :.
                            sLine = @"CompEffSections(" + (sCompEffSection[i]) + @").Effc(""" + sCompDefList[j] + @""") :";
                            sSecEff = "";
                            FindLineVal(ref sVariableListUpp, ref sLine, ref sSecEff);
                            sSecEff = sSecEff.Trim();
                            // A component with no efficiency in a section gets no rows.
                            if (!string.IsNullOrWhiteSpace(sSecEff))
                            {
                                iStageEffS = sEffStageStart[i];
                                iStageEffE = sEffStageEnd[i];

                                // A start stage of 0 marks a section with no usable stage range,
                                // and no rows are written for it.
                                if (iStageEffS != 0)
                                {
                                    sSecEff = TrancateTo18(sSecEff);

                                    // One row is written for each stage in the inclusive range;
                                    // start 2, end 4 and 0.98 for NC4H10 give three rows for
                                    // stages 2, 3 and 4. An end below the start writes none.
                                    for (int k = iStageEffS; k <= iStageEffE; k++)
                                    {
                                        //$ \ COMP-EFF CEFF-STAGE = 2 CEFF-COMP = NC4H10 COMP-EFF = 0.98 <0> <0> \ 
                                        sRow = @"\ COMP-EFF CEFF-STAGE = # CEFF-COMP = ? COMP-EFF = $ <0> <0> \ ";
                                        // # takes the stage, ? takes the component name and $
                                        // takes the truncated efficiency.
                                        sRow = sRow.Replace("#", k.ToString());
                                        sRow = sRow.Replace("?", sCompDefList[j]);
                                        sRow = sRow.Replace("$", sSecEff);
                                        sGlobalBlockList.Add(sRow);
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }

        private void FixInitConfig(ref List<string> sVariableListUpp, ref List<string> sGlobalBlockList)
        {
            // sDicSRDLongToShort must be non-null; when it is empty, no SD-RECEIVER row is
            // written.
            if (sDicSRDLongToShort.Count > 0)
            {
                // \ "SD-RECEIVER" SDRECEIVERS = ( S-1 S-2 ) \ 
                string sPart1 = "SDReceivers(";
                // sPart1 and sPart2 wrap the quoted long name, e.g. SDReceivers("Receiver
                // A").AddToNextBatchIniCharge :.
                string sPart2 = @").AddToNextBatchIniCharge :";
                string sPart = "";
                string sAddToCharge = "";
                string sFlag = "";
                string sDicValue = "";

                foreach (var kvItem in sDicSRDLongToShort)
                {
                    sPart = sPart1 + "\"" + kvItem.Key + "\"" + sPart2;
                    FindLineVal(ref sVariableListUpp, ref sPart, ref sAddToCharge);
                    // A missing flag counts as FALSE, and only the exact text TRUE selects the
                    // receiver.
                    if (string.IsNullOrEmpty(sAddToCharge))
                    {
                        sAddToCharge = "FALSE";
                    }
                    if (sAddToCharge == "TRUE")
                    {
                        // Selected short names are stripped of quotes and collected
                        // space-separated in dictionary order; two selected receivers S-1 and S-2
                        // give "( S-1 S-2 )".
                        sDicValue = kvItem.Value.Trim('"');
                        sFlag = sFlag + sDicValue + " ";
                    }
                }
                sFlag = sFlag.Trim();
                // When no receiver is selected, no row is written at all.
                if (!string.IsNullOrEmpty(sFlag))
                {
                    sFlag = @"( " + sFlag + @" )";
                    string sRow = @"\ ""SD-RECEIVER"" SDRECEIVERS = " + sFlag + @" \";
                    sGlobalBlockList.Add(sRow);
                }
            }
        }

        private void FixSetupConfig(ref List<string> sVariableListUpp, ref List<string> sGlobalBlockList)
        {
            //########## NDistRecv ##########
            // \ ADVANCED NDISTRECV = 3 \ 
            string sLine = "";
            // The receiver count defaults to "1" and is written as the NDISTRECV row, e.g. "\
            // ADVANCED NDISTRECV = 3 \ ".
            string sPart = @"NDistRecv :";
            string sValue = "";
            FindLineVal(ref sVariableListUpp, ref sPart, ref sValue);
            if (string.IsNullOrEmpty(sValue))
            {
                sValue = "1";
            }
            if (!string.IsNullOrEmpty(sValue))
            {
                sLine = @"\ ADVANCED NDISTRECV = " + sValue + @" \ ";
                sGlobalBlockList.Add(sLine);
            }

            //########## DistRecv ##########
            // \ "D-RECEIVER" DISTRECV = ( 1 2 ) \ 
            int nDistRecv = 0;
            int iTemp = 0;
            // The same text sets the loop bound; a non-integer count writes its NDISTRECV row but
            // gives 0 here, so no receiver flags are read.
            if (!int.TryParse(sValue, out iTemp))
            {
                iTemp = 0;
            }
            nDistRecv = iTemp;
            string sDRPart1 = "DistRecv(";
            string sDRPart2 = @").AddToNextBatchIniCharge :";
            string sFlag = "";

            // Receivers are numbered from 1 up to the count inclusive, e.g.
            // DistRecv(2).AddToNextBatchIniCharge :.
            for (int i = 1; i <= nDistRecv; i++)
            {
                sPart = sDRPart1 + i.ToString() + sDRPart2;
                // sValue is reused here as the flag text, so it no longer holds the count after
                // the loop.
                FindLineVal(ref sVariableListUpp, ref sPart, ref sValue);
                if (string.IsNullOrEmpty(sValue))
                {
                    sValue = "FALSE";
                }
                // Only the exact text TRUE adds the receiver number; flags TRUE, TRUE, FALSE for
                // three receivers give "( 1 2 )".
                if (sValue == "TRUE")
                {
                    sFlag = sFlag + i.ToString() + " ";
                }
            }
            sFlag = sFlag.Trim();
            if (!string.IsNullOrEmpty(sFlag))
            {
                sFlag = @"( " + sFlag + @" )";
                // This row begins with a space before the backslash, unlike the other rows.
                sLine = @" \ ""D-RECEIVER"" DISTRECV = " + sFlag + @" \ ";
                sGlobalBlockList.Add(sLine);
            }

            //########## TearViscosity ##########
            // \ ADVANCED TEAR-VISC = TRUE \ 
            sPart = @"TearViscosity :";
            // A missing TearViscosity defaults to FALSE, so the TEAR-VISC row is written in every
            // case.
            sValue = "";
            FindLineVal(ref sVariableListUpp, ref sPart, ref sValue);
            if (string.IsNullOrEmpty(sValue))
            {
                sValue = "FALSE";
            }
            if (!string.IsNullOrEmpty(sValue))
            {
                sLine = @"\ ADVANCED TEAR-VISC = " + sValue + @" \ ";
                sGlobalBlockList.Add(sLine);
            }

            //########## PDropSpec ##########
            // \ PRESSURE PDROPSPEC = STGPDROP \ 
            sPart = @"PDropSpec :";
            // With no PDropSpec value no PRESSURE row is written; there is no default here.
            sValue = "";
            FindLineVal(ref sVariableListUpp, ref sPart, ref sValue);
            if (!string.IsNullOrEmpty(sValue))
            {
                // The three descriptive names are mapped to keywords; any other text is written
                // into the row unchanged.
                if (sValue == "COLUMN PRESSURE DROP")
                {
                    sValue = "COLPDROP";
                }
                if (sValue == "POT PRESSURE")
                {
                    sValue = "POTPRES";
                }
                if (sValue == "STAGE PRESSURE DROP")
                {
                    sValue = "STGPDROP";
                }
                sLine = @"\ PRESSURE PDROPSPEC = " + sValue + @" \ ";
                sGlobalBlockList.Add(sLine);
            }

            //########## Condenser Spec ##########
            // \ REFLUX SPECTYPE = FRREFLUX FRREFLUX1 = 10. kgmole/hr \ 
            //$ \ REFLUX SPECTYPE = REFLUXRATIO REFLUXRATIO1 = 5 <0>* \ 
            //$ \ REFLUX SPECTYPE = REFLUXRATIO REFLUXRATIO1 = 10 <0>* \ 
            //$ \ REFLUX SPECTYPE = REFLUXRATIO REFLUXRATIO2 = 5.5 <0>* \ 
            string sFromUnitOp = @"Split";
            // Every condenser spec key is read from the unit named Split, e.g. "Split.SpecType :".
            string sUnit = "";
            sPart = sFromUnitOp + @".SpecType :";
            sValue = "";
            FindLineVal(ref sVariableListUpp, ref sPart, ref sValue);
            if (string.IsNullOrEmpty(sValue))
            {
                // A missing spec type defaults to REFLUX RATIO, so a reflux-ratio row is written
                // when nothing is specified.
                sValue = "REFLUX RATIO";
            }
            if (!string.IsNullOrEmpty(sValue))
            {
                if (sValue == "DISTILLATE MASS FLOW RATE")
                {
                    // Each flow-rate branch maps the description through sDicSpecType, takes its
                    // unit text from GetRowCol, reads the flow (default "0.") and writes one row.
                    // A description that matches no branch writes nothing.
                    string sSpecType = sDicSpecType[sValue];
                    sUnit = GetRowCol("MassFlow");
                    sPart = sFromUnitOp + @".FmRDist :";
                    sFlag = "";
                    FindLineVal(ref sVariableListUpp, ref sPart, ref sFlag);
                    if (string.IsNullOrEmpty(sFlag))
                    {
                        sFlag = "0.";
                    }
                    if (!string.IsNullOrEmpty(sFlag))
                    {
                        sFlag = TrancateTo18(sFlag);
                        //\ REFLUX SPECTYPE = FRDIST FMRDIST1 = 10. kgmole/hr \ 
                        sLine = @"\ REFLUX SPECTYPE = ! FMRDIST1 = # % \ ";
                        // ! takes the spec keyword, # the truncated flow and % the unit, giving
                        // e.g. "\ REFLUX SPECTYPE = FRDIST FMRDIST1 = 10. kgmole/hr \ ".
                        sLine = sLine.Replace("!", sSpecType);
                        sLine = sLine.Replace("#", sFlag);
                        sLine = sLine.Replace("%", sUnit);
                        sGlobalBlockList.Add(sLine);
                    }
                }

                // Mole-flow distillate reads Split.FRDist and uses the MoleFlow unit.
                if (sValue == "DISTILLATE MOLE FLOW RATE")
                {
                    string sSpecType = sDicSpecType[sValue];
                    sUnit = GetRowCol("MoleFlow");
                    sPart = sFromUnitOp + @".FRDist :";
                    sFlag = "";
                    FindLineVal(ref sVariableListUpp, ref sPart, ref sFlag);
                    if (string.IsNullOrEmpty(sFlag))
                    {
                        sFlag = "0.";
                    }
                    if (!string.IsNullOrEmpty(sFlag))
                    {
                        sFlag = TrancateTo18(sFlag);
                        //\ REFLUX SPECTYPE = FRDIST FRDIST1 = 10. kgmole/hr \ 
                        sLine = @"\ REFLUX SPECTYPE = ! FRDIST1 = # % \ ";
                        sLine = sLine.Replace("!", sSpecType);
                        sLine = sLine.Replace("#", sFlag);
                        sLine = sLine.Replace("%", sUnit);
                        sGlobalBlockList.Add(sLine);
                    }
                }

                // Mass-flow reflux reads Split.FmRReflux and uses the MassFlow unit.
                if (sValue == "REFLUX MASS FLOW RATE")
                {
                    string sSpecType = sDicSpecType[sValue];
                    sUnit = GetRowCol("MassFlow");
                    sPart = sFromUnitOp + @".FmRReflux :";
                    sFlag = "";
                    FindLineVal(ref sVariableListUpp, ref sPart, ref sFlag);
                    if (string.IsNullOrEmpty(sFlag))
                    {
                        sFlag = "0.";
                    }
                    if (!string.IsNullOrEmpty(sFlag))
                    {
                        sFlag = TrancateTo18(sFlag);
                        //\ REFLUX SPECTYPE = FMRREFLUX FMRREFLUX1 = 10. kgmole/hr \ 
                        sLine = @"\ REFLUX SPECTYPE = ! FMRREFLUX1 = # % \ ";
                        sLine = sLine.Replace("!", sSpecType);
                        sLine = sLine.Replace("#", sFlag);
                        sLine = sLine.Replace("%", sUnit);
                        sGlobalBlockList.Add(sLine);
                    }
                }

                // Mole-flow reflux reads Split.FRReflux and uses the MoleFlow unit.
                if (sValue == "REFLUX MOLE FLOW RATE")
                {
                    string sSpecType = sDicSpecType[sValue];
                    sUnit = GetRowCol("MoleFlow");
                    sPart = sFromUnitOp + @".FRReflux :";
                    sFlag = "";
                    FindLineVal(ref sVariableListUpp, ref sPart, ref sFlag);
                    if (string.IsNullOrEmpty(sFlag))
                    {
                        sFlag = "0.";
                    }
                    if (!string.IsNullOrEmpty(sFlag))
                    {
                        sFlag = TrancateTo18(sFlag);
                        //\ REFLUX SPECTYPE = FRREFLUX FRREFLUX1 = 10. kgmole/hr \ 
                        sLine = @"\ REFLUX SPECTYPE = ! FRREFLUX1 = # % \ ";
                        sLine = sLine.Replace("!", sSpecType);
                        sLine = sLine.Replace("#", sFlag);
                        sLine = sLine.Replace("%", sUnit);
                        sGlobalBlockList.Add(sLine);
                    }
                }

                // The reflux-ratio case writes two rows: a REFLUXRATIO1 row whose source key
                // depends on the phase, then a REFLUXRATIO2 row in either case.
                if (sValue == "REFLUX RATIO")
                {
                    string sName = "ValidPhases";
                    // The name is uppercased before FindVariableLine searches the uppercased list.
                    sName = sName.ToUpper();
                    string sPhase = "";
                    FindVariableLine(ref sName, ref sVariableListUpp, ref sPhase);
                    string sPhaseValue = "";
                    if (string.IsNullOrEmpty(sPhase))
                    {
                        sPhaseValue = "VAPOR-LIQUID";
                    }
                    else
                    {
                        // The phase is the text after the first colon, trimmed of spaces and
                        // quotes; a line with no colon, or with a colon at position 0, falls back
                        // to VAPOR-LIQUID just as a missing line does.
                        int iSp = sPhase.IndexOf(':');
                        if (iSp > 0)
                        {
                            sPhaseValue = sPhase.Substring(iSp + 1);
                            sPhaseValue = sPhaseValue.Trim();
                            sPhaseValue = sPhaseValue.Trim('"');
                        }
                        else
                        {
                            sPhaseValue = "VAPOR-LIQUID";
                        }
                    }

                    string sSpecType = sDicSpecType[sValue];
                    // For VAPOR-LIQUID the first ratio comes from Split.RefluxRatio; for any other
                    // phase it comes from Split.RefluxRatio1. Both default to "1.".
                    if (sPhaseValue == "VAPOR-LIQUID")
                    {
                        sPart = sFromUnitOp + @".RefluxRatio :";
                        sFlag = "";
                        FindLineVal(ref sVariableListUpp, ref sPart, ref sFlag);
                        if (string.IsNullOrEmpty(sFlag))
                        {
                            sFlag = "1.";
                        }
                        if (!string.IsNullOrEmpty(sFlag))
                        {
                            sFlag = TrancateTo18(sFlag);
                            //$ \ REFLUX SPECTYPE = REFLUXRATIO REFLUXRATIO1 = 5 <0>* \ 
                            sLine = @"\ REFLUX SPECTYPE = " + sSpecType + @" REFLUXRATIO1 = "
                                + sFlag + @" <0> <0> \ ";
                            sGlobalBlockList.Add(sLine);
                        }
                    }
                    else
                    {
                        //$ \ REFLUX SPECTYPE = REFLUXRATIO REFLUXRATIO1 = 10 <0>* \ 
                        //$ \ REFLUX SPECTYPE = REFLUXRATIO REFLUXRATIO2 = 5.5 <0>* \ 
                        sPart = sFromUnitOp + @".RefluxRatio1 :";
                        // This is the non-VAPOR-LIQUID source for REFLUXRATIO1.
                        sFlag = "";
                        FindLineVal(ref sVariableListUpp, ref sPart, ref sFlag);
                        if (string.IsNullOrEmpty(sFlag))
                        {
                            sFlag = "1.";
                        }
                        if (!string.IsNullOrEmpty(sFlag))
                        {
                            sFlag = TrancateTo18(sFlag);
                            //$ \ REFLUX SPECTYPE = REFLUXRATIO REFLUXRATIO1 = 5 <0>* \ 
                            sLine = @"\ REFLUX SPECTYPE = " + sSpecType + @" REFLUXRATIO1 = "
                                + sFlag + @" <0> <0> \ ";
                            sGlobalBlockList.Add(sLine);
                        }
                    }

                    // REFLUXRATIO2 is read from Split.RefluxRatio2 (default "1.") and written
                    // whatever the phase.
                    sPart = sFromUnitOp + @".RefluxRatio2 :";
                    sFlag = "";
                    FindLineVal(ref sVariableListUpp, ref sPart, ref sFlag);
                    if (string.IsNullOrEmpty(sFlag))
                    {
                        sFlag = "1.";
                    }
                    if (!string.IsNullOrEmpty(sFlag))
                    {
                        sFlag = TrancateTo18(sFlag);
                        //$ \ REFLUX SPECTYPE = REFLUXRATIO REFLUXRATIO2 = 5.5 <0>* \ 
                        sLine = @"\ REFLUX SPECTYPE = " + sSpecType + @" REFLUXRATIO2 = "
                            + sFlag + @" <0> <0> \ ";
                        sGlobalBlockList.Add(sLine);
                    }
                }
            }

            //########## COL-CONFIG CHARGE-BASIS = F1 # ##########
            int iM1 = msBkpChargeStreamsLine.IndexOf(@"M1-0");
            // The marker must appear after position 0 to give any text before it; otherwise no
            // CHARGE-BASIS row is written.
            if (iM1 > 0)
            {
                // The charge stream is the last space-separated token before the marker; "( F1
                // M1-0 )" leaves "( F1", and the last space picks out "F1".
                string sCharge = msBkpChargeStreamsLine.Substring(0, iM1);
                sCharge = sCharge.Trim();
                iM1 = sCharge.LastIndexOf(' ');
                if (iM1 > 0)
                {
                    string sChargeValue = "";
                    sChargeValue = sCharge.Substring(iM1);
                    sChargeValue = sChargeValue.Trim();
                    if (!string.IsNullOrEmpty(sChargeValue))
                    {
                        // ContainsValue is case-sensitive, while the loop below compares in upper
                        // case; every long name whose short name matches writes its own row.
                        if (sDicStreamLongToShort.ContainsValue(sChargeValue))
                        {
                            foreach (var kvItem in sDicStreamLongToShort)
                            {
                                if (kvItem.Value.ToUpper() == sChargeValue.ToUpper())
                                {
                                    // The long name is quoted into the key, e.g.
                                    // CHARGE("Feed").FLOWBASIS :.
                                    sPart = "CHARGE(\"" + kvItem.Key + @""").FLOWBASIS :";
                                    sFlag = "";
                                    FindLineVal(ref sVariableListUpp, ref sPart, ref sFlag);
                                    if (string.IsNullOrEmpty(sFlag))
                                    {
                                        sFlag = "MASS";
                                    }
                                    // A missing flow basis defaults to MASS.
                                    sLine = @"\ COL-CONFIG CHARGE-BASIS = " + sFlag + @" \ ";
                                    sGlobalBlockList.Add(sLine);
                                }
                            }
                        }
                    }
                }
            }
        }
    }
}
