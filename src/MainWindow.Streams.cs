/*
 * Converts stream and variable data, held as text lines, into output lines made of keywords, "\"
 * and "/" separators and "<row> <col>" unit tags, and posts a message to lstMsgBox for each value
 * it has to default. GetMatStreamSents and GetMatStreamSentsM1_0 each clear a caller's list and
 * refill it with one stream block. They find values by searching lines for a key and taking the
 * text after ':' through GetValue or FindLineVal. Unit tags come from GetRowCol over
 * mstrCurrUOMList and from UOMTable, and numbers pass through TrancateTo18 to limit their length.
 * Fields such as sMatStreamHeader, sCompDefList, UOMTable, mstrCurrUOMList, sDicStreamLongToShort
 * and sDummyStream must be filled before these methods run.
 */
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using drawing = System.Windows;

namespace ConvBspfToBkp
{
    /// <summary>
    /// Interaction logic for MainWindow.xaml
    /// </summary>
    public partial class MainWindow : Window
    {
        /// <summary>
        /// Builds the assignment text "mmvar = value" for one variable into sRetStrg. It returns
        /// false when no value text can be formed for the pair of type and uomtype. sVarVal1 is
        /// rewritten in place, truncated or with TRUE/FALSE mapped, so the caller sees the
        /// converted value. On false, sRetStrg still holds only the "mmvar = " prefix. Example:
        /// mmvar X, type 2, uomtype "00" and value 3.5 give "X = 3.5 &lt;0&gt; &lt;0&gt; ". Type 7,
        /// uomtype "S" and value ABC give "X = ABC ".
        /// </summary>
        private bool GetBkpStrngVarStructType1(ref string sVarVal1, ref VariableStruct TempVarStruct, ref string sRetStrg)
        {
            var bfRetVal = true;
            sRetStrg = TempVarStruct.mmvar + " = ";
            int iType = TempVarStruct.type;
            string strUOMType = TempVarStruct.uomtype;
            string sValue = "";

            // Types 2 and 22 carry a unit, and their row and column tags come from one of three
            // sources chosen by uomtype. The value "00" means no unit and is written as <0> <0>.
            if ((iType == 2) || (iType == 22))
            {
                if (strUOMType == "00")
                {
                    sVarVal1 = TrancateTo18(sVarVal1);
                    sValue = sVarVal1 + " <0> <0> ";
                }
                else
                {
                    // A uomtype containing "UNIT" in any case names its symbol indirectly.
                    // GetVar1Value resolves that symbol into strUOMSymbol, and an empty result
                    // ends the method with false.
                    if (strUOMType.IndexOf("UNIT", StringComparison.OrdinalIgnoreCase) >= 0)
                    {
                        string strUOMSymbol = "";
                        GetVar1Value(ref strUOMType, ref strUOMSymbol);
                        if (String.IsNullOrEmpty(strUOMSymbol))
                        {
                            return false;
                        }
                        sValue = "";
                        string sN = "";
                        // The table symbols are upper-cased before the comparison but strUOMSymbol
                        // is not, so a match needs an upper-case symbol from GetVar1Value. The
                        // first matching row wins. No match leaves sValue empty, and the method
                        // then returns false.
                        foreach (var item in UOMTable)
                        {
                            sN = item.acmUOMsymbol;
                            sN = sN.ToUpper();
                            if (strUOMSymbol == sN)
                            {
                                sVarVal1 = TrancateTo18(sVarVal1);
                                sValue = sVarVal1 + " <" + item.mmrow.ToString() + "> <" + item.mmcol.ToString() + "> ";
                                break;
                            }
                        }
                    }
                    else
                    {
                        sValue = "";
                        // Otherwise the tags come from the first current-unit entry whose type
                        // name occurs anywhere inside uomtype, ignoring case. This is a substring
                        // test, so a short type name that appears earlier in the list can match
                        // before a longer one.
                        foreach (var item in mstrCurrUOMList)
                        {
                            if (strUOMType.IndexOf(item.acmUOMtype, StringComparison.OrdinalIgnoreCase) >= 0)
                            {
                                sVarVal1 = TrancateTo18(sVarVal1);
                                sValue = sVarVal1 + " <" + item.mmrow.ToString() + "> <" + item.mmcol.ToString() + "> ";
                                break;
                            }
                        }
                    }
                }
            }

            // Types 1, 3, 4 and 5 are written bare with a trailing space, but only when uomtype is
            // "S". TRUE and FALSE become 1 and 0 by an exact, case-sensitive comparison, so "True"
            // passes through unchanged.
            switch (iType)
            {
                case 1:
                case 3:
                case 4:
                case 5:
                    if (strUOMType == "S")
                    {
                        if (sVarVal1 == "FALSE")
                        {
                            sVarVal1 = "0";
                        }
                        if (sVarVal1 == "TRUE")
                        {
                            sVarVal1 = "1";
                        }
                        sValue = sVarVal1 + " ";
                    }
                    break;
            }

            // Type 6 with uomtype "S" is always written inside quotes.
            if (iType == 6)
            {
                if (strUOMType == "S")
                {
                    sValue = "\"" + sVarVal1 + "\" ";
                }
            }

            // Type 7 with uomtype "S" is quoted only when it is longer than 8 characters.
            // "ABCDEFGH" stays bare, while "ABCDEFGHI" becomes "\"ABCDEFGHI\" ".
            if (iType == 7)
            {
                if (strUOMType == "S")
                {
                    if (sVarVal1.Length > 8)
                    {
                        sValue = "\"" + sVarVal1 + "\" ";
                    }
                    else
                    {
                        sValue = sVarVal1 + " ";
                    }
                }
            }

            // Any type or uomtype not handled above leaves sValue empty, for example type 6 with a
            // uomtype other than "S", so the method returns false.
            if (String.IsNullOrEmpty(sValue))
            {
                return false;
            }

            sRetStrg = sRetStrg + sValue;

            return bfRetVal;
        }

        /// <summary>
        /// Empties the message list that the stream methods fill with notes about defaults and
        /// missing data.
        /// </summary>
        private void bClearMsgs_Click(object sender, RoutedEventArgs e)
        {
            lstMsgBox.Items.Clear();
        }
        /// <summary>
        /// Wraps a name and value pair as a quoted entry between slashes. Name A and value B give
        /// "/ NAME = \"A\" VALUE = \"B\" / ".
        /// </summary>
        private string VariableString(ref string sName, ref string sValue)
        {
            return "/ NAME = \"" + sName + "\" VALUE = \"" + sValue + "\" / ";
        }

