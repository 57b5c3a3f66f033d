using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;


namespace ConvBspfToBkp
{
    public partial class MainWindow : Window
    {
        public List<string> sOpStepListUpp;

        /// <summary>
        /// Gets SD Receiver Value
        /// </summary>
        /// <param name="sStep">in: OpStep(210).AppId </param>
        /// <param name="sTrigSDRsvr"> out: receiver value </param>
        private void GetTriggerSDReceiver(ref string sStep, ref string sTrigSDRsvr)
        {
            sTrigSDRsvr = "";

            string sFind = "OpStep(" + sStep + ").TriggerSDReceiver :";
            // The list is searched with an ordinal, case-sensitive Contains, so the key must be
            // upper-cased to match lines that are stored upper-case.
            sFind = sFind.ToUpper();
            string sFound = "";

            // Only the first line that contains the key is used. Any later duplicates for the same
            // step are ignored.
            for (int iCount = sOpStepListUpp.Count, jj = 0; jj < iCount; jj++)
            {
                if (sOpStepListUpp[jj].Contains(sFind))
                {
                    sFound = sOpStepListUpp[jj];
                    break;
                }
            }

            // If no line matches, the receiver stays "".
            if (!String.IsNullOrEmpty(sFound))
            {
                sTrigSDRsvr = GetValueR(ref sFound);
            }
        }

        /// <summary>
        /// Gets Trigger Component
        /// </summary>
        /// <param name="sLeftC">in: "OpStep("</param>
        /// <param name="sStep">in: 410"</param>
        /// <param name="sRightC">in: ".TriggerValue :";</param>
        /// <param name="sComp">out: Component </param>
        private void ParseTiggerComponentW(ref string sLeftC, ref string sStep, ref string sRightC, ref string sComp)
        {
            string sUOM = ""; // ignore
            string sRC = "";  //ignore
            string sDefVal = "";  // no def

            ParseTiggerVar(ref sUOM, ref sLeftC, ref sStep, ref sRightC, ref sDefVal, ref sComp, ref sRC);
            if (!String.IsNullOrEmpty(sComp))
            {
                // The prefix is added only to a found component, so a missing one stays "".
                sComp = "TRIG-COMP = " + sComp;
            }
        }

        /// <summary>
        /// Gets Trigger Value
        /// </summary>
        /// <param name="sUOM">in: non </param>
        /// <param name="sLeft">in: "OpStep("</param>
        /// <param name="sStep">in: 410"</param>
        /// <param name="sRight">in: ".TriggerValue :";</param>
        /// <param name="sDefVal">in: "non </param>
        /// <param name="sValR">out: trigger xy value </param>
        /// <param name="sUOMRC">out: non</param>
        private void ParseTiggerVar(ref string sUOM, ref string sLeft, ref string sStep,
                                    ref string sRight, ref string sDefVal,
                                    ref string sValR, ref string sUOMRC)
        {
            // return initial "" values
            sValR = "";
            sUOMRC = "";

            // The row/column text is filled only when a unit is given. Otherwise it stays "".
            if (!String.IsNullOrEmpty(sUOM))
            {
                sUOMRC = GetRowCol(sUOM);
                sUOMRC = sUOMRC.Trim();
            }

            // try find constant name in the list
            string sFind = sLeft + sStep + sRight;
            sFind = sFind.ToUpper();
            string sFound = "";

            for (int iCount = sOpStepListUpp.Count, jj = 0; jj < iCount; jj++)
            {
                if (sOpStepListUpp[jj].Contains(sFind))
                {
                    sFound = sOpStepListUpp[jj];
                    break;
                }
            }

            // The default is used when no line matches, and also, below, when the matched line has
            // an empty value.
            if (String.IsNullOrEmpty(sFound))
            {
                sValR = sDefVal;
                return;
            }
            sValR = GetValueR(ref sFound);
            if (String.IsNullOrEmpty(sValR))
            {
                sValR = sDefVal;
            }
        }

        /// <summary>
        /// Gets Index from the 'found upp string '
        /// </summary>
        /// <param name="sFound"> in: </param>
        /// <param name="sIndx"> returns  </param>
        private bool GetIndexR(ref string sFound, ref string sIndx)
        {
            bool bRetStatus = true;
            sIndx = "";
            int iPos = 0;
            int iPos2 = 0;
            int vInd = 0;
            string[] StrA = sFound.Split(':');
            // A line without a colon returns true with an empty index.
            if (StrA.Length > 1)
            {
                iPos = StrA[0].LastIndexOf('(');
                iPos2 = StrA[0].LastIndexOf(')');
                // The '(' must come after position 0, and the ')' must come after the '('.
                if (iPos > 0 && iPos2 > 0 && iPos2 > iPos)
                {
                    // For example, "OPSTEP(210).APPID : X" yields the index "210".
                    sIndx = StrA[0].Substring(iPos + 1, (iPos2 - iPos - 1));
                    sIndx = sIndx.Trim();
                    // On a non-numeric index this returns false, but sIndx still holds the trimmed
                    // text.
                    if (!int.TryParse(sIndx, out vInd))
                        return false;
                }
                else
                {
                    return false;
                }
            }
            return bRetStatus;
        }

        /// <summary>
        /// Gets Value from the 'found upp string '
        /// </summary>
        /// <param name="sFound"> in: </param>
        private string GetValueR(ref string sFound)
        {
            string sRet = "";
            string[] StrV = sFound.Split(':');
            int iLen = StrV.Length;
            if (iLen > 1)
            {
                // The value is the text after the last colon. For example, "OPSTEP(210).X : A:B ;"
                // gives "B".
                StrV[iLen - 1] = StrV[iLen - 1].Trim();
                // Trimming first lets a semicolon followed by spaces be removed, so "5 ; " becomes
                // "5".
                StrV[iLen - 1] = StrV[iLen - 1].TrimEnd(';');
                sRet = StrV[iLen - 1].Trim();
            }

            return sRet;
        }

    }
}
