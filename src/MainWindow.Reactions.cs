/*
 * Turns the reaction settings held in BSPF-style "Key : value" lines into backslash-delimited BKP
 * records, all inside the one method CreateBkpReactionSection. The method reads the reaction mode
 * and the model names from sVariableListUpp, appends the location and chosen-model records to
 * sGlobalBlockList, then walks each model's lines in sReactionListUpp and appends a model header
 * plus per-reaction records to sGlobalReactionList. Values are fetched through FindLineVal and
 * FindReactLineValue, short names come from GetDicLongShort, and units from GetRowCol and
 * UOMTable. Each record fills a template whose placeholder characters are swapped for values with
 * string.Replace, so the order of those Replace calls matters where an inserted piece itself holds
 * a placeholder.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;

namespace ConvBspfToBkp
{
	public partial class MainWindow : Window
	{
        /// <summary>
        /// Reads ReactionMode, ReactionModelsSet and ReactionModel from sVariableListUpp and the
        /// per-model lines from sReactionListUpp, and produces output only by appending to
        /// sGlobalBlockList and sGlobalReactionList; nothing is ever removed from sGlobalBlockList.
        /// With no reaction lines and the default POT ONLY mode nothing is written at all. With no
        /// reaction lines and any other mode only the REAC-LOC record is written. Every early
        /// return keeps what was already appended, so a missing or empty model list still leaves
        /// the REAC-LOC record behind.
        /// </summary>
        private void CreateBkpReactionSection( ref List<string> sVariableListUpp, ref List<string> sReactionListUpp,
            ref List<string> sGlobalBlockList, ref List<string> sGlobalReactionList )
        {
            // Holds the count of lines in sReactionListUpp, not a count of reactions; the only
            // thing it decides is whether the zero-line path or the full path below is taken.
            int nNumberReaction;
            // sDummyUpp carries the key being searched and sDummyStr the value read back after
            // each lookup; both are reused for nearly every lookup in the method, so what they
            // hold at any point comes from the most recent assignment or call.
            string sDummyUpp;
            string sDummyStr;
            //
            nNumberReaction = sReactionListUpp.Count;
            //
            sDummyUpp = "ReactionMode :";
            // Every key handed to FindLineVal in this method is upper-cased before the call, while
            // the RxnParam keys handed to FindReactLineValue further down are passed in mixed
            // case.
            sDummyUpp = sDummyUpp.ToUpper();
            // Cleared first so that, if FindLineVal leaves it untouched, the empty test just below
            // sees an empty string rather than an older value.
            sDummyStr = "";
            FindLineVal( ref sVariableListUpp, ref sDummyUpp, ref sDummyStr );
            if ( string.IsNullOrEmpty( sDummyStr ) )
            {
                //
                // as per BSPF the default vale is POT only in input template
                //
                // file does not contain following line
                //
                // REAC-LOC    INPUT     ALL-VLL      POT-ONLY
                //
                sDummyStr = "POT ONLY";
            }
            //
            string sBkpLine = "";
            //
            if ( ( nNumberReaction == 0 ) &&
                 ( sDummyStr != "POT ONLY" ) )
            {
                //
                // no reaction data in bspf, only the reaction location is written
                //
                sBkpLine = "\\ REACTION REAC-LOC = # \\ ";
                // Reached only with no reaction lines and a mode other than POT ONLY. Surrounding
                // double quotes are trimmed so the bare mode text is the key into sDicReactMode,
                // and the mapped text replaces # in the REAC-LOC template; the method then
                // returns, so no model or reaction records follow.
                sDummyStr = sDummyStr.Trim( '"' );
                sBkpLine = sBkpLine.Replace( "#", sDicReactMode[ sDummyStr ] );
                sGlobalBlockList.Add( sBkpLine );
                return;
            }
            //
            if ( nNumberReaction > 0 )
            {
                //
                // reaction data exists in bspf
                //
                sBkpLine = "\\ REACTION REAC-LOC = # \\ ";
                // With reaction lines present the REAC-LOC record is written first whatever the
                // mode, including the POT ONLY default, using the same quote trimming and
                // sDicReactMode mapping as the zero-line path.
                sDummyStr = sDummyStr.Trim( '"' );
                sBkpLine = sBkpLine.Replace( "#", sDicReactMode[ sDummyStr ] );
                sGlobalBlockList.Add( sBkpLine );
                //
                sDummyUpp = "ReactionModelsSet :";
                sDummyUpp = sDummyUpp.ToUpper();
                sDummyStr = "";
                // The model list is read from the general variable lines, not from
                // sReactionListUpp; the value is trimmed so a line holding only spaces after the
                // colon counts as missing.
                FindLineVal( ref sVariableListUpp, ref sDummyUpp, ref sDummyStr );
                sDummyStr = sDummyStr.Trim();
                // A missing or blank model list ends the method here, leaving just the REAC-LOC
                // record in sGlobalBlockList and nothing in sGlobalReactionList.
                if ( string.IsNullOrEmpty( sDummyStr ) )
                {
                    return;
                }
                //
                sDummyStr = sDummyStr.TrimStart( '[' );
                sDummyStr = sDummyStr.TrimEnd( ']' );
                sDummyStr = sDummyStr.Trim();
                sDummyStr = sDummyStr.Trim( '"' );
                // Input holding only brackets and quotes, such as [] or [""], is empty at this
                // point, so the method returns with only REAC-LOC written.
                if ( string.IsNullOrEmpty( sDummyStr ) )
                {
                    return;
                }
                List<string> sModelNameList = new List<string>();
                //
                string[] sWords = sDummyStr.Split( ',' );
                int nWords = sWords.Length;
                // Each comma-separated piece is trimmed of spaces and then of quotes; empty
                // pieces, such as the one after a trailing comma, are dropped, while duplicates
                // are kept and the written order is preserved.
                for ( int i = 0; i < nWords; i++ )
                {
                    sWords[ i ] = sWords[ i ].Trim();
                    sWords[ i ] = sWords[ i ].Trim( '"' );
                    if ( !string.IsNullOrEmpty( sWords[ i ] ) )
                    {
                        sModelNameList.Add( sWords[ i ] );
                    }
                }
                //
                if ( sModelNameList.Count == 0 )
                {
                    return;
                }
                //
                Dictionary<string, string> sDicModelNameLongShort = new Dictionary<string, string>();
                //
                sDummyUpp = "";
                // R- is passed through sDummyStr to GetDicLongShort together with the model names;
                // the loop below reads each key of the resulting dictionary as a model's full name
                // and each value as the short name written into the output.
                sDummyStr = "R-";
                //
                GetDicLongShort( ref sDicModelNameLongShort, ref sDummyStr, ref sModelNameList );
                //
                if ( sDicModelNameLongShort.Count() == 0 )
                {
                    return;
                }
                //
                sDummyUpp = "ReactionModel :";
                sDummyUpp = sDummyUpp.ToUpper();
                sDummyStr = "";
                // ReactionModel names the one model written as REAC-MODEL; the value is trimmed of
                // spaces, and a missing or blank value returns with only REAC-LOC written.
                FindLineVal( ref sVariableListUpp, ref sDummyUpp, ref sDummyStr );
                sDummyStr = sDummyStr.Trim();
                if ( string.IsNullOrEmpty( sDummyStr ) )
                {
                    return;
                }
                //
                sBkpLine = "\\ REACTION REAC-MODEL = # \\ ";
                // The trimmed value is used as a key of the Dictionary built above; a value that
                // is not one of its keys makes the indexer throw KeyNotFoundException. The short
                // name it maps to replaces # in the REAC-MODEL template.
                sBkpLine = sBkpLine.Replace( "#", sDicModelNameLongShort[ sDummyStr ] );
                // REAC-MODEL goes into sGlobalBlockList beside REAC-LOC, while everything from the
                // model loop onward goes into sGlobalReactionList.
                sGlobalBlockList.Add( sBkpLine );
                //
                string sModelShortNameToUse = "";
                //
                List<string> sModelSectionList = new List<string>();
                // sModelSectionList and sStoichList are created once and cleared at the start of
                // each model, so each model only sees its own lines; sDicNameCoef, declared just
                // below, is reused the same way and cleared before each reaction.
                List<string> sStoichList = new List<string>();
                //
                Dictionary<string, double> sDicNameCoef = new Dictionary<string, double>();
                //
                int nLine = sReactionListUpp.Count;
                sDummyUpp = "";
                // Reused for every model and cleared once that model's RxnSet value has been
                // found, so reaction names never carry over from the previous model.
                List<string> sRxnNameList = new List<string>();
                //
                foreach ( KeyValuePair<string, string> pair in sDicModelNameLongShort )
                {
                    // Models are taken in the order the dictionary enumerates them. The header
                    // from the sReactH template, with # replaced by the model's short name, is
                    // appended before it is known whether the model has any reactions, which is
                    // why each skip path below removes the last element of sGlobalReactionList.
                    string sFullName = pair.Key;
                    sModelShortNameToUse = pair.Value;
                    //
                    sBkpLine = sReactH;
                    sBkpLine = sBkpLine.Replace( "#", sModelShortNameToUse );
                    sGlobalReactionList.Add( sBkpLine );
                    //
                    sDummyUpp = sFullName + ".";
                    // Cleared per model so that the lookups below search only this model's lines.
                    sModelSectionList.Clear();
                    for ( int i = 0; i < nLine; i++ )
                    {
                        // The model name must start the line, so "XA." lines stay out of model
                        // "A".
                        if ( sReactionListUpp[ i ].IndexOf( sDummyUpp, StringComparison.Ordinal ) == 0 )
                        {
                            sDummyStr = sReactionListUpp[ i ];
                            // Replace removes every occurrence of the prefix from the line, not
                            // just the leading one; for model A the line A.RXNSET : [...] becomes
                            // RXNSET : [...], so later keys are written without the model name.
                            sDummyStr = sDummyStr.Replace( sDummyUpp, "" );
                            sDummyStr = sDummyStr.Trim();
                            sModelSectionList.Add( sDummyStr );
                        }
                    }
                    //
                    // get stoich of each compounds
                    //
                    sStoichList.Clear();
                    //
                    int nModeSectionLine = sModelSectionList.Count;
                    //
                    sDummyUpp = "CStoich(";
                    // Any line of this model that contains CSTOICH( anywhere is collected;
                    // FindReactDicCompNameCoef later receives this list together with one
                    // reaction's full name to fill sDicNameCoef.
                    sDummyUpp = sDummyUpp.ToUpper();
                    //
                    for ( int i = 0; i < nModeSectionLine; i++ )
                    {
                        //
                        if ( sModelSectionList[ i ].Contains( sDummyUpp ) )
                        {
                            sStoichList.Add( sModelSectionList[ i ] );
                        }
                    }
                    //
                    sDummyUpp = "RxnSet :";
                    sDummyUpp = sDummyUpp.ToUpper();
                    sDummyStr = "";
                    // RxnSet is looked up in the model's own lines, whose prefix was already
                    // removed, so the key carries no model name.
                    FindLineVal( ref sModelSectionList, ref sDummyUpp, ref sDummyStr );
                    sDummyStr = sDummyStr.Trim();
                    if ( string.IsNullOrEmpty( sDummyStr ) )
                    {
                        // A model without RxnSet drops its header and goes on with the next model.
                        sGlobalReactionList.RemoveAt( sGlobalReactionList.Count - 1 );
                        continue;
                    }
                    // Same bracket and quote trimming as the model list; the header appended for
                    // this model is still the last element of sGlobalReactionList here, because
                    // nothing has been appended since.
                    sDummyStr = sDummyStr.TrimStart( '[' );
                    sDummyStr = sDummyStr.TrimEnd( ']' );
                    sDummyStr = sDummyStr.Trim();
                    sDummyStr = sDummyStr.Trim( '"' );
                    if ( string.IsNullOrEmpty( sDummyStr ) )
                    {
                        // Only brackets or quotes remained, such as [] or [""], so the header is
                        // removed and the next model is processed.
                        sGlobalReactionList.RemoveAt( sGlobalReactionList.Count - 1 );
                        continue;
                    }
                    sRxnNameList.Clear();
                    //
                    sWords = sDummyStr.Split( ',' );
                    nWords = sWords.Length;
                    // Same per-piece trimming as for the model names: empty pieces are dropped,
                    // duplicates are kept and order is preserved.
                    for ( int i = 0; i < nWords; i++ )
                    {
                        sWords[ i ] = sWords[ i ].Trim();
                        sWords[ i ] = sWords[ i ].Trim( '"' );
                        if ( !string.IsNullOrEmpty( sWords[ i ] ) )
                        {
                            sRxnNameList.Add( sWords[ i ] );
                        }
                    }
                    //
                    if ( sRxnNameList.Count == 0 )
                    {
                        // Every piece was empty, for example [ , ], so the header is removed and
                        // the loop moves on to the next model.
                        sGlobalReactionList.RemoveAt( sGlobalReactionList.Count - 1 );
                        continue;
                    }
                    //
                    Dictionary<string, string> sDicRxnLongShort = new Dictionary<string, string>();
                    //
                    sDummyUpp = "";
                    // A new dictionary is built per model from sRxnNameList, with RXN- passed
                    // through sDummyStr to GetDicLongShort; its keys are used as the reaction full
                    // names and its values as the short names written into REACNAME.
                    sDummyStr = "RXN-";
                    //
                    GetDicLongShort( ref sDicRxnLongShort, ref sDummyStr, ref sRxnNameList );
                    //
                    // now get the data for each reaction
                    //
                    int nReactNo = 1;
                    //
                    string sVariableName = "";
                    // nReactNo, declared just above inside the model loop, starts at 1 for each
                    // model and rises by one after each reaction, so numbering restarts per model:
                    // two reactions in the first model get 1 and 2, and the first reaction of the
                    // next model gets 1 again. sReactVale receives each FindReactLineValue result
                    // and is overwritten by every lookup, so each test on it reads the most recent
                    // one.
                    string sReactVale = "";
                    // Holds the unit text, or the fixed <0> <0> suffix, that replaces ? in the
                    // numeric records below.
                    string sVariableVale = "";
                    //
                    foreach ( KeyValuePair<string, string> pair1 in sDicRxnLongShort )
                    {
                        // The full name is used inside every RxnParam("...") key searched in this
                        // model's lines, and the short name fills REACNAME in the output records.
                        string sRxnNameFull = pair1.Key;
                        string sRxnNameShort = pair1.Value;
                        //
                        sVariableName = "RxnParam(\"" + sRxnNameFull + "\").Status :";
                        //
                        FindReactLineValue( ref sModelSectionList, ref sVariableName, ref sReactVale );
                        if ( string.IsNullOrEmpty( sReactVale ) )
                        {
                            // A missing Status is written as ON, so with this default the STATUS
                            // record is produced for every reaction. In the templates # is the
                            // reaction number, ! the short name and % the value, and the same
                            // letters are reused by the records below.
                            sReactVale = "ON";
                        }
                        if ( !string.IsNullOrEmpty( sReactVale ) )
                        {
                            //
                            sBkpLine = "\\ REAC-DATA R-D-REACNO = # REACNAME = ! STATUS = % \\ ";
                            sBkpLine = sBkpLine.Replace( "#", nReactNo.ToString() );
                            sBkpLine = sBkpLine.Replace( "!", sRxnNameShort );
                            sBkpLine = sBkpLine.Replace( "%", sReactVale );
                            sGlobalReactionList.Add( sBkpLine );
                        }
                        //
                        sVariableName = "RxnParam(\"" + sRxnNameFull + "\").RxnClass :";
                        //
                        FindReactLineValue( ref sModelSectionList, ref sVariableName, ref sReactVale );
                        if ( string.IsNullOrEmpty( sReactVale ) )
                        {
                            // A missing RxnClass counts as POWERLAW, so the REAC-CLASS and
                            // REAC-ACT records are written for every reaction; the class text read
                            // stays in sReactVale for the CUSTOM, LHHW and EQUIL tests further
                            // down.
                            sReactVale = "POWERLAW";
                        }
                        if ( !string.IsNullOrEmpty( sReactVale ) )
                        {
                            sBkpLine = "\\ REAC-DATA R-D-REACNO = # REACNAME = ! REAC-CLASS = % \\ ";
                            sBkpLine = sBkpLine.Replace( "#", nReactNo.ToString() );
                            sBkpLine = sBkpLine.Replace( "!", sRxnNameShort );
                            // Known classes are mapped through sDicReatClass; any class it does
                            // not contain is written as POWERLAW.
                            if ( sDicReatClass.ContainsKey( sReactVale ) )
                            {
                                sBkpLine = sBkpLine.Replace( "%", sDicReatClass[ sReactVale ] );
                            }
                            else
                            {
                                sBkpLine = sBkpLine.Replace( "%", "POWERLAW" );
                            }
                            sGlobalReactionList.Add( sBkpLine );
                            //
                            sBkpLine = "\\ REAC-ACT ACT-REACNO = # REAC-CLASS1 = % \\ ";
                            sBkpLine = sBkpLine.Replace( "#", nReactNo.ToString() );
                            if ( sDicReatClass.ContainsKey( sReactVale ) )
                            {
                                sBkpLine = sBkpLine.Replace( "%", sDicReatClass[ sReactVale ] );
                            }
                            else
                            {
                                sBkpLine = sBkpLine.Replace( "%", "POWERLAW" );
                            }
                            sGlobalReactionList.Add( sBkpLine );
                            //
                            if ( sReactVale == "CUSTOM" )
                            {
                                // Only Custom(1) is read. The base is upper-cased, so for reaction
                                // R1 it becomes RXNPARAM("R1").CUSTOM(1). and is the start of
                                // every custom key built below.
                                string sCustomBase = "RxnParam(\"" + sRxnNameFull + "\").Custom(1).";
                                //
                                sCustomBase = sCustomBase.ToUpper();
                                //
                                List<string> sCustomList = new List<string>();
                                //
                                int nCustomLine = sModelSectionList.Count;
                                //
                                for ( int i = 0; i < nCustomLine; i++ )
                                {
                                    // A line is kept only when it begins with the base, compared
                                    // without regard to case; sCustomList then limits every custom
                                    // lookup below to this reaction's Custom(1) lines.
                                    if ( sModelSectionList[ i ].Contains( sCustomBase ) &&
                                        sModelSectionList[ i ].IndexOf( sCustomBase,
                                        StringComparison.OrdinalIgnoreCase ) == 0 )
                                    {
                                        sCustomList.Add( sModelSectionList[ i ] );
                                    }
                                }
                                //
                                sDummyUpp = sCustomBase + "VarNameList :";
                                sDummyUpp = sDummyUpp.ToUpper();
                                //
                                FindLineVal( ref sCustomList, ref sDummyUpp, ref sDummyStr );
                                sDummyStr = sDummyStr.Trim();
                                //
                                if ( !string.IsNullOrEmpty( sDummyStr ) )
                                {
                                    // The names keep their quotes at this stage, because they are
                                    // put back into keys such as CUSTOMVARS("K1"); quotes are
                                    // trimmed only where a name is written as an ID.
                                    sDummyStr = sDummyStr.TrimStart( '[' );
                                    sDummyStr = sDummyStr.TrimEnd( ']' );
                                    sDummyStr = sDummyStr.Trim();
                                    //
                                    string[] sCustomVarList = sDummyStr.Split( ',' );
                                    int nNoVar = sCustomVarList.Length;
                                    //
                                    for ( int i = 0; i < nNoVar; i++ )
                                    {
                                        sCustomVarList[ i ] = sCustomVarList[ i ].Trim();
                                    }
                                    string sVarKey;
                                    //
                                    for ( int i = 0; i < nNoVar; i++ )
                                    {
                                        string sOneCustomVar = sCustomVarList[ i ];
                                        //
                                        sDummyUpp = sCustomBase + "CustomVars(" + sOneCustomVar + ").";
                                        // Key trace for a variable listed as "k1" in reaction R1:
                                        // the base plus CustomVars("k1"). plus VarType : is
                                        // upper-cased to
                                        // RXNPARAM("R1").CUSTOM(1).CUSTOMVARS("K1").VARTYPE :.
                                        sVarKey = sDummyUpp + "VarType :";
                                        sVarKey = sVarKey.ToUpper();
                                        FindLineVal( ref sCustomList, ref sVarKey, ref sDummyStr );
                                        //
                                        sDummyStr = sDummyStr.Trim();
                                        //
                                        if ( sDummyStr == "REACTION PARAMETER" )
                                        {
                                            // A reaction parameter's value is passed through
                                            // TrancateTo18 only when it is non-empty; an empty
                                            // value is placed into the record unchanged.
                                            sVarKey = sDummyUpp + "VarValue :";
                                            sVarKey = sVarKey.ToUpper();
                                            FindLineVal( ref sCustomList, ref sVarKey, ref sDummyStr );
                                            sDummyStr = sDummyStr.Trim();
                                            //
                                            if ( !string.IsNullOrEmpty( sDummyStr ) )
                                            {
                                                sDummyStr = TrancateTo18( sDummyStr );
                                            }
                                            sOneCustomVar = sOneCustomVar.Trim( '"' );
                                            //
                                            sBkpLine = "\\ CUSTOM-PARM PARMID = # PARM-VALUE = ! <0> <0> \\ ";
                                            string sSearchCh = "_";
                                            string sReplaceCh = "";
                                            // IDs drop every underscore and hyphen after the
                                            // quotes are trimmed, so a name listed as "k_1-a" is
                                            // written as PARMID = k1a.
                                            sOneCustomVar = sOneCustomVar.Replace( sSearchCh, sReplaceCh );
                                            sSearchCh = "-";
                                            sOneCustomVar = sOneCustomVar.Replace( sSearchCh, sReplaceCh );
                                            //
                                            sBkpLine = sBkpLine.Replace( "#", sOneCustomVar );
                                            sBkpLine = sBkpLine.Replace( "!", sDummyStr );
                                            //
                                            sGlobalReactionList.Add( sBkpLine );
                                        }
                                    }
                                    //
                                    string sCustVarRowCol;
                                    //
                                    for ( int i = 0; i < nNoVar; i++ )
                                    {
                                        // Second pass: every variable that is neither a reaction
                                        // parameter nor an intermediate variable becomes a
                                        // CUSTOM-VAR record.
                                        string sOneCustomVar = sCustomVarList[ i ];
                                        //
                                        sDummyUpp = sCustomBase + "CustomVars(" + sOneCustomVar + ").";
                                        sVarKey = sDummyUpp + "VarType :";
                                        sVarKey = sVarKey.ToUpper();
                                        FindLineVal( ref sCustomList, ref sVarKey, ref sDummyStr );
                                        //
                                        sDummyStr = sDummyStr.Trim();
                                        //
                                        if ( ( sDummyStr != "REACTION PARAMETER" ) &&
                                            ( sDummyStr != "INTERMEDIATE VARIABLE" ) )
                                        {
                                            if ( sDummyStr == "CONCENTRATION" )
                                            {
                                                // CONCENTRATION is renamed MOLARITY before the unit
                                                // branches and the sDicReatCBasis lookup, so both
                                                // types end up with the MolarDensity unit and the
                                                // same mapped type.
                                                sDummyStr = "MOLARITY";
                                            }
                                            // Types not listed below, such as mole fraction, leave
                                            // sCustVarRowCol empty. Those variables are written with
                                            // no unit.
                                            sCustVarRowCol = "";
                                            string sUomType = "";
                                            //
                                            if ( sDummyStr == "MOLARITY" )
                                            {
                                                // sCustVarRowCol is only ever tested for emptiness
                                                // further down: an empty value skips the unit
                                                // resolution and selects the unitless record, while
                                                // a non-empty value selects a record carrying
                                                // VAR-UNIT. sUomType names the unit type used to
                                                // filter UOMTable.
                                                sCustVarRowCol = GetRowCol( "MolarDensity" );
                                                sUomType = "MolarDensity";
                                            }
                                            if ( sDummyStr == "TEMPERATURE" )
                                            {
                                                sCustVarRowCol = GetRowCol( "Temperature" );
                                                sUomType = "Temperature";
                                            }
                                            if ( sDummyStr == "MASS CONCENTRATION" )
                                            {
                                                sCustVarRowCol = GetRowCol( "MassDensity" );
                                                sUomType = "MassDensity";
                                            }
                                            // Four pressure-like types share the Pressure unit
                                            // type and, through sUomType, the shorter record
                                            // shapes chosen further down.
                                            if ( sDummyStr == "PARTIAL PRESSURE" ||
                                                sDummyStr == "FUGACITY" ||
                                                sDummyStr == "PRESSURE" ||
                                                sDummyStr == "SATURATION PRESSURE" )
                                            {
                                                sCustVarRowCol = GetRowCol( "Pressure" );
                                                sUomType = "Pressure";
                                            }
                                            //
                                            string sOneCustVar = sOneCustomVar.Trim( '"' );
                                            // The variable type, after the CONCENTRATION rename,
                                            // is mapped through sDicReatCBasis and fills VAR-TYPE
                                            // in whichever record shape is chosen.
                                            string sReaCusVarType = sDicReatCBasis[ sDummyStr ];
                                            //
                                            sVarKey = sDummyUpp + "VarComp :";
                                            sVarKey = sVarKey.ToUpper();
                                            FindLineVal( ref sCustomList, ref sVarKey, ref sDummyStr );
                                            // The component is taken as read, trimmed of spaces,
                                            // and fills VAR-CID in the shapes that carry it.
                                            string sVarComp = sDummyStr.Trim();
                                            //
                                            string sVarPhase = "";
                                            //
                                            sVariableName = "RxnParam(\"" + sRxnNameFull + "\").Phase :";
                                            // The phase comes from the reaction's own Phase
                                            // setting, not from the variable, defaulting to LIQUID
                                            // before the sDicReatPhase lookup; this lookup also
                                            // overwrites sReactVale.
                                            FindReactLineValue( ref sModelSectionList, ref sVariableName, ref sReactVale );
                                            if ( string.IsNullOrEmpty( sReactVale ) )
                                            {
                                                sReactVale = "LIQUID";
                                            }
                                            sVarPhase = sDicReatPhase[ sReactVale ];
                                            //
                                            sDummyUpp = sCustomBase + "CustomVars(" + sOneCustomVar + ").";
                                            sVarKey = sDummyUpp + "VarUnits :";
                                            sVarKey = sVarKey.ToUpper();
                                            FindLineVal( ref sCustomList, ref sVarKey, ref sDummyStr );
                                            // The units are read per variable from the custom
                                            // lines and resolved below only when a unit type was
                                            // chosen for the variable.
                                            string sVarUnits = sDummyStr.Trim();
                                            //
                                            if ( !string.IsNullOrEmpty( sCustVarRowCol ) )
                                            {
                                                // UOMTable rows whose acmUOMtype equals sUomType,
                                                // ignoring case, are gathered first, and both
                                                // branches below then search only those rows.
                                                int nLen = UOMTable.Length;
                                                List<UOMtruct> uOMtrucsA = new List<UOMtruct>();
                                                UOMtruct uOMtruc;
                                                //
                                                for ( int i3 = 0; i3 < nLen; i3++ )
                                                {
                                                    uOMtruc = UOMTable[ i3 ];
                                                    if ( string.Compare( uOMtruc.acmUOMtype, sUomType, StringComparison.OrdinalIgnoreCase ) == 0 )
                                                    {
                                                        uOMtrucsA.Add( uOMtruc );
                                                    }
                                                }
                                                // With no units given, the mmUOMsymbol of the first
                                                // gathered row whose acmUOMset is Metric is used; if
                                                // no such row exists, sVarUnits stays empty.
                                                if ( string.IsNullOrEmpty( sVarUnits ) )
                                                {
                                                    int nk = uOMtrucsA.Count;
                                                    string sSearchUom = "Metric";
                                                    UOMtruct uOMtrucB;
                                                    for ( int i3 = 0; i3 < nk; i3++ )
                                                    {
                                                        uOMtrucB = uOMtrucsA[ i3 ];
                                                        if ( string.Compare( uOMtrucB.acmUOMset, sSearchUom, StringComparison.OrdinalIgnoreCase ) == 0 )
                                                        {
                                                            sVarUnits = uOMtrucB.mmUOMsymbol;
                                                            break;
                                                        }
                                                    }
                                                }
                                                else
                                                {
                                                    // With units given, the text read is compared with
                                                    // the acmUOMset column, ignoring case, and replaced
                                                    // by that row's mmUOMsymbol; if no row matches, the
                                                    // text read is kept as it is.
                                                    int nk = uOMtrucsA.Count;
                                                    UOMtruct uOMtrucB;
                                                    for ( int i3 = 0; i3 < nk; i3++ )
                                                    {
                                                        uOMtrucB = uOMtrucsA[ i3 ];
                                                        if ( string.Compare( uOMtrucB.acmUOMset, sVarUnits, StringComparison.OrdinalIgnoreCase ) == 0 )
                                                        {
                                                            sVarUnits = uOMtrucB.mmUOMsymbol;
                                                            break;
                                                        }
                                                    }
                                                }
                                            }
                                            // The units end up wrapped in exactly one pair of
                                            // quotes: "kPa" read with quotes stays "kPa", bare kPa
                                            // becomes "kPa", and an empty value becomes "".
                                            sVarUnits = sVarUnits.Trim( '"' );
                                            sVarUnits = sVarUnits.Trim();
                                            sVarUnits = "\"" + sVarUnits + "\"";
                                            //
                                            if ( string.IsNullOrEmpty( sCustVarRowCol ) )
                                            {
                                                // Unitless shape, for types with no unit type such
                                                // as mole fraction: it carries the component and the
                                                // phase, and the units resolved above are not
                                                // written.
                                                sBkpLine = "\\ CUSTOM-VAR VARIABLEID = # VAR-TYPE = % VAR-CID = ! VAR-SUBS = MIXED VAR-PHASE = ? \\ ";
                                                string sSearchCh = "_";
                                                string sReplaceCh = "";
                                                sOneCustVar = sOneCustVar.Replace( sSearchCh, sReplaceCh );
                                                sSearchCh = "-";
                                                sOneCustVar = sOneCustVar.Replace( sSearchCh, sReplaceCh );
                                                //
                                                sBkpLine = sBkpLine.Replace( "#", sOneCustVar );
                                                sBkpLine = sBkpLine.Replace( "%", sReaCusVarType );
                                                sBkpLine = sBkpLine.Replace( "!", sVarComp );
                                                sBkpLine = sBkpLine.Replace( "?", sVarPhase );
                                                //
                                                sGlobalReactionList.Add( sBkpLine );
                                            }
                                            else
                                                if ( sUomType == "Temperature" || sUomType == "Pressure" )
                                            {
                                                // Temperature and pressure types: SATURATIONP keeps
                                                // the component but drops the phase, while every
                                                // other type in this group is written with only its
                                                // ID, type and unit.
                                                if ( sReaCusVarType == "SATURATIONP" )
                                                {
                                                    sBkpLine = "\\ CUSTOM-VAR VARIABLEID = # VAR-TYPE = % VAR-CID = ! VAR-SUBS = MIXED VAR-UNIT = & \\ ";
                                                    string sSearchCh = "_";
                                                    string sReplaceCh = "";
                                                    sOneCustVar = sOneCustVar.Replace( sSearchCh, sReplaceCh );
                                                    sSearchCh = "-";
                                                    sOneCustVar = sOneCustVar.Replace( sSearchCh, sReplaceCh );
                                                    //
                                                    sBkpLine = sBkpLine.Replace( "#", sOneCustVar );
                                                    sBkpLine = sBkpLine.Replace( "%", sReaCusVarType );
                                                    sBkpLine = sBkpLine.Replace( "!", sVarComp );
                                                    sBkpLine = sBkpLine.Replace( "&", sVarUnits );
                                                    //
                                                    sGlobalReactionList.Add( sBkpLine );
                                                }
                                                else
                                                {
                                                    sBkpLine = "\\ CUSTOM-VAR VARIABLEID = # VAR-TYPE = % VAR-UNIT = & \\ ";
                                                    string sSearchCh = "_";
                                                    string sReplaceCh = "";
                                                    sOneCustVar = sOneCustVar.Replace( sSearchCh, sReplaceCh );
                                                    sSearchCh = "-";
                                                    sOneCustVar = sOneCustVar.Replace( sSearchCh, sReplaceCh );
                                                    //
                                                    sBkpLine = sBkpLine.Replace( "#", sOneCustVar );
                                                    sBkpLine = sBkpLine.Replace( "%", sReaCusVarType );
                                                    sBkpLine = sBkpLine.Replace( "&", sVarUnits );
                                                    //
                                                    sGlobalReactionList.Add( sBkpLine );
                                                }
                                            }
                                            else
                                            {
                                                // Remaining types with a unit, MolarDensity and
                                                // MassDensity, are written with component, phase and
                                                // unit.
                                                sBkpLine = "\\ CUSTOM-VAR VARIABLEID = # VAR-TYPE = % VAR-CID = ! VAR-SUBS = MIXED VAR-PHASE = ? VAR-UNIT = & \\ ";
                                                string sSearchCh = "_";
                                                string sReplaceCh = "";
                                                sOneCustVar = sOneCustVar.Replace( sSearchCh, sReplaceCh );
                                                sSearchCh = "-";
                                                sOneCustVar = sOneCustVar.Replace( sSearchCh, sReplaceCh );
                                                //
                                                sBkpLine = sBkpLine.Replace( "#", sOneCustVar );
                                                sBkpLine = sBkpLine.Replace( "%", sReaCusVarType );
                                                sBkpLine = sBkpLine.Replace( "!", sVarComp );
                                                sBkpLine = sBkpLine.Replace( "?", sVarPhase );
                                                sBkpLine = sBkpLine.Replace( "&", sVarUnits );
                                                //
                                                sGlobalReactionList.Add( sBkpLine );
                                            }
                                        }
                                    }
                                    //
                                    sDummyUpp = sCustomBase + "RateExpression :";
                                    sDummyUpp = sDummyUpp.ToUpper();
                                    // The rate expression is looked up once per reaction; when it
                                    // is missing or blank neither the RATE term nor the CUSTOM =
                                    // RATE record is written.
                                    FindLineVal( ref sCustomList, ref sDummyUpp, ref sDummyStr );
                                    //
                                    sDummyStr = sDummyStr.Trim();
                                    //
                                    if ( !string.IsNullOrEmpty( sDummyStr ) )
                                    {
                                        //
                                        sBkpLine = "\\ CUSTOM-TERM CUSTOMID = RATE EQUATION = # \\ ";
                                        string sSearchCh = "_";
                                        string sReplaceCh = "";
                                        // Underscores and hyphens are removed from the whole
                                        // expression text, as they are from the variable IDs,
                                        // before it is wrapped in quotes as the RATE equation.
                                        sDummyStr = sDummyStr.Replace( sSearchCh, sReplaceCh );
                                        sSearchCh = "-";
                                        sDummyStr = sDummyStr.Replace( sSearchCh, sReplaceCh );
                                        sBkpLine = sBkpLine.Replace( "#", "\"" + sDummyStr + "\"" );
                                        //
                                        sGlobalReactionList.Add( sBkpLine );
                                        //
                                        sBkpLine = "\\ REAC-DATA R-D-REACNO = # REACNAME = ! REAC-CLASS = CUSTOM CUSTOM = RATE \\ ";
                                        //
                                        sBkpLine = sBkpLine.Replace( "#", nReactNo.ToString() );
                                        // This second REAC-DATA record for the reaction names
                                        // class CUSTOM with CUSTOM = RATE and is written only
                                        // together with the RATE term.
                                        sBkpLine = sBkpLine.Replace( "!", sRxnNameShort );
                                        //
                                        sGlobalReactionList.Add( sBkpLine );
                                    }
                                    //
                                    //
                                    for ( int i = 0; i < nNoVar; i++ )
                                    {
                                        // Third pass: intermediate variables become CUSTOM-TERM
                                        // records, written after the RATE term.
                                        string sOneCustomVar = sCustomVarList[ i ];
                                        //
                                        sDummyUpp = sCustomBase + "CustomVars(" + sOneCustomVar + ").";
                                        sVarKey = sDummyUpp + "VarType :";
                                        sVarKey = sVarKey.ToUpper();
                                        FindLineVal( ref sCustomList, ref sVarKey, ref sDummyStr );
                                        //
                                        sDummyStr = sDummyStr.Trim();
                                        //
                                        if ( sDummyStr == "INTERMEDIATE VARIABLE" )
                                        {
                                            sVarKey = sDummyUpp + "VarEqn :";
                                            sVarKey = sVarKey.ToUpper();
                                            FindLineVal( ref sCustomList, ref sVarKey, ref sDummyStr );
                                            // The equation is trimmed and wrapped in quotes, and
                                            // then loses its underscores and hyphens in the same
                                            // way as the ID.
                                            string sExp = sDummyStr.Trim();
                                            //
                                            sExp = "\"" + sExp + "\"";
                                            //
                                            sVarKey = sDummyUpp + "VarUnits :";
                                            sVarKey = sVarKey.ToUpper();
                                            FindLineVal( ref sCustomList, ref sVarKey, ref sDummyStr );
                                            //
                                            sBkpLine = "\\ CUSTOM-TERM CUSTOMID = # EQUATION = % \\ ";
                                            string sSearchCh = "_";
                                            string sReplaceCh = "";
                                            sOneCustomVar = sOneCustomVar.Replace( sSearchCh, sReplaceCh );
                                            sSearchCh = "-";
                                            sOneCustomVar = sOneCustomVar.Replace( sSearchCh, sReplaceCh );
                                            //
                                            sBkpLine = sBkpLine.Replace( "#", sOneCustomVar );
                                            sSearchCh = "_";
                                            sExp = sExp.Replace( sSearchCh, sReplaceCh );
                                            sSearchCh = "-";
                                            sExp = sExp.Replace( sSearchCh, sReplaceCh );
                                            sBkpLine = sBkpLine.Replace( "%", sExp );
                                            //
                                            sGlobalReactionList.Add( sBkpLine );
                                        }
                                    }
                                }
                            }
                            // LHHW class: adsorption power, number of terms, adsorption exponents
                            // and adsorption coefficients, all read from LHHW(1) of the reaction.
                            if ( sReactVale == "LHHW" )
                            {
                                //
                                sVariableName = "RxnParam(\"" + sRxnNameFull + "\").LHHW(1).Ads_Power :";
                                FindReactLineValue( ref sModelSectionList, ref sVariableName, ref sReactVale );
                                if ( !string.IsNullOrEmpty( sReactVale ) )
                                {
                                    sBkpLine = "\\ ADSORP-POW ADS-PW-RCNO = # ADS-PW-EXP = ! <0> <0> \\ ";
                                    sBkpLine = sBkpLine.Replace( "#", nReactNo.ToString() );
                                    // The Ads_Power record is written only when a value is found.
                                    sBkpLine = sBkpLine.Replace( "!", sReactVale );
                                    sGlobalReactionList.Add( sBkpLine );
                                }
                                sVariableName = "RxnParam(\"" + sRxnNameFull + "\").LHHW(1).NAdsTerm :";
                                FindReactLineValue( ref sModelSectionList, ref sVariableName, ref sReactVale );
                                string sNAdsTerm = "";
                                if ( !string.IsNullOrEmpty( sReactVale ) )
                                {
                                    sBkpLine = "\\ ADSORP-POW ADS-PW-RCNO = # NEXP = ! NTERM = ! \\ ";
                                    sBkpLine = sBkpLine.Replace( "#", nReactNo.ToString() );
                                    // Both ! marks are replaced with the same value, so an
                                    // NAdsTerm of 3 gives NEXP = 3 NTERM = 3; the text is also
                                    // kept in sNAdsTerm to drive the coefficient loop below and
                                    // stays empty when no value is found.
                                    sBkpLine = sBkpLine.Replace( "!", sReactVale );
                                    sGlobalReactionList.Add( sBkpLine );
                                    sNAdsTerm = sReactVale;
                                }
                                //
                                //
                                sVariableName = "RxnParam(\"" + sRxnNameFull + "\").LHHW(1).AdsParam(1).ActiveComps :";
                                FindReactLineValue( ref sModelSectionList, ref sVariableName, ref sReactVale );
                                //
                                List<string> sAdsPram1List = new List<string>();
                                if ( !string.IsNullOrEmpty( sReactVale ) )
                                {
                                    //
                                    sReactVale = sReactVale.Trim();
                                    // ActiveComps is split on commas after bracket trimming;
                                    // unlike the name lists above, pieces keep their quotes and
                                    // empty pieces are not dropped, so [ "A", "B" ] gives "A" and
                                    // "B" with their quotes.
                                    sReactVale = sReactVale.TrimStart( '[' );
                                    sReactVale = sReactVale.TrimEnd( ']' );
                                    sReactVale = sReactVale.Trim();
                                    string[] sAdsPram1 = sReactVale.Split( ',' );
                                    int nAdsPram1 = sAdsPram1.Length;
                                    for ( int i = 0; i < nAdsPram1; i++ )
                                    {
                                        sAdsPram1[ i ] = sAdsPram1[ i ].Trim();
                                        sAdsPram1List.Add( sAdsPram1[ i ] );
                                    }
                                }
                                //
                                //
                                List<string> sResVarList = new List<string>();
                                string sExponentKey = "";
                                //
                                foreach ( string sOneName in sAdsPram1List )
                                {
                                    sVariableName = "RxnParam(\"" + sRxnNameFull + "\").LHHW(1).AdsParam(";
                                    sExponentKey = ").Exponent(" + sOneName + ") ";
                                    // Both search pieces are upper-cased, so they match only lines
                                    // whose text is in upper case; the AdsParam index between them
                                    // is left free, which lets one component match lines from
                                    // several AdsParam entries.
                                    sVariableName = sVariableName.ToUpper();
                                    sExponentKey = sExponentKey.ToUpper();
                                    sResVarList.Clear();
                                    foreach ( string sOneLine in sModelSectionList )
                                    {
                                        // Trace for component "A" of reaction R1: the line
                                        // RXNPARAM("R1").LHHW(1).ADSPARAM(2).EXPONENT("A") : 1.
                                        // loses both pieces to give 2 : 1.; the split on colons
                                        // gives 1. as the second part, and only that part is kept.
                                        if ( sOneLine.Contains( sVariableName ) &&
                                            sOneLine.Contains( sExponentKey ) )
                                        {
                                            sReactVale = sOneLine.Replace( sVariableName, "" );
                                            sReactVale = sReactVale.Replace( sExponentKey, "" );
                                            string[] sAdsPram1 = sReactVale.Split( ':' );
                                            if ( sAdsPram1.Length > 1 )
                                            {
                                                sResVarList.Add( sAdsPram1[ 1 ].Trim() );
                                            }
                                        }
                                    }
                                    if ( sResVarList.Count > 0 )
                                    {
                                        // Each collected exponent adds its value plus <0> <0>
                                        // inside parentheses, so two matches of 1. and 2. give (
                                        // 1. <0> <0> 2. <0> <0> ); a component with no match
                                        // writes no ADSORP-EXP record.
                                        sDummyStr = "( ";
                                        foreach ( string sOneL in sResVarList )
                                        {
                                            sDummyStr = sDummyStr + sOneL + " <0> <0> ";
                                        }
                                        sDummyStr = sDummyStr + ")";
                                        sBkpLine = "\\ ADSORP-EXP ADS-REACNO = # ADS-CID = ! ADS-SUBS = MIXED ADS-EXPONENT = ? \\ ";
                                        sBkpLine = sBkpLine.Replace( "#", nReactNo.ToString() );
                                        // The component is written with its quotes trimmed, while
                                        // its quoted form was used in the search key above.
                                        sBkpLine = sBkpLine.Replace( "!", sOneName.Trim( '"' ) );
                                        sBkpLine = sBkpLine.Replace( "?", sDummyStr );
                                        sGlobalReactionList.Add( sBkpLine );
                                    }
                                }
                                //
                                int nNAdsTerm = 0;
                                // An empty or non-integer term count skips the coefficient records
                                // entirely, and a count of 0 or below makes the loop run zero
                                // times.
                                if ( int.TryParse( sNAdsTerm, out nNAdsTerm ) )
                                {
                                    string sAdsCoefPart;
                                    for ( int i = 1; i <= nNAdsTerm; i++ )
                                    {
                                        bool bFoundCoef = false;
                                        // Coefficient positions 1 to 4 map to ADS-A through ADS-D,
                                        // and each coefficient that is found produces its own
                                        // record for the term.
                                        for ( int i1 = 1; i1 <= 4; i1++ )
                                        {
                                            sVariableName = "RxnParam(\"" + sRxnNameFull + "\").LHHW(1).KAdsCoef(" +
                                                i.ToString() + "," + i1.ToString() + ") :";
                                            FindReactLineValue( ref sModelSectionList, ref sVariableName, ref sReactVale );
                                            sAdsCoefPart = "";
                                            if ( !string.IsNullOrEmpty( sReactVale ) )
                                            {
                                                if ( i1 == 1 ) { sAdsCoefPart = "ADS-A = % <0> <0> "; }
                                                if ( i1 == 2 ) { sAdsCoefPart = "ADS-B = % <0> <0> "; }
                                                if ( i1 == 3 ) { sAdsCoefPart = "ADS-C = % <0> <0> "; }
                                                if ( i1 == 4 ) { sAdsCoefPart = "ADS-D = % <0> <0> "; }
                                                sBkpLine = "\\ ADSORP-EQTER ADS-EQ-RCNO = # ADS-TERM = $ ? \\ ";
                                                // ? must be replaced first because the inserted part
                                                // brings its own %; for reaction 1, term 2 and
                                                // coefficient 1.5 at position 1 the record reads
                                                // ADSORP-EQTER ADS-EQ-RCNO = 1 ADS-TERM = 2 ADS-A =
                                                // 1.5 <0> <0>.
                                                sBkpLine = sBkpLine.Replace( "?", sAdsCoefPart );
                                                sBkpLine = sBkpLine.Replace( "#", nReactNo.ToString() );
                                                sBkpLine = sBkpLine.Replace( "$", i.ToString() );
                                                sBkpLine = sBkpLine.Replace( "%", sReactVale );
                                                //
                                                sGlobalReactionList.Add( sBkpLine );
                                                bFoundCoef = true;
                                            }
                                        }
                                        if ( !bFoundCoef )
                                        {
                                            // A term with none of its four coefficients present is
                                            // still written, as a bare record holding only the
                                            // reaction number and the term number.
                                            sBkpLine = "\\ ADSORP-EQTER ADS-EQ-RCNO = # ADS-TERM = $ \\ ";
                                            sBkpLine = sBkpLine.Replace( "#", nReactNo.ToString() );
                                            sBkpLine = sBkpLine.Replace( "$", i.ToString() );
                                            //
                                            sGlobalReactionList.Add( sBkpLine );
                                        }
                                    }
                                }
                            }
                            if ( sReactVale == "EQUIL" )
                            {
                                //
                                sVariableName = "RxnParam(\"" + sRxnNameFull + "\").DTEq(1) :";
                                FindReactLineValue( ref sModelSectionList, ref sVariableName, ref sReactVale );
                                // EQUIL class: a missing DTEq(1) is written as 0., followed by the
                                // Temperature unit text that GetRowCol returns, trimmed.
                                if ( string.IsNullOrEmpty( sReactVale ) )
                                {
                                    sReactVale = "0.";
                                }
                                if ( !string.IsNullOrEmpty( sReactVale ) )
                                {
                                    sVariableVale = GetRowCol( "Temperature" );
                                    sVariableVale = sVariableVale.Trim();
                                    //
                                    sBkpLine = "\\ REAC-DATA R-D-REACNO = # REACNAME = ! DELT = % ? \\ ";
                                    sBkpLine = sBkpLine.Replace( "#", nReactNo.ToString() );
                                    sBkpLine = sBkpLine.Replace( "!", sRxnNameShort );
                                    sBkpLine = sBkpLine.Replace( "%", sReactVale );
                                    sBkpLine = sBkpLine.Replace( "?", sVariableVale );
                                    //
                                    sGlobalReactionList.Add( sBkpLine );
                                }
                                //
                                sVariableName = "RxnParam(\"" + sRxnNameFull + "\").KEqMethod :";
                                FindReactLineValue( ref sModelSectionList, ref sVariableName, ref sReactVale );
                                // Only CORRELATION selects OPT-KEQ = BUILT together with the A
                                // through D coefficients from KEqCoef(1,1) to KEqCoef(1,4); any
                                // other value, including a missing one, writes OPT-KEQ = GIBBS.
                                if ( sReactVale == "CORRELATION" )
                                {
                                    sBkpLine = "\\ REAC-DATA R-D-REACNO = # REACNAME = ! OPT-KEQ = BUILT \\ ";
                                    sBkpLine = sBkpLine.Replace( "#", nReactNo.ToString() );
                                    sBkpLine = sBkpLine.Replace( "!", sRxnNameShort );
                                    sGlobalReactionList.Add( sBkpLine );
                                    //
                                    sVariableName = "RxnParam(\"" + sRxnNameFull + "\").KEqCoef(1,1) :";
                                    FindReactLineValue( ref sModelSectionList, ref sVariableName, ref sReactVale );
                                    if ( !string.IsNullOrEmpty( sReactVale ) )
                                    {
                                        // Each coefficient is followed by the fixed <0> <0> suffix
                                        // used by the other numeric fields written without a unit,
                                        // and is written only when found.
                                        sVariableVale = "<0> <0>";
                                        sBkpLine = "\\ REAC-DATA R-D-REACNO = # REACNAME = ! A = % ? \\ ";
                                        sBkpLine = sBkpLine.Replace( "#", nReactNo.ToString() );
                                        sBkpLine = sBkpLine.Replace( "!", sRxnNameShort );
                                        sBkpLine = sBkpLine.Replace( "%", sReactVale );
                                        sBkpLine = sBkpLine.Replace( "?", sVariableVale );
                                        //
                                        sGlobalReactionList.Add( sBkpLine );
                                    }
                                    sVariableName = "RxnParam(\"" + sRxnNameFull + "\").KEqCoef(1,2) :";
                                    FindReactLineValue( ref sModelSectionList, ref sVariableName, ref sReactVale );
                                    if ( !string.IsNullOrEmpty( sReactVale ) )
                                    {
                                        sVariableVale = "<0> <0>";
                                        sBkpLine = "\\ REAC-DATA R-D-REACNO = # REACNAME = ! B = % ? \\ ";
                                        sBkpLine = sBkpLine.Replace( "#", nReactNo.ToString() );
                                        sBkpLine = sBkpLine.Replace( "!", sRxnNameShort );
                                        sBkpLine = sBkpLine.Replace( "%", sReactVale );
                                        sBkpLine = sBkpLine.Replace( "?", sVariableVale );
                                        //
                                        sGlobalReactionList.Add( sBkpLine );
                                    }
                                    sVariableName = "RxnParam(\"" + sRxnNameFull + "\").KEqCoef(1,3) :";
                                    FindReactLineValue( ref sModelSectionList, ref sVariableName, ref sReactVale );
                                    if ( !string.IsNullOrEmpty( sReactVale ) )
                                    {
                                        sVariableVale = "<0> <0>";
                                        sBkpLine = "\\ REAC-DATA R-D-REACNO = # REACNAME = ! C = % ? \\ ";
                                        sBkpLine = sBkpLine.Replace( "#", nReactNo.ToString() );
                                        sBkpLine = sBkpLine.Replace( "!", sRxnNameShort );
                                        sBkpLine = sBkpLine.Replace( "%", sReactVale );
                                        sBkpLine = sBkpLine.Replace( "?", sVariableVale );
                                        //
                                        sGlobalReactionList.Add( sBkpLine );
                                    }
                                    sVariableName = "RxnParam(\"" + sRxnNameFull + "\").KEqCoef(1,4) :";
                                    FindReactLineValue( ref sModelSectionList, ref sVariableName, ref sReactVale );
                                    if ( !string.IsNullOrEmpty( sReactVale ) )
                                    {
                                        sVariableVale = "<0> <0>";
                                        sBkpLine = "\\ REAC-DATA R-D-REACNO = # REACNAME = ! D = % ? \\ ";
                                        sBkpLine = sBkpLine.Replace( "#", nReactNo.ToString() );
                                        sBkpLine = sBkpLine.Replace( "!", sRxnNameShort );
                                        sBkpLine = sBkpLine.Replace( "%", sReactVale );
                                        sBkpLine = sBkpLine.Replace( "?", sVariableVale );
                                        //
                                        sGlobalReactionList.Add( sBkpLine );
                                    }
                                }
                                else
                                {
                                    sBkpLine = "\\ REAC-DATA R-D-REACNO = # REACNAME = ! OPT-KEQ = GIBBS \\ ";
                                    sBkpLine = sBkpLine.Replace( "#", nReactNo.ToString() );
                                    sBkpLine = sBkpLine.Replace( "!", sRxnNameShort );
                                    sGlobalReactionList.Add( sBkpLine );
                                }
                            }
                        }
                        //
                        sVariableName = "RxnParam(\"" + sRxnNameFull + "\").KEqMethod :";
                        // KEqMethod is read again here for every reaction, whatever its class, and
                        // CORRELATION selects the BUILT records together with the basis record.
                        FindReactLineValue( ref sModelSectionList, ref sVariableName, ref sReactVale );
                        //
                        if ( sReactVale == "CORRELATION" )
                        {
                            sBkpLine = "\\ REAC-DATA R-D-REACNO = # REACNAME = ! OPT-KEQ = BUILT \\ ";
                            sBkpLine = sBkpLine.Replace( "#", nReactNo.ToString() );
                            sBkpLine = sBkpLine.Replace( "!", sRxnNameShort );
                            sGlobalReactionList.Add( sBkpLine );
                            //
                            sVariableName = "RxnParam(\"" + sRxnNameFull + "\").CBasis :";
                            FindReactLineValue( ref sModelSectionList, ref sVariableName, ref sReactVale );
                            if ( string.IsNullOrEmpty( sReactVale ) )
                            {
                                // A missing CBasis counts as MOLARITY here, and the value is
                                // written as read into R-D-KBASIS without going through
                                // sDicReatCBasis.
                                sReactVale = "MOLARITY";
                            }
                            if ( !string.IsNullOrEmpty( sReactVale ) )
                            {
                                sBkpLine = "\\ REAC-DATA R-D-REACNO = # REACNAME = ! R-D-KBASIS = % \\ ";
                                sBkpLine = sBkpLine.Replace( "#", nReactNo.ToString() );
                                sBkpLine = sBkpLine.Replace( "!", sRxnNameShort );
                                sBkpLine = sBkpLine.Replace( "%", sReactVale );
                                sGlobalReactionList.Add( sBkpLine );
                            }
                            //
                            sVariableName = "RxnParam(\"" + sRxnNameFull + "\").KEqCoef(1,1) :";
                            // The same four KEqCoef(1,n) values map to A, B, C and D, each written
                            // only when present.
                            FindReactLineValue( ref sModelSectionList, ref sVariableName, ref sReactVale );
                            if ( !string.IsNullOrEmpty( sReactVale ) )
                            {
                                sVariableVale = "<0> <0>";
                                sBkpLine = "\\ REAC-DATA R-D-REACNO = # REACNAME = ! A = % ? \\ ";
                                sBkpLine = sBkpLine.Replace( "#", nReactNo.ToString() );
                                sBkpLine = sBkpLine.Replace( "!", sRxnNameShort );
                                sBkpLine = sBkpLine.Replace( "%", sReactVale );
                                sBkpLine = sBkpLine.Replace( "?", sVariableVale );
                                //
                                sGlobalReactionList.Add( sBkpLine );
                            }
                            sVariableName = "RxnParam(\"" + sRxnNameFull + "\").KEqCoef(1,2) :";
                            FindReactLineValue( ref sModelSectionList, ref sVariableName, ref sReactVale );
                            if ( !string.IsNullOrEmpty( sReactVale ) )
                            {
                                sVariableVale = "<0> <0>";
                                sBkpLine = "\\ REAC-DATA R-D-REACNO = # REACNAME = ! B = % ? \\ ";
                                sBkpLine = sBkpLine.Replace( "#", nReactNo.ToString() );
                                sBkpLine = sBkpLine.Replace( "!", sRxnNameShort );
                                sBkpLine = sBkpLine.Replace( "%", sReactVale );
                                sBkpLine = sBkpLine.Replace( "?", sVariableVale );
                                //
                                sGlobalReactionList.Add( sBkpLine );
                            }
                            sVariableName = "RxnParam(\"" + sRxnNameFull + "\").KEqCoef(1,3) :";
                            FindReactLineValue( ref sModelSectionList, ref sVariableName, ref sReactVale );
                            if ( !string.IsNullOrEmpty( sReactVale ) )
                            {
                                sVariableVale = "<0> <0>";
                                sBkpLine = "\\ REAC-DATA R-D-REACNO = # REACNAME = ! C = % ? \\ ";
                                sBkpLine = sBkpLine.Replace( "#", nReactNo.ToString() );
                                sBkpLine = sBkpLine.Replace( "!", sRxnNameShort );
                                sBkpLine = sBkpLine.Replace( "%", sReactVale );
                                sBkpLine = sBkpLine.Replace( "?", sVariableVale );
                                //
                                sGlobalReactionList.Add( sBkpLine );
                            }
                            sVariableName = "RxnParam(\"" + sRxnNameFull + "\").KEqCoef(1,4) :";
                            FindReactLineValue( ref sModelSectionList, ref sVariableName, ref sReactVale );
                            if ( !string.IsNullOrEmpty( sReactVale ) )
                            {
                                sVariableVale = "<0> <0>";
                                sBkpLine = "\\ REAC-DATA R-D-REACNO = # REACNAME = ! D = % ? \\ ";
                                sBkpLine = sBkpLine.Replace( "#", nReactNo.ToString() );
                                sBkpLine = sBkpLine.Replace( "!", sRxnNameShort );
                                sBkpLine = sBkpLine.Replace( "%", sReactVale );
                                sBkpLine = sBkpLine.Replace( "?", sVariableVale );
                                //
                                sGlobalReactionList.Add( sBkpLine );
                            }
                        }
                        //
                        bool bReversible = false;
                        sVariableName = "RxnParam(\"" + sRxnNameFull + "\").Reversible :";
                        FindReactLineValue( ref sModelSectionList, ref sVariableName, ref sReactVale );
                        if ( string.IsNullOrEmpty( sReactVale ) )
                        {
                            // A missing Reversible is written as NO; any other text, not only YES,
                            // marks the reaction reversible and is written as read.
                            sReactVale = "NO";
                        }
                        if ( sReactVale != "NO" )
                        {
                            bReversible = true;
                        }
                        //
                        if ( !string.IsNullOrEmpty( sReactVale ) )
                        {
                            sBkpLine = "\\ REAC-DATA R-D-REACNO = # REACNAME = ! REVERSIBLE = % \\ ";
                            sBkpLine = sBkpLine.Replace( "#", nReactNo.ToString() );
                            sBkpLine = sBkpLine.Replace( "!", sRxnNameShort );
                            sBkpLine = sBkpLine.Replace( "%", sReactVale );
                            sGlobalReactionList.Add( sBkpLine );
                        }
                        //
                        if ( bReversible )
                        {
                            sVariableName = "RxnParam(\"" + sRxnNameFull + "\").RevParamCalc :";
                            FindReactLineValue( ref sModelSectionList, ref sVariableName, ref sReactVale );
                            if ( string.IsNullOrEmpty( sReactVale ) )
                            {
                                // A missing RevParamCalc counts as AUTOMATIC and is written as
                                // REV-METH = AUTOMATIC; any value other than AUTOMATIC or
                                // USER-SPECIFIED writes no REV-METH record.
                                sReactVale = "AUTOMATIC";
                            }
                            if ( sReactVale == "AUTOMATIC" )
                            {
                                sBkpLine = "\\ REAC-DATA R-D-REACNO = # REACNAME = ! REV-METH = % \\ ";
                                sBkpLine = sBkpLine.Replace( "#", nReactNo.ToString() );
                                sBkpLine = sBkpLine.Replace( "!", sRxnNameShort );
                                sBkpLine = sBkpLine.Replace( "%", sReactVale );
                                sGlobalReactionList.Add( sBkpLine );
                            }
                            if ( sReactVale == "USER-SPECIFIED" )
                            {
                                sBkpLine = "\\ REAC-DATA R-D-REACNO = # REACNAME = ! REV-METH = % \\ ";
                                sBkpLine = sBkpLine.Replace( "#", nReactNo.ToString() );
                                sBkpLine = sBkpLine.Replace( "!", sRxnNameShort );
                                // USER-SPECIFIED is written as the quoted "USER-SPEC", and is
                                // followed by the driving-force coefficients read from
                                // PowerLaw(1).
                                sBkpLine = sBkpLine.Replace( "%", "\"USER-SPEC\"" );
                                sGlobalReactionList.Add( sBkpLine );
                                //
                                sVariableName = "RxnParam(\"" + sRxnNameFull + "\").PowerLaw(1).Af :";
                                // Forward coefficients Af, Bf, Cf and Df go to DFORCE-EQ-1 as
                                // DF1-A through DF1-D, each only when found.
                                FindReactLineValue( ref sModelSectionList, ref sVariableName, ref sReactVale );
                                if ( !string.IsNullOrEmpty( sReactVale ) )
                                {
                                    sBkpLine = "\\ DFORCE-EQ-1 REACNO-DF1 = # DF1-A = ! <0> <0> \\ ";
                                    sBkpLine = sBkpLine.Replace( "#", nReactNo.ToString() );
                                    sBkpLine = sBkpLine.Replace( "!", sReactVale );
                                    sGlobalReactionList.Add( sBkpLine );
                                }
                                sVariableName = "RxnParam(\"" + sRxnNameFull + "\").PowerLaw(1).Bf :";
                                FindReactLineValue( ref sModelSectionList, ref sVariableName, ref sReactVale );
                                if ( !string.IsNullOrEmpty( sReactVale ) )
                                {
                                    sBkpLine = "\\ DFORCE-EQ-1 REACNO-DF1 = # DF1-B = ! <0> <0> \\ ";
                                    sBkpLine = sBkpLine.Replace( "#", nReactNo.ToString() );
                                    sBkpLine = sBkpLine.Replace( "!", sReactVale );
                                    sGlobalReactionList.Add( sBkpLine );
                                }
                                sVariableName = "RxnParam(\"" + sRxnNameFull + "\").PowerLaw(1).Cf :";
                                FindReactLineValue( ref sModelSectionList, ref sVariableName, ref sReactVale );
                                if ( !string.IsNullOrEmpty( sReactVale ) )
                                {
                                    sBkpLine = "\\ DFORCE-EQ-1 REACNO-DF1 = # DF1-C = ! <0> <0> \\ ";
                                    sBkpLine = sBkpLine.Replace( "#", nReactNo.ToString() );
                                    sBkpLine = sBkpLine.Replace( "!", sReactVale );
                                    sGlobalReactionList.Add( sBkpLine );
                                }
                                sVariableName = "RxnParam(\"" + sRxnNameFull + "\").PowerLaw(1).Df :";
                                FindReactLineValue( ref sModelSectionList, ref sVariableName, ref sReactVale );
                                if ( !string.IsNullOrEmpty( sReactVale ) )
                                {
                                    sBkpLine = "\\ DFORCE-EQ-1 REACNO-DF1 = # DF1-D = ! <0> <0> \\ ";
                                    sBkpLine = sBkpLine.Replace( "#", nReactNo.ToString() );
                                    sBkpLine = sBkpLine.Replace( "!", sReactVale );
                                    sGlobalReactionList.Add( sBkpLine );
                                }
                                sVariableName = "RxnParam(\"" + sRxnNameFull + "\").PowerLaw(1).Ar :";
                                // Reverse coefficients Ar, Br, Cr and Dr go to DFORCE-EQ-2 as
                                // DF2-A through DF2-D, each only when found.
                                FindReactLineValue( ref sModelSectionList, ref sVariableName, ref sReactVale );
                                if ( !string.IsNullOrEmpty( sReactVale ) )
                                {
                                    sBkpLine = "\\ DFORCE-EQ-2 REACNO-DF2 = # DF2-A = ! <0> <0> \\ ";
                                    sBkpLine = sBkpLine.Replace( "#", nReactNo.ToString() );
                                    sBkpLine = sBkpLine.Replace( "!", sReactVale );
                                    sGlobalReactionList.Add( sBkpLine );
                                }
                                sVariableName = "RxnParam(\"" + sRxnNameFull + "\").PowerLaw(1).Br :";
                                FindReactLineValue( ref sModelSectionList, ref sVariableName, ref sReactVale );
                                if ( !string.IsNullOrEmpty( sReactVale ) )
                                {
                                    sBkpLine = "\\ DFORCE-EQ-2 REACNO-DF2 = # DF2-B = ! <0> <0> \\ ";
                                    sBkpLine = sBkpLine.Replace( "#", nReactNo.ToString() );
                                    sBkpLine = sBkpLine.Replace( "!", sReactVale );
                                    sGlobalReactionList.Add( sBkpLine );
                                }
                                sVariableName = "RxnParam(\"" + sRxnNameFull + "\").PowerLaw(1).Cr :";
                                FindReactLineValue( ref sModelSectionList, ref sVariableName, ref sReactVale );
                                if ( !string.IsNullOrEmpty( sReactVale ) )
                                {
                                    sBkpLine = "\\ DFORCE-EQ-2 REACNO-DF2 = # DF2-C = ! <0> <0> \\ ";
                                    sBkpLine = sBkpLine.Replace( "#", nReactNo.ToString() );
                                    sBkpLine = sBkpLine.Replace( "!", sReactVale );
                                    sGlobalReactionList.Add( sBkpLine );
                                }
                                sVariableName = "RxnParam(\"" + sRxnNameFull + "\").PowerLaw(1).Dr :";
                                FindReactLineValue( ref sModelSectionList, ref sVariableName, ref sReactVale );
                                if ( !string.IsNullOrEmpty( sReactVale ) )
                                {
                                    sBkpLine = "\\ DFORCE-EQ-2 REACNO-DF2 = # DF2-D = ! <0> <0> \\ ";
                                    sBkpLine = sBkpLine.Replace( "#", nReactNo.ToString() );
                                    sBkpLine = sBkpLine.Replace( "!", sReactVale );
                                    sGlobalReactionList.Add( sBkpLine );
                                }
                            }
                        }
                        //
                        sVariableName = "RxnParam(\"" + sRxnNameFull + "\").Pre_exp :";
                        FindReactLineValue( ref sModelSectionList, ref sVariableName, ref sReactVale );
                        // The pre-exponential factor is written only when found, followed by the
                        // fixed <0> <0> suffix.
                        if ( !string.IsNullOrEmpty( sReactVale ) )
                        {
                            sVariableVale = "<0> <0>";
                            //
                            sBkpLine = "\\ REAC-DATA R-D-REACNO = # REACNAME = ! PRE-EXP = % ? \\ ";
                            sBkpLine = sBkpLine.Replace( "#", nReactNo.ToString() );
                            sBkpLine = sBkpLine.Replace( "!", sRxnNameShort );
                            sBkpLine = sBkpLine.Replace( "%", sReactVale );
                            sBkpLine = sBkpLine.Replace( "?", sVariableVale );
                            //
                            sGlobalReactionList.Add( sBkpLine );
                        }
                        //
                        sVariableName = "RxnParam(\"" + sRxnNameFull + "\").Act_Energy :";
                        FindReactLineValue( ref sModelSectionList, ref sVariableName, ref sReactVale );
                        if ( !string.IsNullOrEmpty( sReactVale ) )
                        {
                            // The activation energy is followed by the MolarEnthalpy unit text
                            // that GetRowCol returns, trimmed; the record is written only when a
                            // value is found.
                            sVariableVale = GetRowCol( "MolarEnthalpy" );
                            sVariableVale = sVariableVale.Trim();
                            //
                            sBkpLine = "\\ REAC-DATA R-D-REACNO = # REACNAME = ! ACT-ENERGY = % ? \\ ";
                            sBkpLine = sBkpLine.Replace( "#", nReactNo.ToString() );
                            sBkpLine = sBkpLine.Replace( "!", sRxnNameShort );
                            sBkpLine = sBkpLine.Replace( "%", sReactVale );
                            sBkpLine = sBkpLine.Replace( "?", sVariableVale );
                            //
                            sGlobalReactionList.Add( sBkpLine );
                        }
                        //
                        sVariableName = "RxnParam(\"" + sRxnNameFull + "\").Phase :";
                        FindReactLineValue( ref sModelSectionList, ref sVariableName, ref sReactVale );
                        if ( string.IsNullOrEmpty( sReactVale ) )
                        {
                            // A missing Phase counts as LIQUID, so the PHASE record is written for
                            // every reaction; a value that sDicReatPhase does not contain is
                            // written as LIQUID.
                            sReactVale = "LIQUID";
                        }
                        if ( !string.IsNullOrEmpty( sReactVale ) )
                        {
                            sBkpLine = "\\ REAC-DATA R-D-REACNO = # REACNAME = ! PHASE = % \\ ";
                            sBkpLine = sBkpLine.Replace( "#", nReactNo.ToString() );
                            sBkpLine = sBkpLine.Replace( "!", sRxnNameShort );
                            if ( sDicReatPhase.ContainsKey( sReactVale ) )
                            {
                                sBkpLine = sBkpLine.Replace( "%", sDicReatPhase[ sReactVale ] );
                            }
                            else
                            {
                                sBkpLine = sBkpLine.Replace( "%", "LIQUID" );
                            }
                            sGlobalReactionList.Add( sBkpLine );
                        }
                        //
                        sVariableName = "RxnParam(\"" + sRxnNameFull + "\").CBasis :";
                        FindReactLineValue( ref sModelSectionList, ref sVariableName, ref sReactVale );
                        if ( string.IsNullOrEmpty( sReactVale ) )
                        {
                            // A missing CBasis counts as MOLARITY; the value is mapped through
                            // sDicReatCBasis, falling back to MOLARITY, and the text read, not the
                            // mapped one, is what the PARTIAL PRESSURE test below compares.
                            sReactVale = "MOLARITY";
                        }
                        if ( !string.IsNullOrEmpty( sReactVale ) )
                        {
                            sBkpLine = "\\ REAC-DATA R-D-REACNO = # REACNAME = ! R-D-CBASIS = % \\ ";
                            sBkpLine = sBkpLine.Replace( "#", nReactNo.ToString() );
                            sBkpLine = sBkpLine.Replace( "!", sRxnNameShort );
                            if ( sDicReatCBasis.ContainsKey( sReactVale ) )
                            {
                                sBkpLine = sBkpLine.Replace( "%", sDicReatCBasis[ sReactVale ] );
                            }
                            else
                            {
                                sBkpLine = sBkpLine.Replace( "%", "MOLARITY" );
                            }
                            sGlobalReactionList.Add( sBkpLine );
                            //
                            if ( sReactVale == "PARTIAL PRESSURE" )
                            {
                                sVariableName = "RxnParam(\"" + sRxnNameFull + "\").PresUnit :";
                                FindReactLineValue( ref sModelSectionList, ref sVariableName, ref sReactVale );
                                if ( string.IsNullOrEmpty( sReactVale ) )
                                {
                                    // The default pressure unit is already quoted, "N/SQM", the
                                    // same text used as the fallback when sDicReatPresUnit has no
                                    // entry for the value read.
                                    sReactVale = "\"N/SQM\"";
                                }
                                if ( !string.IsNullOrEmpty( sReactVale ) )
                                {
                                    sBkpLine = "\\ REAC-DATA R-D-REACNO = # REACNAME = ! PRES-UNIT = % \\ ";
                                    sBkpLine = sBkpLine.Replace( "#", nReactNo.ToString() );
                                    sBkpLine = sBkpLine.Replace( "!", sRxnNameShort );
                                    if ( sDicReatPresUnit.ContainsKey( sReactVale ) )
                                    {
                                        sBkpLine = sBkpLine.Replace( "%", sDicReatPresUnit[ sReactVale ] );
                                    }
                                    else
                                    {
                                        sBkpLine = sBkpLine.Replace( "%", "\"N/SQM\"" );
                                    }
                                    sGlobalReactionList.Add( sBkpLine );
                                }
                            }
                        }
                        //
                        sVariableName = "RxnParam(\"" + sRxnNameFull + "\").RBasis :";
                        FindReactLineValue( ref sModelSectionList, ref sVariableName, ref sReactVale );
                        if ( string.IsNullOrEmpty( sReactVale ) )
                        {
                            // A missing RBasis counts as REAC-VOL; the value is wrapped in quotes
                            // before it is written, so the tests below compare against the quoted
                            // forms, for example CAT-WT read becomes "CAT-WT".
                            sReactVale = "REAC-VOL";
                        }
                        if ( !string.IsNullOrEmpty( sReactVale ) )
                        {
                            sBkpLine = "\\ REAC-DATA R-D-REACNO = # REACNAME = ! R-D-RBASIS = % \\ ";
                            sBkpLine = sBkpLine.Replace( "#", nReactNo.ToString() );
                            sBkpLine = sBkpLine.Replace( "!", sRxnNameShort );
                            sReactVale = "\"" + sReactVale + "\"";
                            sBkpLine = sBkpLine.Replace( "%", sReactVale );
                            sGlobalReactionList.Add( sBkpLine );
                            //
                            if ( sReactVale == "\"REAC-VOL\"" )
                            {
                                sVariableName = "RxnParam(\"" + sRxnNameFull + "\").RateUnitVol :";
                                FindReactLineValue( ref sModelSectionList, ref sVariableName, ref sReactVale );
                                if ( string.IsNullOrEmpty( sReactVale ) )
                                {
                                    // For the REAC-VOL basis a missing RateUnitVol becomes
                                    // KMOL/CUM-S, which is then quoted as "KMOL/CUM-S" in the
                                    // RATE-UNITV record.
                                    sReactVale = "KMOL/CUM-S";
                                }
                                if ( !string.IsNullOrEmpty( sReactVale ) )
                                {
                                    sBkpLine = "\\ REAC-DATA R-D-REACNO = # REACNAME = ! RATE-UNITV = % \\ ";
                                    sBkpLine = sBkpLine.Replace( "#", nReactNo.ToString() );
                                    sBkpLine = sBkpLine.Replace( "!", sRxnNameShort );
                                    sReactVale = "\"" + sReactVale + "\"";
                                    sBkpLine = sBkpLine.Replace( "%", sReactVale );
                                    sGlobalReactionList.Add( sBkpLine );
                                }
                            }
                            //
                            if ( sReactVale == "\"CAT-WT\"" )
                            {
                                sVariableName = "RxnParam(\"" + sRxnNameFull + "\").RateUnitCatWt :";
                                FindReactLineValue( ref sModelSectionList, ref sVariableName, ref sReactVale );
                                if ( string.IsNullOrEmpty( sReactVale ) )
                                {
                                    // For the CAT-WT basis a missing RateUnitCatWt becomes
                                    // KMOL/KG-S, quoted in the RATE-UNITC record.
                                    sReactVale = "KMOL/KG-S";
                                }
                                if ( !string.IsNullOrEmpty( sReactVale ) )
                                {
                                    sBkpLine = "\\ REAC-DATA R-D-REACNO = # REACNAME = ! RATE-UNITC = % \\ ";
                                    sBkpLine = sBkpLine.Replace( "#", nReactNo.ToString() );
                                    sBkpLine = sBkpLine.Replace( "!", sRxnNameShort );
                                    sReactVale = "\"" + sReactVale + "\"";
                                    sBkpLine = sBkpLine.Replace( "%", sReactVale );
                                    sGlobalReactionList.Add( sBkpLine );
                                }
                            }
                        }
                        //
                        sVariableName = "RxnParam(\"" + sRxnNameFull + "\").Temp_exp :";
                        FindReactLineValue( ref sModelSectionList, ref sVariableName, ref sReactVale );
                        if ( string.IsNullOrEmpty( sReactVale ) )
                        {
                            // A missing temperature exponent is written as 0., so a T-EXP record
                            // is written for every reaction.
                            sReactVale = "0.";
                        }
                        //
                        if ( !string.IsNullOrEmpty( sReactVale ) )
                        {
                            sBkpLine = "\\ REAC-DATA R-D-REACNO = # REACNAME = ! T-EXP = % <0> <0> \\ ";
                            sBkpLine = sBkpLine.Replace( "#", nReactNo.ToString() );
                            sBkpLine = sBkpLine.Replace( "!", sRxnNameShort );
                            sBkpLine = sBkpLine.Replace( "%", sReactVale );
                            //
                            sGlobalReactionList.Add( sBkpLine );
                        }
                        //
                        sVariableName = "RxnParam(\"" + sRxnNameFull + "\").KMethod :";
                        FindReactLineValue( ref sModelSectionList, ref sVariableName, ref sReactVale );
                        // Only KMethod REFERENCE writes T-REF; a missing Tref counts as 0. and is
                        // followed by the Temperature unit text that GetRowCol returns, trimmed.
                        if ( sReactVale == "REFERENCE" )
                        {
                            sVariableName = "RxnParam(\"" + sRxnNameFull + "\").Tref :";
                            FindReactLineValue( ref sModelSectionList, ref sVariableName, ref sReactVale );
                            if ( string.IsNullOrEmpty( sReactVale ) )
                            {
                                sReactVale = "0.";
                            }
                            if ( !string.IsNullOrEmpty( sReactVale ) )
                            {
                                sVariableVale = GetRowCol( "Temperature" );
                                sVariableVale = sVariableVale.Trim();
                                //
                                sBkpLine = "\\ REAC-DATA R-D-REACNO = # REACNAME = ! T-REF = % ? \\ ";
                                sBkpLine = sBkpLine.Replace( "#", nReactNo.ToString() );
                                sBkpLine = sBkpLine.Replace( "!", sRxnNameShort );
                                sBkpLine = sBkpLine.Replace( "%", sReactVale );
                                sBkpLine = sBkpLine.Replace( "?", sVariableVale );
                                //
                                sGlobalReactionList.Add( sBkpLine );
                            }
                        }
                        //
                        // get the coeff and subs of the compound
                        //
                        sDicNameCoef.Clear();
                        //
                        FindReactDicCompNameCoef( ref sDicNameCoef, ref sStoichList, sRxnNameFull );
                        //
                        //
                        foreach ( KeyValuePair<string, double> pair2 in sDicNameCoef )
                        {
                            // sDicNameCoef was cleared and refilled just above from this model's
                            // stoichiometry lines for this reaction alone. Negative coefficients
                            // go to STOIC records, while zero and positive ones go to STOIC1
                            // records; for example A at -1 gives STOIC ... COEF = -1 and B at 2
                            // gives STOIC1 ... COEF1 = 2.
                            string sOneComp = pair2.Key;
                            // The coefficient is written as read, so -0.5 stays -0.5.
                            double dCoeff = pair2.Value;
                            if ( dCoeff < 0 )
                            {
                                sBkpLine = "\\ STOIC REACNO = # STOIC-CID = ? STOIC-SUBS = MIXED COEF = ! <0> <0> \\ ";
                                sBkpLine = sBkpLine.Replace( "#", nReactNo.ToString() );
                                sBkpLine = sBkpLine.Replace( "?", sOneComp );
                                sBkpLine = sBkpLine.Replace( "!", dCoeff.ToString() );
                                sGlobalReactionList.Add( sBkpLine );
                                //
                                sVariableName = "RxnParam(\"" + sRxnNameFull + "\").Exponent(" + sOneComp + ") :";
                                // The forward exponent key uses the component exactly as stored in
                                // sDicNameCoef and is written as EXPONENT only when found.
                                FindReactLineValue( ref sModelSectionList, ref sVariableName, ref sReactVale );
                                if ( !string.IsNullOrEmpty( sReactVale ) )
                                {
                                    sBkpLine = "\\ STOIC REACNO = # STOIC-CID = ? EXPONENT = ! <0> <0> \\ ";
                                    sBkpLine = sBkpLine.Replace( "#", nReactNo.ToString() );
                                    sBkpLine = sBkpLine.Replace( "?", sOneComp );
                                    sBkpLine = sBkpLine.Replace( "!", sReactVale );
                                    sGlobalReactionList.Add( sBkpLine );
                                }
                                //
                                sVariableName = "RxnParam(\"" + sRxnNameFull + "\").ExponentRev(" + sOneComp + ") :";
                                // ExponentRev is written as EXPON for this component, only when
                                // found.
                                FindReactLineValue( ref sModelSectionList, ref sVariableName, ref sReactVale );
                                if ( !string.IsNullOrEmpty( sReactVale ) )
                                {
                                    sBkpLine = "\\ STOIC REACNO = # STOIC-CID = ? EXPON = ! <0> <0> \\ ";
                                    sBkpLine = sBkpLine.Replace( "#", nReactNo.ToString() );
                                    sBkpLine = sBkpLine.Replace( "?", sOneComp );
                                    sBkpLine = sBkpLine.Replace( "!", sReactVale );
                                    sGlobalReactionList.Add( sBkpLine );
                                }
                            }
                            else
                            {
                                sBkpLine = "\\ STOIC1 REACNO1 = # STOIC-CID1 = ? STOIC-SUBS1 = MIXED COEF1 = ! <0> <0> \\ ";
                                sBkpLine = sBkpLine.Replace( "#", nReactNo.ToString() );
                                sBkpLine = sBkpLine.Replace( "?", sOneComp );
                                sBkpLine = sBkpLine.Replace( "!", dCoeff.ToString() );
                                sGlobalReactionList.Add( sBkpLine );
                                //
                                sVariableName = "RxnParam(\"" + sRxnNameFull + "\").Exponent(" + sOneComp + ") :";
                                // Same pair of lookups for a non-negative coefficient, written
                                // with the numbered field names EXPONENT1 and EXPON1.
                                FindReactLineValue( ref sModelSectionList, ref sVariableName, ref sReactVale );
                                if ( !string.IsNullOrEmpty( sReactVale ) )
                                {
                                    sBkpLine = "\\ STOIC1 REACNO1 = # STOIC-CID1 = ? EXPONENT1 = ! <0> <0> \\ ";
                                    sBkpLine = sBkpLine.Replace( "#", nReactNo.ToString() );
                                    sBkpLine = sBkpLine.Replace( "?", sOneComp );
                                    sBkpLine = sBkpLine.Replace( "!", sReactVale );
                                    sGlobalReactionList.Add( sBkpLine );
                                }
                                sVariableName = "RxnParam(\"" + sRxnNameFull + "\").ExponentRev(" + sOneComp + ") :";
                                FindReactLineValue( ref sModelSectionList, ref sVariableName, ref sReactVale );
                                if ( !string.IsNullOrEmpty( sReactVale ) )
                                {
                                    sBkpLine = "\\ STOIC1 REACNO1 = # STOIC-CID1 = ? EXPON1 = ! <0> <0> \\ ";
                                    sBkpLine = sBkpLine.Replace( "#", nReactNo.ToString() );
                                    sBkpLine = sBkpLine.Replace( "?", sOneComp );
                                    sBkpLine = sBkpLine.Replace( "!", sReactVale );
                                    sGlobalReactionList.Add( sBkpLine );
                                }
                            }
                        }
                        //
                        nReactNo++;
                    }
                }
            }

            // Also reached when there are no reaction lines and the mode is POT ONLY, in which
            // case neither list receives anything.
            return;
        }

	}
}
