/*
 * Turns jacket-heating settings from a list of "Name : value" variable lines into
 * backslash-delimited keyword records, which it appends to a global block list. FixJacketHeating
 * drives the work: for each setting it calls FindLineVal to fetch the value, falls back to a
 * default when none is found, shortens numbers with TrancateTo18 and adds a unit row/column token
 * from GetRowCol. The jacket option text is mapped through sDicHeatingOptions, and the mapped code
 * decides which option-specific records follow. FindLine and FindVendorLine run the same prefix
 * search, one returning the whole line and the other a vendor internals name. Unsupported choices
 * are reported in lstMsgBox instead of being written.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using Microsoft.Win32;
using WF = System.Windows.Forms;

namespace ConvBspfToBkp
{
    /// <summary>
    /// MainWindow.xaml の相互作用ロジック
    /// </summary>
    public partial class MainWindow : Window
    {

        /// <summary>
        /// Appends records to sGlobalBlockList in a fixed order: LHIGHJACKET, then the
        /// JH-OPT/JH-UOPT line, then medium temperatures and flows, then the records for the chosen
        /// option. Both lists are passed by ref, but the method only reads the first list and adds
        /// to the second.
        /// </summary>
        private void FixJacketHeating(ref List<string> sVariableListUpp, ref List<string> sGlobalBlockList)
        {

            String sStr;
            String sFind;
            String sFound;

            // LHIGHJACKET has no default, so no record is written when the key is absent. A value
            // of 2.5 gives "\ "HEATTRANSFER" LHIGHJACKET = 2.5 RC \ ", where RC is the Length
            // token from GetRowCol.
            sFind = "Pot.HeatTransfer.LHighJacket :";
            sFound = "";
            FindLineVal(ref sVariableListUpp, ref sFind, ref sFound);
            if (!String.IsNullOrEmpty(sFound))
            {
                String RC = GetRowCol("Length");
                sFound = TrancateTo18(sFound);
                sStr = "\\ \"HEATTRANSFER\" LHIGHJACKET = " + sFound + " " + RC + " \\ ";
                sGlobalBlockList.Add(sStr);
            }


            String sJackethetaOption = "";
            String sUoptHeatJacket = "";
            String sHeatOptCode;
            String sUnitRC;
            String UnitType1;

            sHeatOptCode = "";
            sJackethetaOption = "";

            // An absent option falls back to "SPECIFIED MEDIUM TEMPERATURE" and an absent U option
            // to "OVERALL", so the dictionary lookup below always has some text to try.
            sFind = "Pot.HeatTransfer.JacketHeatOpt :";
            FindLineVal(ref sVariableListUpp, ref sFind, ref sFound);
            if (String.IsNullOrEmpty(sFound))
                sJackethetaOption = "SPECIFIED MEDIUM TEMPERATURE";
            else
                sJackethetaOption = sFound;

            sFind = "Pot.HeatTransfer.UOptHeatJacket :";
            FindLineVal(ref sVariableListUpp, ref sFind, ref sFound);
            if (String.IsNullOrEmpty(sFound))
                sUoptHeatJacket = "OVERALL";
            else
                sUoptHeatJacket = sFound;

            // When the option text is not a dictionary key, no JACKETHEAT record of any kind is
            // written and nothing is reported. Only the LHIGHJACKET record above can still appear.
            if (sDicHeatingOptions.ContainsKey(sJackethetaOption))  //Only Jackethetaoption is implemented  4/18/2022
            {
                // "!" is replaced before "?", so the mapped code is inserted first. With code DUTY
                // and U option OVERALL the line becomes "\ JACKETHEAT JH-OPT = DUTY JH-UOPT =
                // OVERALL \ ".
                sFound = "\\ JACKETHEAT JH-OPT = ! JH-UOPT = ? \\ ";
                // sHeatOptCode keeps the mapped option code; the later DUTY/TEMP/STEAM/LMTD branches
                // compare against this mapped code, not the original text.
                sHeatOptCode = sDicHeatingOptions[sJackethetaOption];
                sFound = sFound.Replace("!", sHeatOptCode);
                sFound = sFound.Replace("?", sUoptHeatJacket);
                sGlobalBlockList.Add(sFound);

                // Each of the next five settings gets a default when it is missing, so the
                // non-empty check after it always passes and all five records are written,
                // whatever the option code.
                sFind = "Pot.HeatTransfer.TMedHeatJacket :";
                FindLineVal(ref sVariableListUpp, ref sFind, ref sFound);
                if (String.IsNullOrEmpty(sFound))
                {
                    sFound = "120.";
                }
                if (!String.IsNullOrEmpty(sFound))
                {
                    //resolve the row and column for the unit type
                    UnitType1 = "Temperature";
                    sUnitRC = GetRowCol(UnitType1);
                    sFound = TrancateTo18(sFound);
                    // No space is added before sUnitRC here, unlike the LHIGHJACKET line, so the
                    // spacing depends on what GetRowCol returns.
                    sStr = "\\ JACKETHEAT JH-TMED = " + sFound + sUnitRC + "\\ ";
                    sGlobalBlockList.Add(sStr);
                }

                // The inlet medium temperature uses the same default of 120. and the same
                // Temperature unit token as JH-TMED.
                sFind = "Pot.HeatTransfer.TMedInHeatJacket :";
                FindLineVal(ref sVariableListUpp, ref sFind, ref sFound);

                if (String.IsNullOrEmpty(sFound))
                {
                    sFound = "120.";
                }
                if (!String.IsNullOrEmpty(sFound))
                {
                    //resolve the row and column for the unit type
                    UnitType1 = "Temperature";
                    sUnitRC = GetRowCol(UnitType1);
                    sFound = TrancateTo18(sFound);
                    sStr = "\\ JACKETHEAT JH-TMEDIN = " + sFound + sUnitRC + "\\ ";
                    sGlobalBlockList.Add(sStr);
                }

                // The boilup mass flow uses the MassFlow token, while the boilup flow below uses
                // MoleFlow. The two keys differ only by the "Fm" prefix.
                sFind = "Pot.HeatTransfer.FmBoilupHeatJacket :";
                FindLineVal(ref sVariableListUpp, ref sFind, ref sFound);
                if (String.IsNullOrEmpty(sFound))
                {
                    sFound = "0.";
                }
                if (!String.IsNullOrEmpty(sFound))
                {
                    //resolve the row and column for the unit type
                    UnitType1 = "MassFlow";
                    sUnitRC = GetRowCol(UnitType1);
                    sFound = TrancateTo18(sFound);
                    sStr = "\\ JACKETHEAT JH-FMBOILUP = " + sFound + sUnitRC + "\\ ";
                    sGlobalBlockList.Add(sStr);
                }

                sFind = "Pot.HeatTransfer.FBoilupHeatJacket :";
                FindLineVal(ref sVariableListUpp, ref sFind, ref sFound);
                if (String.IsNullOrEmpty(sFound))
                {
                    sFound = "0.";
                }
                if (!String.IsNullOrEmpty(sFound))
                {
                    //resolve the row and column for the unit type
                    UnitType1 = "MoleFlow";
                    sUnitRC = GetRowCol(UnitType1);
                    sFound = TrancateTo18(sFound);
                    sStr = "\\ JACKETHEAT JH-FBOILUP = " + sFound + sUnitRC + "\\ ";
                    sGlobalBlockList.Add(sStr);
                }

                // The steam mass flow record is written for every mapped option, not only for
                // STEAM.
                sFind = "Pot.HeatTransfer.FmSteamHeatJacket :";
                FindLineVal(ref sVariableListUpp, ref sFind, ref sFound);
                if (String.IsNullOrEmpty(sFound))
                {
                    sFound = "0.";
                }
                if (!String.IsNullOrEmpty(sFound))
                {
                    //resolve the row and column for the unit type
                    UnitType1 = "MassFlow";
                    sUnitRC = GetRowCol(UnitType1);
                    sFound = TrancateTo18(sFound);
                    sStr = "\\ JACKETHEAT JH-FMSTEAM = " + sFound + sUnitRC + "\\ ";
                    sGlobalBlockList.Add(sStr);
                }

                // Only one of these option branches can run, since sHeatOptCode holds a single mapped
                // code.
                if (sHeatOptCode == "DUTY")
                {
                    // The DUTY branch writes JH-OPT a second time, on the same line as JH-DUTY.
                    // Duty 500 with token X gives "\ JACKETHEAT JH-OPT = DUTY JH-DUTY = 500 X \ ".
                    sFind = "Pot.HeatTransfer.DutyHeatJacket :";
                    FindLineVal(ref sVariableListUpp, ref sFind, ref sFound);
                    if (String.IsNullOrEmpty(sFound))
                    {
                        sFound = "0.";
                    }
                    if (!String.IsNullOrEmpty(sFound))
                    {
                        //resolve the row and column for the unit type
                        UnitType1 = "HeatFlow";
                        sUnitRC = GetRowCol(UnitType1);
                        // sUnitRC is trimmed because it is substituted into a template that already
                        // supplies its own spaces around "%".
                        sUnitRC = sUnitRC.Trim();
                        sFound = TrancateTo18(sFound);
                        sStr = "\\ JACKETHEAT JH-OPT = ! JH-DUTY = # % \\ ";
                        sStr = sStr.Replace("!", sHeatOptCode);
                        sStr = sStr.Replace("#", sFound);
                        sStr = sStr.Replace("%", sUnitRC);
                        sGlobalBlockList.Add(sStr);
                    }
                }

                if (sHeatOptCode == "TEMP")
                {
                    // Only the exact text "SPECIFY PROPERTIES", or a missing key, writes the
                    // PROPERTY record. Any other value only logs a message and writes no
                    // JH-PROPOPT record.
                    sFind = "Pot.HeatTransfer.PropOptHeatJacket :";
                    FindLineVal(ref sVariableListUpp, ref sFind, ref sFound);
                    if (String.IsNullOrEmpty(sFound))
                    {
                        sFound = "SPECIFY PROPERTIES";
                    }
                    if (sFound == "SPECIFY PROPERTIES")
                    {
                        sStr = "\\ JACKETHEAT JH-PROPOPT = PROPERTY \\ ";
                        sGlobalBlockList.Add(sStr);
                    }
                    else
                    {
                        lstMsgBox.Items.Add("Pot.HeatTransfer.PropOptHeatJacket : \"Use thermal fluid library\" is not implemented.");
                    }

                    // Any film HTC value other than the exact text "FIXED" is written as
                    // CORRELATION.
                    sFind = "Pot.HeatTransfer.FilmHTCOptHeatJacket :";
                    FindLineVal(ref sVariableListUpp, ref sFind, ref sFound);
                    if (String.IsNullOrEmpty(sFound))
                    {
                        sFound = "FIXED";
                    }
                    if (!String.IsNullOrEmpty(sFound))
                    {
                        if (sFound == "FIXED")
                        {
                            sStr = "\\ JACKETHEAT JH-FILMHTCOP = FIXED \\ ";
                        }
                        else
                        {
                            sStr = "\\ JACKETHEAT JH-FILMHTCOP = CORRELATION \\ ";
                        }
                        sGlobalBlockList.Add(sStr);
                    }

                }

                if (sHeatOptCode == "STEAM")
                {
                    // The steam specification value is copied into the record as it is, with no
                    // mapping. It defaults to PRESSURE.
                    sFind = "Pot.HeatTransfer.JacketSteamSpec :";
                    FindLineVal(ref sVariableListUpp, ref sFind, ref sFound);
                    if (String.IsNullOrEmpty(sFound))
                        sFound = "PRESSURE";
                    sStr = "\\ JACKETHEAT JH-STEAMSPEC = # \\ ";
                    sStr = sStr.Replace("#", sFound);
                    sGlobalBlockList.Add(sStr);

                    sFind = "Pot.HeatTransfer.JacketSteamLimit :";
                    FindLineVal(ref sVariableListUpp, ref sFind, ref sFound);
                    if (String.IsNullOrEmpty(sFound))
                        sFound = "LATENT HEAT";
                    // "LATENT HEAT", or a missing key, becomes HEAT. Every other value becomes
                    // DUTY.
                    if (sFound == "LATENT HEAT")
                        sFound = "HEAT";
                    else
                        sFound = "DUTY";
                    sStr = "\\ JACKETHEAT JH-STEAMLIMT = # \\ ";
                    sStr = sStr.Replace("#", sFound);
                    sGlobalBlockList.Add(sStr);
                }

                if (sHeatOptCode == "LMTD")
                {
                    // The LMTD branch writes the same property and film HTC records as the TEMP
                    // branch, using the same keys and defaults.
                    sFind = "Pot.HeatTransfer.PropOptHeatJacket :";
                    FindLineVal(ref sVariableListUpp, ref sFind, ref sFound);
                    if (String.IsNullOrEmpty(sFound))
                    {
                        sFound = "SPECIFY PROPERTIES";
                    }
                    if (sFound == "SPECIFY PROPERTIES")
                    {
                        sStr = "\\ JACKETHEAT JH-PROPOPT = PROPERTY \\ ";
                        sGlobalBlockList.Add(sStr);
                    }
                    else
                    {
                        lstMsgBox.Items.Add("Pot.HeatTransfer.PropOptHeatJacket : \"Use thermal fluid library\" is not implemented.");
                    }


                    sFind = "Pot.HeatTransfer.FilmHTCOptHeatJacket :";
                    FindLineVal(ref sVariableListUpp, ref sFind, ref sFound);
                    if (String.IsNullOrEmpty(sFound))
                    {
                        sFound = "FIXED";
                    }
                    if (!String.IsNullOrEmpty(sFound))
                    {
                        if (sFound == "FIXED")
                        {
                            sStr = "\\ JACKETHEAT JH-FILMHTCOP = FIXED \\ ";
                        }
                        else
                        {
                            sStr = "\\ JACKETHEAT JH-FILMHTCOP = CORRELATION \\ ";
                        }
                        sGlobalBlockList.Add(sStr);
                    }
                }
            }

            return;
        }

        /// <summary>
        /// Returns the whole first matching line, trimmed, rather than its value. sFound is empty
        /// when no line matches.
        /// </summary>
        private void FindLine(ref List<string> sVariableListUpp, ref string sFind, ref string sFound)
        {
            // Only find the beginning part of the string
            // in delftv100.exe, only from the beginning and find it first
            sFind = sFind.ToUpper();
            sFound = "";
            int n = sVariableListUpp.Count;
            for (int i = 0; i < n; i++)
            {
                // Contains is an ordinal, case-sensitive check, so the line must hold the
                // upper-cased key exactly. The IndexOf test then requires that the key starts the
                // line. The loop stops at the first line that passes both tests.
                if(sVariableListUpp[i].Contains(sFind) && sVariableListUpp[i].IndexOf(sFind,StringComparison.OrdinalIgnoreCase) == 0 )
                {
                    sFound = sVariableListUpp[i];
                    break;
                }
            }
            sFound = sFound.Trim();
            return;
        }

        /// <summary>
        /// Returns true and sets sVendorLine to "Vendor Tray" or "Vendor Packing" for the first
        /// section-internals line whose value names one of them. When it returns false, sVendorLine
        /// is left unchanged.
        /// </summary>
        private bool FindVendorLine(ref List<string> sVariableListUpp, ref string sVendorLine)
        {
            bool boolret = false;
            String sFind1;
            String sFind2;
            String sFind4;
            String sFind5;
            String sFind4UP;
            String sFind5UP;

            // A line qualifies only if it starts with "INTERNALSSECTIONS(" and contains
            // ").INTERNALS :" anywhere in it.
            sFind1 = "InternalsSections(";
            sFind1 = sFind1.ToUpper();
            sFind2 = ").Internals :";
            sFind2 = sFind2.ToUpper();

            sFind4 = "Vendor Tray";
            sFind5 = "Vendor Packing";

            sFind4UP = sFind4.ToUpper();
            sFind5UP = sFind5.ToUpper();

            int n = sVariableListUpp.Count;
            for (int i = 0; i < n; i++)
            {
                if (sVariableListUpp[i].Contains(sFind1) && sVariableListUpp[i].IndexOf(sFind1, StringComparison.OrdinalIgnoreCase) == 0 &&
                    sVariableListUpp[i].Contains(sFind2))
                {
                    // A value that itself holds a colon splits into more than two parts and is
                    // skipped. Outer spaces and then quotes are stripped, so
                    // 'INTERNALSSECTIONS(1).INTERNALS : "VENDOR TRAY"' yields "VENDOR TRAY" and
                    // returns "Vendor Tray".
                    String[] SA = sVariableListUpp[i].Split(new Char[] { ':' });
                    if (SA.Length == 2)
                    {
                        SA[1] = SA[1].Trim();
                        SA[1] = SA[1].Trim(new Char[] { '"' });
                        // The comparison is case-sensitive against the upper-case forms, so the
                        // value must already be upper case to match.
                        if (SA[1] == sFind4UP)
                        {
                            sVendorLine = sFind4;
                            boolret = true;
                            break;
                        }
                        else if (SA[1] == sFind5UP)
                        {
                            sVendorLine = sFind5;
                            boolret = true;
                            break;
                        }
                    }
                }
            }
            return boolret;
        }

        /// <summary>
        /// Uses the same first-prefix-match search as FindLine, then reduces the line to its value
        /// through GetValueR. sFound is empty when no line matches, which is what callers test
        /// before applying their defaults.
        /// </summary>
        private void FindLineVal(ref List<string> sVariableListUpp, ref string sFind, ref string sFound)
        {
            String sStr;
            // Only find the beginning part of the string
            // in delftv100.exe, only from the beginning and find it first
            sFind = sFind.ToUpper();
            sFound = "";
            int n = sVariableListUpp.Count;
            for (int i = 0; i < n; i++)
            {
                if (sVariableListUpp[i].Contains(sFind) && sVariableListUpp[i].IndexOf(sFind, StringComparison.OrdinalIgnoreCase) == 0)
                {
                    sFound = sVariableListUpp[i];
                    break;
                }
            }
            sFound = sFound.Trim();

            if (!String.IsNullOrEmpty(sFound))
            {
                sStr = GetValueR(ref sFound);
                // Quotes are stripped before whitespace, so they are removed only when they are
                // the outermost characters. "\"OVERALL\"" becomes OVERALL, while a quote with a
                // space outside it is kept.
                sStr = sStr.Trim(new Char[] { '"' });
                sFound = sStr.Trim();

            }
            return;
        }

    }
}
