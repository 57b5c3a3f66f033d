/*
 * Turns the column-internals entries found among the upper-cased input lines into INTERNALS
 * records appended to the output block list. FixColInternals first decides which section numbers
 * exist: from the InternalsSec list, from InternalsSections(N).Internals lines, or from the
 * pressure-holdup rule. It then gives each section one of four types: TRAY, PACKING, VENDOR-PACK
 * or VENDOR-TRAY. For every kept section it appends, in order, a header line, the two bounding
 * stage lines and the parameter lines for that type, most of them built on one shared prefix
 * carrying the renumbered section index. Values come from FindVariableLine, FindLineVal,
 * GetInternalsVar and the ATTPSR lookups, and each default or unsupported value is reported as a
 * text entry in lstMsgBox.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Markup;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using Microsoft.Win32;
using MessageBox = System.Windows.MessageBox;

using System.Windows.Forms;

namespace ConvBspfToBkp
{
    public partial class MainWindow : Window
    {

        /// <summary>
        /// The method only appends to sGlobalBlockList and never removes from it. Lookups against
        /// sVariableListUpp use upper-cased keys with string.Contains, which is case-sensitive, so
        /// an entry is found only when the stored line has the same upper-case spelling. The method
        /// logs notes to lstMsgBox as it goes. When no section can be established it returns before
        /// writing anything, so the output list is left unchanged.
        /// </summary>
        private void FixColInternals(ref List<string> sVariableListUpp, ref List<string> sGlobalBlockList)
        {
            // Выделение информации по колонне


            string sEndStage = "";
            string sStartStage = "";
            string sNStages = "";
            // sStartStage and sEndStage are later used as the stage bounds of a section when its StartStage or
            // EndStage line is missing or blank. sNStages only feeds the "at least 3 stages" test
            // further down.
            GetNStageESN(ref sVariableListUpp, ref sEndStage, ref sStartStage, ref sNStages);
            // iNStages stays 0 when sNStages is empty or is not an integer. That makes the later
            // stage-count test fail, so in that case no default section can come from the
            // pressure-holdup rule.
            int iNStages = 0;
            int.TryParse(sNStages, out iNStages);



            // iCount is read once and used by the two full scans of sVariableListUpp that follow;
            // neither scan changes the list.
            int iCount = sVariableListUpp.Count;

            //InternalsSec :[3, 6: 14]
            string stage1 = "InternalsSec :";
            // Every key is upper-cased before it is searched for, so that the case-sensitive
            // Contains can match the upper-case lines. The same ToUpper step follows each key
            // built below.
            stage1 = stage1.ToUpper();
            string sInternalsSec = "";
            int iInternalCount = 0;
            // Only the first line containing the key is used; any later InternalsSec line is
            // ignored.
            for (int i = 0; i < iCount; i++)
            {
                if (sVariableListUpp[i].Contains(stage1))
                {
                    sInternalsSec = sVariableListUpp[i];
                    break;
                }
            }

            List<string> InternalsSectionsList = new List<string>();

            // With no InternalsSec line, iInternalCount stays 0. The default-section test further
            // down relies on this to tell an absent list from a present one.
            if (string.IsNullOrEmpty(sInternalsSec))
            {
                iInternalCount = 0;
            }
            else
            {

                // Worked example with the sample '[3, 6: 14]'. Removing the key and trimming the
                // brackets leaves '3, 6: 14', and Split gives '3' and ' 6: 14', so iInternalCount
                // is 2. The first entry adds '3' and the second, a range, adds 6 through 14,
                // leaving ten section numbers in InternalsSectionsList.
                sInternalsSec = sInternalsSec.Replace(stage1, "");
                string[] val1 = sInternalsSec.Trim().TrimStart('[').TrimEnd(']').Trim().Split(',');
                // Split always returns at least one element, so iInternalCount is at least 1
                // whenever the line exists. Even an empty list '[]' yields one entry, an empty
                // section name.
                iInternalCount = val1.Length;

                if (iInternalCount > 0)
                {

                    for (int i = 0; i < iInternalCount; i++)
                    {
                        // Each entry is trimmed here so that the colon test and the plain-entry
                        // branch both see the value without the spaces that follow each comma.
                        val1[i] = val1[i].Trim();

                        if (val1[i].Contains(':'))
                        {
                            // Only an entry with exactly one colon splits into two parts and forms
                            // a range. An entry with more colons matches none of the branches and
                            // adds nothing.
                            string[] val2 = val1[i].Split(':');
                            if (val2.Length == 1)
                            {
                                InternalsSectionsList.Add(val2[0]);
                            } else if  (val2.Length == 2)
                            {

                                val2[0] = val2[0].Trim();
                                val2[1] = val2[1].Trim();

                                int val20 = 0;
                                int val21 = 0;


                                string sval20 = val2[0];
                                bool bval20 = int.TryParse(sval20, out val20);

                                string sval21 = val2[1];
                                bool bval21 = int.TryParse(sval21, out val21);

                                // When both ends are integers, every integer from the first to the
                                // second inclusive is added, so '6:14' gives nine entries. A
                                // reversed range such as '14:6' adds none because the loop
                                // condition fails at once.
                                if (bval20 && bval21)
                                {
                                    for (int j = val20; j <= val21; j++)
                                    {
                                        // Numbers are re-rendered with ToString, so an end written
                                        // as '06' is stored as '6'. The stored form is what the
                                        // per-section keys are built from.
                                        InternalsSectionsList.Add(j.ToString());
                                    }

                                }
                                else if (bval20 && !(bval21))
                                {
                                    // Only the start parses, so the range collapses to that single
                                    // start text.
                                    InternalsSectionsList.Add(sval20);
                                }
                                else if (!(bval20))
                                {
                                    // Only the end parses, so the end text alone is kept. When
                                    // neither end parses, the entry is dropped.
                                    if (bval21)
                                    {
                                        InternalsSectionsList.Add(sval21);
                                    }
                                }




                            }
                        }
                        else
                        {
                            // A plain entry is kept verbatim without any check that it is numeric,
                            // so any text between commas becomes a section name used in the keys
                            // below.
                            InternalsSectionsList.Add(val1[i]);
                        }

                    }


                }
            }

            // InternalsSectionsCount is fixed here, before the default entry below is added, so
            // that entry never counts. While the count stays 0 the main section loop does not run,
            // and the later fallbacks decide what is emitted.
            int InternalsSectionsCount = InternalsSectionsList.Count;

            if ((iInternalCount == 0) && (InternalsSectionsCount == 0))
            {
                // This runs only when there was no InternalsSec line at all. The recovery step
                // below clears this entry again if it finds numbered Internals lines.
                InternalsSectionsList.Add("1");
            }

          

            //InternalsSections( 1).Internals :

            string stage3 = "";
            // This prefix collects every line that belongs to any internals section. All
            // per-section lookups below search only the shorter list sVariableListInternals
            // instead of the full input.
            stage3 = "InternalsSections(";
            stage3 = stage3.ToUpper();

            List<string> sVariableListInternals = new List<string>();

            for (int i = 0; i < iCount; i++)
            {
                if (sVariableListUpp[i].Contains(stage3))
                {
                    sVariableListInternals.Add(sVariableListUpp[i]);
                }
            }

            string sInternalsSections = "";

            // The count of collected section lines bounds every later scan of
            // sVariableListInternals, both inline and through the helper readers.
            int iVariableListInternalsCount = sVariableListInternals.Count;








            // RD #611462 Колонна формируется без Internals при условии отсутствия в cfg-файле соответствующих строк.
            //  
            //если в cfg-файле колонки отсутствуют строки, сообщающие об используемых внутренностях в колонках, то добавить в bkp-файле внутренности колонки по умолчанию (TRAY)


            // RD #611462 - 2.
            // в cfg-файле колонки есть 1 или несколько строк вида "InternalsSections(", но отсутствует строка "InternalsSec :" (то есть присутствует описание внутренностей в колонках, но отсутствует описание секций внутренностей в колонках)
            // Номера секций берутся из строк вида "InternalsSections( N).Internals :"

            if ((InternalsSectionsCount == 0) && (iVariableListInternalsCount > 0))
            {
                List<string> sInternalsTypeLines = new List<string>();
                string stage10 = ").Internals :";
                stage10 = stage10.ToUpper();

                for (int i = 0; i < iVariableListInternalsCount; i++)
                {
                    // Only lines naming the Internals type are used to discover section numbers.
                    // Other per-section keys, such as StartStage or D, never create a section.
                    if (sVariableListInternals[i].Contains(stage10))
                    {
                        sInternalsTypeLines.Add(sVariableListInternals[i]);
                    }
                }

                int iInternalsTypeLinesCount = sInternalsTypeLines.Count;
                if (iInternalsTypeLinesCount > 0)
                {
                    // Clearing drops the default '1' that may have been added above, so the
                    // recovered numbers fully replace it.
                    InternalsSectionsList.Clear();
                    sInternalsSections = "";
                    int iClose = 0;
                    for (int i = 0; i < iInternalsTypeLinesCount; i++)
                    {
                        // Worked example: 'INTERNALSSECTIONS( 2).INTERNALS : "PACKING"' loses its
                        // prefix, the first ')' is found at index 2, Substring keeps ' 2', and
                        // Trim leaves '2'.
                        sInternalsSections = sInternalsTypeLines[i];
                        sInternalsSections = sInternalsSections.Replace(stage3, "");
                        iClose = sInternalsSections.IndexOf(')');
                        // An iClose of 0 means nothing stands before ')', so that line names no
                        // section and is skipped. An iClose of -1, where there is no bracket, is
                        // skipped the same way.
                        if (iClose > 0)
                        {
                            sInternalsSections = sInternalsSections.Substring(0, iClose);
                            sInternalsSections = sInternalsSections.Trim();
                            InternalsSectionsList.Add(sInternalsSections);
                        }
                    }

                    if (InternalsSectionsList.Count > 0)
                    {
                        // Distinct removes repeated section numbers, for example when two
                        // Internals lines exist for one section. The dictionary below therefore
                        // receives each recovered key only once.
                        InternalsSectionsList = InternalsSectionsList.Distinct().ToList();
                    }

                    // The recount lets the main loop below process the recovered numbers.
                    InternalsSectionsCount = InternalsSectionsList.Count;
                }
            }


            // InternalsSectionsFound keeps the accepted sections in processing order, and
            // InternalsSectionsInternalType holds the type for each of them, keyed by the same
            // section text. Every Add to one of these is paired with an Add to the other.
            List<string> InternalsSectionsFound = new List<string>();
            Dictionary<string, string> InternalsSectionsInternalType = new Dictionary<string, string>();

            // Обработка секций интернадов
            for (int i = 0; i < InternalsSectionsCount; i++)
            {
                // Trimming the stored entry normalizes the value used as the dictionary key, in
                // the built keys and in every message.
                InternalsSectionsList[i] = InternalsSectionsList[i].Trim();

                //InternalsSections( 1).Internals :
                stage3 = "InternalsSections(" + InternalsSectionsList[i] + ").Internals :";
                // The key includes the exact section text, so a section named '3' matches only
                // lines carrying '(3).INTERNALS :' after upper-casing.
                stage3 = stage3.ToUpper();

                sInternalsSections = "";
                for (int j = 0; j < iVariableListInternalsCount; j++)
                {
                    // The buffer is reset on every pass. When no line matches, it ends empty and
                    // the TRAY default below applies.
                    sInternalsSections = "";
                    if (sVariableListInternals[j].Contains(stage3))
                    {
                        sInternalsSections = sVariableListInternals[j];
                        break;
                    }

                }

                if (!(string.IsNullOrEmpty(sInternalsSections)))
                {
                    // After the key is removed, surrounding spaces and double quotes are stripped,
                    // so '"VENDOR TRAY"' compares as VENDOR TRAY.
                    sInternalsSections = sInternalsSections.Replace(stage3, "");
                    sInternalsSections = sInternalsSections.Trim();
                    sInternalsSections = sInternalsSections.Trim('"');

                    // TRAY and PACKING are kept as they are, and the two vendor names are
                    // rewritten to the hyphenated forms tested later. A type line with any other
                    // value adds the section to neither collection, so that section produces no
                    // output. A section with no type line at all is handled differently and is
                    // kept.
                    if ((sInternalsSections == "TRAY") || (sInternalsSections == "PACKING"))
                    {
                        InternalsSectionsFound.Add(InternalsSectionsList[i]);
                        InternalsSectionsInternalType.Add(InternalsSectionsList[i], sInternalsSections);
                    }

                    // Разобрать типы внутренностей, которые не только "TRAY" или "PACKING"
                    if ((sInternalsSections == "VENDOR PACKING") || (sInternalsSections == "VENDOR TRAY"))
                    {
                        if (sInternalsSections == "VENDOR PACKING")
                        {
                            // The hyphenated names are the values written after CA-INTERNAL and
                            // compared against sType in the per-type blocks.
                            sInternalsSections = "VENDOR-PACK";
                        }

                        if (sInternalsSections == "VENDOR TRAY")
                        {
                            sInternalsSections = "VENDOR-TRAY";
                        }

                        InternalsSectionsFound.Add(InternalsSectionsList[i]);
                        InternalsSectionsInternalType.Add(InternalsSectionsList[i], sInternalsSections);
                    }




                }
                else
                {
                    // внутренности не найдены
                    // Присваиваем по умолчанию TRAY 
                    string sinternalType1 = "TRAY";
                    InternalsSectionsFound.Add(InternalsSectionsList[i]);
                    InternalsSectionsInternalType.Add(InternalsSectionsList[i], sinternalType1);


                }

            }

            // Рассматриваем случай, когда нет строки "InternalsSec :": 
            //в этом случае надо рассмотреть "PressureHoldups :" - если присутствует "CALCULATED" и кол - во стадий больше или равно 3, то присваивать по умолчанию внутренность TRAY и номер внутренности по умолчанию "1"(иначе пропускаем)


            //PressureHoldups :CALCULATED

            stage3 = "PressureHoldups :";
            stage3 = stage3.ToUpper();

            sInternalsSec = "";
            // The result is read back from sInternalsSec, which was cleared first, so an empty
            // buffer afterwards means no holdup line was found.
            FindVariableLine(ref stage3, ref sVariableListUpp, ref sInternalsSec);

            bool PressureHoldups = false;
            if (!(string.IsNullOrEmpty(sInternalsSec)))
            {



                sInternalsSec = sInternalsSec.Replace(stage3, "");
                sInternalsSec = sInternalsSec.Trim();
                // The flag is set only when the remaining value, with spaces and quotes removed,
                // is exactly CALCULATED.
                if (sInternalsSec.Trim('"') == "CALCULATED")
                {
                    PressureHoldups = true;
                }

            }

            // The count is zero here only when neither the InternalsSec list nor the Internals
            // lines established a section number. A single default section is then created, but
            // only for calculated holdups.
            if (InternalsSectionsCount == 0)
            {
                // (iNStages - 1) >= 2 requires at least 3 stages. With 2 stages, or with an
                // unparsed count of 0, no default section is added and no internals output
                // follows.
                if (PressureHoldups && ((iNStages - 1) >= 2))
                {
                    // Найти возможно первую секцию


                    // значит строк "InternalsSections(" не найдено
                    // Добавляем строку
                    //InternalsSections( 1).Internals : "TRAY"

                    string stage9 = "InternalsSections(";
                    stage9 = stage9.ToUpper();
                    string stage6 = ").Internals :";
                    stage6 = stage6.ToUpper();


                    sInternalsSections = "";
                    for (int i = 0; i < iVariableListInternalsCount; i++)
                    {
                        // Any line carrying both parts of an Internals key is taken, whatever its
                        // section number. The first such line supplies the type for default
                        // section 1.
                        if ((sVariableListInternals[i].Contains(stage9)) && (sVariableListInternals[i].Contains(stage6)))
                        {
                            sInternalsSections = sVariableListInternals[i];
                            break;
                        }

                    }

                    string sFoundType = "TRAY";
                    if (!(string.IsNullOrEmpty(sInternalsSections)))
                    {
                        string sTypeValue = "";
                        // The type is the text after the first colon. In 'INTERNALSSECTIONS(
                        // 1).INTERNALS : "PACKING"' that is PACKING, once spaces and quotes are
                        // trimmed.
                        int iEnd = sInternalsSections.IndexOf(':');
                        if (iEnd > 0)
                        {
                            sTypeValue = sInternalsSections.Substring(iEnd + 1);
                            sTypeValue = sTypeValue.Trim();
                            sTypeValue = sTypeValue.Trim('"');
                        }

                        // Only TRAY or PACKING replaces the TRAY default. Any other text, the two
                        // vendor names included, keeps TRAY and logs that the default was added.
                        if ((sTypeValue == "TRAY") || (sTypeValue == "PACKING"))
                        {
                            sFoundType = sTypeValue;

                        }
                        else
                        {

                            if ((sTypeValue == "VENDOR PACKING") || (sTypeValue == "VENDOR TRAY"))
                            {
                                // тип не определен, значит устанавливаем по умолчанию
                                lstMsgBox.Items.Add("Added default Column Internals(TRAY).");
                            }
                            else
                            {
                                // тип не определен, значит устанавливаем по умолчанию
                                lstMsgBox.Items.Add("Added default Column Internals(TRAY).");
                            }





                        }




                    }


                    // The default section always uses the key '1'. The dictionary is still empty
                    // at this point because the main loop did not run, so this Add cannot meet an
                    // existing key.
                    InternalsSectionsFound.Add("1");
                    InternalsSectionsInternalType.Add("1", sFoundType);


                }
                else
                {
                    // Пропускаем обработку внутренностей
                }
            }

            // Создаем список секций внутренностей
            // Проверяем количество секций
            int InternalsSectionsFoundCount = InternalsSectionsFound.Count;
            // An empty found list together with listed sections means every listed section had a
            // type line with an unrecognized value. Section '1' is then written as TRAY instead.
            // With no sections at all, the method returns before the header line.
            if (InternalsSectionsFoundCount == 0)
            {

                //Случай правильно отработан
                if (InternalsSectionsCount > 0)
                {

                    string sDefaultType = "TRAY";
                    InternalsSectionsFound.Add("1");
                    InternalsSectionsInternalType.Add("1", sDefaultType);
                    // The count is set by hand because InternalsSectionsFoundCount was copied
                    // before this Add.
                    InternalsSectionsFoundCount = 1;



                }
                else
                {
                    // Пропускаем секцию
                    return;
                }



            }


            // Занесение информации для секций внутренностей


            string stg2 = "\\ INTERNALS1 CA-OPTION1 = \"INT-1\" CA-ACTIVE1 = YES \\ ";
            // добавляем строку
            sGlobalBlockList.Add(stg2);

            //\ INTERNALS CA-OPTION = "INT-1" CA-SECNO = # CA-ACTIVE = YES CA-INTERNAL = % \ 

            stg2 = "\\ INTERNALS CA-OPTION = \"INT-1\" CA-SECNO = # ";
            // stg2 is the per-section prefix template, with '#' as the section-number placeholder.
            // stg3 completes the first line of each section, with '%' as the type placeholder.
            string stg3 = "CA-ACTIVE = YES CA-INTERNAL = % ";



            // Начало строки для секции
            string sQstrng_beg = "";

            // Цемент для добавляемых строк
            string stg4 = "";

            // Для выделения данных секции внутренностей
            string sSection = "";

            // холдер внутренностей
            string sType = "";

            string stage7 = "";
            string sStage = "";

            string stage8 = "";

            string sBuff1 = "";

            string stage2 = "";
            string stage4 = "";
            string stage5 = "";
            string sValue = "";
            string sUnit = "";


            double dBuff1 = 0;

            // Sections are written in InternalsSectionsFound order and renumbered by position.
            // Source sections 3 and 6 are written as CA-SECNO 1 and 2, while sSection keeps the
            // source number for key lookups and messages.
            for (int i = 0; i < InternalsSectionsFoundCount; i++)
            {
                // Получить секцию внутренностей для обработки
                sSection = InternalsSectionsFound[i];
                // Each entry in InternalsSectionsFound was added together with its dictionary
                // entry, so this lookup finds a type for every section.
                sType = InternalsSectionsInternalType[sSection];

                // Добавляем
                // для секции внутренностей
                // \ INTERNALS CA-OPTION = "INT-1" CA-SECNO = # CA-ACTIVE = YES CA-INTERNAL = % \
                stg4 = stg2 + stg3 + "\\ ";
                // Worked example for the second section, of type TRAY: the line becomes '\
                // INTERNALS CA-OPTION = "INT-1" CA-SECNO = 2 CA-ACTIVE = YES CA-INTERNAL = TRAY \
                // ', with the type left unquoted.
                stg4 = stg4.Replace("#", (i + 1).ToString());
                stg4 = stg4.Replace("%", sType);

                // добавляем строку
                sGlobalBlockList.Add(stg4);

                // sQstrng_beg is the prefix reused by every later parameter line of this section.
                // Each of those lines adds one parameter after it and ends with a backslash.
                sQstrng_beg = stg2.Replace("#", (i + 1).ToString());

                // Явно указать соприкасающиеся стадии: CA - STAGE1 и CA - STAGE2

                // stage7 - первая стадия
                stage7 = "InternalsSections(" + sSection + ").StartStage :";
                
                stage7 = stage7.ToUpper();

                sStage = "";
                // Получить на какой стадии применять секцию внутренностей
                for (int j = 0; j < iVariableListInternalsCount; j++)
                {
                    // Only the first StartStage line for this section number is used.
                    if (sVariableListInternals[j].Contains(stage7))
                    {
                        sStage = sVariableListInternals[j];
                        break;
                    }
                }

                if (!(string.IsNullOrEmpty(sStage)))
                {
                    // The remaining text is written after CA-STAGE1 as it stands, with any quotes
                    // from the input kept.
                    sStage = sStage.Replace(stage7, "");
                    sStage = sStage.Trim();

                    // A StartStage line with an empty value falls back to sStartStage, the same as a
                    // missing line.
                    if (string.IsNullOrEmpty(sStage))
                    {

                        sStage = sStartStage;

                    }
                }
                else
                {
                    sStage = sStartStage;
                }


                stg4 = sQstrng_beg + "CA-STAGE1 = " + sStage + " \\ ";

                // добавляем строку
                sGlobalBlockList.Add(stg4);

                //stage8 - вторая стадия
                stage8 = "InternalsSections(" + sSection + ").EndStage :";
                
                stage8 = stage8.ToUpper();

                sStage = "";
                // Получить на какой стадии применять секцию внутренностей
                for (int j = 0; j < iVariableListInternalsCount; j++)
                {
                    if (sVariableListInternals[j].Contains(stage8))
                    {
                        sStage = sVariableListInternals[j];
                        break;
                    }
                }

                if (!(string.IsNullOrEmpty(sStage)))
                {
                    // The EndStage line is extracted the same way. Both stage lines are always
                    // written, STAGE1 first and then STAGE2, before any type-specific parameter.
                    sStage = sStage.Replace(stage8, "");
                    sStage = sStage.Trim();

                    if (string.IsNullOrEmpty(sStage))
                    {
                        // EndStage falls back to sEndStage, not to sStartStage.
                        sStage = sEndStage;
                    }
                }
                else
                {
                    sStage = sEndStage;
                }


                stg4 = sQstrng_beg + "CA-STAGE2 = " + sStage + " \\ ";

                // добавляем строку
                sGlobalBlockList.Add(stg4);


                // Специальное заполнение полей для VENDOR PACKING

                if (sType == "VENDOR-PACK")
                {
                    // здесь ставим заглушку о доступности расчета по флуду

                    stg4 = sQstrng_beg + "INT-FLD-CALC = YES \\ ";

                    // добавляем строку
                    sGlobalBlockList.Add(stg4);


                    // CA-PACKTYPE
                    stage2 = "InternalsSections(" + sSection + ").PackType :";
                    // Each of the four packing codes is read as text. An empty result and '0' both
                    // become '0', which the lookup chain below treats as not set.
                    FindLineVal(ref sVariableListInternals, ref stage2, ref sValue);
                    if ((string.IsNullOrEmpty(sValue)) || (sValue == "0"))
                    {
                        sValue = "0";
                    }

                    string sPackType = sValue;

                    // CA-VENDOR
                    stage2 = "InternalsSections(" + sSection + ").PackVndr :";
                    FindLineVal(ref sVariableListInternals, ref stage2, ref sValue);
                    if ((string.IsNullOrEmpty(sValue)) || (sValue == "0"))
                    {
                        sValue = "0";
                    }
                    string sVendor = sValue;

                    // CA-PACK-MAT
                    stage2 = "InternalsSections(" + sSection + ").PackMtrl :";
                    FindLineVal(ref sVariableListInternals, ref stage2, ref sValue);
                    if ((string.IsNullOrEmpty(sValue)) || (sValue == "0"))
                    {
                        sValue = "0";
                    }
                    string sPackMat = sValue;

                    // CA-PACK-SIZE
                    stage2 = "InternalsSections(" + sSection + ").PackDim :";
                    FindLineVal(ref sVariableListInternals, ref stage2, ref sValue);
                    if ((string.IsNullOrEmpty(sValue)) || (sValue == "0"))
                    {
                        sValue = "0";
                    }
                    string sPackdim = sValue;

                    int iPackType = 0;
                    int iVendor = 0;
                    int iPackMat = 0;
                    int iPackdim = 0;


                    // A code that is not an integer is treated as 0, which stops the lookup chain
                    // at that level.
                    if (!(int.TryParse(sPackType, out iPackType)))
                    {
                        iPackType = 0;
                    }
                    if (!(int.TryParse(sVendor, out iVendor)))
                    {
                        iVendor = 0;
                    }
                    if (!(int.TryParse(sPackMat, out iPackMat)))
                    {
                        iPackMat = 0;
                    }
                    if (!(int.TryParse(sPackdim, out iPackdim)))
                    {
                        iPackdim = 0;
                    }

                    string sOutType = "";
                    string sOutVendor = "";
                    string sOutMat = "";
                    string sOutSize = "";

                    // bwarning records that a specific unsupported-combination message was already
                    // logged, so that the generic defaults message further down is not logged as
                    // well.
                    bool bwarning = false;
                    
                    CodeNameDesc_Type packType;
                    // The lookups form a chain in which a return value of 0 is treated as success.
                    // Each later lookup runs only when the previous one succeeded, and it receives
                    // the earlier results by ref: vendor depends on type, material on type and
                    // vendor, and size on all three.
                    if ((iPackType != 0) && (ATTPSR_getPackTypeByCode(iPackType, out packType) == 0))
                    {
                        sOutType = packType.name;

                        CodeNameDesc_Type vendor;
                        // Vendor, material and size need a positive code, while the packing type
                        // only needs a non-zero one.
                        if ((iVendor > 0) && (ATTPSR_getVendorByCode(iVendor, ref packType, out vendor) == 0))
                        {
                            sOutVendor = vendor.name;

                            // обработать случай
                            // \ INTERNALS CA-OPTION = "INT-1" CA-SECNO = 3 CA-ACTIVE = YES CA-INTERNAL = "VENDOR-PACK" CA-STAGE1 = "1X" CA-STAGE2 = "19" INT-FLD-CALC = YES CA-FLOOD-MET = " " CA-PACKTYPE = "CMR" CA-VENDOR = "GLITSCH" CA-PACK-SIZE = "75-35-80" CA-PACK-FAC = <0 1.0E+035 0 0> OPT-CA-HETP = "HETP" CA-PACK-HT = <0 1.0E+035 0 0> CA-HETP = <0 1.0E+035 0 0> CA-CAP-DIAM = " " CA-SKIRT-HT = " " CA-NCAPS = 0 CA-SYSFAC = <85 1. 3 2.> CA-EFF = <0.0 0 3.0 100.0> \ 

                            // Строка в bkp-файле для привязки GLITSCH к рукаву CMR не подходит - обработку данной ошибки делать здесь так как есть sOutVendor

                            if ((sOutType == "CMR") && (sOutVendor == "GLITSCH"))
                            {
                                // For this packing-type and vendor pair the vendor is blanked and
                                // the material code is zeroed, so only CA-PACKTYPE is written. The
                                // two specific messages replace the generic one.
                                bwarning = true;
                                sOutVendor = "";

                                iPackMat = 0;

                                sBuff1 = "For Column Internals \"VENDOR-PACK\" (section " + sSection + ") Packing characteristics \"Vendor\" = \"GLITSCH\" for Packing type = \"CMR\" is not supported.";
                                lstMsgBox.Items.Add(sBuff1);

                                sBuff1 = "For Column Internals \"VENDOR-PACK\" (section " + sSection + ") with Packing type = \"CMR\" all Packing characteristics set up to default.";
                                lstMsgBox.Items.Add(sBuff1);

                            }




                            CodeName_Type mat;
                            // Material is looked up only when a vendor was found, and size only
                            // when a material was found. This matches the nesting of the output
                            // lines below.
                            if ((iPackMat > 0) && (ATTPSR_getMaterialByCode(iPackMat, ref packType, ref vendor, out mat) == 0))
                            {
                                sOutMat = mat.name;

                                CodeName_Type size;
                                if ((iPackdim > 0) && (ATTPSR_getPackSizeByCode(iPackdim, ref packType, ref vendor, ref mat, out size) == 0))
                                {
                                    sOutSize = size.name;
                                }

                            }



                        }



                    }


                    // Output follows the same nesting as the lookups. CA-PACKTYPE comes first,
                    // then CA-VENDOR only with a vendor, CA-PACK-MAT only with a material, and
                    // CA-PACK-SIZE only with a size. Each name is upper-cased and wrapped in
                    // double quotes. The first empty level ends the chain with one message naming
                    // the quoted type.
                    if (!(string.IsNullOrEmpty(sOutType)))
                    {
                        sOutType = sOutType.ToUpper();
                        sOutType = "\"" + sOutType + "\"";

                        stg4 = sQstrng_beg + "CA-PACKTYPE = " + sOutType + " \\ ";

                        // добавляем строку
                        sGlobalBlockList.Add(stg4);

                        if (!(string.IsNullOrEmpty(sOutVendor)))
                        {

                            sOutVendor = sOutVendor.ToUpper();
                            sOutVendor = "\"" + sOutVendor + "\"";

                            stg4 = sQstrng_beg + "CA-VENDOR = " + sOutVendor + " \\ ";

                            // добавляем строку
                            sGlobalBlockList.Add(stg4);

                            if (!(string.IsNullOrEmpty(sOutMat)))
                            {

                                sOutMat = sOutMat.ToUpper();
                                sOutMat = "\"" + sOutMat + "\"";

                                stg4 = sQstrng_beg + "CA-PACK-MAT = " + sOutMat + " \\ ";

                                // добавляем строку
                                sGlobalBlockList.Add(stg4);

                                if (!(string.IsNullOrEmpty(sOutSize)))
                                {

                                    sOutSize = sOutSize.ToUpper();
                                    sOutSize = "\"" + sOutSize + "\"";

                                    stg4 = sQstrng_beg + "CA-PACK-SIZE = " + sOutSize + " \\ ";

                                    // добавляем строку
                                    sGlobalBlockList.Add(stg4);
                                }
                                else
                                {
                                    // Выдать сообщение в il-msg

                                    sBuff1 = "For Column Internals \"VENDOR-PACK\" (section " + sSection + ") packing characteristics: \"Dimention\" set up to default (packing type = " + sOutType + ")";

                                    // At this point type, vendor and material were written but the
                                    // size lookup failed or its code was 0.
                                    lstMsgBox.Items.Add(sBuff1);
                                }

                            }
                            else
                            {
                                // Выдать сообщение в il-msg

                                sBuff1 = "For Column Internals \"VENDOR-PACK\" (section " + sSection + ") packing characteristics: \"Material\" and \"Dimention\" set up to default (packing type = " + sOutType + ")";

                                // Type and vendor were written, but no material resolved, so
                                // neither material nor size appears in the output.
                                lstMsgBox.Items.Add(sBuff1);
                            }

                        }
                        else
                        {

                            // Выдать сообщение в il-msg
                            if (!(bwarning))
                            {
                                sBuff1 = "For Column Internals \"VENDOR-PACK\" (section " + sSection + ") packing characteristics set up to default (packing type = " + sOutType + ")";

                                // When bwarning is set, the vendor was blanked on purpose and its
                                // specific messages are already in lstMsgBox, so this message is
                                // skipped.
                                lstMsgBox.Items.Add(sBuff1);
                            }



                        }

                    }
                    else
                    {
                        // Выдать сообщение в il-msg

                        sBuff1 = "For Column Internals \"VENDOR-PACK\" (section " + sSection + ") packing type and characteristics set up to default (packing type = \"PALL\")";

                        // With no resolved packing type, nothing packing-related is written and
                        // only this message is logged.
                        lstMsgBox.Items.Add(sBuff1);
                    }



                    // Вычисляемые деревья


                    // CA-DIAM
                    sValue = "";
                    stage3 = "InternalsSections(" + sSection + ").D :";

                    stage4 = "Length";
                    stage5 = "1.";
                    // Values read through GetInternalsVar are written as the value text followed
                    // directly by sUnit as the call leaves it, then a closing backslash. stage4
                    // and stage5 travel with the key on every call.
                    GetInternalsVar(ref sVariableListInternals, ref stage3, ref stage4, ref stage5, ref sValue, ref sUnit);

                    // For VENDOR-PACK the diameter is written only when a value comes back. The
                    // TRAY, PACKING and VENDOR-TRAY blocks write it unconditionally.
                    if (!(string.IsNullOrEmpty(sValue)))
                    {
                        sValue = TrancateTo18(sValue);
                        stg4 = sQstrng_beg + "CA-DIAM = " + sValue + sUnit + "\\ ";

                        // добавляем строку
                        sGlobalBlockList.Add(stg4);
                    }

                    // A - CA-PACK-FAC           InternalsSections(1).PackFac : PackingFactor     = 1.E+035
                    sValue = "";
                    stage3 = "InternalsSections(" + sSection + ").PackFac :";
                    stage4 = "PackingFactor";
                    stage5 = "";
                    GetInternalsVar(ref sVariableListInternals, ref stage3, ref stage4, ref stage5, ref sValue, ref sUnit);

                    // The value 1.E+035 is handled as an unset placeholder: it produces a message
                    // instead of a CA-PACK-FAC line. An empty value writes nothing and logs
                    // nothing.
                    if (sValue != "1.E+035")
                    {
                        if (!(string.IsNullOrEmpty(sValue)))
                        {
                            sValue = TrancateTo18(sValue);
                            stg4 = sQstrng_beg + "CA-PACK-FAC = " + sValue + sUnit + "\\ ";

                            // добавляем строку
                            sGlobalBlockList.Add(stg4);
                        }
                    }
                    else
                    {

                        sBuff1 = "Packing factor value set up to default (section " + sSection + ").";

                        lstMsgBox.Items.Add(sBuff1);
                    }




                    // OPT-CA-HETP (CA-HETP)
                    // This option determines whether to use HETP or height to calculate the column packed HETP.
                    // Any value other than HETP is written as HEIGHT.
                    stage2 = "InternalsSections(" + sSection + ").HpOption :";
                    // FindLineVal clears sValue, so a missing HpOption line gives the default below.
                    FindLineVal(ref sVariableListInternals, ref stage2, ref sValue);
                    if (string.IsNullOrEmpty(sValue))
                    {
                        sValue = "Section packed height";
                    }

                    // RD # 605367
                    sValue = sValue.ToUpper();

                    string sHeighttype = "";
                    // Because of the ToUpper above, HETP matches in any letter case.
                    if (sValue == "HETP")
                    {
                        sHeighttype = "HETP";
                    }
                    else
                    {
                        sHeighttype = "HEIGHT";
                    }

                    stg4 = sQstrng_beg + "OPT-CA-HETP = " + sHeighttype + " \\ ";

                    // добавляем строку
                    sGlobalBlockList.Add(stg4);









                    // CA-PACK-HT           InternalsSections(1).Hp :
                    sValue = "";
                    stage3 = "InternalsSections(" + sSection + ").Hp :";

                    stage4 = "Length";


                    // stage5 is not reassigned before this call, so it still holds the empty text
                    // set for PackFac.
                    GetInternalsVar(ref sVariableListInternals, ref stage3, ref stage4, ref stage5, ref sValue, ref sUnit);

                    sValue = TrancateTo18(sValue);

                    if (!(string.IsNullOrEmpty(sValue)))
                    {
                        stg4 = sQstrng_beg + "CA-PACK-HT = " + sValue + sUnit + "\\ ";

                        // добавляем строку
                        sGlobalBlockList.Add(stg4);
                    }
                    // An empty packed height is replaced by 27.6 with its own fixed unit text
                    // instead of sUnit. The message reports that value in metres.
                    if (string.IsNullOrEmpty(sValue))
                    {

                        // RD #608802  В случае проблемы с распознаванием колонки и отсутствии значения Section packed height , устанавливать по умолчанию <17> <1> по заглушке.
                        sValue = "27.6";


                        sValue = TrancateTo18(sValue);

                        string sHeightUnit = " <17> <1> ";
                        stg4 = sQstrng_beg + "CA-PACK-HT = " + sValue + sHeightUnit + "\\ ";

                        // добавляем строку
                        sGlobalBlockList.Add(stg4);

                        sBuff1 = "For Column Internals \"VENDOR-PACK\" (section " + sSection + ") section packed height set up to default (" + sValue + " m).";

                        lstMsgBox.Items.Add(sBuff1);
                    }

                    // CA-HETP           InternalsSections(1).HETP : Length         = 0.342847168084591
                    sValue = "";
                    stage3 = "InternalsSections(" + sSection + ").HETP :";
                    stage4 = "Length";
                    stage5 = "1.";
                    GetInternalsVar(ref sVariableListInternals, ref stage3, ref stage4, ref stage5, ref sValue, ref sUnit);

                    sValue = TrancateTo18(sValue);

                    // CA-HETP is written even when the value comes back empty. The diameter and
                    // capacity lines, by contrast, check for an empty value first.
                    stg4 = sQstrng_beg + "CA-HETP = " + sValue + sUnit + "\\ ";

                    // добавляем строку
                    sGlobalBlockList.Add(stg4);



                    // CA-CS-FLOOD           InternalsSections(1).CapFac : Velocity         = 0.283324441040041;
                    sValue = "";
                    stage3 = "InternalsSections(" + sSection + ").CapFac :";
                    stage4 = "Velocity";
                    stage5 = "";
                    GetInternalsVar(ref sVariableListInternals, ref stage3, ref stage4, ref stage5, ref sValue, ref sUnit);

                    // CA-CS-FLOOD is written only for a non-empty value. There is no placeholder
                    // check here.
                    if (!(string.IsNullOrEmpty(sValue)))
                    {
                        sValue = TrancateTo18(sValue);
                        stg4 = sQstrng_beg + "CA-CS-FLOOD = " + sValue + sUnit + "\\ ";

                        // добавляем строку
                        sGlobalBlockList.Add(stg4);
                    }

                    // CA-SYSFAC
                    sValue = "";
                    stage3 = "InternalsSections(" + sSection + ").FoamFac :";
                    stage4 = "";
                    stage5 = "1.";
                    GetInternalsVar(ref sVariableListInternals, ref stage3, ref stage4, ref stage5, ref sValue, ref sUnit);

                    // The unit returned by the call is discarded. CA-SYSFAC always carries the
                    // fixed ' <0> <0> ' text and is written even for an empty value.
                    sUnit = " <0> <0> ";
                    sValue = TrancateTo18(sValue);
                    stg4 = sQstrng_beg + "CA-SYSFAC = " + sValue + sUnit + "\\ ";

                    // добавляем строку
                    sGlobalBlockList.Add(stg4);

                    //RD #601425 Корректный аддитивный параметр CA - SYSFAC следует добавлять всегда для VENDOR - PACKING

                    Dictionary<string, string> pDropMeth_bkp = new Dictionary<string, string>()
                    {
                        { "0","" },
                        { "20","NO" },
                        { "10","\"ECKERT\"" },
                        { "16","\"GPDC-85\"" },
                        { "15","NO" },
                        { "18","\"ROBBINS\"" },
                        { "17","WALLIS" },
                        { "13","STICHLM" },
                        { "19","WALLIS" }
                    };


                    // CA-DPMETH
                    stage2 = "InternalsSections(" + sSection + ").PDropMeth :";
                    FindLineVal(ref sVariableListInternals, ref stage2, ref sValue);
                    // Code 0 or an empty value means no method. Then no CA-DPMETH line is written,
                    // and a message says the preferable method applies.
                    if ((string.IsNullOrEmpty(sValue)) || (sValue == "0"))
                    {
                        sValue = "";
                    }

                    if (!(string.IsNullOrEmpty(sValue)))
                    {
                        // 20 - "BILLET-99" - не поддерживается
                        // 10 - "ECKERT" - сохранение ECKERT
                        // 16 - "GPDC-85" - сохранение GPDC-85
                        // 15 - "RASCHIG" - не поддерживается
                        // 18 - "ROBBINS" - сохранение ROBBINS           

                        // 17 - "SLE" - замена на WALLIS
                        // 19 - "WALLIS-ASPEN" - замена на WALLIS
                        // 13 - "STICHLM" - сохраняется STICHLM
                        // 0 -  удаляем параметр CA-DPMETH (не даем значение)       


                        if ((sValue == "20") || (sValue == "15"))
                        {
                            string sTemp = "";
                            if (sValue == "20")
                            {
                                sTemp = "\"BILLET-99\"";
                            }
                            if (sValue == "15")
                            {
                                sTemp = "\"RASCHIG\"";
                            }


                            // RD #619815 Для VENDOR PACK В il - файл выводить сообщение о неподдерживаемом методе

                            sBuff1 = "For Column Internals \"VENDOR-PACK\" (section " + sSection + ") pressure drop calculation method " + sTemp + " is not supported.";
                            lstMsgBox.Items.Add(sBuff1);



                        }
                        else
                        {
                            // Codes outside the map, such as 11, produce neither a line nor a
                            // message. Mapped values are written exactly as the map holds them.
                            if (pDropMeth_bkp.ContainsKey(sValue))
                            {

                                string sTemp1 = pDropMeth_bkp[sValue];
                                stg4 = sQstrng_beg + "CA-DPMETH = " + sTemp1 + " \\ ";

                                // добавляем строку
                                sGlobalBlockList.Add(stg4);

                                // Codes 17 and 19 map to the same value. The line is written
                                // first, and then two messages explain the substitution.
                                if (sValue == "17")
                                {
                                    // Добавляем сообщение, если метод SLE

                                    sBuff1 = "For Column Internals \"VENDOR-PACK\" (section " + sSection + ") pressure drop calculation method \"SLE\" is not supported.";
                                    lstMsgBox.Items.Add(sBuff1);

                                    sBuff1 = "For Column Internals \"VENDOR-PACK\" (section " + sSection + ") pressure drop calculation method \"SLE\" is replaced on method \"WALLIS\".";
                                    lstMsgBox.Items.Add(sBuff1);
                                }

                                if (sValue == "19")
                                {
                                    // Добавляем сообщение, если метод WALLIS-ASPEN

                                    sBuff1 = "For Column Internals \"VENDOR-PACK\" (section " + sSection + ") pressure drop calculation method \"WALLIS-ASPEN\" is not supported.";
                                    lstMsgBox.Items.Add(sBuff1);

                                    sBuff1 = "For Column Internals \"VENDOR-PACK\" (section " + sSection + ") pressure drop calculation method \"WALLIS-ASPEN\" is replaced on method \"WALLIS\".";
                                    lstMsgBox.Items.Add(sBuff1);
                                }



                            }
                        }

                    }
                    else
                    {
                        // значит не определено - сообщаем, что будет установлен предпочитаемый тип метода

                        sBuff1 = "For Column Internals \"VENDOR-PACK\" (section " + sSection + ") pressure drop calculation method will be set up to preferable method (or empty).";
                        lstMsgBox.Items.Add(sBuff1);

                    }


                    // CA-SPAREA
                    sValue = "";
                    stage3 = "InternalsSections(" + sSection + ").PackSpSurf :";
                    stage4 = "SpecificSurfaceVol";
                    stage5 = "";
                    GetInternalsVar(ref sVariableListInternals, ref stage3, ref stage4, ref stage5, ref sValue, ref sUnit);


                    // RD 608449 - 3 InternalsSections(3).PackSpSurf : SpecificSurfaceVol = 1.E + 035 , расчетный параметр (заглушка = 1.E + 035) - для этого случая выдавать пользователю сообщение в il-msg и не выводить данный параметр в bkp-файл
                    if (sValue != "1.E+035")
                    {
                        // An empty surface area writes nothing and logs nothing. Only the
                        // placeholder value triggers the message.
                        if (!(string.IsNullOrEmpty(sValue)))
                        {
                            sValue = TrancateTo18(sValue);
                            stg4 = sQstrng_beg + "CA-SPAREA = " + sValue + sUnit + "\\ ";

                            // добавляем строку
                            sGlobalBlockList.Add(stg4);
                        }
                    }
                    else
                    {

                        sBuff1 = "Surface area value set up to default (section " + sSection + ").";

                        lstMsgBox.Items.Add(sBuff1);
                    }



                    // CA-VOIDFR

                    // #597124 - требуется делать обработку параметра с заглушкой

                    // Выдавать в il - файл сообщение с указанием № секции в базе
                    //  “Void fraction value set up to default (section #).”

                    // if not defined => default = 0.94
                    sValue = "";
                    stage3 = "InternalsSections(" + sSection + ").VoidFrac :";
                    stage4 = "";
                    stage5 = "0.94";
                    GetInternalsVar(ref sVariableListInternals, ref stage3, ref stage4, ref stage5, ref sValue, ref sUnit);

                    // The unit is fixed before the test, so the value from the file and the 0.94
                    // default both use ' <0> <0> '.
                    sUnit = " <0> <0> ";

                    if (sValue != "1.E+035")
                    {
                        if (!(string.IsNullOrEmpty(sValue)))
                        {
                            sValue = TrancateTo18(sValue);
                            stg4 = sQstrng_beg + "CA-VOIDFR = " + sValue + sUnit + "\\ ";

                            // добавляем строку
                            sGlobalBlockList.Add(stg4);

                        }

                    }
                    else
                    {

                        sBuff1 = "Void fraction value set up to default (section " + sSection + ").";

                        lstMsgBox.Items.Add(sBuff1);
                    }




                    //CA-STICH1
                    // стихлмайт С1
                    sValue = "";
                    stage3 = "InternalsSections(" + sSection + ").C1 :";
                    stage4 = "";
                    stage5 = "";
                    GetInternalsVar(ref sVariableListInternals, ref stage3, ref stage4, ref stage5, ref sValue, ref sUnit);

                    // The three constants C1, C2 and C3 treat an empty value the same as the
                    // 1.E+035 placeholder. Both log the same message and write no line. Otherwise
                    // the fixed unit replaces sUnit before writing.
                    if (sValue != "1.E+035")
                    {
                        if (!(string.IsNullOrEmpty(sValue)))
                        {
                            sUnit = " <0> <0> ";
                            sValue = TrancateTo18(sValue);
                            stg4 = sQstrng_beg + "CA-STICH1 = " + sValue + sUnit + "\\ ";

                            // добавляем строку
                            sGlobalBlockList.Add(stg4);
                        }
                        else
                        {

                            sBuff1 = "Stichlmair constant C1 set up to default or empty (section " + sSection + ").";

                            lstMsgBox.Items.Add(sBuff1);
                        }

                    }
                    else
                    {

                        sBuff1 = "Stichlmair constant C1 set up to default or empty (section " + sSection + ").";

                        lstMsgBox.Items.Add(sBuff1);


                    }



                    //CA-STICH2
                    // стихлмайр С2
                    sValue = "";
                    stage3 = "InternalsSections(" + sSection + ").C2 :";
                    stage4 = "";
                    stage5 = "";
                    GetInternalsVar(ref sVariableListInternals, ref stage3, ref stage4, ref stage5, ref sValue, ref sUnit);

                    // Same rules as C1, applied to the C2 key.
                    if (sValue != "1.E+035")
                    {
                        if (!(string.IsNullOrEmpty(sValue)))
                        {
                            sUnit = " <0> <0> ";
                            sValue = TrancateTo18(sValue);
                            stg4 = sQstrng_beg + "CA-STICH2 = " + sValue + sUnit + "\\ ";

                            // добавляем строку
                            sGlobalBlockList.Add(stg4);
                        }
                        else
                        {

                            sBuff1 = "Stichlmair constant C2 set up to default or empty (section " + sSection + ").";

                            lstMsgBox.Items.Add(sBuff1);
                        }

                    }
                    else
                    {

                        sBuff1 = "Stichlmair constant C2 set up to default or empty (section " + sSection + ").";

                        lstMsgBox.Items.Add(sBuff1);

                    }



                    //CA-STICH3
                    // стихлмайр С3
                    sValue = "";
                    stage3 = "InternalsSections(" + sSection + ").C3 :";
                    stage4 = "";
                    stage5 = "";
                    GetInternalsVar(ref sVariableListInternals, ref stage3, ref stage4, ref stage5, ref sValue, ref sUnit);

                    // Same rules as C1, applied to the C3 key.
                    if (sValue != "1.E+035")
                    {
                        if (!(string.IsNullOrEmpty(sValue)))
                        {
                            sUnit = " <0> <0> ";
                            sValue = TrancateTo18(sValue);
                            stg4 = sQstrng_beg + "CA-STICH3 = " + sValue + sUnit + "\\ ";

                            // добавляем строку
                            sGlobalBlockList.Add(stg4);
                        }
                        else
                        {

                            sBuff1 = "Stichlmair constant C3 set up to default or empty (section " + sSection + ").";

                            lstMsgBox.Items.Add(sBuff1);
                        }

                    }
                    else
                    {

                        sBuff1 = "Stichlmair constant C3 set up to default or empty (section " + sSection + ").";

                        lstMsgBox.Items.Add(sBuff1);

                    }

                }


                // Начало специального цикла для тарелок поставщиков



                if (sType == "VENDOR-TRAY")
                {
                    // здесь ставим заглушку о доступности расчета по флуду

                    stg4 = sQstrng_beg + "INT-FLD-CALC = YES \\ ";

                    // добавляем строку
                    sGlobalBlockList.Add(stg4);

                    // itype records the tray family chosen below and steers the later blocks. It
                    // is 1 for BUBBLE-CAP, 2 for SIEVE including every fallback, and 3, 4 or 5 for
                    // the accepted valve codes of tray types 3, 4 and 5. It stays 0 when the tray
                    // type code is outside 0-5; then no CA-TRAYTYPE line is written and none of
                    // the family-specific blocks run.
                    int itype = 0;
                    string sTrayType = "";
                    string stg8 = "";

                    // CA-TRAYTYPE
                    stage2 = "InternalsSections(" + sSection + ").TrayType :";
                    FindLineVal(ref sVariableListInternals, ref stage2, ref sTrayType);
                    // An absent tray type defaults to code 2, the SIEVE branch. An absent VlvType
                    // defaults to 0, which no valve mapping accepts, so tray types 3-5 then fall
                    // back to SIEVE.
                    if (string.IsNullOrEmpty(sTrayType))
                    {
                        //настроить  default sTrayType = "2"

                        sTrayType = "2";
                    }

                    // CA-VALSPEC
                    stage2 = "InternalsSections(" + sSection + ").VlvType :";
                    FindLineVal(ref sVariableListInternals, ref stage2, ref sValue);
                    if (string.IsNullOrEmpty(sValue))
                    {
                        sValue = "0";
                    }

                    // CA-TRAYTYPE = "VALVE"(3)
                    stg4 = "\\ INTERNALS CA-OPTION = \"INT-1\" CA-SECNO = # CA-TRAYTYPE = ! \\ ";


                    // Code 0 is written as SIEVE with a message, and itype is set to 2 so that the
                    // sieve parameters follow.
                    if (sTrayType == "0")
                    {
                        sBuff1 = "For Column Internals \"VENDOR-TRAY\" tray type is not defined. Tray type set up to  default \"SIEVE\" (section " + sSection + ").";

                        lstMsgBox.Items.Add(sBuff1);

                        stg4 = stg4.Replace("#", (i + 1).ToString());
                        stg4 = stg4.Replace("!", "\"SIEVE\"");

                        // добавляем строку
                        sGlobalBlockList.Add(stg4);
                        itype = 2;
                    }
                    else if (sTrayType == "1")
                    {
                        stg4 = stg4.Replace("#", (i + 1).ToString());
                        stg4 = stg4.Replace("!", "\"BUBBLE-CAP\"");


                        // добавляем строку
                        sGlobalBlockList.Add(stg4);

                        itype = 1;
                    }
                    else if (sTrayType == "2")
                    {
                        stg4 = stg4.Replace("#", (i + 1).ToString());
                        stg4 = stg4.Replace("!", "\"SIEVE\"");


                        // добавляем строку
                        sGlobalBlockList.Add(stg4);

                        itype = 2;
                    }
                    else if (sTrayType == "3")
                    {
                        // Для Glitsch 2 типа
                        if ((sValue == "1") || (sValue == "2"))
                        {

                            if (sValue == "1")
                            {
                                stg8 = "\"BALLAST-V1\"";
                            }

                            if (sValue == "2")
                            {
                                stg8 = "\"BALLAST-V4\"";
                            }

                            stg4 = stg4.Replace("#", (i + 1).ToString());
                            stg4 = stg4.Replace("!", stg8);



                            // добавляем строку
                            sGlobalBlockList.Add(stg4);

                            itype = 3;
                        }
                        else
                        {
                            sBuff1 = "For Column Internals \"GLITSCH BALLAST\" tray type is not defined. Tray type set up to  default \"SIEVE\" (section " + sSection + ").";

                            lstMsgBox.Items.Add(sBuff1);

                            stg4 = stg4.Replace("#", (i + 1).ToString());
                            stg4 = stg4.Replace("!", "\"SIEVE\"");


                            // добавляем строку
                            sGlobalBlockList.Add(stg4);

                            itype = 2;
                        }
                    }
                    else if (sTrayType == "4")
                    {
                        // Для Koch
                        if ((sValue == "3") || (sValue == "4") || (sValue == "5") || (sValue == "6") || (sValue == "7") || (sValue == "8") || (sValue == "9") || (sValue == "12") || (sValue == "13") || (sValue == "14"))
                        {

                            if (sValue == "3")
                            {
                                stg8 = "\"FLEX-A14\"";
                            }

                            if (sValue == "4")
                            {
                                stg8 = "\"FLEX-A16\"";
                            }

                            if (sValue == "5")
                            {
                                stg8 = "\"FLEX-T14\"";
                            }

                            if (sValue == "6")
                            {
                                stg8 = "\"FLEX-T16\"";
                            }

                            if (sValue == "7")
                            {
                                stg8 = "\"FLEX-A18\"";
                            }

                            if (sValue == "8")
                            {
                                stg8 = "\"FLEX-T18\"";
                            }


                            if (sValue == "9")
                            {
                                // RD # 623833 - если тип Koch K - 8, то установить "FLEX-AO" по умолчанию 

                                string sbuff2 = "For Column Internals \"KOCH FLEXITRAY\" - \"K-8\" tray type is not supported. Tray type set up to  default \"FLEX-AO\" (section " + sSection + ").";

                                lstMsgBox.Items.Add(sbuff2);

                                stg8 = "\"FLEX-AO\"";




                            }

                            if (sValue == "12")
                            {

                                stg8 = "\"FLEX-S\"";
                            }

                            if (sValue == "13")
                            {

                                stg8 = "\"FLEX-AO\"";
                            }

                            if (sValue == "14")
                            {

                                stg8 = "\"FLEX-TO\"";
                            }

                            stg4 = stg4.Replace("#", (i + 1).ToString());
                            stg4 = stg4.Replace("!", stg8);




                            // добавляем строку
                            sGlobalBlockList.Add(stg4);

                            itype = 4;



                        }
                        else
                        {
                            sBuff1 = "For Column Internals \"KOCH FLEXITRAY\" tray type is not defined. Tray type set up to  default \"SIEVE\" (section " + sSection + ").";

                            lstMsgBox.Items.Add(sBuff1);

                            stg4 = stg4.Replace("#", (i + 1).ToString());
                            stg4 = stg4.Replace("!", "\"SIEVE\"");


                            // добавляем строку
                            sGlobalBlockList.Add(stg4);

                            itype = 2;
                        }
                    }
                    else if (sTrayType == "5")
                    {
                        // подготовка к случаю nvf
                        if ((sValue == "10") || (sValue == "11"))
                        {

                            if (sValue == "10")
                            {
                                stg8 = "\"NUTTER-BDP\"";
                            }

                            if (sValue == "11")
                            {
                                stg8 = "\"NUTTER-BDH\"";
                            }

                            stg4 = stg4.Replace("#", (i + 1).ToString());
                            stg4 = stg4.Replace("!", stg8);

                            // добавляем строку
                            sGlobalBlockList.Add(stg4);

                            itype = 5;
                        }
                        else
                        {
                            sBuff1 = "For Column Internals \"NUTTER FLOAT VALVE\" tray type is not defined. Tray type set up to  default \"SIEVE\" (section " + sSection + ").";

                            lstMsgBox.Items.Add(sBuff1);

                            stg4 = stg4.Replace("#", (i + 1).ToString());
                            stg4 = stg4.Replace("!", "\"SIEVE\"");


                            // добавляем строку
                            sGlobalBlockList.Add(stg4);

                            itype = 2;
                        }

                    }


                    //для расчетов еще добавить данные

                    //CA - DIAM
                    sValue = "";
                    stage3 = "InternalsSections(" + sSection + ").D :";
                    stage4 = "Length";
                    stage5 = "1.";
                    GetInternalsVar(ref sVariableListInternals, ref stage3, ref stage4, ref stage5, ref sValue, ref sUnit);


                    // For vendor trays the diameter line is written unconditionally, with
                    // TrancateTo18 applied to whatever comes back.
                    sValue = TrancateTo18(sValue);
                    stg4 = sQstrng_beg + "CA-DIAM = " + sValue + sUnit + "\\ ";

                    // добавляем строку
                    sGlobalBlockList.Add(stg4);

                    //CA - TRAY - SPC
                    sValue = "";
                    // Tray spacing is read from the Ht key with '0.6' in stage5 and is written
                    // with the returned unit.
                    stage3 = "InternalsSections(" + sSection + ").Ht :";
                    stage4 = "Length";
                    stage5 = "0.6";
                    GetInternalsVar(ref sVariableListInternals, ref stage3, ref stage4, ref stage5, ref sValue, ref sUnit);

                    sValue = TrancateTo18(sValue);
                    stg4 = sQstrng_beg + "CA-TRAY-SPC = " + sValue + sUnit + "\\ ";

                    // добавляем строку
                    sGlobalBlockList.Add(stg4);



                    //CA - NPASS
                    sValue = "";
                    stage2 = "InternalsSections(" + sSection + ").Passes :";
                    FindLineVal(ref sVariableListInternals, ref stage2, ref sValue);
                    if (string.IsNullOrEmpty(sValue))
                    {
                        sValue = "1";
                    }

                    // CA-NPASS takes the Passes text unchanged, defaulting to 1. The same key is
                    // read again for the cap and valve sums below.
                    stg4 = sQstrng_beg + "CA-NPASS = " + sValue + " \\ ";

                    // добавляем строку
                    sGlobalBlockList.Add(stg4);

                    //CA - DECK - TCK
                    sValue = "";
                    stage2 = "InternalsSections(" + sSection + ").DeckThck :";
                    FindLineVal(ref sVariableListInternals, ref stage2, ref sValue);
                    // Deck thickness codes 1-4 map to quoted gauge names. Code 0, an empty value
                    // or any other code writes no CA-DECK-TCK line.
                    if ((string.IsNullOrEmpty(sValue)) || (sValue == "0"))
                    {
                        sValue = "";
                    }
                    else if (sValue == "1")
                    {
                        sValue = "\"14 GAUGE\"";
                    }
                    else if (sValue == "2")
                    {
                        sValue = "\"12 GAUGE\"";
                    }
                    else if (sValue == "3")
                    {
                        sValue = "\"10 GAUGE\"";
                    }
                    else if (sValue == "4")
                    {
                        sValue = "\"3 GAUGE\"";
                    }
                    else
                    {
                        sValue = "";
                    }

                    if (!(string.IsNullOrEmpty(sValue)))
                    {
                        stg4 = sQstrng_beg + "CA-DECK-TCK = " + sValue + " \\ ";

                        // добавляем строку
                        sGlobalBlockList.Add(stg4);
                    }

                    //CA - WEIR - HT
                    sValue = "";
                    stage3 = "InternalsSections(" + sSection + ").PanelHw(1) :";
                    stage4 = "Length";
                    stage5 = "0.0508";
                    // For vendor trays the weir height comes from the first panel's PanelHw(1)
                    // key, not from Hw as in the TRAY block.
                    GetInternalsVar(ref sVariableListInternals, ref stage3, ref stage4, ref stage5, ref sValue, ref sUnit);

                    sValue = TrancateTo18(sValue);
                    stg4 = sQstrng_beg + "CA-WEIR-HT = " + sValue + sUnit + "\\ ";

                    // добавляем строку
                    sGlobalBlockList.Add(stg4);


                    // CA-SYSFAC
                    sValue = "";
                    stage3 = "InternalsSections(" + sSection + ").FoamFac :";
                    stage4 = "";
                    stage5 = "1.0";
                    GetInternalsVar(ref sVariableListInternals, ref stage3, ref stage4, ref stage5, ref sValue, ref sUnit);

                    // CA-SYSFAC and CA-EFF both discard the returned unit and use the fixed
                    // dimensionless text, and both are written for every vendor tray.
                    sUnit = " <0> <0> ";
                    sValue = TrancateTo18(sValue);
                    stg4 = sQstrng_beg + "CA-SYSFAC = " + sValue + sUnit + "\\ ";

                    // добавляем строку
                    sGlobalBlockList.Add(stg4);

                    // CA-EFF
                    sValue = "";
                    stage3 = "InternalsSections(" + sSection + ").OSecEff :";
                    stage4 = "";
                    stage5 = "1.0";
                    GetInternalsVar(ref sVariableListInternals, ref stage3, ref stage4, ref stage5, ref sValue, ref sUnit);

                    sUnit = " <0> <0> ";
                    sValue = TrancateTo18(sValue);
                    stg4 = sQstrng_beg + "CA-EFF = " + sValue + sUnit + "\\ ";

                    // добавляем строку
                    sGlobalBlockList.Add(stg4);


                    // CA-FLOOD-MET (для BUBBLE-CAP, SIEVE и BALLAST)
                    if ((itype == 1) || (itype == 2) || (itype == 3))
                    {
                        stage2 = "InternalsSections(" + sSection + ").FldClcMth :";
                        FindLineVal(ref sVariableListInternals, ref stage2, ref sValue);
                        // Only the BUBBLE-CAP, SIEVE and type-3 families get a flood method. Codes
                        // 9, 4 or 8, and 1 are renamed to the values shown. Code 0 or an empty
                        // value writes no line.
                        if ((string.IsNullOrEmpty(sValue)) || (sValue == "0"))
                        {
                            sValue = "";
                        }

                        if (sValue == "9")
                        {
                            sValue = "KISTER";
                        }
                        else if ((sValue == "4") || (sValue == "8"))
                        {
                            sValue = "GLITSCH6";
                        }
                        else if (sValue == "1")
                        {
                            sValue = "FAIR72";
                        }

                        if (!(string.IsNullOrEmpty(sValue)))
                        {
                            stg4 = sQstrng_beg + "CA-FLOOD-MET = " + sValue + " \\ ";

                            // добавляем строку
                            sGlobalBlockList.Add(stg4);
                        }
                    }


                    // Параметры колпачков (BUBBLE-CAP)
                    if (itype == 1)
                    {
                        // CA-CAP-DIAM
                        stage2 = "InternalsSections(" + sSection + ").CapDia :";
                        FindLineVal(ref sVariableListInternals, ref stage2, ref sValue);
                        if ((string.IsNullOrEmpty(sValue)) || (sValue == "0"))
                        {
                            sValue = "";
                        }

                        // Cap diameter codes 1-3 map to quoted sizes. Code 0 or an empty value
                        // writes no CA-CAP-DIAM line.
                        if (sValue == "1")
                        {
                            sValue = "\"3 IN (76.2 MM)\"";
                        }
                        else if (sValue == "2")
                        {
                            sValue = "\"4 IN (101.6 MM)\"";
                        }
                        else if (sValue == "3")
                        {
                            sValue = "\"6 IN (152.4 MM)\"";
                        }

                        if (!(string.IsNullOrEmpty(sValue)))
                        {
                            stg4 = sQstrng_beg + "CA-CAP-DIAM = " + sValue + " \\ ";

                            // добавляем строку
                            sGlobalBlockList.Add(stg4);
                        }

                        // CA-SKIRT-HT
                        stage2 = "InternalsSections(" + sSection + ").SkrtHght :";
                        FindLineVal(ref sVariableListInternals, ref stage2, ref sValue);
                        if ((string.IsNullOrEmpty(sValue)) || (sValue == "0"))
                        {
                            sValue = "";
                        }

                        // Skirt height codes 1-3 map to quoted sizes, with the same empty and zero
                        // rule as the cap diameter.
                        if (sValue == "1")
                        {
                            sValue = "\"0.5 IN (12.7 MM)\"";
                        }
                        else if (sValue == "2")
                        {
                            sValue = "\"1.0 IN (25.4 MM)\"";
                        }
                        else if (sValue == "3")
                        {
                            sValue = "\"1.5 IN (38.1 MM)\"";
                        }

                        if (!(string.IsNullOrEmpty(sValue)))
                        {
                            stg4 = sQstrng_beg + "CA-SKIRT-HT = " + sValue + " \\ ";

                            // добавляем строку
                            sGlobalBlockList.Add(stg4);
                        }

                        // CA-NCAPS
                        stage2 = "InternalsSections(" + sSection + ").CapSpec :";
                        FindLineVal(ref sVariableListInternals, ref stage2, ref sValue);
                        if (string.IsNullOrEmpty(sValue))
                        {
                            sValue = "NONE";
                        }

                        // Only the NUMBER OF CAPS specification is converted. The default NONE and
                        // any other text log two messages and write no CA-NCAPS line.
                        if (sValue == "NUMBER OF CAPS")
                        {
                            sValue = "";
                            stage2 = "InternalsSections(" + sSection + ").Passes :";
                            FindLineVal(ref sVariableListInternals, ref stage2, ref sValue);
                            if (string.IsNullOrEmpty(sValue))
                            {
                                sValue = "1";
                            }

                            int iPasses = 0;
                            if (!(int.TryParse(sValue, out iPasses)))
                            {
                                iPasses = 1;
                            }

                            // суммируем колпачки по всем проходам
                            int iCapsSum = 0;
                            int iCaps = 0;
                            // Worked example matching the sample above: Passes 2 with NumCaps(1) 7
                            // and NumCaps(2) 7 gives CA-NCAPS = 14. An absent NumCaps(k) counts as
                            // 1 and a non-integer counts as 0. A non-integer Passes is taken as 1,
                            // and Passes 0 gives a total of 0.
                            for (int k = 1; k <= iPasses; k++)
                            {
                                sValue = "";
                                stage2 = "InternalsSections(" + sSection + ").NumCaps(" + k.ToString() + ") :";
                                FindLineVal(ref sVariableListInternals, ref stage2, ref sValue);
                                if (string.IsNullOrEmpty(sValue))
                                {
                                    sValue = "1";
                                }

                                iCaps = 0;
                                if (!(int.TryParse(sValue, out iCaps)))
                                {
                                    iCaps = 0;
                                }

                                iCapsSum = iCapsSum + iCaps;
                            }

                            stg4 = sQstrng_beg + "CA-NCAPS = " + iCapsSum.ToString() + " \\ ";

                            // добавляем строку
                            sGlobalBlockList.Add(stg4);
                        }
                        else
                        {
                            lstMsgBox.Items.Add("Specificaion type \"" + sValue + "\" is not supported (supported only \"NUMBER OF CAPS\").");
                            lstMsgBox.Items.Add("Number of caps value\\field is empty (section " + sSection + ").");
                        }
                    }


                    // Ширина сливных карманов сверху и снизу (боковые, центральные, внецентренные)
                    sValue = "";
                    stage3 = "InternalsSections(" + sSection + ").TDCWT(1) :";
                    stage4 = "Length";
                    stage5 = "";
                    // Index 1, 2 and 3 of TDCWT and TDCWB feed the -S, -C and -O downcomer width
                    // parameters. Each is written only when a value comes back.
                    GetInternalsVar(ref sVariableListInternals, ref stage3, ref stage4, ref stage5, ref sValue, ref sUnit);

                    if (!(string.IsNullOrEmpty(sValue)))
                    {
                        sValue = TrancateTo18(sValue);
                        stg4 = sQstrng_beg + "CA-DC-WTOP-S = " + sValue + sUnit + "\\ ";

                        // добавляем строку
                        sGlobalBlockList.Add(stg4);
                    }

                    sValue = "";
                    stage3 = "InternalsSections(" + sSection + ").TDCWB(1) :";
                    stage4 = "Length";
                    stage5 = "";
                    GetInternalsVar(ref sVariableListInternals, ref stage3, ref stage4, ref stage5, ref sValue, ref sUnit);

                    if (!(string.IsNullOrEmpty(sValue)))
                    {
                        sValue = TrancateTo18(sValue);
                        stg4 = sQstrng_beg + "CA-DC-WBOT-S = " + sValue + sUnit + "\\ ";

                        // добавляем строку
                        sGlobalBlockList.Add(stg4);
                    }

                    sValue = "";
                    stage3 = "InternalsSections(" + sSection + ").TDCWT(2) :";
                    stage4 = "Length";
                    stage5 = "";
                    GetInternalsVar(ref sVariableListInternals, ref stage3, ref stage4, ref stage5, ref sValue, ref sUnit);

                    if (!(string.IsNullOrEmpty(sValue)))
                    {
                        sValue = TrancateTo18(sValue);
                        stg4 = sQstrng_beg + "CA-DC-WTOP-C = " + sValue + sUnit + "\\ ";

                        // добавляем строку
                        sGlobalBlockList.Add(stg4);
                    }

                    sValue = "";
                    stage3 = "InternalsSections(" + sSection + ").TDCWB(2) :";
                    stage4 = "Length";
                    stage5 = "";
                    GetInternalsVar(ref sVariableListInternals, ref stage3, ref stage4, ref stage5, ref sValue, ref sUnit);

                    if (!(string.IsNullOrEmpty(sValue)))
                    {
                        sValue = TrancateTo18(sValue);
                        stg4 = sQstrng_beg + "CA-DC-WBOT-C = " + sValue + sUnit + "\\ ";

                        // добавляем строку
                        sGlobalBlockList.Add(stg4);
                    }

                    sValue = "";
                    stage3 = "InternalsSections(" + sSection + ").TDCWT(3) :";
                    stage4 = "Length";
                    stage5 = "";
                    GetInternalsVar(ref sVariableListInternals, ref stage3, ref stage4, ref stage5, ref sValue, ref sUnit);

                    if (!(string.IsNullOrEmpty(sValue)))
                    {
                        sValue = TrancateTo18(sValue);
                        stg4 = sQstrng_beg + "CA-DC-WTOP-O = " + sValue + sUnit + "\\ ";

                        // добавляем строку
                        sGlobalBlockList.Add(stg4);
                    }

                    sValue = "";
                    stage3 = "InternalsSections(" + sSection + ").TDCWB(3) :";
                    stage4 = "Length";
                    stage5 = "";
                    GetInternalsVar(ref sVariableListInternals, ref stage3, ref stage4, ref stage5, ref sValue, ref sUnit);

                    if (!(string.IsNullOrEmpty(sValue)))
                    {
                        sValue = TrancateTo18(sValue);
                        stg4 = sQstrng_beg + "CA-DC-WBOT-O = " + sValue + sUnit + "\\ ";

                        // добавляем строку
                        sGlobalBlockList.Add(stg4);
                    }

                    // CA-DC-CLEAR
                    sValue = "";
                    stage3 = "InternalsSections(" + sSection + ").TDCClr(1) :";
                    stage4 = "Length";
                    stage5 = "";
                    // The downcomer clearance comes from the first TDCClr entry only and is
                    // skipped when empty.
                    GetInternalsVar(ref sVariableListInternals, ref stage3, ref stage4, ref stage5, ref sValue, ref sUnit);

                    if (!(string.IsNullOrEmpty(sValue)))
                    {
                        sValue = TrancateTo18(sValue);
                        stg4 = sQstrng_beg + "CA-DC-CLEAR = " + sValue + sUnit + "\\ ";

                        // добавляем строку
                        sGlobalBlockList.Add(stg4);
                    }

                    // CA-DC-OFC-LC = половина диаметра минус смещение кармана
                    sValue = "";
                    stage3 = "InternalsSections(" + sSection + ").TrayOffCD :";
                    stage4 = "Length";
                    stage5 = "";
                    GetInternalsVar(ref sVariableListInternals, ref stage3, ref stage4, ref stage5, ref sValue, ref sUnit);

                    bool bOffCenterDefined = false;
                    double dOffset = 0;
                    // Worked example with the sample values: D 2.438400152093 and TrayOffCD
                    // 0.00461950037665531 give 0.5 * 2.4384 - 0.0046195, about 1.21458. The result
                    // is written with the diameter's unit. An unparsable offset or diameter, or a
                    // result of zero or less, leaves the location undefined and logs a message.
                    if (!(string.IsNullOrEmpty(sValue)) && double.TryParse(sValue, out dOffset))
                    {
                        string sDiamValue = "";
                        string sDiamKey = "InternalsSections(" + sSection + ").D :";
                        string sDiamVar = "Length";
                        string sDiamDefault = "1.";
                        string sDiamUnit = "";
                        // Separate locals leave the offset's sValue and sUnit untouched while the
                        // diameter is read again with the same key and stage5 text as CA-DIAM.
                        GetInternalsVar(ref sVariableListInternals, ref sDiamKey, ref sDiamVar, ref sDiamDefault, ref sDiamValue, ref sDiamUnit);

                        double dColDiam = 0;
                        if (double.TryParse(sDiamValue, out dColDiam))
                        {
                            double dLocation = 0.5 * dColDiam - dOffset;
                            if (dLocation > 0)
                            {
                                // ToString and TryParse run under the invariant culture that
                                // Convert sets, so the point is the decimal separator.
                                string sLocation = dLocation.ToString();
                                sLocation = TrancateTo18(sLocation);
                                stg4 = sQstrng_beg + "CA-DC-OFC-LC = " + sLocation + sDiamUnit + "\\ ";

                                // добавляем строку
                                sGlobalBlockList.Add(stg4);
                                bOffCenterDefined = true;
                            }
                        }
                    }

                    if (!(bOffCenterDefined))
                    {
                        lstMsgBox.Items.Add("Off-Center Downcomer Location value cannot be defined.");
                    }


                    // Для SIEVE: диаметр отверстий и доля отверстий
                    if (itype == 2)
                    {
                        // Sieve trays add hole diameter, with '0.005' in stage5, and the hole area
                        // fraction, with '0.12' in stage5. The area line uses the fixed
                        // dimensionless unit.
                        sValue = "";
                        stage3 = "InternalsSections(" + sSection + ").HlDia :";
                        stage4 = "Length";
                        stage5 = "0.005";
                        GetInternalsVar(ref sVariableListInternals, ref stage3, ref stage4, ref stage5, ref sValue, ref sUnit);

                        sValue = TrancateTo18(sValue);
                        stg4 = sQstrng_beg + "CA-HOLE-DIAM = " + sValue + sUnit + "\\ ";

                        // добавляем строку
                        sGlobalBlockList.Add(stg4);

                        sValue = "";
                        stage3 = "InternalsSections(" + sSection + ").HlActAr :";
                        stage4 = "";
                        stage5 = "0.12";
                        GetInternalsVar(ref sVariableListInternals, ref stage3, ref stage4, ref stage5, ref sValue, ref sUnit);

                        sUnit = " <0> <0> ";
                        sValue = TrancateTo18(sValue);
                        stg4 = sQstrng_beg + "CA-HOLE-AREA = " + sValue + sUnit + "\\ ";

                        // добавляем строку
                        sGlobalBlockList.Add(stg4);
                    }


                    // Для BALLAST: материал и толщина клапанов
                    if (itype == 3)
                    {
                        Dictionary<string, string> valveMat_bkp = new Dictionary<string, string>()
                        {
                            { "0","" },
                            { "1","CS" },
                            { "2","SS" },
                            { "3","NI" },
                            { "4","MONEL" },
                            { "5","TI" },
                            { "6","HASTELLOY" },
                            { "7","ALUMINUM" },
                            { "8","COPPER" },
                            { "9","LEAD" }
                        };

                        stage2 = "InternalsSections(" + sSection + ").VlvMat :";
                        FindLineVal(ref sVariableListInternals, ref stage2, ref sValue);
                        // Valve material codes are mapped through the table above. Code 0 is
                        // blanked first, and codes outside the table write nothing.
                        if ((string.IsNullOrEmpty(sValue)) || (sValue == "0"))
                        {
                            sValue = "";
                        }

                        if (!(string.IsNullOrEmpty(sValue)) && valveMat_bkp.ContainsKey(sValue))
                        {
                            string sMat = valveMat_bkp[sValue];
                            stg4 = sQstrng_beg + "CA-VALVE-MAT = " + sMat + " \\ ";

                            // добавляем строку
                            sGlobalBlockList.Add(stg4);
                        }

                        // The table runs opposite to the gauge number: code 1 is 20 GAUGE and code
                        // 6 is 10 GAUGE. Codes not in the table write no CA-VALVE-TCK line.
                        Dictionary<string, string> valveThick_bkp = new Dictionary<string, string>()
                        {
                            { "0","" },
                            { "6","\"10 GAUGE\"" },
                            { "5","\"12 GAUGE\"" },
                            { "4","\"14 GAUGE\"" },
                            { "3","\"16 GAUGE\"" },
                            { "2","\"18 GAUGE\"" },
                            { "1","\"20 GAUGE\"" }
                        };

                        stage2 = "InternalsSections(" + sSection + ").VlvThck :";
                        FindLineVal(ref sVariableListInternals, ref stage2, ref sValue);
                        if ((string.IsNullOrEmpty(sValue)) || (sValue == "0"))
                        {
                            sValue = "";
                        }

                        if (!(string.IsNullOrEmpty(sValue)) && valveThick_bkp.ContainsKey(sValue))
                        {
                            string sThick = valveThick_bkp[sValue];
                            stg4 = sQstrng_beg + "CA-VALVE-TCK = " + sThick + " \\ ";

                            // добавляем строку
                            sGlobalBlockList.Add(stg4);
                        }
                    }


                    // Для NUTTER: подъем клапана
                    if (itype == 5)
                    {
                        stage2 = "InternalsSections(" + sSection + ").VlvLift :";
                        FindLineVal(ref sVariableListInternals, ref stage2, ref sValue);
                        if ((string.IsNullOrEmpty(sValue)) || (sValue == "0"))
                        {
                            sValue = "";
                        }

                        // Valve lift codes 1-4 map to quoted lift sizes. Code 0 or an empty value
                        // writes no line.
                        if (sValue == "1")
                        {
                            sValue = "\".313 IN (7.95 MM)\"";
                        }
                        else if (sValue == "2")
                        {
                            sValue = "\".375 IN (9.53 MM)\"";
                        }
                        else if (sValue == "3")
                        {
                            sValue = "\".438 IN (11.13 MM)\"";
                        }
                        else if (sValue == "4")
                        {
                            sValue = "\"0.5 IN (12.7 MM)\"";
                        }

                        if (!(string.IsNullOrEmpty(sValue)))
                        {
                            stg4 = sQstrng_beg + "CA-VALVE-LFT = " + sValue + " \\ ";

                            // добавляем строку
                            sGlobalBlockList.Add(stg4);
                        }
                    }


                    // Для клапанных тарелок: плотность клапанов или количество клапанов
                    if ((itype == 3) || (itype == 4) || (itype == 5))
                    {
                        string sValveAct = "";
                        string sValvePan = "";

                        stage2 = "InternalsSections(" + sSection + ").ValveAct :";
                        FindLineVal(ref sVariableListInternals, ref stage2, ref sValveAct);

                        stage2 = "InternalsSections(" + sSection + ").ValvePan :";
                        FindLineVal(ref sVariableListInternals, ref stage2, ref sValvePan);

                        // The two flags choose between valve density and valve count. VALVENUMB is
                        // picked when ValvePan is TRUE with ValveAct empty or FALSE, or when
                        // ValveAct is FALSE with ValvePan empty. Every other combination, both
                        // empty included, becomes VALVEDENSI. After this step exactly one of the
                        // two blocks below runs.
                        if ((string.IsNullOrEmpty(sValveAct) && sValvePan == "TRUE") || (sValveAct == "FALSE" && sValvePan == "TRUE") || (sValveAct == "FALSE" && string.IsNullOrEmpty(sValvePan)))
                        {
                            sValveAct = "FALSE";
                            sValvePan = "TRUE";
                        }
                        else
                        {
                            sValveAct = "TRUE";
                            sValvePan = "FALSE";
                        }

                        if ((sValveAct == "TRUE") && (sValvePan == "FALSE"))
                        {
                            stg4 = sQstrng_beg + "CA-VALVE-OPT = VALVEDENSI \\ ";

                            // добавляем строку
                            sGlobalBlockList.Add(stg4);

                            sValue = "";
                            stage3 = "InternalsSections(" + sSection + ").VlvsArea :";
                            stage4 = "InverseArea";
                            stage5 = "139.92";
                            // Valve density is read from VlvsArea with '139.92' in stage5 and is
                            // written with the returned unit.
                            GetInternalsVar(ref sVariableListInternals, ref stage3, ref stage4, ref stage5, ref sValue, ref sUnit);

                            sValue = TrancateTo18(sValue);
                            stg4 = sQstrng_beg + "CA-VALVE-DEN = " + sValue + sUnit + "\\ ";

                            // добавляем строку
                            sGlobalBlockList.Add(stg4);
                        }

                        if ((sValveAct == "FALSE") && (sValvePan == "TRUE"))
                        {
                            stg4 = sQstrng_beg + "CA-VALVE-OPT = VALVENUMB \\ ";

                            // добавляем строку
                            sGlobalBlockList.Add(stg4);

                            sValue = "";
                            stage2 = "InternalsSections(" + sSection + ").Passes :";
                            FindLineVal(ref sVariableListInternals, ref stage2, ref sValue);
                            if (string.IsNullOrEmpty(sValue))
                            {
                                sValue = "1";
                            }

                            int iPasses = 0;
                            if (!(int.TryParse(sValue, out iPasses)))
                            {
                                iPasses = 1;
                            }

                            // суммируем клапаны по всем панелям
                            int iValvesSum = 0;
                            int iValves = 0;
                            // Valves are summed the same way as caps: VlvsPanel(k) for k =
                            // 1..Passes, where an absent value counts as 1 and a non-integer
                            // counts as 0. For example, Passes 2 with 40 and 38 gives CA-NVALVES =
                            // 78.
                            for (int k = 1; k <= iPasses; k++)
                            {
                                stage2 = "InternalsSections(" + sSection + ").VlvsPanel(" + k.ToString() + ") :";
                                FindLineVal(ref sVariableListInternals, ref stage2, ref sValue);
                                if (string.IsNullOrEmpty(sValue))
                                {
                                    sValue = "1";
                                }

                                iValves = 0;
                                if (!(int.TryParse(sValue, out iValves)))
                                {
                                    iValves = 0;
                                }

                                iValvesSum = iValvesSum + iValves;
                            }

                            stg4 = sQstrng_beg + "CA-NVALVES = " + iValvesSum.ToString() + " \\ ";

                            // добавляем строку
                            sGlobalBlockList.Add(stg4);
                        }
                    }

                }


                if (sType == "TRAY")
                {

                    //RD #577298 



                    //По умолчанию присваиваем в колонне внутренности типа тарелка - CA - INTERNAL = TRAY

                    //Далее извлекаем информацию по размерности секции колонны:
                    // Length = InternalsSections(1).D
                    //InternalsSections( 1).IntCat : "TRAY"
                    //InternalsSections( 1).TrayType : "3"
                    //InternalsSections( 1).FldClcMth : "1"
                    //InternalsSections( 1).CapDia : "1"
                    //InternalsSections( 1).SkrtHght : "1"
                    //InternalsSections( 1).CapSpec : "NUMBER OF CAPS"
                    //InternalsSections( 1).NumCaps( 1) : "7"
                    //InternalsSections( 1).NumCaps( 2) : "7"
                    //InternalsSections( 1).IToCDCDist : Length = 0.08263
                    //InternalsSections( 1).IToCDDist : Length = 0.08763
                    //InternalsSections( 1).TDCWT( 1) : Length = 0.145999047499051
                    //InternalsSections( 1).TDCWB( 1) : Length = 0.125999217299148
                    //InternalsSections( 1).TDCWT( 2) : Length = 0.
                    //InternalsSections( 1).TDCWB( 2) : Length = 0.
                    //InternalsSections( 1).TDCWT( 3) : Length = 0.
                    //InternalsSections( 1).TDCWB( 3) : Length = 0.
                    //InternalsSections( 1).TDCClr( 1) : Length = 0.11
                    //InternalsSections( 1).Oppose : "FALSE"
                    //InternalsSections( 1).DsBefVno : "FALSE"
                    //InternalsSections( 1).TrayOffCD : Length = 0.00461950037665531
                    //InternalsSections( 1).TrayOffVV : Length = 0.108130427859459
                    //InternalsSections( 1).index : "TRAY"
                    //InternalsSections( 1).RevDirFlg : "2"
                    //InternalsSections( 1).TDCWayTray : "2"
                    //InternalsSections( 1).TDCType : "1"
                    //InternalsSections( 1).TDCClrSpec : "CLEARANCE"
                    //InternalsSections( 1).NumTDC( 1) : "1"
                    //InternalsSections( 1).NumTDC( 2) : "0"
                    //InternalsSections( 1).ShrtTrayVL : Length = 0.


                    // CA-DIAM = <0.1 2.438400152093 0 1.0E+006>
                    sValue = "";
                    stage3 = "InternalsSections(" + sSection + ").D :";
                    stage4 = "Length";
                    stage5 = "1.";
                    GetInternalsVar(ref sVariableListInternals, ref stage3, ref stage4, ref stage5, ref sValue, ref sUnit);
                    // sTemp0 and sTemp1 keep the raw diameter text and its unit before
                    // TrancateTo18, and before the LwD call overwrites sValue and sUnit. The
                    // side-weir length below needs both.
                    string sTemp0 = sValue;
                    string sTemp1 = sUnit;

                    sValue = TrancateTo18(sValue);
                    stg4 = sQstrng_beg + "CA-DIAM = " + sValue + sUnit + "\\ ";

                    // добавляем строку
                    sGlobalBlockList.Add(stg4);

                    // для "TRAY" CA-WEIRLN-SD рассчитывается как diam * 0.726

                    // A - CA-PACK-FAC            InternalsSections(1).D : Length         = 2.438400152093
                    // A - CA-PACK-FAC           InternalsSections(1).LwD : UndefinedVariableKey = 0.726

                    sValue = "";
                    stage3 = "InternalsSections(" + sSection + ").LwD :";
                    stage4 = "";
                    stage5 = "0.726";
                    GetInternalsVar(ref sVariableListInternals, ref stage3, ref stage4, ref stage5, ref sValue, ref sUnit);

                    double ddiam = 0;
                    // An unparsable diameter counts as 1 and an unparsable LwD counts as 0.726, so
                    // the weir length can always be computed.
                    if (!(double.TryParse(sTemp0, out ddiam)))
                    {
                        ddiam = 1;
                    }

                    double dfraction = 0;
                    if (!(double.TryParse(sValue, out dfraction)))
                    {
                        dfraction = 0.726;
                    }


                    // Worked example: a diameter of 2.4384 with the 0.726 ratio gives a side weir
                    // length of 1.7702784, written with the diameter's unit. A ratio of 1 or more
                    // writes no line and logs a message.
                    if (dfraction < 1)
                    {
                        sValue = (ddiam * dfraction).ToString();
                        sValue = TrancateTo18(sValue);
                        stg4 = sQstrng_beg + "CA-WEIRLN-SD = " + sValue + sTemp1 + "\\ ";

                        // добавляем строку
                        sGlobalBlockList.Add(stg4);
                    }
                    else
                    {
                        lstMsgBox.Items.Add("Side Weir Length is not set.");
                    }



                    // CA-TRAY-SPC = <15.0 11.8 300.0 36.0>
                    sValue = "";
                    stage3 = "InternalsSections(" + sSection + ").Ht :";
                    stage4 = "Length";
                    stage5 = "0.6";
                    GetInternalsVar(ref sVariableListInternals, ref stage3, ref stage4, ref stage5, ref sValue, ref sUnit);

                    sValue = TrancateTo18(sValue);
                    stg4 = sQstrng_beg + "CA-TRAY-SPC = " + sValue + sUnit + "\\ ";

                    // добавляем строку
                    sGlobalBlockList.Add(stg4);

                    // CA-WEIR-HT = <0.0 0 1.0 0.368947597084561>          
                    sValue = "";
                    // The TRAY block reads weir height from Hw, with '0.05' in stage5, rather than
                    // from a panel key.
                    stage3 = "InternalsSections(" + sSection + ").Hw :";
                    stage4 = "Length";
                    stage5 = "0.05";
                    GetInternalsVar(ref sVariableListInternals, ref stage3, ref stage4, ref stage5, ref sValue, ref sUnit);

                    sValue = TrancateTo18(sValue);
                    stg4 = sQstrng_beg + "CA-WEIR-HT = " + sValue + sUnit + "\\ ";

                    // добавляем строку
                    sGlobalBlockList.Add(stg4);

                    // TRAY-CD
                    sValue = "";
                    stage3 = "InternalsSections(" + sSection + ").Cd :";
                    stage4 = "";
                    stage5 = "0.8";
                    GetInternalsVar(ref sVariableListInternals, ref stage3, ref stage4, ref stage5, ref sValue, ref sUnit);

                    // TRAY-CD discards the returned unit and is always written with the fixed
                    // dimensionless text.
                    sUnit = " <0> <0> ";
                    sValue = TrancateTo18(sValue);
                    stg4 = sQstrng_beg + "TRAY-CD = " + sValue + sUnit + "\\ ";

                    // добавляем строку
                    sGlobalBlockList.Add(stg4);

                    // А - CA - PACK - FAC InternalsSections(1).PctActive : UndefinedVariableKey = 90


                    sValue = "";
                    stage3 = "InternalsSections(" + sSection + ").PctActive :";
                    stage4 = "";
                    stage5 = "90";
                    GetInternalsVar(ref sVariableListInternals, ref stage3, ref stage4, ref stage5, ref sValue, ref sUnit);

                    dBuff1 = 0;
                    // Percentages are turned into fractions. PctActive 90 becomes 0.9, and an
                    // unparsable value falls back to 90 before the division.
                    if (double.TryParse(sValue, out dBuff1))
                    {
                        // OK
                    }
                    else
                    {
                        // ошибка - установить default
                        dBuff1 = 90;

                    }

                    dBuff1 = dBuff1 / 100;
                    sValue = dBuff1.ToString();
                    sUnit = " <85> <3> ";
                    sValue = TrancateTo18(sValue);
                    stg4 = sQstrng_beg + "TRAY-ACTIVE = " + sValue + sUnit + "\\ ";

                    // добавляем строку
                    sGlobalBlockList.Add(stg4);

                    // А - CA - PACK - FAC InternalsSections(1).PctHole : UndefinedVariableKey = 12.5
                    sValue = "";
                    stage3 = "InternalsSections(" + sSection + ").PctHole :";
                    stage4 = "";
                    stage5 = "12.5";
                    GetInternalsVar(ref sVariableListInternals, ref stage3, ref stage4, ref stage5, ref sValue, ref sUnit);

                    dBuff1 = 0;
                    if (double.TryParse(sValue, out dBuff1))
                    {
                        // OK
                    }
                    else
                    {
                        // ошибка - установить default
                        dBuff1 = 12.5;

                    }

                    // PctHole goes through the same scaling, so 12.5 becomes 0.125.
                    dBuff1 = dBuff1 / 100;
                    sValue = dBuff1.ToString();
                    sUnit = " <85> <3> ";
                    sValue = TrancateTo18(sValue);
                    stg4 = sQstrng_beg + "TRAY-PCTHOLE = " + sValue + sUnit + "\\ ";

                    // добавляем строку
                    sGlobalBlockList.Add(stg4);

                    // проверка наличия расчета флуда
                    sValue = "";
                    stage3 = "InternalsSections(" + sSection + ").Flood_calc :";
                    stage4 = "";
                    stage5 = "";
                    GetInternalsVar(ref sVariableListInternals, ref stage3, ref stage4, ref stage5, ref sValue, ref sUnit);

                    // Quotes are removed so that '"YES"' and YES compare equal.
                    sValue = sValue.Trim('"');

                    // Only YES or an empty value enables the flood lines. Any other text, such as
                    // NO, leaves out INT-FLD-CALC and every parameter in this branch: the method,
                    // hole diameter, CA-SYSFAC and TRAY-DCEAREA.
                    if (sValue == "YES" || string.IsNullOrEmpty(sValue))
                    {
                        // default - делать расчет по флуду
                        stg4 = sQstrng_beg + "INT-FLD-CALC = YES \\ ";

                        // добавляем строку
                        sGlobalBlockList.Add(stg4);

                        // Meth (Pack_flood_calc_meth)
                        sValue = "";
                        stage3 = "InternalsSections(" + sSection + ").Pack_flood_calc_meth :";
                        stage4 = "";
                        stage5 = "";
                        GetInternalsVar(ref sVariableListInternals, ref stage3, ref stage4, ref stage5, ref sValue, ref sUnit);

                        // A method read from the input is written verbatim. Only an absent one
                        // gets the quoted default.
                        if (string.IsNullOrEmpty(sValue))
                        {
                            // default - читаем default
                            sValue = "\"FAIR\"";
                        }

                        stg4 = sQstrng_beg + "TY-FLD-METH = " + sValue + " \\ ";

                        // добавляем строку
                        sGlobalBlockList.Add(stg4);

                        // Общее определение diam 
                        // for Shefflod CA - HOLE - DIAM = <.005 0.0508 0.0508>
                        sValue = "";
                        stage3 = "InternalsSections(" + sSection + ").HlDia :";
                        stage4 = "Length";
                        stage5 = "0.005";
                        GetInternalsVar(ref sVariableListInternals, ref stage3, ref stage4, ref stage5, ref sValue, ref sUnit);


                        sValue = TrancateTo18(sValue);
                        stg4 = sQstrng_beg + "CA-HOLE-DIAM = " + sValue + sUnit + "\\ ";

                        // добавляем строку
                        sGlobalBlockList.Add(stg4);


                        // Valve: CA-SYSFAC = <1. *>
                        // дефолт <0 1. 0 2.>  (для Valve *)

                        sValue = "";
                        // CA-SYSFAC is read from the FoamFac key with a default of 1, as for the
                        // other section kinds.
                        stage3 = "InternalsSections(" + sSection + ").FoamFac :";
                        stage4 = "";
                        stage5 = "1.";
                        GetInternalsVar(ref sVariableListInternals, ref stage3, ref stage4, ref stage5, ref sValue, ref sUnit);

                        sUnit = " <0> <0> ";
                        sValue = TrancateTo18(sValue);
                        stg4 = sQstrng_beg + "CA-SYSFAC = " + sValue + sUnit + "\\ ";

                        // добавляем строку
                        sGlobalBlockList.Add(stg4);

                        // Перфорированная область(только Vento& int_enh_type = 4 (CMR)) InternalsSections(1).DCEAreaPct : UndefinedVariableKey = 10
                        sValue = "";
                        stage3 = "InternalsSections(" + sSection + ").DCEAreaPct :";
                        stage4 = "";
                        stage5 = "10.";
                        GetInternalsVar(ref sVariableListInternals, ref stage3, ref stage4, ref stage5, ref sValue, ref sUnit);

                        // TRAY-DCEAREA takes the percentage text as read, with '10.' in stage5,
                        // and writes it with the fixed ' <85> <3> ' unit.
                        sUnit = " <85> <3> ";
                        sValue = TrancateTo18(sValue);
                        stg4 = sQstrng_beg + "TRAY-DCEAREA = " + sValue + sUnit + "\\ ";

                        // добавляем строку
                        sGlobalBlockList.Add(stg4);



                    }
                    else
                    {
                        // значит расчет по флуду не надо проводить
                        // пропускаем параметры


                        //RD #625375 Если расчет по флуду не проводится(такое встречается), следует не добавлять параметр INT - FLD - CALC = YES

                    }


                }



                if (sType == "PACKING")
                {


                    //RD #611501 Экспортировать в bkp-файл параметры внутренности типа PACKING из bsp-файла



                    // CA-DIAM
                    sValue = "";
                    // PACKING uses its own key names, such as Voidage, SpSurf and PackingFac, and
                    // its own parameter names, such as VOIDFR, SPAREA and PACK-C2-LEVA. These
                    // differ from the VENDOR-PACK block. Its geometry lines are written
                    // unconditionally.
                    stage3 = "InternalsSections(" + sSection + ").D :";
                    stage4 = "Length";
                    stage5 = "1.0";
                    GetInternalsVar(ref sVariableListInternals, ref stage3, ref stage4, ref stage5, ref sValue, ref sUnit);

                    sValue = TrancateTo18(sValue);
                    stg4 = sQstrng_beg + "CA-DIAM = " + sValue + sUnit + "\\ ";

                    // добавляем строку
                    sGlobalBlockList.Add(stg4);


                    // CA-HETP (в bsp - файле  "Mass transfer zone")
                    sValue = "";
                    stage3 = "InternalsSections(" + sSection + ").HETP :";
                    stage4 = "Length";
                    stage5 = "1.0";
                    GetInternalsVar(ref sVariableListInternals, ref stage3, ref stage4, ref stage5, ref sValue, ref sUnit);

                    sValue = TrancateTo18(sValue);
                    stg4 = sQstrng_beg + "CA-HETP = " + sValue + sUnit + "\\ ";

                    // добавляем строку
                    sGlobalBlockList.Add(stg4);


                    // CA-VOIDFR == VOIDFR
                    //VOIDFR 
                    sValue = "";
                    stage3 = "InternalsSections(" + sSection + ").Voidage :";
                    stage4 = "";
                    stage5 = "0.9";
                    GetInternalsVar(ref sVariableListInternals, ref stage3, ref stage4, ref stage5, ref sValue, ref sUnit);


                    sUnit = " <0> <0> ";
                    sValue = TrancateTo18(sValue);
                    stg4 = sQstrng_beg + "VOIDFR = " + sValue + sUnit + "\\ ";

                    // добавляем строку
                    sGlobalBlockList.Add(stg4);


                    // CA-SPAREA == SPAREA
                    //SPAREA
                    sValue = "";
                    stage3 = "InternalsSections(" + sSection + ").SpSurf :";
                    stage4 = "SpecificSurfaceVol";
                    stage5 = "150.0";
                    // SPAREA keeps the unit returned with the value, with '150.0' in stage5,
                    // unlike the dimensionless lines around it.
                    GetInternalsVar(ref sVariableListInternals, ref stage3, ref stage4, ref stage5, ref sValue, ref sUnit);

                    sValue = TrancateTo18(sValue);
                    stg4 = sQstrng_beg + "SPAREA = " + sValue + sUnit + "\\ ";

                    // добавляем строку
                    sGlobalBlockList.Add(stg4);


                    // CA-PACK-C2-LEVA
                    //pc2l InternalsSections(1).C2_Leva : UndefinedVariableKey = 0.75
                    sValue = "";
                    stage3 = "InternalsSections(" + sSection + ").C2_Leva :";
                    stage4 = "";
                    stage5 = "0.75";
                    GetInternalsVar(ref sVariableListInternals, ref stage3, ref stage4, ref stage5, ref sValue, ref sUnit);

                    // The two coefficient lines discard the returned unit and use the fixed
                    // dimensionless text, with 0.75 and 0.03 in stage5.
                    sUnit = " <0> <0> ";
                    sValue = TrancateTo18(sValue);
                    stg4 = sQstrng_beg + "PACK-C2-LEVA = " + sValue + sUnit + "\\ ";

                    // добавляем строку
                    sGlobalBlockList.Add(stg4);

                    // CA-PACK-C3-LEVA
                    //pc3l InternalsSections(1).C3_Leva : UndefinedVariableKey = 0.03
                    sValue = "";
                    stage3 = "InternalsSections(" + sSection + ").C3_Leva :";
                    stage4 = "";
                    stage5 = "0.03";
                    GetInternalsVar(ref sVariableListInternals, ref stage3, ref stage4, ref stage5, ref sValue, ref sUnit);

                    sUnit = " <0> <0> ";
                    sValue = TrancateTo18(sValue);
                    stg4 = sQstrng_beg + "PACK-C3-LEVA = " + sValue + sUnit + "\\ ";

                    // добавляем строку
                    sGlobalBlockList.Add(stg4);

                    // проверка наличия расчета флуда
                    sValue = "";
                    stage3 = "InternalsSections(" + sSection + ").Flood_calc :";
                    stage4 = "";
                    stage5 = "";
                    GetInternalsVar(ref sVariableListInternals, ref stage3, ref stage4, ref stage5, ref sValue, ref sUnit);

                    sValue = sValue.Trim('"');

                    // The flood rule is the same as for TRAY. Only YES or an empty value adds
                    // INT-FLD-CALC, the method, CA-PACK-FAC and CA-SYSFAC.
                    if (sValue == "YES" || string.IsNullOrEmpty(sValue))
                    {
                        // default - делать расчет по флуду
                        stg4 = sQstrng_beg + "INT-FLD-CALC = YES \\ ";

                        // добавляем строку
                        sGlobalBlockList.Add(stg4);

                        // PK-FLD-METH
                        sValue = "";
                        stage3 = "InternalsSections(" + sSection + ").Pack_flood_calc_meth :";
                        stage4 = "";
                        stage5 = "";
                        GetInternalsVar(ref sVariableListInternals, ref stage3, ref stage4, ref stage5, ref sValue, ref sUnit);

                        // The default method here is a quoted name. A value read from the input is
                        // written as it is.
                        if (string.IsNullOrEmpty(sValue))
                        {
                            // default - читаем default
                            sValue = "\"ECKERT\"";
                        }

                        stg4 = sQstrng_beg + "PK-FLD-METH = " + sValue + " \\ ";

                        // добавляем строку
                        sGlobalBlockList.Add(stg4);


                        // CA-PACK-FAC
                        //pfpfac InternalsSections(1).PackingFac : UndefinedVariableKey = 40
                        sValue = "";
                        stage3 = "InternalsSections(" + sSection + ").PackingFac :";
                        stage4 = "";
                        stage5 = "40.";
                        GetInternalsVar(ref sVariableListInternals, ref stage3, ref stage4, ref stage5, ref sValue, ref sUnit);



                        // The packing factor is written with the fixed dimensionless unit, with
                        // '40.' in stage5, whenever flood calculation is on.
                        sUnit = " <0> <0> ";
                        sValue = TrancateTo18(sValue);
                        stg4 = sQstrng_beg + "CA-PACK-FAC = " + sValue + sUnit + "\\ ";

                        // добавляем строку
                        sGlobalBlockList.Add(stg4);

                        // CA-SYSFAC = 1 <0> <0>

                        sValue = "";
                        stage3 = "InternalsSections(" + sSection + ").FoamFac :";
                        stage4 = "";
                        stage5 = "1.0";
                        GetInternalsVar(ref sVariableListInternals, ref stage3, ref stage4, ref stage5, ref sValue, ref sUnit);

                        sUnit = " <0> <0> ";
                        sValue = TrancateTo18(sValue);
                        stg4 = sQstrng_beg + "CA-SYSFAC = " + sValue + sUnit + "\\ ";

                        // добавляем строку
                        sGlobalBlockList.Add(stg4);



                    }
                    else
                    {
                        // значит расчет по флуду не надо проводить
                        // пропускаем параметры


                        //RD #625375 Если расчет по флуду не проводится(такое встречается), следует не добавлять параметр INT - FLD - CALC = YES

                    }





                }






            }








        }
    }
}