        /// <summary>
        /// Fills sStreamBkpLines with a stream block whose values come from the variable list
        /// through FindLineVal keys: TInitial1, PInitial1, Pot.CompBasis and one Pot.* entry per
        /// component. The list is cleared first, so the caller's earlier contents are lost. A basis
        /// other than the four handled leaves only the header, substream, TEMP and PRES lines.
        /// </summary>
        private void GetMatStreamSentsM1_0(string sStreamDefName, ref List<String> sStreamBkpLines, ref List<string> sVariableListUpp)
        {
            sStreamBkpLines.Clear();

            // Every '*' in the header template is replaced by the stream definition name.
            string sLine = sMatStreamHeader.Replace("*", sStreamDefName);
            sStreamBkpLines.Add(sLine);

            // The substream line opens with "\", which starts the keyword section that the
            // following lines continue.
            sLine = "\\ SUBSTREAM SSID = MIXED ";
            sStreamBkpLines.Add(sLine);

            string sIn = "TInitial1 :";
            string sSearchVal = "";
            string sOut = "";
            // An empty lookup result is replaced by a default: 20. for temperature, 1. for
            // pressure and MOLE-FRAC for the basis.
            FindLineVal(ref sVariableListUpp, ref sIn, ref sSearchVal);

            if (String.IsNullOrEmpty(sSearchVal))
            {
                sSearchVal = "20.";
            }

            if (!String.IsNullOrEmpty(sSearchVal))
            {
                // GetRowCol returns " <row> <col> " with spaces on both sides, or "" when the unit
                // type is not in the current list. In that case the TEMP line carries no tags.
                sOut = GetRowCol("Temperature");
                sSearchVal = TrancateTo18(sSearchVal);
                sLine = "TEMP = " + sSearchVal + sOut;
                sStreamBkpLines.Add(sLine);
            }

            // Pressure follows the same steps as temperature, with key PInitial1 and the current
            // pressure unit tags.
            sIn = "PInitial1 :";
            FindLineVal(ref sVariableListUpp, ref sIn, ref sSearchVal);

            if (String.IsNullOrEmpty(sSearchVal))
            {
                sSearchVal = "1.";
            }

            if (!String.IsNullOrEmpty(sSearchVal))
            {
                sOut = GetRowCol("Pressure");
                sSearchVal = TrancateTo18(sSearchVal);
                sLine = "PRES  = " + sSearchVal + sOut;
                sStreamBkpLines.Add(sLine);
            }

            sIn = "Pot.CompBasis :";
            FindLineVal(ref sVariableListUpp, ref sIn, ref sSearchVal);
            // The basis may be read with quotes, so they are stripped before it is compared with
            // the four basis names.
            sSearchVal = sSearchVal.Trim(new Char[] { '"' });

            if (String.IsNullOrEmpty(sSearchVal))
            {
                sSearchVal = "MOLE-FRAC";
            }

            int iPNum = sCompDefList.Count;
            // Holds each component value under its component name. Add throws ArgumentException if
            // sCompDefList contains the same name twice.
            Dictionary<string, string> dicCompSearchVal = new Dictionary<string, string>();
            List<string> sMoleLinesList = new List<string>();

            string strTemp1 = "";
            string strTemp2 = "";
            if (!String.IsNullOrEmpty(sSearchVal))
            {
                if (sSearchVal == "MOLE-FRAC")
                {
                    // The fraction bases write a fixed total of 1. with tags. The holdup bases
                    // below write no TOTFLOW.
                    sLine = "BASIS = \"MOLE-FRAC\" FLOWBASE = MOLE TOTFLOW = 1. <-89> <3> JUNK = 3 \\ ";
                    sStreamBkpLines.Add(sLine);
                    dicCompSearchVal.Clear();
                    for (int i = 0; i < iPNum; i++)
                    {
                        // The key for component WATER is Pot.ZFresh("WATER") :. A missing value
                        // becomes 0., and every value goes through TrancateTo18.
                        sIn = "Pot.ZFresh(\"" + sCompDefList[i] + "\") :";
                        FindLineVal(ref sVariableListUpp, ref sIn, ref sSearchVal);
                        sSearchVal = sSearchVal.Trim();
                        if (String.IsNullOrEmpty(sSearchVal))
                        {
                            sSearchVal = "0.";
                        }
                        sSearchVal = TrancateTo18(sSearchVal);
                        dicCompSearchVal.Add(sCompDefList[i], sSearchVal);
                    }

                    // '$' is replaced by the component name and '?' by its value. Component A with
                    // value 0.5 gives "SSID1 = MIXED CID = A FLOW = 0.5 <-4> <0> ".
                    strTemp1 = "SSID1 = MIXED CID = $ FLOW = ? <-4> <0> ";
                    sMoleLinesList.Clear();
                    foreach (KeyValuePair<string, string> kvp in dicCompSearchVal)
                    {
                        strTemp2 = strTemp1;
                        strTemp2 = strTemp2.Replace("$", kvp.Key);
                        strTemp2 = strTemp2.Replace("?", kvp.Value);
                        sMoleLinesList.Add(strTemp2);
                    }
                    // The first component shares a line with the "\ MOLE-FLOW " opener. Later
                    // lines start with " / ", and the last line gets the closing "\ ", even when
                    // it is the first.
                    int iAcount = sMoleLinesList.Count;
                    // With an empty sCompDefList nothing is written after the BASIS line, which
                    // already ends with "\ ".
                    if (iAcount > 0)
                    {
                        sLine = "\\ MOLE-FLOW ";
                        for (int i = 0; i < iAcount; i++)
                        {
                            if (i == 0)
                            {
                                sLine += sMoleLinesList[i];
                                if (iAcount == 1)
                                {
                                    sLine += "\\ ";
                                }
                                sStreamBkpLines.Add(sLine);
                            }
                            else
                            {
                                sLine = " / ";
                                sLine += sMoleLinesList[i];
                                if (i == (iAcount - 1))
                                {
                                    sLine += "\\ ";
                                }
                                sStreamBkpLines.Add(sLine);
                            }
                        }
                    }
                }
                if (sSearchVal == "MOLE-HOLDUP")
                {
                    // MOLE-HOLDUP is written with basis MOLE-FLOW, and its component values are
                    // read from Pot.McFresh entries.
                    sLine = "BASIS = \"MOLE-FLOW\" FLOWBASE = MOLE JUNK = 3 \\ ";
                    sStreamBkpLines.Add(sLine);
                    dicCompSearchVal.Clear();
                    for (int i = 0; i < iPNum; i++)
                    {
                        sIn = "Pot.McFresh(\"" + sCompDefList[i] + "\") :";
                        FindLineVal(ref sVariableListUpp, ref sIn, ref sSearchVal);
                        sSearchVal = sSearchVal.Trim();
                        if (String.IsNullOrEmpty(sSearchVal))
                        {
                            sSearchVal = "0.";
                        }
                        sSearchVal = TrancateTo18(sSearchVal);
                        dicCompSearchVal.Add(sCompDefList[i], sSearchVal);
                    }

                    // Holdup values carry the tags <-89> <3> rather than the <-4> <0> used for
                    // mole fractions.
                    strTemp1 = "SSID1 = MIXED CID = $ FLOW = ? <-89> <3> ";
                    sMoleLinesList.Clear();
                    foreach (KeyValuePair<string, string> kvp in dicCompSearchVal)
                    {
                        strTemp2 = strTemp1;
                        strTemp2 = strTemp2.Replace("$", kvp.Key);
                        strTemp2 = strTemp2.Replace("?", kvp.Value);
                        sMoleLinesList.Add(strTemp2);
                    }
                    // The lines are laid out as in the MOLE-FRAC branch. Components A and B give
                    // "\ MOLE-FLOW SSID1 = MIXED CID = A …" followed by " / SSID1 = MIXED CID = B
                    // … \ ".
                    int iAcount = sMoleLinesList.Count;
                    if (iAcount > 0)
                    {
                        sLine = "\\ MOLE-FLOW ";
                        for (int i = 0; i < iAcount; i++)
                        {
                            if (i == 0)
                            {
                                sLine += sMoleLinesList[i];
                                if (iAcount == 1)
                                {
                                    sLine += "\\ ";
                                }
                                sStreamBkpLines.Add(sLine);
                            }
                            else
                            {
                                sLine = " / ";
                                sLine += sMoleLinesList[i];
                                if (i == (iAcount - 1))
                                {
                                    sLine += "\\ ";
                                }
                                sStreamBkpLines.Add(sLine);
                            }
                        }
                    }
                }
                if (sSearchVal == "MASS-FRAC")
                {
                    // MASS-FRAC sets FLOWBASE to MASS and tags its total with <-80> <3>.
                    sLine = "BASIS = \"MASS-FRAC\" FLOWBASE = MASS TOTFLOW = 1. <-80> <3> JUNK = 3 \\ ";
                    sStreamBkpLines.Add(sLine);
                    dicCompSearchVal.Clear();
                    for (int i = 0; i < iPNum; i++)
                    {
                        // Mass fractions are read from Pot.ZmFresh entries, and a missing value
                        // defaults to 0. as in the other branches.
                        sIn = "Pot.ZmFresh(\"" + sCompDefList[i] + "\") :";
                        FindLineVal(ref sVariableListUpp, ref sIn, ref sSearchVal);
                        sSearchVal = sSearchVal.Trim();
                        if (String.IsNullOrEmpty(sSearchVal))
                        {
                            sSearchVal = "0.";
                        }
                        sSearchVal = TrancateTo18(sSearchVal);
                        dicCompSearchVal.Add(sCompDefList[i], sSearchVal);
                    }

                    strTemp1 = "SSID1 = MIXED CID = $ FLOW = ? <-3> <0> ";
                    sMoleLinesList.Clear();
                    foreach (KeyValuePair<string, string> kvp in dicCompSearchVal)
                    {
                        strTemp2 = strTemp1;
                        // Only this branch quotes a component name that contains ':', so A:B is
                        // written as CID = "A:B". The other branches insert names as they are.
                        if (kvp.Key.Contains(':'))
                        {
                            string sRef = "\"" + kvp.Key + "\"";
                            strTemp2 = strTemp2.Replace("$", sRef);
                        }
                        else
                        {
                            strTemp2 = strTemp2.Replace("$", kvp.Key);
                        }
                        strTemp2 = strTemp2.Replace("?", kvp.Value);
                        sMoleLinesList.Add(strTemp2);
                    }
                    int iAcount = sMoleLinesList.Count;
                    if (iAcount > 0)
                    {
                        sLine = "\\ MOLE-FLOW ";
                        for (int i = 0; i < iAcount; i++)
                        {
                            if (i == 0)
                            {
                                sLine += sMoleLinesList[i];
                                if (iAcount == 1)
                                {
                                    sLine += "\\ ";
                                }
                                sStreamBkpLines.Add(sLine);
                            }
                            else
                            {
                                sLine = " / ";
                                sLine += sMoleLinesList[i];
                                if (i == (iAcount - 1))
                                {
                                    sLine += "\\ ";
                                }
                                sStreamBkpLines.Add(sLine);
                            }
                        }
                    }
                }
                if (sSearchVal == "MASS-HOLDUP")
                {
                    // MASS-HOLDUP is written with basis MASS-FLOW and reads its values from
                    // Pot.MmcFresh. The component block still opens with "\ MOLE-FLOW ".
                    sLine = "BASIS = \"MASS-FLOW\" FLOWBASE = MASS JUNK = 3 \\ ";
                    sStreamBkpLines.Add(sLine);
                    dicCompSearchVal.Clear();
                    for (int i = 0; i < iPNum; i++)
                    {
                        sIn = "Pot.MmcFresh(\"" + sCompDefList[i] + "\") :";
                        FindLineVal(ref sVariableListUpp, ref sIn, ref sSearchVal);
                        sSearchVal = sSearchVal.Trim();
                        if (String.IsNullOrEmpty(sSearchVal))
                        {
                            sSearchVal = "0.";
                        }
                        sSearchVal = TrancateTo18(sSearchVal);
                        dicCompSearchVal.Add(sCompDefList[i], sSearchVal);
                    }

                    // Mass holdup values carry the tags <-80> <3>.
                    strTemp1 = "SSID1 = MIXED CID = $ FLOW = ? <-80> <3> ";
                    sMoleLinesList.Clear();
                    foreach (KeyValuePair<string, string> kvp in dicCompSearchVal)
                    {
                        strTemp2 = strTemp1;
                        strTemp2 = strTemp2.Replace("$", kvp.Key);
                        strTemp2 = strTemp2.Replace("?", kvp.Value);
                        sMoleLinesList.Add(strTemp2);
                    }
                    int iAcount = sMoleLinesList.Count;
                    if (iAcount > 0)
                    {
                        sLine = "\\ MOLE-FLOW ";
                        for (int i = 0; i < iAcount; i++)
                        {
                            if (i == 0)
                            {
                                sLine += sMoleLinesList[i];
                                if (iAcount == 1)
                                {
                                    sLine += "\\ ";
                                }
                                sStreamBkpLines.Add(sLine);
                            }
                            else
                            {
                                sLine = " / ";
                                sLine += sMoleLinesList[i];
                                if (i == (iAcount - 1))
                                {
                                    sLine += "\\ ";
                                }
                                sStreamBkpLines.Add(sLine);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Looks up a unit symbol from a pair of "&lt;row&gt;" and "&lt;col&gt;" tokens and a unit
        /// type name. It returns the symbol of the first UOMTable row whose type matches ignoring
        /// case and whose numbers match, or "" when none does. The array must hold at least two
        /// elements. Tokens "&lt;3&gt;" and "&lt;7&gt;" are stripped to "3" and "7" and compared as
        /// text with mmrow and mmcol formatted by ToString.
        /// </summary>
        private string GetACMUOMSymbol(ref string[] sArrRowCol, string sBaseUOM)
        {
            string sRetStrg = "";
            // TrimStart and TrimEnd remove every leading '<' and trailing '>', so "<<3>>" also
            // becomes "3".
            string sRowNum = sArrRowCol[0].TrimStart(new Char[] { '<' });
            sRowNum = sRowNum.TrimEnd(new Char[] { '>' });
            string sColNum = sArrRowCol[1].TrimStart(new Char[] { '<' });
            sColNum = sColNum.TrimEnd(new Char[] { '>' });
            int iElements = UOMTable.Length;
            string sN = sBaseUOM.ToUpper();
            for (int i = 0; i < iElements; i++)
            {
                if ((UOMTable[i].acmUOMtype.ToUpper() == sN) && (sRowNum == UOMTable[i].mmrow.ToString()) && (sColNum == UOMTable[i].mmcol.ToString()))
                {
                    sRetStrg = UOMTable[i].acmUOMsymbol;
                    break;
                }
            }
            return sRetStrg;
        }
        /// <summary>
        /// Builds a stream block from the CHARGE(...) lines in sChargeListUpp. The block holds a
        /// header, substream, TEMP, PRES, a flow basis with an artificial total of 1., phase
        /// settings, the composition and a closing "\ ". Every value that cannot be found is
        /// replaced by a default and reported in lstMsgBox. sStrmName must be a key of
        /// sDicStreamLongToShort, otherwise the indexer throws KeyNotFoundException.
        /// </summary>
        private void GetMatStreamSents(string sStrmName, ref List<String> sStreamBkpLines, ref List<string> sChargeListUpp)
        {
            sStreamBkpLines.Clear();

            string sStreamDefName = sDicStreamLongToShort[sStrmName];

            // For the dummy stream the two names swap roles. The mapped name is searched for in
            // the charge lines, and the dummy name goes into the header.
            if (sStrmName == sDummyStream)
            {
                sStrmName = sStreamDefName;
                sStreamDefName = sDummyStream;
            }

            string sLine = sMatStreamHeader.Replace("*", sStreamDefName);
            sStreamBkpLines.Add(sLine);

            // Unlike GetMatStreamSentsM1_0, this substream line adds MIXED-SPEC = TP, matching the
            // TEMP and PRES lines that follow.
            sLine = "\\ SUBSTREAM SSID = MIXED  MIXED-SPEC = TP ";
            sStreamBkpLines.Add(sLine);

            string sTLine = "";
            int iNumLns = sChargeListUpp.Count;
            // The T, P and FLOWBASIS keys insert the stream name as given, while the later keys
            // are upper-cased as a whole. The early keys therefore match only when the name
            // already has the case used in the list.
            string strFndVal = "CHARGE(\"" + sStrmName + "\").T :";
            for (int i = 0; i < iNumLns; i++)
            {
                // Contains matches the key anywhere in a line, and the first matching line is
                // used.
                if (sChargeListUpp[i].Contains(strFndVal))
                {
                    sTLine = sChargeListUpp[i];
                    break;
                }
            }

            string sOut = GetRowCol("Temperature");

            bool bfFnd = false;
            if (!String.IsNullOrEmpty(sTLine))
            {
                // The line must split into exactly two parts on ':', otherwise it counts as not
                // found and the default is used. Example: CHARGE("S1").T : 80.0; gives 80.0 once
                // spaces and the trailing ';' are removed.
                string[] sArrSplitVals = sTLine.Split(new char[] { ':' });
                if (sArrSplitVals.Length == 2)
                {
                    bfFnd = true;

                    sArrSplitVals[1] = sArrSplitVals[1].Trim();
                    sArrSplitVals[1] = sArrSplitVals[1].TrimEnd(new char[] { ';' });
                    sArrSplitVals[1] = sArrSplitVals[1].Trim();

                    // Temperature and pressure values, unlike composition values, are not passed
                    // through TrancateTo18.
                    string sTempVal = "TEMP = " + sArrSplitVals[1] + sOut;
                    sStreamBkpLines.Add(sTempVal);
                }
            }
            if (!bfFnd)
            {
                // The default temperature carries the fixed tags <22> <4> rather than tags from
                // GetRowCol.
                string sTempVal = "25.0";
                sTempVal = "TEMP = " + sTempVal + " <22> <4> ";
                sStreamBkpLines.Add(sTempVal);
                string strMsg = "Stream " + sStrmName + ": Value of Temperature set to default (25 C).";
                lstMsgBox.Items.Add(strMsg);
            }

            string sValue = "";
            strFndVal = "CHARGE(\"" + sStrmName + "\").P :";
            for (int i = 0; i < iNumLns; i++)
            {
                if (sChargeListUpp[i].Contains(strFndVal))
                {
                    sValue = sChargeListUpp[i];
                    break;
                }
            }

            // Pressure repeats the temperature steps with the .P key and the current pressure
            // tags.
            sOut = GetRowCol("Pressure");

            bfFnd = false;
            if (!String.IsNullOrEmpty(sValue))
            {
                string[] sArrSplitVals = sValue.Split(new char[] { ':' });
                if (sArrSplitVals.Length == 2)
                {
                    bfFnd = true;

                    sArrSplitVals[1] = sArrSplitVals[1].Trim();
                    sArrSplitVals[1] = sArrSplitVals[1].TrimEnd(new char[] { ';' });
                    sArrSplitVals[1] = sArrSplitVals[1].Trim();

                    string sTempVal = "PRES = " + sArrSplitVals[1] + sOut;
                    sStreamBkpLines.Add(sTempVal);
                }
            }
            if (!bfFnd)
            {
                string sTempVal = "1.01325";
                // The default pressure likewise carries the fixed tags <20> <5>.
                sTempVal = "PRES = " + sTempVal + " <20> <5> ";
                sStreamBkpLines.Add(sTempVal);
                string strMsg = "Stream " + sStrmName + ": Value of Pressure set to default (1.01325 bar).";
                lstMsgBox.Items.Add(strMsg);
            }

            sValue = "";
            strFndVal = "CHARGE(\"" + sStrmName + "\").FLOWBASIS :";
            for (int i = 0; i < iNumLns; i++)
            {
                if (sChargeListUpp[i].Contains(strFndVal))
                {
                    sValue = sChargeListUpp[i];
                    break;
                }
            }

            // GetValue returns "" when no line was found, and that empty value selects the MOLE
            // default below.
            string sTBasis = GetValue(ref sValue);
            if (!String.IsNullOrEmpty(sTBasis))
            {
                sTBasis = sTBasis.Trim(new Char[] { '"' });
            }
            // The comparison is exact and case-sensitive after quotes are stripped, so "Mole" also
            // falls to the default.
            if (sTBasis != "MASS" && sTBasis != "MOLE" && sTBasis != "VOLUME")
            {
                sTBasis = "MOLE";
                string strMsg = "Stream " + sStrmName + ": Value of Total Flow Basis set to default (Mole).";
                lstMsgBox.Items.Add(strMsg);
            }

            string sTotFlwBasis = "FLOWBASE = " + sTBasis + " ";

            string strFlCode = "";
            string strFlowUOMType = "";
            // Only MASS, MOLE and VOLUME are mapped; a missing or other basis was set to MOLE above.
            if (sTBasis == "MASS")
            {
                strFlCode = "<-80>";
                strFlowUOMType = "MassFlow";
            }
            if (sTBasis == "MOLE")
            {
                strFlCode = "<-89>";
                strFlowUOMType = "MoleFlow";
            }
            if (sTBasis == "VOLUME")
            {
                strFlCode = "<-99>";
                strFlowUOMType = "VolumetricFlow";
            }
            // Example: if GetRowCol("MoleFlow") returns " <3> <7> ", trimming and splitting give
            // {"<3>","<7>"}, and the line becomes "FLOWBASE = MOLE TOTFLOW = 1. <-89> <7> ". If
            // the type is missing, the split gives one element and indexing [1] throws
            // IndexOutOfRangeException. mstrCurrUOMList must therefore contain the chosen flow
            // type.
            sOut = GetRowCol(strFlowUOMType);
            sOut = sOut.Trim();
            string[] sArrTemp = sOut.Split(new char[] { ' ' });

            // The symbol is used only to name the unit in the message about the artificial total.
            string sLUOM1 = GetACMUOMSymbol(ref sArrTemp, strFlowUOMType);

            string sTotTagFlow = sTotFlwBasis + "TOTFLOW = 1. " + strFlCode + " " + sArrTemp[1] + " ";

            if (String.IsNullOrEmpty(sLUOM1))
            {
                string strMsg = "Stream " + sStrmName + ": Value (1.0) of Total flow rate is artificial.";
                lstMsgBox.Items.Add(strMsg);
            }
            else
            {
                string strMsg = "Stream " + sStrmName + ": Value (1.0 " + sLUOM1 + ") of Total flow rate is artificial.";
                lstMsgBox.Items.Add(strMsg);
            }

            sStreamBkpLines.Add(sTotTagFlow);

            // The composition basis key is upper-cased as a whole, so the stream name's case does
            // not matter here.
            strFndVal = "Charge(\"" + sStrmName + "\").CompBasis :";
            strFndVal = strFndVal.ToUpper();
            string sCompBasisLine = "";
            for (int i = 0; i < iNumLns; i++)
            {
                if (sChargeListUpp[i].Contains(strFndVal))
                {
                    sCompBasisLine = sChargeListUpp[i];
                    break;
                }
            }

            bool bfMixedComponeMix = false;

            string sComponeDefBasis = "";
            // A line that is found without a usable value and a line that is missing both give
            // MOLE-FRAC, each with its own message wording.
            if (!String.IsNullOrEmpty(sCompBasisLine))
            {
                sComponeDefBasis = GetValue(ref sCompBasisLine);
                if (String.IsNullOrEmpty(sComponeDefBasis))
                {
                    sComponeDefBasis = "\"MOLE-FRAC\"";
                    string strMsg = "Stream " + sStrmName + ": Value (MOLE-FRAC) of Composition basis set to default (MOLE-FRAC).";
                    lstMsgBox.Items.Add(strMsg);
                }
            }
            else
            {
                sComponeDefBasis = "\"MOLE-FRAC\"";
                string strMsg = "Stream " + sStrmName + ": Value of Composition basis set to default (MOLE-FRAC).";
                lstMsgBox.Items.Add(strMsg);
            }

            // Quotes are stripped after the default is set, so both a value read from a line and
            // the default compare as MOLE-FRAC without quotes.
            sComponeDefBasis = sComponeDefBasis.Trim(new char[] { '\"' });

            string sValidPhasesLine = "";
            // bfPotOverCond chooses the key form, either Charge("S").ValidPhases or
            // ChargeValidPhases("S"). Neither key ends with " :", so the first line containing the
            // key is used.
            if (!bfPotOverCond)
            {
                sValidPhasesLine = "";
                strFndVal = "Charge(\"" + sStrmName + "\").ValidPhases";
                strFndVal = strFndVal.ToUpper();
                for (int i = 0; i < iNumLns; i++)
                {
                    if (sChargeListUpp[i].Contains(strFndVal))
                    {
                        sValidPhasesLine = sChargeListUpp[i];
                        break;
                    }
                }
            }
            else
            {
                sValidPhasesLine = "";
                strFndVal = "ChargeValidPhases(\"" + sStrmName + "\")";
                strFndVal = strFndVal.ToUpper();
                for (int i = 0; i < iNumLns; i++)
                {
                    if (sChargeListUpp[i].Contains(strFndVal))
                    {
                        sValidPhasesLine = sChargeListUpp[i];
                        break;
                    }
                }
            }

            string sValidPhases = "";
            if (!String.IsNullOrEmpty(sValidPhasesLine))
            {
                sValidPhases = GetValue(ref sValidPhasesLine);
                // Quotes are stripped before the emptiness test, so a value of "" counts as empty
                // and takes the LIQUID-ONLY default.
                sValidPhases = sValidPhases.Trim(new char[] { '"' });
                if (String.IsNullOrEmpty(sValidPhases))
                {
                    sValidPhases = "LIQUID-ONLY";
                    string strMsg = "Stream " + sStrmName + ": Value of Valid Phases set to default (LIQUID-ONLY).";
                    lstMsgBox.Items.Add(strMsg);
                }
            }
            else
            {
                sValidPhases = "LIQUID-ONLY";
                string strMsg = "Stream " + sStrmName + ": Value of Valid Phases set to default (LIQUID-ONLY).";
                lstMsgBox.Items.Add(strMsg);
            }

            string sPhaseSymbol = "";
            // Three phase values are recognised. Any other value leaves sPhaseSymbol empty, and an
            // empty line is still added below.
            if (sValidPhases == "LIQUID-ONLY")
            {
                sPhaseSymbol = "FREE-WATER = NO NPHASE = 1 PHASE = L ";
            }
            if (sValidPhases == "VAPOR-LIQUID")
            {
                sPhaseSymbol = "FREE-WATER = NO NPHASE = 2 PHASE = V ";
            }
            if (sValidPhases == "VAPOR-ONLY")
            {
                sPhaseSymbol = "FREE-WATER = NO NPHASE = 1 PHASE = V ";
            }

            sStreamBkpLines.Add(sPhaseSymbol);

            if (!bfMixedComponeMix)
            {
                // Component lines are those containing both CHARGE("S").ZR( and ") :". Each line
                // has the prefix and every ')' removed and is then split at ':'. Example:
                // CHARGE("S1").ZR("WATER") : 0.25; becomes "WATER" : 0.25;, which gives id WATER
                // and value 0.25.
                if (sComponeDefBasis == "MOLE-FRAC")
                {
                    string sRefCmpVbl = "Charge(\"" + sStrmName + "\").ZR(";
                    sRefCmpVbl = sRefCmpVbl.ToUpper();
                    string sRefCmpVbl2 = ") :";
                    List<string> sStrgLstZ = new List<string>();
                    for (int i = 0; i < iNumLns; i++)
                    {
                        if (sChargeListUpp[i].Contains(sRefCmpVbl) && (sChargeListUpp[i].Contains(sRefCmpVbl2)))
                        {
                            sStrgLstZ.Add(sChargeListUpp[i]);
                        }
                    }

                    int iArrStrgLstZcount = sStrgLstZ.Count;
                    if (iArrStrgLstZcount > 0)
                    {
                        // One formatted line per component is collected first, because the BASIS
                        // line that carries the total and the count must be written before them.
                        List<string> sTextLinesComList = new List<string>();

                        string strCompId = "";
                        string strCompVal = "";
                        double dbTotal = 0.0;
                        // '*' takes the component id and '#' takes the truncated value.
                        string strFormatComDef = "SSID1 = MIXED CID = * FLOW = # <-4> <0>";
                        string strAppendString = "";
                        for (int j = 0; j < iArrStrgLstZcount; j++)
                        {
                            strCompId = sStrgLstZ[j];
                            strCompId = strCompId.Replace(sRefCmpVbl, "");
                            strCompId = strCompId.Replace(")", "");
                            strCompVal = GetValue(ref strCompId);
                            strCompVal = strCompVal.Trim();
                            strCompId = strCompId.Split(new char[] { ':' })[0].Trim();
                            strCompId = strCompId.Trim(new char[] { '\"' });
                            strCompId = strCompId.Trim();
                            dbTotal = dbTotal + Convert.ToDouble(strCompVal);
                            strAppendString = strFormatComDef.Replace("*", strCompId);
                            strCompVal = TrancateTo18(strCompVal);
                            strAppendString = strAppendString.Replace("#", strCompVal);
                            sTextLinesComList.Add(strAppendString);
                        }

                        // The total is formatted under the invariant culture that Convert sets.
                        strCompVal = dbTotal.ToString();
                        strCompVal = TrancateTo18(strCompVal);
                        // JUNK carries the component count. Values 0.25 and 0.75 give BASIS =
                        // "MOLE-FRAC" TOTAL = 1 <0> <0> JUNK = 2 \ .
                        string strFinalResults = "BASIS = \"MOLE-FRAC\" TOTAL = " + strCompVal + " <0> <0> JUNK = " + iArrStrgLstZcount.ToString() + " \\ ";
                        sStreamBkpLines.Add(strFinalResults);
                        // The first component shares the "\ MOLE-FLOW " opener and later ones
                        // start with "/ ". No closing mark is added here, because the method
                        // appends "\ " after every branch.
                        for (int i = 0; i < iArrStrgLstZcount; i++)
                        {
                            if (i != 0)
                            {
                                strFinalResults = "/ ";
                            }
                            else
                            {
                                strFinalResults = "\\ MOLE-FLOW ";
                            }
                            strFinalResults = strFinalResults + sTextLinesComList[i] + " ";
                            sStreamBkpLines.Add(strFinalResults);
                        }
                    }
                    else
                    {
                        // With no component lines only the bare BASIS line is written, and the
                        // stream is reported as invalid.
                        sStreamBkpLines.Add("BASIS = \"MOLE-FRAC\"");
                        string strMsg = "Stream " + sStrmName + " (" + sComponeDefBasis + "): Composition component list is missing. Invalid file.";
                        lstMsgBox.Items.Add(strMsg);
                    }
                }
                if (sComponeDefBasis == "MASS-FRAC")
                {
                    // MASS-FRAC follows the same steps with ZmR( keys and <-3> <0> tags on each
                    // component.
                    string sRefCmpVbl = "Charge(\"" + sStrmName + "\").ZmR(";
                    sRefCmpVbl = sRefCmpVbl.ToUpper();
                    string sRefCmpVbl2 = ") :";
                    List<string> sStrgLstZ = new List<string>();
                    for (int i = 0; i < iNumLns; i++)
                    {
                        if (sChargeListUpp[i].Contains(sRefCmpVbl) && (sChargeListUpp[i].Contains(sRefCmpVbl2)))
                        {
                            sStrgLstZ.Add(sChargeListUpp[i]);
                        }
                    }

                    int iArrStrgLstZcount = sStrgLstZ.Count;
                    if (iArrStrgLstZcount > 0)
                    {
                        List<string> sTextLinesComList = new List<string>();

                        string strCompId = "";
                        string strCompVal = "";
                        double dbTotal = 0.0;
                        string strFormatComDef = "SSID1 = MIXED CID = * FLOW = # <-3> <0>";
                        string strAppendString = "";
                        for (int j = 0; j < iArrStrgLstZcount; j++)
                        {
                            strCompId = sStrgLstZ[j];
                            strCompId = strCompId.Replace(sRefCmpVbl, "");
                            strCompId = strCompId.Replace(")", "");
                            strCompVal = GetValue(ref strCompId);
                            strCompVal = strCompVal.Trim();
                            strCompId = strCompId.Split(new char[] { ':' })[0].Trim();
                            strCompId = strCompId.Trim(new char[] { '\"' });
                            strCompId = strCompId.Trim();
                            dbTotal = dbTotal + Convert.ToDouble(strCompVal);
                            strAppendString = strFormatComDef.Replace("*", strCompId);
                            strCompVal = TrancateTo18(strCompVal);
                            strAppendString = strAppendString.Replace("#", strCompVal);
                            sTextLinesComList.Add(strAppendString);
                        }

                        strCompVal = dbTotal.ToString();
                        strCompVal = TrancateTo18(strCompVal);
                        string strFinalResults = "BASIS = \"MASS-FRAC\" TOTAL = " + strCompVal + " <0> <0> JUNK = " + iArrStrgLstZcount.ToString() + " \\ ";
                        sStreamBkpLines.Add(strFinalResults);
                        for (int i = 0; i < iArrStrgLstZcount; i++)
                        {
                            if (i != 0)
                            {
                                strFinalResults = "/ ";
                            }
                            else
                            {
                                strFinalResults = "\\ MOLE-FLOW ";
                            }
                            strFinalResults = strFinalResults + sTextLinesComList[i] + " ";
                            sStreamBkpLines.Add(strFinalResults);
                        }
                    }
                    else
                    {
                        sStreamBkpLines.Add("BASIS = \"MASS-FRAC\"");
                        string strMsg = "Stream " + sStrmName + " (" + sComponeDefBasis + "): Composition component list is missing. Invalid file";
                        lstMsgBox.Items.Add(strMsg);
                    }
                }
                // MOLE-CONC reads its values from the C( keys.
                if (sComponeDefBasis == "MOLE-CONC")
                {
                    string sRefCmpVbl = "Charge(";
                    sRefCmpVbl += "\"";
                    sRefCmpVbl += sStrmName;
                    sRefCmpVbl += "\"";
                    sRefCmpVbl += ").C(";
                    sRefCmpVbl = sRefCmpVbl.ToUpper();
                    string sRefCmpVbl2 = ") :";
                    List<string> sStrgLstZ = new List<string>();
                    for (int i = 0; i < iNumLns; i++)
                    {
                        if (sChargeListUpp[i].Contains(sRefCmpVbl) && (sChargeListUpp[i].Contains(sRefCmpVbl2)))
                        {
                            sStrgLstZ.Add(sChargeListUpp[i]);
                        }
                    }

                    int iArrStrgLstZcount = sStrgLstZ.Count;
                    if (iArrStrgLstZcount > 0)
                    {
                        List<string> sTextLinesComList = new List<string>();

                        string strCompId = "";
                        string strCompVal = "";
                        double dbTotal = 0.0;
                        // Concentration bases take the column tag from the current molar-density
                        // unit. GetRowCol must return a row and column pair for it, or indexing
                        // [1] throws.
                        sArrTemp = GetRowCol("MolarDensity").Trim().Split(new char[] { ' ' });
                        sArrTemp[1] = sArrTemp[1].Trim();
                        string strFormatComDef = "SSID1 = MIXED CID = * FLOW = # <-519> " + sArrTemp[1];
                        string strAppendString = "";
                        for (int j = 0; j < iArrStrgLstZcount; j++)
                        {
                            strCompId = sStrgLstZ[j];
                            strCompId = strCompId.Replace(sRefCmpVbl, "");
                            strCompId = strCompId.Replace(")", "");
                            strCompVal = GetValue(ref strCompId);
                            strCompVal = strCompVal.Trim();
                            strCompId = strCompId.Split(new char[] { ':' })[0].Trim();
                            strCompId = strCompId.Trim(new char[] { '\"' });
                            strCompId = strCompId.Trim();
                            dbTotal = dbTotal + Convert.ToDouble(strCompVal);
                            strAppendString = strFormatComDef.Replace("*", strCompId);
                            strCompVal = TrancateTo18(strCompVal);
                            strAppendString = strAppendString.Replace("#", strCompVal);
                            sTextLinesComList.Add(strAppendString);
                        }

                        strCompVal = dbTotal.ToString();
                        strCompVal = TrancateTo18(strCompVal);
                        // The TOTAL line uses <-89> followed by the same density column as the
                        // component lines.
                        string strFinalResults = "BASIS = \"MOLE-CONC\" TOTAL = " + strCompVal + " <-89> " + sArrTemp[1] + " JUNK = " + iArrStrgLstZcount.ToString() + " \\ ";
                        sStreamBkpLines.Add(strFinalResults);
                        for (int i = 0; i < iArrStrgLstZcount; i++)
                        {
                            if (i != 0)
                            {
                                strFinalResults = "/ ";
                            }
                            else
                            {
                                strFinalResults = "\\ MOLE-FLOW ";
                            }
                            strFinalResults = strFinalResults + sTextLinesComList[i] + " ";
                            sStreamBkpLines.Add(strFinalResults);
                        }
                        {
                            // This note is added whenever components were found, since no solvent
                            // value is read for this basis.
                            string strMsg = "Stream " + sStrmName + ": Value of Solvent is not defined.";
                            lstMsgBox.Items.Add(strMsg);
                        }
                    }
                    else
                    {
                        sStreamBkpLines.Add("BASIS = \"MOLE-CONC\"");
                        string strMsg = "Stream " + sStrmName + " (" + sComponeDefBasis + "): Composition component list is missing. Invalid file.";
                        lstMsgBox.Items.Add(strMsg);
                    }
                }
                // MASS-CONC follows the MOLE-CONC steps with Cm( keys, the mass-density column and
                // <-470> on each component.
                if (sComponeDefBasis == "MASS-CONC")
                {
                    string sRefCmpVbl = "Charge(\"" + sStrmName + "\").Cm(";
                    sRefCmpVbl = sRefCmpVbl.ToUpper();
                    string sRefCmpVbl2 = ") :";
                    List<string> sStrgLstZ = new List<string>();
                    for (int i = 0; i < iNumLns; i++)
                    {
                        if (sChargeListUpp[i].Contains(sRefCmpVbl) && (sChargeListUpp[i].Contains(sRefCmpVbl2)))
                        {
                            sStrgLstZ.Add(sChargeListUpp[i]);
                        }
                    }

                    int iArrStrgLstZcount = sStrgLstZ.Count;
                    if (iArrStrgLstZcount > 0)
                    {
                        List<string> sTextLinesComList = new List<string>();

                        string strCompId = "";
                        string strCompVal = "";
                        double dbTotal = 0.0;
                        // As above, a missing MassDensity entry leaves a one-element array, and
                        // indexing [1] throws.
                        sArrTemp = GetRowCol("MassDensity").Trim().Split(new char[] { ' ' });
                        sArrTemp[1] = sArrTemp[1].Trim();
                        string strFormatComDef = "SSID1 = MIXED CID = * FLOW = # <-470> " + sArrTemp[1];
                        string strAppendString = "";
                        for (int j = 0; j < iArrStrgLstZcount; j++)
                        {
                            strCompId = sStrgLstZ[j];
                            strCompId = strCompId.Replace(sRefCmpVbl, "");
                            strCompId = strCompId.Replace(")", "");
                            strCompVal = GetValue(ref strCompId);
                            strCompVal = strCompVal.Trim();
                            strCompId = strCompId.Split(new char[] { ':' })[0].Trim();
                            strCompId = strCompId.Trim(new char[] { '\"' });
                            strCompId = strCompId.Trim();
                            dbTotal = dbTotal + Convert.ToDouble(strCompVal);
                            strAppendString = strFormatComDef.Replace("*", strCompId);
                            strCompVal = TrancateTo18(strCompVal);
                            strAppendString = strAppendString.Replace("#", strCompVal);
                            sTextLinesComList.Add(strAppendString);
                        }

                        strCompVal = dbTotal.ToString();
                        strCompVal = TrancateTo18(strCompVal);
                        string strFinalResults = "BASIS = \"MASS-CONC\" TOTAL = " + strCompVal + " <-89> " + sArrTemp[1] + " JUNK = " + iArrStrgLstZcount.ToString() + " \\ ";
                        sStreamBkpLines.Add(strFinalResults);
                        for (int i = 0; i < iArrStrgLstZcount; i++)
                        {
                            if (i != 0)
                            {
                                strFinalResults = "/ ";
                            }
                            else
                            {
                                strFinalResults = "\\ MOLE-FLOW ";
                            }
                            strFinalResults = strFinalResults + sTextLinesComList[i] + " ";
                            sStreamBkpLines.Add(strFinalResults);
                        }
                        {
                            string strMsg = "Stream " + sStrmName + ": Value of Solvent is not defined.";
                            lstMsgBox.Items.Add(strMsg);
                        }
                    }
                    else
                    {
                        sStreamBkpLines.Add("BASIS = \"MASS-CONC\"");
                        string strMsg = "Stream " + sStrmName + " (" + sComponeDefBasis + "): Composition component list is missing. Invalid file.";
                        lstMsgBox.Items.Add(strMsg);
                    }
                }
            }

            // Closes the stream block. It is added on every path, including when no composition
            // was written.
            sStreamBkpLines.Add("\\ ");
        }
        /// <summary>
        /// Returns the text after the only ':' in sIn, trimmed and with trailing ';' removed. It
        /// returns "" for null or empty input or when there is not exactly one colon. Example: "X :
        /// 5.0;" gives "5.0", while "A:B : 1;" gives "".
        /// </summary>
        private string GetValue(ref string sIn)
        {
            string sVal = "";
            if (!String.IsNullOrEmpty(sIn))
            {
                string[] sArrSplitVals = sIn.Split(new char[] { ':' });
                if (sArrSplitVals.Length == 2)
                {
                    sArrSplitVals[1] = sArrSplitVals[1].Trim();
                    // TrimEnd removes all trailing semicolons, and the second Trim then clears the
                    // space left before them: " 5.0 ;" becomes "5.0 ;", then "5.0 ", then "5.0".
                    sArrSplitVals[1] = sArrSplitVals[1].TrimEnd(new char[] { ';' });
                    sVal = sArrSplitVals[1].Trim();
                }
            }
            return sVal;
        }
        /// <summary>
        /// Returns " &lt;row&gt; &lt;col&gt; " for the first entry of mstrCurrUOMList whose type
        /// name equals sUOMType ignoring case, or "" when none does. The Compare test requires full
        /// equality, so unlike the substring test in GetBkpStrngVarStructType1, "Flow" does not
        /// match "MoleFlow".
        /// </summary>
        private string GetRowCol(string sUOMType)
        {
            string sRetStrg = "";
            foreach (var item in mstrCurrUOMList)
            {
                if ((sUOMType.IndexOf(item.acmUOMtype, StringComparison.OrdinalIgnoreCase) >= 0)
                    && (String.Compare(sUOMType, item.acmUOMtype, true) == 0))
                {
                    sRetStrg = " <" + item.mmrow.ToString() + "> <" + item.mmcol.ToString() + "> ";
                    break;
                }
            }
            return sRetStrg;
        }
        /// <summary>
        /// Uses the same equality lookup as GetRowCol but returns the entry's unit symbol, or ""
        /// when no type name equals sUOMType ignoring case.
        /// </summary>
        private string GetACMUnit(string sUOMType)
        {
            string sRetStrg = "";
            foreach (var item in mstrCurrUOMList)
            {
                if ((sUOMType.IndexOf(item.acmUOMtype, StringComparison.OrdinalIgnoreCase) >= 0)
                    &&
                    (String.Compare(sUOMType, item.acmUOMtype, true) == 0))
                {
                    sRetStrg = item.acmUOMsymbol;
                    break;
                }
            }
            return sRetStrg;
        }
        /// <summary>
        /// Trims spaces and surrounding quotes, then shortens values longer than 18 characters that
        /// parse as a double. Text of 18 characters or fewer, and longer text that does not parse,
        /// is returned with only that trimming.
        /// </summary>
        private string TrancateTo18(string sIn)
        {
            string strRetStrg = sIn;
            strRetStrg = strRetStrg.Trim();
            strRetStrg = strRetStrg.Trim(new char[] { '"' });
            if (strRetStrg.Length > 18)
            {
                double dbVal = 0.0;
                if (double.TryParse(strRetStrg, out dbVal))
                {
                    // With an exponent, the part from E onward is kept whole and the mantissa is
                    // cut so the result has 17 characters. Example: "1.2345678901234567E-05" (22
                    // characters, E at index 18) keeps "E-05" and the first 13 characters
                    // "1.23456789012", which gives "1.23456789012E-05".
                    int index1 = strRetStrg.LastIndexOf("E", StringComparison.OrdinalIgnoreCase);
                    if (index1 > 0)
                    {
                        string sStr1 = strRetStrg.Substring(0, index1 - 1);
                        string sStr2 = strRetStrg.Substring(index1);
                        int iN2 = sStr2.Length;
                        int iTemp1 = 18 - iN2 - 1;
                        strRetStrg = sStr1.Substring(0, iTemp1) + sStr2;
                    }
                    else
                    {
                        // Without an exponent the first 17 characters are kept, which cuts digits
                        // rather than rounding. Example: "0.12345678901234567" becomes
                        // "0.123456789012345".
                        strRetStrg = strRetStrg.Substring(0, 17);
                    }
                }
            }
            return strRetStrg;
        }
    }
}
