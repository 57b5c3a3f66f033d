/*
 * Converts a list of 'name : value;' variable lines into backup-file sentence lines for the
 * MainWindow partial class. FixPotGeometry looks up fixed pot geometry keys, substitutes defaults
 * and appends one line per key to a global block list. ParseAndCreateVariableBkpStringList sorts
 * VariableTable entries into four groups by the (*) and (#) markers in acmvar and matches each
 * group against the listing in its own pass. It appends the resulting lines to the output list and
 * records names it cannot convert in msSkipVariables. The helpers below split name and value, pull
 * indices out of parentheses and build the shared 'mmvar = value <row> <col>' tail.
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
        //----------
        void FixPotGeometry(ref List<string> sVariableListUpp,ref List<string> sGlobalBlockList)
        {
            // Handles ten keys in a fixed order, each fetched with FindLineVal into sVarVal and
            // given a default when empty. The four text keys are written without units. The six
            // numeric keys go through TrancateTo18 and fill a '# ?' template with the value and
            // the unit row/col codes, and a numeric key that falls back to its default also posts
            // a notice to lstMsgBox. Lines are appended to sGlobalBlockList in the same order as
            // the keys below.
            string sLine = "";
            string sVarVal = "";
            string sBkpLine = "";
            string sRowCol = "";

            //----------
            sLine = "Pot.Orientation :";
            FindLineVal(ref sVariableListUpp, ref sLine, ref sVarVal);
            // An empty lookup falls back to VERTICAL without a notice; the other text keys below
            // likewise log nothing when defaulted.
            if( string.IsNullOrEmpty(sVarVal))
            {
                sVarVal = "VERTICAL";
            }
            sBkpLine = "\\ POT ORIENTATION = " + sVarVal + " \\ ";
            sGlobalBlockList.Add(sBkpLine);

            //----------
            sLine = "Pot.GeometrySpec :";
            FindLineVal(ref sVariableListUpp, ref sLine, ref sVarVal);
            if( string.IsNullOrEmpty(sVarVal))
            {
                sVarVal = "DL";
            }
            // Both an empty value and LD end up as DL; any other spelling passes through
            // unchanged.
            if( sVarVal == "LD")
            {
                sVarVal = "DL";
            }

            sBkpLine = "\\ POT GEOMETRYSPEC = " + sVarVal + " \\ ";
            sGlobalBlockList.Add(sBkpLine);

            //----------
            sLine = "Pot.TopHead :";
            FindLineVal(ref sVariableListUpp, ref sLine, ref sVarVal);
            if (string.IsNullOrEmpty(sVarVal))
            {
                sVarVal = "ELLIPTICAL";
            }

            // Surrounding double quotes are stripped from the head types only; orientation and
            // geometry spec are written exactly as returned.
            sVarVal = sVarVal.Trim(new char[] { '\"' });
            sBkpLine = "\\ POT TOPHEAD = " + sVarVal + " \\ ";
            sGlobalBlockList.Add(sBkpLine);

            //----------
            sLine = "Pot.BottomHead :";
            FindLineVal(ref sVariableListUpp, ref sLine, ref sVarVal);
            if (string.IsNullOrEmpty(sVarVal))
            {
                sVarVal = "ELLIPTICAL";
            }

            sVarVal = sVarVal.Trim(new char[] { '\"' });
            sBkpLine = "\\ POT BOTTOMHEAD = " + sVarVal + " \\ ";
            sGlobalBlockList.Add(sBkpLine);
            //----------
            //pot.D
            sLine = "Pot.D :";
            FindLineVal(ref sVariableListUpp, ref sLine, ref sVarVal);
            if (string.IsNullOrEmpty(sVarVal))
            {
                sVarVal = "1.";
                lstMsgBox.Items.Add("Pot Geometry: Value of Diameter is set to default (1.0 m).");
            }

            // GetRowCol supplies the row/col codes for a length unit; trimming keeps a single
            // space between value and codes in the template.
            sRowCol = GetRowCol("Length");
            sRowCol = sRowCol.Trim();

            sVarVal = TrancateTo18(sVarVal);
            //----
            sBkpLine = "\\ POT D = # ? \\ ";
            // '#' is filled before '?'. If TrancateTo18 returns 2.5 and the codes are R C, the
            // line reads \ POT D = 2.5 R C \ .
            sBkpLine = sBkpLine.Replace("#", sVarVal);
            sBkpLine = sBkpLine.Replace("?", sRowCol);
            sGlobalBlockList.Add(sBkpLine);

            //----------
            //pot.L
            sLine = "Pot.L :";
            FindLineVal(ref sVariableListUpp, ref sLine, ref sVarVal);
            if (string.IsNullOrEmpty(sVarVal))
            {
                sVarVal = "1.";
                lstMsgBox.Items.Add("Pot Geometry: Value of Height is set to default (1.0 m).");
            }

            sRowCol = GetRowCol("Length");
            sRowCol = sRowCol.Trim();

            sVarVal = TrancateTo18(sVarVal);
            sBkpLine = "\\ POT L = # ? \\ ";
            sBkpLine = sBkpLine.Replace("#", sVarVal);
            sBkpLine = sBkpLine.Replace("?", sRowCol);
            sGlobalBlockList.Add(sBkpLine);

            //----------
            //pot.fD
            sLine = "Pot.fD :";
            FindLineVal(ref sVariableListUpp, ref sLine, ref sVarVal);
            if (string.IsNullOrEmpty(sVarVal))
            {
                sVarVal = "1.";
                lstMsgBox.Items.Add("Pot Geometry: Value of Dish radius ratio set to default (1.0).");
            }

            // The dish radius ratio has no unit, so fixed <0> <0> codes replace a GetRowCol
            // lookup; kD below does the same.
            sRowCol = "<0> <0>";

            sVarVal = TrancateTo18(sVarVal);
            sBkpLine = "\\ POT FD = # ? \\ ";
            sBkpLine = sBkpLine.Replace("#", sVarVal);
            sBkpLine = sBkpLine.Replace("?", sRowCol);
            sGlobalBlockList.Add(sBkpLine);
            //----------
            //pot.kD
            sLine = "Pot.kD :";
            FindLineVal(ref sVariableListUpp, ref sLine, ref sVarVal);
            if (string.IsNullOrEmpty(sVarVal))
            {
                sVarVal = "0.06";
                lstMsgBox.Items.Add("Pot Geometry: Value of Knuckle radius ratio is set to default (0.06).");
            }

            sRowCol = "<0> <0>";

            sVarVal = TrancateTo18(sVarVal);
            sBkpLine = "\\ POT KD = # ? \\ ";
            sBkpLine = sBkpLine.Replace("#", sVarVal);
            sBkpLine = sBkpLine.Replace("?", sRowCol);
            sGlobalBlockList.Add(sBkpLine);

            //----------
            //pot.V
            sLine = "Pot.V :";
            FindLineVal(ref sVariableListUpp, ref sLine, ref sVarVal);
            if (string.IsNullOrEmpty(sVarVal))
            {
                sVarVal = "1.";
                lstMsgBox.Items.Add("Pot Geometry: Value of volume is set to default (1 cum).");
            }

            // Volume uses the Volume row/col codes rather than Length; cone height below goes back
            // to Length.
            sRowCol = GetRowCol("Volume");
            sRowCol = sRowCol.Trim();

            sVarVal = TrancateTo18(sVarVal);
            sBkpLine = "\\ POT V = # ? \\ ";
            sBkpLine = sBkpLine.Replace("#", sVarVal);
            sBkpLine = sBkpLine.Replace("?", sRowCol);
            sGlobalBlockList.Add(sBkpLine);

            //----------
            //pot.ConeHeight
            sLine = "Pot.ConeHeight :";
            FindLineVal(ref sVariableListUpp, ref sLine, ref sVarVal);
            if (string.IsNullOrEmpty(sVarVal))
            {
                sVarVal = "0.5";
                lstMsgBox.Items.Add("Pot Geometry: Value of Cone Height is set to default (0.5 m).");
            }

            sRowCol = GetRowCol("Length");
            sRowCol = sRowCol.Trim();

            sVarVal = TrancateTo18(sVarVal);
            sBkpLine = "\\ POT CONEHEIGHT = # ? \\ ";
            sBkpLine = sBkpLine.Replace("#", sVarVal);
            sBkpLine = sBkpLine.Replace("?", sRowCol);
            sGlobalBlockList.Add(sBkpLine);
        }
        // ---------
        void FindVariableLine(ref string sFind, ref List<string> sVariableListUpp, ref string sFound)
        {
            // Uppercases the search text in place, so the caller's sFind changes too. sFound then
            // receives the first list line that begins with that text, or an empty string if no
            // line does. The case-sensitive Contains is a pre-filter; the match itself requires
            // the text at position 0, ignoring case. An empty sFind matches the first line.
            sFind = sFind.ToUpper();

            sFound = "";
            int n = sVariableListUpp.Count;
            for (int i = 0; i < n; i++)
            {
                if (sVariableListUpp[i].Contains(sFind))
                {
                    if (sVariableListUpp[i].IndexOf(sFind, StringComparison.OrdinalIgnoreCase) == 0)
                    {
                        sFound = sVariableListUpp[i];
                        break;
                    }
                }
            }//for i
        }

        //---------
        void ParseAndCreateVariableBkpStringList(ref List<string> sVarListUpp, ref List<string> sVarListBkp)
        {
            //----
            List<VariableStruct> listOfVarStructs_A = new List<VariableStruct>();  // acmvar without any (*) -- one line in bkp file each
            List<VariableStruct> listOfVarStructs_B = new List<VariableStruct>();  // acmvar with (*) and no (#) - record variables in bkp file
            List<VariableStruct> listOfVarStructs_C = new List<VariableStruct>();  // acmvar with (*) and (#) - for defining index variables in bkp file
            List<VariableStruct> listOfVarStructs_G = new List<VariableStruct>();  // acmvar with (*). and no (#) - for defining variables of non-records in bkp file
            //----
            int nLen11 = VariableTable.Length;
            // The G test must come before the B test: any acmvar containing '(*).' also contains
            // '(*)', so the other order would file per-section entries under B. Everything without
            // '(*)' lands in A, including entries that carry only '(#)'.
            for (int i = 0; i < nLen11; i++)
            {
                string sLine1 = VariableTable[i].acmvar;
                if (sLine1.Contains("(*)") && sLine1.Contains("(#)"))
                {
                    listOfVarStructs_C.Add(VariableTable[i]);
                }
                else if (sLine1.Contains("(*).") && !sLine1.Contains("(#)"))
                {
                    listOfVarStructs_G.Add(VariableTable[i]);
                }
				else if (sLine1.Contains("(*)") && !sLine1.Contains("(#)"))
                {
                    listOfVarStructs_B.Add(VariableTable[i]);
                }
                else
                {
                    listOfVarStructs_A.Add(VariableTable[i]);
                }
            }
			//----
            List<string> linesWithoutStars = new List<string>(); // list of full acm lines corresponding to acmvar without any * type variable
            int numFullLines = listOfVarStructs_A.Count;
            int numUppLines = sVarListUpp.Count;

            //dictionary:  [full acm var] to [VariableStruct] for Type1/2 
            Dictionary<string, VariableStruct> dict1 = new Dictionary<string, VariableStruct>();
            Dictionary<string, string> dict1UOM = new Dictionary<string, string>();
            string s1 = "";
            string sUomTypeA = "";
            // For each A entry, every listing line containing its acmvar (a case-sensitive
            // substring test) is split on ':' and trimmed. A name equal to acmvar, ignoring case,
            // puts the whole line into dict1 as a key; a name equal to acmvar.UNITS records a unit
            // for that acmvar. Both Add calls throw on a repeated key, so the listing must not
            // repeat a value line or a units line for the same acmvar.
            for (int i = 0; i < numFullLines; i++)
            {
                s1 = listOfVarStructs_A[i].acmvar;
                sUomTypeA = listOfVarStructs_A[i].uomtype;
                for (int j = 0; j < numUppLines; j++)
                {
                    string sStrIn = sVarListUpp[j];
                    if (sStrIn.IndexOf(s1) >= 0)
                    {
                        string[] curr1 = sStrIn.Split(':');
                        linesWithoutStars.Add(sStrIn);
                        int Len1 = curr1.Length;
                        for (int k = 0; k < Len1; k++)
                        {
                            curr1[k] = curr1[k].Trim();
                        }
                        //
                        if (string.Compare(curr1[0],s1,true) == 0)
                        {
                            dict1.Add(sStrIn, listOfVarStructs_A[i]);
                        }
                        //
                        if (string.Compare(curr1[0],s1 + ".UNITS", true) == 0)
                        {
                            string sU = "";
                            if (Len1 >= 2)
                            {
                                if (!string.IsNullOrEmpty(curr1[1]))
                                {
                                    sU = curr1[1].Trim(new char[] {'\"'});
                                }
                            }

                            //  convert to acm type uom for sentence//
                            sU = GetACMUnit(sUomTypeA);
                            // The stored unit is derived from the entry's uomtype through
                            // GetACMUnit and uppercased, so all A entries with the same uomtype
                            // get the same unit text.
                            sU = sU.ToUpper(); // for pot geometry

                            dict1UOM.Add(s1, sU);
                        }
                    }
                }
            }//i

            //----
            int unitsKeys = dict1UOM.Count;
            List<string> remove_Keys = new List<string>();
            if (unitsKeys > 0)
            {
                string key1 = "";
                string units1 = "";

                //dict1
                string key2 = "";
                VariableStruct value2;
                // Each acmvar that has a units line is matched to its dict1 entries by exact,
                // case-sensitive acmvar. A type 2 entry becomes type 22 with uomtype
                // 'UNIT:<unit>'. An entry of any other type is queued for removal, and its line is
                // reported in msSkipVariables.
                foreach (KeyValuePair<string, string> kvp1 in dict1UOM)
                {
                    key1 = kvp1.Key;
                    units1 = kvp1.Value;
                    foreach (KeyValuePair<string, VariableStruct> kvp2 in dict1)
                    {
                        key2 = kvp2.Key;
                        value2 = kvp2.Value;
                        if (string.Compare(value2.acmvar, key1) == 0)
                        {
                            if (value2.type == 2)
                            {
                                value2.type = 22;
                                value2.uomtype = "UNIT:" + units1;
                                // Stores the changed value back under the same key. The break
                                // right after means dict1 is not enumerated any further once it
                                // has been assigned to, and only the first type 2 match per units
                                // entry is converted.
                                dict1[key2] = value2;
                                break; //since matched
                            }
                            else
                            {
                                remove_Keys.Add(key2);
                                msSkipVariables.Add(key2);
                            }
                        }
                    }//foreach2
                }//foreach1
            }

            // Queued keys are removed only after enumeration of dict1 has ended, since removing
            // inside the foreach would change the collection being walked.
            int count20 = remove_Keys.Count;
            if (count20 > 0)
            {
                for (int i = 0; i < count20; i++)
                {
                    dict1.Remove(remove_Keys[i]);
                }
            }

            // -------
            string sK = "";
            string sValu = "";
            string sOutLine = "";
            foreach (KeyValuePair<string, VariableStruct> kvp in dict1)
            {
                VariableStruct vValue = kvp.Value;
                sK = kvp.Key;

                // GetVar1Value keeps the text after the first ':' with ';' and quotes removed. An
                // empty value, or a false return from GetBkpStrngVarStructType1, sends the line to
                // msSkipVariables. Otherwise the emitted line is \ "sentence" followed by sOutLine
                // and a closing \ .
                GetVar1Value(ref sK, ref sValu);
                if (string.IsNullOrEmpty(sValu))
                {
                    msSkipVariables.Add(sK);
                    continue;
                }

                if (GetBkpStrngVarStructType1(ref sValu, ref vValue, ref sOutLine))
                {
                    string sLine2 = "\\ \"" + vValue.sentence + "\" " + sOutLine + "\\ ";
                    sVarListBkp.Add(sLine2);
                }
                else
                {
                    msSkipVariables.Add(sK);
                }
            }//foreach1


            //-----------------
            //Find record bkp sentences for variables in listOfVarStructs_B
            List<string> lsStarUppLines = new List<string>();
            List<string> lsNonStarUppLines = new List<string>();
            int nUppLineCount = sVarListUpp.Count;
            for (int i = 0; i < nUppLineCount; i++)
            {
                // Lines with "(...)." are per-section members and go to the G pass. Lines that
                // have parentheses and no '.' before the ':' are record entries for the B pass;
                // the value may hold a decimal point. A line with '(' but no ')' goes to neither
                // list.
                if (sVarListUpp[i].Contains("(") && sVarListUpp[i].Contains(")."))
                {
                    lsNonStarUppLines.Add(sVarListUpp[i]);
                    continue;
                }
                if (sVarListUpp[i].Contains("(") && sVarListUpp[i].Contains(")") && !sVarListUpp[i].Split(':')[0].Contains("."))
                {
                    lsStarUppLines.Add(sVarListUpp[i]);
                    continue;
                }
            }

            int startLen = lsStarUppLines.Count;
            int nLenB = listOfVarStructs_B.Count;
            string sLine1_1 = "";
            string sLine2_1 = "";
            string sAcmVar = "";
            int nPos2_1 = 0;
            bool bfMatched = false;

            List<string> matchedLines100 = new List<string>();
            List<VariableStruct> matchedVarStructs100 = new List<VariableStruct>();
            // The acmvar is cut just before '*', so 'NAME(*)' gives the prefix 'NAME(' and only
            // record lines starting with it, ignoring case, match. Lines are collected into one
            // shared list, possibly more than once, and an entry is kept only if at least one line
            // matched.
            for (int i = 0; i < nLenB; i++)
            {
                sAcmVar = listOfVarStructs_B[i].acmvar;
                nPos2_1 = sAcmVar.IndexOf('*');
                sLine1_1 = sAcmVar.Substring(0, nPos2_1);
                bfMatched = false;

                for (int j = 0; j < startLen; j++)
                {
                    sLine2_1 = lsStarUppLines[j];
                    sLine2_1 = sLine2_1.Trim();
                    if (sLine2_1.IndexOf(sLine1_1, StringComparison.OrdinalIgnoreCase) == 0)
                    {
                        matchedLines100.Add(sLine2_1);
                        bfMatched = true;
                    }
                }
                if (bfMatched)
                {
                    matchedVarStructs100.Add(listOfVarStructs_B[i]);
                }
            }//for

            // -------
            int nSt3 = matchedLines100.Count;
            int nSt4 = matchedVarStructs100.Count;
            string sWordOut = "";
            string sValOut = "";
            string sIndex = "";
            string sRecLine = "";
            if (nSt3 > 0 && nSt4 > 0)
            {
                for (int i = 0; i < nSt4; i++)
                {
                    sAcmVar = matchedVarStructs100[i].acmvar;
                    nPos2_1 = sAcmVar.IndexOf('*');
                    // This time the cut ends one character earlier and drops the '(', leaving the
                    // bare name. Only DISTRECVSTREAM is converted; every other matched B entry is
                    // reported in msSkipVariables.
                    sLine1_1 = sAcmVar.Substring(0, nPos2_1 - 1);

                    if (sLine1_1 == "DISTRECVSTREAM")
                    {
                        for (int j = 0; j < nSt3; j++)
                        {
                            sLine2_1 = matchedLines100[j];
                            sLine2_1 = sLine2_1.Trim();
                            // The shared list is filtered again by the bare name. For
                            // 'DISTRECVSTREAM(2) : 5.5;', ParseVar1Value yields DISTRECVSTREAM(2)
                            // and 5.5, GetIndex yields 2, and the line becomes \ "sentence"
                            // REC-NUMBER = 2 mmvar = 5.5 \ . A line missing its value or index is
                            // dropped without a report.
                            if (sLine2_1.IndexOf(sLine1_1, StringComparison.OrdinalIgnoreCase) == 0)
                            {
                                ParseVar1Value(ref sLine2_1, ref sWordOut, ref sValOut);
                                if (!string.IsNullOrEmpty(sWordOut) && !string.IsNullOrEmpty(sValOut))
                                {
                                    GetIndex(ref sWordOut, ref sIndex);
                                    if (!string.IsNullOrEmpty(sIndex))
                                    {
                                        sRecLine = "\\ \"" + matchedVarStructs100[i].sentence + "\" REC-NUMBER = " + sIndex + " " + matchedVarStructs100[i].mmvar + " = " + sValOut + " \\ ";
                                        sVarListBkp.Add(sRecLine);
                                    }
                                }
                            }
                        }//for j
                    }
                    else
                    {
                        msSkipVariables.Add(sAcmVar);
                    }
                }//for i
            }

            //----------
            //Find bkp sentences for variables in listOfVarStructs_G
            int nCount22 = lsNonStarUppLines.Count;
            int nCount223 = listOfVarStructs_G.Count;
            string sVarLine_800 = "";
            string sUppLine_800 = "";
            string sExtractLeft = "";
            string sExtractRight = "";
            int nPosLe800 = 0;

            List<string> matchedUppLines2 = new List<string>();
            List<VariableStruct> matchedVarStructs2 = new List<VariableStruct>();
            // acmvar 'A(*).B' splits around '*' into left 'A(' and right ').B'. A per-section line
            // matches when it starts with the left part and contains the right part after position
            // 0, both ignoring case. As in the B pass, a line can be collected more than once.
            for (int i = 0; i < nCount223; i++)
            {
                sVarLine_800 = listOfVarStructs_G[i].acmvar;
                nPosLe800 = sVarLine_800.IndexOf('*');
                sExtractLeft = sVarLine_800.Substring(0, nPosLe800);
                sExtractRight = sVarLine_800.Substring(nPosLe800 + 1);
                bfMatched = false;

                for (int j = 0; j < nCount22; j++)
                {
                    sUppLine_800 = lsNonStarUppLines[j];
                    sUppLine_800 = sUppLine_800.Trim();
                    if (sUppLine_800.IndexOf(sExtractLeft, StringComparison.OrdinalIgnoreCase) == 0 &&
                        sUppLine_800.IndexOf(sExtractRight, StringComparison.OrdinalIgnoreCase) > 0)
                    {
                        matchedUppLines2.Add(sUppLine_800);
                        bfMatched = true;
                    }
                }
                if (bfMatched)
                {
                    matchedVarStructs2.Add(listOfVarStructs_G[i]);
                }
            }

            int nLines2 = matchedUppLines2.Count;
            int nStructs2 = matchedVarStructs2.Count;
            if (nLines2 > 0 && nStructs2 > 0)
            {
                // Lines starting with this prefix are left out of both the units loop and the
                // values loop below.
                string sHoldup = "HOLDUPSECTIONS(";
                Dictionary<string, string> dictUnitsOfMMVar = new Dictionary<string, string>();   // mm variable -> units
                Dictionary<string, string> dictUnitsOfUppVar = new Dictionary<string, string>();  // full variable -> units
                string sUnitsKey = "";
                string sUomType = "";
                string sMMVar = "";
                string sUppLine = "";
                int nPosUnits = 0;

                //----- units
                for (int i = 0; i < nStructs2; i++)
                {
                    // In the units pass, each matched entry that has a unit type looks for a
                    // '<right>.UNITS' line, e.g. 'A(3).B.UNITS : ...' for right ').B'. The unit is
                    // then recorded both per mmvar and per section, with its text again taken from
                    // GetACMUnit on uomtype.
                    sVarLine_800 = matchedVarStructs2[i].acmvar;
                    sUomType = matchedVarStructs2[i].uomtype;
                    sMMVar = matchedVarStructs2[i].mmvar;
                    nPosLe800 = sVarLine_800.IndexOf('*');
                    sExtractRight = sVarLine_800.Substring(nPosLe800 + 1);
                    sUnitsKey = sExtractRight + ".UNITS";

                    // Entries of uomtype S or 00 are skipped; GetSentValue formats them without a
                    // looked-up unit.
                    if (sUomType == "S" || sUomType == "00")
                    {
                        continue;
                    }

                    for (int j = 0; j < nLines2; j++)
                    {
                        sUppLine = matchedUppLines2[j];
                        sUppLine = sUppLine.Trim();
                        if (sUppLine.IndexOf(sHoldup, StringComparison.OrdinalIgnoreCase) == 0)
                        {
                            continue;
                        }

                        nPosUnits = sUppLine.IndexOf(sUnitsKey, StringComparison.OrdinalIgnoreCase);
                        if (nPosUnits > 0)
                        {
                            // The text from the key onward must split into exactly two parts and
                            // begin with the key, which rejects lines holding more than one ':'
                            // after it.
                            string[] sA = sUppLine.Substring(nPosUnits).Split(':');
                            if (sA.Length == 2)
                            {
                                sA[0] = sA[0].Trim();
                                if (sA[0].IndexOf(sUnitsKey, StringComparison.OrdinalIgnoreCase) == 0)
                                {
                                    string sUnit = GetACMUnit(sUomType);
                                    sUnit = sUnit.ToUpper();
                                    // dictUnitsOfMMVar keeps the first unit seen per mmvar as a
                                    // fallback. dictUnitsOfUppVar is keyed by the line name
                                    // without .UNITS, e.g. A(3).B, and its Add throws if that name
                                    // arrives twice.
                                    if (!dictUnitsOfMMVar.ContainsKey(sMMVar))
                                    {
                                        dictUnitsOfMMVar.Add(sMMVar, sUnit);
                                    }
                                    string sUppVar = sUppLine.Split(':')[0].Replace(".UNITS", "");
                                    sUppVar = sUppVar.Trim();
                                    dictUnitsOfUppVar.Add(sUppVar, sUnit);
                                }
                            }
                        }
                    }//for j
                }//for i

                //----- values
                string sAst = "";
                string sVal = "";
                string sSentLine = "";
                string sSentVal = "";
                string sUnitOfVar = "";
                int nType = 0;
                for (int i = 0; i < nStructs2; i++)
                {
                    // In the values pass, each entry is paired with every collected line that
                    // passes the tests below, so one entry can emit a line per section.
                    sVarLine_800 = matchedVarStructs2[i].acmvar;
                    sMMVar = matchedVarStructs2[i].mmvar;
                    nType = matchedVarStructs2[i].type;
                    sUomType = matchedVarStructs2[i].uomtype;
                    nPosLe800 = sVarLine_800.IndexOf('*');
                    sExtractLeft = sVarLine_800.Substring(0, nPosLe800);
                    sExtractRight = sVarLine_800.Substring(nPosLe800 + 1);

                    for (int j = 0; j < nLines2; j++)
                    {
                        sUppLine = matchedUppLines2[j];
                        sUppLine = sUppLine.Trim();
                        // ParseVarUppD also demands that the name from ')' on equals the right
                        // part exactly. As a result, 'A(3).B.UNITS' fails for right ').B' even
                        // though it contains it.
                        if (sUppLine.IndexOf(sHoldup, StringComparison.OrdinalIgnoreCase) != 0 &&
                            sUppLine.IndexOf(sExtractLeft, StringComparison.OrdinalIgnoreCase) == 0 &&
                            sUppLine.IndexOf(sExtractRight, StringComparison.OrdinalIgnoreCase) > 0 &&
                            ParseVarUppD(ref sUppLine, ref sExtractRight, ref sAst, ref sVal))
                        {
                            // For the smINTERNALS sentence, every '#' in the built line is also
                            // replaced by the section text. Other sentences are used as written,
                            // followed directly by that text.
                            if (matchedVarStructs2[i].sentence == smINTERNALS)
                            {
                                sSentLine = "\\ " + matchedVarStructs2[i].sentence + sAst + " ";
                                sSentLine = sSentLine.Replace("#", sAst);
                            }
                            else
                            {
                                sSentLine = "\\ " + matchedVarStructs2[i].sentence + sAst + " ";
                            }

                            // A line whose value is empty is not emitted at all, unlike in the C
                            // pass below.
                            if (!string.IsNullOrEmpty(sVal))
                            {
                                sUnitOfVar = "";
                                // The unit recorded for this exact section wins over the first
                                // unit seen for the mmvar. When neither applies, sUnitOfVar stays
                                // empty and GetSentValue picks codes by uomtype from
                                // mstrCurrUOMList.
                                if (sUomType != "S" && sUomType != "00" && dictUnitsOfMMVar.Count > 0 && dictUnitsOfMMVar.ContainsKey(sMMVar))
                                {
                                    string[] sA = sUppLine.Split(':');
                                    sA[0] = sA[0].Trim();
                                    if (dictUnitsOfUppVar.ContainsKey(sA[0]))
                                    {
                                        sUnitOfVar = dictUnitsOfUppVar[sA[0]];
                                    }
                                    else
                                    {
                                        sUnitOfVar = dictUnitsOfMMVar[sMMVar];
                                    }
                                }

                                GetSentValue(nType, ref sUomType, ref sMMVar, ref sVal, ref sSentVal, ref sUnitOfVar);
                                sSentLine += sSentVal;
                                sSentLine += " \\ ";
                                sVarListBkp.Add(sSentLine);
                            }
                        }
                    }//for j
                }//for i
            }

            //----------
            //Find bkp sentences for variables in listOfVarStructs_C
            int nCount335 = listOfVarStructs_C.Count;
            int nCount337 = sVarListUpp.Count;
            string sVarLine_337 = "";
            string sUppLine_337 = "";
            int nStar = 0;
            int nHash = 0;
            string sExtractLeftC = "";
            string sExtractMidC = "";
            string sExtractRightC = "";

            List<string> sPotsCyls_200 = new List<string>();
            // For acmvar 'A(*).B(#).C', the cuts give left 'A(', mid ').B(' and right ').C'.
            // Unlike the B and G passes, this scans the whole listing. A line is added once for
            // each C entry whose parts it contains, units lines included.
            for (int i = 0; i < nCount335; i++)
            {
                sVarLine_337 = listOfVarStructs_C[i].acmvar;
                nStar = sVarLine_337.IndexOf('*');
                nHash = sVarLine_337.IndexOf('#');

                sExtractLeftC = sVarLine_337.Substring(0, nStar);
                sExtractMidC = sVarLine_337.Substring(nStar + 1, nHash - nStar - 1);
                sExtractRightC = sVarLine_337.Substring(nHash + 1);

                for (int j = 0; j < nCount337; j++)
                {
                    sUppLine_337 = sVarListUpp[j];
                    sUppLine_337 = sUppLine_337.Trim();
                    if (sUppLine_337.IndexOf(sExtractLeftC, StringComparison.OrdinalIgnoreCase) == 0 &&
                        sUppLine_337.IndexOf(sExtractMidC, StringComparison.OrdinalIgnoreCase) > 0 &&
                        sUppLine_337.IndexOf(sExtractRightC, StringComparison.OrdinalIgnoreCase) > 0)
                    {
                        sPotsCyls_200.Add(sUppLine_337);
                    }
                }
            }

            //-----------------
            Dictionary<string, string> dictUnitsOfPots = new Dictionary<string, string>();
            string sUomType337 = "";
            string sMMVar337 = "";
            int nCount338 = sPotsCyls_200.Count;
            if (nCount338 > 0)
            {
                int nPos2 = 0;
                int nPos3 = 0;
                string sUnitsKey337 = "";

                //----- units
                for (int i = 0; i < nCount335; i++)
                {
                    // The units pass for C entries fills dictUnitsOfPots, which maps an instance
                    // name such as A(1).B(2).C to its unit. Entries of uomtype S and 00 are
                    // skipped, as in the G pass.
                    sVarLine_337 = listOfVarStructs_C[i].acmvar;
                    sUomType337 = listOfVarStructs_C[i].uomtype;
                    sMMVar337 = listOfVarStructs_C[i].mmvar;

                    if (sUomType337 == "S" || sUomType337 == "00")
                    {
                        continue;
                    }

                    nStar = sVarLine_337.IndexOf('*');
                    nHash = sVarLine_337.IndexOf('#');
                    sExtractLeftC = sVarLine_337.Substring(0, nStar);
                    sExtractMidC = sVarLine_337.Substring(nStar + 1, nHash - nStar - 1);
                    sExtractRightC = sVarLine_337.Substring(nHash + 1);
                    sUnitsKey337 = sExtractRightC + ".UNITS";

                    for (int j = 0; j < nCount338; j++)
                    {
                        sUppLine_337 = sPotsCyls_200[j];
                        sUppLine_337 = sUppLine_337.Trim();
                        int nPos1 = sUppLine_337.IndexOf(sExtractLeftC, StringComparison.OrdinalIgnoreCase);
                        nPos2 = sUppLine_337.IndexOf(sExtractMidC, StringComparison.OrdinalIgnoreCase);
                        nPos3 = sUppLine_337.IndexOf(sUnitsKey337, StringComparison.OrdinalIgnoreCase);
                        if (nPos1 == 0 && nPos2 > 0 && nPos3 > 0)
                        {
                            // Exactly one ':' is required. 'A(1).B(2).C.UNITS : ...' yields the
                            // key A(1).B(2).C, and the unit text comes from GetACMUnit on uomtype.
                            // Add throws if the same key arrives twice.
                            string[] sA = sUppLine_337.Split(':');
                            if (sA.Length == 2)
                            {
                                sA[0] = sA[0].Trim();
                                sA[0] = sA[0].Replace(".UNITS", "");
                                sA[0] = sA[0].Trim();
                                string sUnit = GetACMUnit(sUomType337);
                                sUnit = sUnit.ToUpper();
                                dictUnitsOfPots.Add(sA[0], sUnit);
                            }
                        }
                    }//for j
                }//for i

                //----- values
                string sAst3 = "";
                string sNum3 = "";
                string sSent3 = "";
                string sVal3 = "";
                string sSentVal3 = "";
                string sUnit3 = "";
                int nType3 = 0;
                for (int i = 0; i < nCount335; i++)
                {
                    sVarLine_337 = listOfVarStructs_C[i].acmvar;
                    sUomType337 = listOfVarStructs_C[i].uomtype;
                    sMMVar337 = listOfVarStructs_C[i].mmvar;
                    nType3 = listOfVarStructs_C[i].type;

                    nStar = sVarLine_337.IndexOf('*');
                    nHash = sVarLine_337.IndexOf('#');
                    sExtractLeftC = sVarLine_337.Substring(0, nStar);
                    sExtractMidC = sVarLine_337.Substring(nStar + 1, nHash - nStar - 1);
                    sExtractRightC = sVarLine_337.Substring(nHash + 1);

                    for (int j = 0; j < nCount338; j++)
                    {
                        sUppLine_337 = sPotsCyls_200[j];
                        sUppLine_337 = sUppLine_337.Trim();
                        int nPos1 = sUppLine_337.IndexOf(sExtractLeftC, StringComparison.OrdinalIgnoreCase);
                        nPos2 = sUppLine_337.IndexOf(sExtractMidC, StringComparison.OrdinalIgnoreCase);
                        nPos3 = sUppLine_337.IndexOf(sExtractRightC, StringComparison.OrdinalIgnoreCase);
                        // Units lines are excluded here by the ".UNITS" test, because sExtractRightC
                        // alone also occurs inside them.
                        if (nPos1 == 0 && nPos2 > 0 && nPos3 > 0 && !sUppLine_337.Contains(".UNITS"))
                        {
                            // For 'A(1).B(2).C : 0.5;', GetAstAndNum gives 1 and 2 for the two
                            // groups and 0.5 as the value. Every '*' and '#' in the sentence is
                            // then replaced by those two numbers.
                            GetAstAndNum(ref sUppLine_337, ref sAst3, ref sNum3, ref sVal3);
                            sSent3 = "\\ ";
                            sSent3 += listOfVarStructs_C[i].sentence;
                            sSent3 = sSent3.Replace("*", sAst3);
                            sSent3 = sSent3.Replace("#", sNum3);

                            // A line with no value is still emitted, ending right after the
                            // sentence, unlike in the G pass.
                            if (!string.IsNullOrEmpty(sVal3))
                            {
                                sUnit3 = "";
                                // Only the unit recorded for this exact instance is used. Without
                                // one, sUnit3 stays empty and GetSentValue picks codes by uomtype.
                                if (sUomType337 != "S" && sUomType337 != "00" && dictUnitsOfPots.Count > 0)
                                {
                                    string[] sA = sUppLine_337.Split(':');
                                    sA[0] = sA[0].Trim();
                                    if (dictUnitsOfPots.ContainsKey(sA[0]))
                                    {
                                        sUnit3 = dictUnitsOfPots[sA[0]];
                                    }
                                }

                                GetSentValue(nType3, ref sUomType337, ref sMMVar337, ref sVal3, ref sSentVal3, ref sUnit3);
                                sSent3 += sSentVal3;
                                sSent3 += " \\ ";
                            }
                            else
                            {
                                sSent3 += " \\ ";
                            }
                            sVarListBkp.Add(sSent3);
                        }
                    }//for j
                }//for i
            }
        }
        //---------
        void GetAstAndNum(ref string sIn3, ref string sAst3, ref string sNum3, ref string sValOut)
        {
            // Reads the text of the first parenthesized group into sAst3, the next group into
            // sNum3, and the value after ':' into sValOut with ';' removed. Quotes are kept here,
            // unlike in ParseVarUppD. The line is expected to hold two groups, since Substring
            // throws when a group is missing.
            sAst3 = "";
            sNum3 = "";

            int nSt = sIn3.IndexOf('(');
            int nEnd = sIn3.IndexOf(')');
            sAst3 = sIn3.Substring(nSt + 1, nEnd - nSt - 1);

            // Skipping two characters steps over the first ')' and the character after it, the '.'
            // in 'A(1).B(2)', before the second group is searched.
            string sStr = sIn3.Substring(nEnd + 2);
            nSt = sStr.IndexOf('(');
            nEnd = sStr.IndexOf(')');
            sNum3 = sStr.Substring(nSt + 1, nEnd - nSt - 1);

            sValOut = "";
			
            string[] sA = sIn3.Split(':');
            // Exactly one ':' is required; with none or several, the value stays empty.
            if (sA.Length == 2)
            {
                sA[1] = sA[1].Trim();
                sA[1] = sA[1].TrimEnd(new char[] { ';' });
                sA[1] = sA[1].Trim();
                sValOut = sA[1];
            }
        }

        //---------
        bool GetIndxStage(ref string sIn, ref string sIndx, ref string sStage, ref bool bfStart)
        {
            // Parses a 'HOLDUPSECTIONS(n).STARTSTAGE : k;' or '.ENDSTAGE' line into index text n
            // and stage text k, setting bfStart to true for STARTSTAGE and false for ENDSTAGE. It
            // returns false when the line lacks exactly one ':', when k or n is not an integer, or
            // when neither suffix follows the index; sStage and sIndx may already hold text then.
            // For 'HOLDUPSECTIONS(2).ENDSTAGE : 5;' it returns true with sIndx 2, sStage 5 and
            // bfStart false.
            bool bfGood = true;

            sIndx = "";
            sStage = "";

            int nPrefixLen = "HOLDUPSECTIONS(".Length;
            string holdupStage = ").STARTSTAGE";
            string holdupStage2 = ").ENDSTAGE";
            string[] sA = sIn.Split(':');
            int nStA = sA.Length;
            string TempIndx = "";

            if (nStA == 2)
            {
                sStage = sA[1];
                sStage = sStage.Trim();
                sStage = sStage.TrimEnd(new char[] { ';' });
                sStage = sStage.Trim();

                int nTemp;
                if (!int.TryParse(sStage, out nTemp))
                {
                    return false;
                }

                sA[0] = sA[0].Trim();
                // Only the prefix length is skipped; the text is not checked to begin with
                // HOLDUPSECTIONS(, and a shorter name makes Substring throw.
                TempIndx = sA[0].Substring(nPrefixLen);

                // The '> 0' test needs at least one character before ')', so an empty index
                // matches neither suffix and the method returns false.
                if (TempIndx.IndexOf(holdupStage, StringComparison.OrdinalIgnoreCase) > 0)
                {
                    bfStart = true;

                    nTemp = TempIndx.IndexOf(holdupStage, StringComparison.OrdinalIgnoreCase);
                    sIndx = TempIndx.Substring(0, nTemp);
                    sIndx = sIndx.Trim();
                    if (!int.TryParse(sIndx, out nTemp))
                    {
                        return false;
                    }
                }
                else if (TempIndx.IndexOf(holdupStage2, StringComparison.OrdinalIgnoreCase) > 0)
                {
                    bfStart = false;

                    nTemp = TempIndx.IndexOf(holdupStage2, StringComparison.OrdinalIgnoreCase);
                    sIndx = TempIndx.Substring(0, nTemp);
                    sIndx = sIndx.Trim();

                    if (!int.TryParse(sIndx, out nTemp))
                    {
                        return false;
                    }
                }
                else
                {
                    return false;
                }

            }
            else
            {
                return false;
            }

            return bfGood;
        }

        //---------
        void GetSentValue(int itype, ref string suomtype, ref string sVarNameUppWord, ref string sVal, ref string sSentVal, ref string sUnit)
        {
            // Builds sSentVal as '<mmvar> = <value>' plus, for unit types, ' <row> <col>' codes.
            // sVal is passed by ref, so on the unit branches the caller's value is replaced by its
            // TrancateTo18 form. For uomtype S the type decides quoting, and a type outside 1 and
            // 3 to 7 leaves sSentVal empty.
            sSentVal = "";

            if (suomtype == "S")
            {
                // Types 1, 3, 4 and 5 are written bare, and type 6 is always quoted.
                if (itype == 1 || itype == 3 || itype == 4 || itype == 5)
                {
                    sSentVal = sVarNameUppWord + " = " + sVal;
                    return;
                }
                else if (itype == 6)
                {
                    sSentVal = sVarNameUppWord + " = \"" + sVal + "\"";
                    return;
                }
                else if (itype == 7)
                {
                    // Type 7 is quoted only when longer than eight characters: ABC stays bare,
                    // while ABCDEFGHI becomes "ABCDEFGHI".
                    if (sVal.Length > 8)
                    {
                        sSentVal = sVarNameUppWord + " = \"" + sVal + "\"";
                    }
                    else
                    {
                        sSentVal = sVarNameUppWord + " = " + sVal;
                    }
                    return;
                }
            }
            else
            {
                // uomtype 00 ignores sUnit and always gets <0> <0> codes.
                if (suomtype == "00")
                {
                    sVal = TrancateTo18(sVal);
                    sSentVal = sVarNameUppWord + " = " + sVal + " <0> <0>";
                    return;
                }

                string sRowColCodes = "";

                // Without a unit, the codes come from the first mstrCurrUOMList entry whose
                // acmUOMtype occurs anywhere inside suomtype, ignoring case. List order therefore
                // decides between overlapping types, and with no hit the value is written without
                // codes.
                if (string.IsNullOrEmpty(sUnit))
                {
                    for (int k = 0; k < mstrCurrUOMList.Count; k++)
                    {
                        if (suomtype.IndexOf(mstrCurrUOMList[k].acmUOMtype, StringComparison.OrdinalIgnoreCase) >= 0)
                        {
                            sRowColCodes = " <" + mstrCurrUOMList[k].mmrow + "> <" + mstrCurrUOMList[k].mmcol + ">";
                            break;
                        }
                    }

                    sVal = TrancateTo18(sVal);
					sSentVal = sVarNameUppWord + " = " + sVal + sRowColCodes;
                    return;
                }

                string strFindUom;

                // With a unit, UOMTable is searched for a symbol equal to sUnit after uppercasing
                // the symbol. The comparison is case-sensitive, so sUnit must already be
                // uppercase, as the G and C passes make it. No match leaves the value without
                // codes.
                int l = UOMTable.Length;
                for (int k = 0; k < l; k++)
                {
                    strFindUom = UOMTable[k].acmUOMsymbol;
                    strFindUom = strFindUom.ToUpper();

                    if (sUnit == strFindUom)
                    {
                        sRowColCodes = " <" + UOMTable[k].mmrow + "> <" + UOMTable[k].mmcol + ">";
                        break;
                    }
                }

                sVal = TrancateTo18(sVal);
                sSentVal = sVarNameUppWord + " = " + sVal + sRowColCodes;
            }
        }

        //---------
        bool ParseVarUppD(ref string sIn, ref string sRight, ref string sAstOut, ref string sValOut)
        {
            // Splits a trimmed 'NAME(x)RIGHT : value;' line and returns false unless three
            // conditions hold: exactly one ':', a '(' after position 0 that precedes the first
            // ')', and a name whose part from ')' on equals sRight ignoring case. On success,
            // sAstOut holds x and sValOut holds the value with ';' and surrounding quotes removed.
            bool bfSuccess = true;
            //out
            sAstOut = "";
            sValOut = "";

            //input
            string[] sA = sIn.Split(':');
            int nStA = sA.Length;
            if (nStA != 2)
            {
                return false;
            }

            // Positions are taken from sIn but applied to sA[0]. They agree because the caller
            // passes a trimmed line, so both strings start at the same character.
            int p1 = sIn.IndexOf('(');
            int p2 = sIn.IndexOf(')');
            if (p1 > 0 && p2 > 0)
            {
                if (p1 >= p2)
                {
                    return false;
                }
            }
            else
            {
                return false;
            }

            sA[0] = sA[0].Trim();

            sA[1] = sA[1].Trim();
            sA[1] = sA[1].TrimEnd(new char[] { ';' });
            sA[1] = sA[1].Trim(new char[] { '\"' });
            sValOut = sA[1];
            // For 'A(3).B : 1.2;' and sRight ').B', part2 is ').B', sAstOut becomes 3 and sValOut
            // becomes 1.2.
            string part2 = sA[0].Substring(p2);
            if (string.Compare(part2,sRight,true) != 0)
            {
                return false;
            }
            sAstOut = sA[0].Substring(p1 + 1, p2 - p1 - 1);

            return bfSuccess;
        }

        //------ 
        void GetIndex(ref string sIn, ref string sOutI)
        {
            // Returns in sOutI the text between the first '(' and a ')' that must be the last
            // character, e.g. 2 for 'DISTRECVSTREAM(2)'. sIn is trimmed and loses that ')' in the
            // caller's variable too. If '(' is at position 0 or missing, or the first ')' is not
            // the last character, sOutI stays empty.
            sOutI = "";

            sIn = sIn.Trim();

            int nI = sIn.Length;
            int nIndBra = sIn.IndexOf("(", StringComparison.OrdinalIgnoreCase);
            int nIndBra2 = sIn.IndexOf(")", StringComparison.OrdinalIgnoreCase);

            if (nIndBra > 0 && nIndBra2 == nI - 1)
            {
                sIn = sIn.TrimEnd(new char[] { ')' });
                sOutI = sIn.Substring(nIndBra + 1);
            }
        }

        //------- 
        void ParseVar1Value(ref string sIn, ref string sOutN, ref string sOutV)
        {
            // Splits at ':' into a trimmed name and a value with ';' and surrounding quotes
            // removed. Split always yields at least one part, so the name is always set. The value
            // is empty without a ':' and ends at a second ':' if one exists.
            sOutN = "";
            sOutV = "";

            string[] curr1 = sIn.Split(':');
            int n = curr1.Length;
            if (n >= 0)
            {
                sOutN = curr1[0].Trim();
            }
            if (n >= 2)
            {
                curr1[1] = curr1[1].Trim();
                curr1[1] = curr1[1].TrimEnd(new char[] { ';' });
                curr1[1] = curr1[1].Trim(new char[] { '\"' });
                sOutV = curr1[1];
            }
        }

        //-------
        void GetVar1Value(ref string sIn, ref string sOut)
        {
            // Performs the same value extraction as ParseVar1Value without the name. The A pass
            // applies it to the full line that serves as the dict1 key.
            sOut = "";

            string[] curr1 = sIn.Split(':');
            if (curr1.Length >= 2)
            {
                curr1[1] = curr1[1].Trim();
                curr1[1] = curr1[1].TrimEnd(new char[] { ';' });
                curr1[1] = curr1[1].Trim(new char[] { '\"' });
                sOut = curr1[1];
            }
        }
    }//class
}//namespace
