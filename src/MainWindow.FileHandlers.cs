/*
 * Handles the main window's file steps: choosing a .bspf input, deriving a default .bkp output
 * directory and name from it, letting the user change either, and then opening the chosen .bkp
 * through the shell. The handlers share state through the ms* path fields, the lOutputBkp label
 * and the txtBoxBkpName box. The open step builds its path from the label and the box, not from
 * the fields. The expected order is: pick an input, optionally change the directory or name, then
 * open. Load_ATTPSR separately loads attpsr.dll from a directory stored in the registry.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.IO;
using Microsoft.Win32;
using System.Diagnostics;
using Forms = System.Windows.Forms;

namespace ConvBspfToBkp
{
    /// <summary>
    /// Interaction logic for MainWindow.xaml
    /// </summary>
    public partial class MainWindow : Window
    {
        void Load_ATTPSR()
        {
            // If the key is absent, OpenSubKey returns null and the method does nothing.
            RegistryKey rrk = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\AspenTech\Aprsystem\38.0\mm");
            if (rrk != null)
            {
                // A missing value reads as "", so no library is loaded.
                string sFilename = rrk.GetValue("mmcommonxeq", "").ToString();
                rrk.Close();

                if (!string.IsNullOrEmpty(sFilename))
                {
                    // The directory may be stored without a trailing separator, so one is added
                    // before the file name is appended.
                    if (!sFilename.EndsWith(@"\"))
                        sFilename += @"\";

                    sFilename += "attpsr.dll";
                    LoadLibrary(sFilename);
                }
            }
        }

        private void bOpenFileDlg_Click(object sender, RoutedEventArgs e)
        {
            Forms.OpenFileDialog ofd = new Forms.OpenFileDialog();
            ofd.Filter = "Batch Modeler Files |*.bspf";
            ofd.FilterIndex = 1;
            ofd.Title = "Find .bspf file";
            ofd.Multiselect = false;    // With this set to false it dissables ability to select multiple files
            ofd.CheckFileExists = true;
            ofd.CheckPathExists = true;

            if (ofd.ShowDialog() == Forms.DialogResult.OK)
            {
                txtBoxBkpName.Text = "";

                msBspfFullFilePathName = ofd.FileName;

                // For example, "C:\proj\mix.bspf" splits into path "C:\proj\" (the separator is
                // kept) and file "mix.bspf". The base name "mix" then gives the default output
                // "C:\proj\mix" plus msBkpExt.
                int fileIndex = msBspfFullFilePathName.LastIndexOf('\\');

                msBspfFullFilePath = msBspfFullFilePathName.Substring(0, fileIndex + 1);
                msBspfFileName = msBspfFullFilePathName.Substring(fileIndex + 1);

                fileIndex = msBspfFileName.LastIndexOf('.');
                msBkpFileName = msBspfFileName.Substring(0, fileIndex);
                msBkpFullFilePath = msBspfFullFilePath;
                msBkpFullFilePathName = msBspfFullFilePath + msBkpFileName + msBkpExt;

                string sCurBkpDir = lOutputBkp.Content.ToString();

                lInputBspf.Content = msBspfFullFilePathName;

                // An output directory already shown in the label is kept, so picking a new input
                // does not undo an earlier directory choice.
                if (string.IsNullOrWhiteSpace(sCurBkpDir))
                {
                    lOutputBkp.Content = msBkpFullFilePath;
                }
                else
                {
                    msBkpFullFilePath = sCurBkpDir;
                    msBkpFullFilePathName = msBkpFullFilePath + msBkpFileName + msBkpExt;
                }

                if (string.IsNullOrWhiteSpace(txtBoxBkpName.Text))
                {
                    // The box was cleared above, so it is always refilled with the derived default
                    // name.
                    txtBoxBkpName.Text = msBkpFileName + msBkpExt;
                }
            }
        }

        private void TextBox_KeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            // Enter commits the trimmed name only when both the name and the shown directory are
            // non-empty. Handled stops Enter from being processed further.
            if (e.Key == Key.Return)
            {
                string sNewBkpFile = txtBoxBkpName.Text;
                sNewBkpFile = sNewBkpFile.Trim();

                string sNewBkpDir = (string)lOutputBkp.Content;
                sNewBkpDir = sNewBkpDir.Trim();

                if (!string.IsNullOrEmpty(sNewBkpFile) && !string.IsNullOrEmpty(sNewBkpDir))
                {
                    msBkpFileName = sNewBkpFile;
                    msBkpFullFilePathName = msBkpFullFilePath + msBkpFileName + msBkpExt;
                    txtBoxBkpName.Text = msBkpFileName;
                }
                e.Handled = true;
            }
        }

        private void bChangeBkpDir_Click(object sender, RoutedEventArgs e)
        {
            Forms.FolderBrowserDialog fbd = new Forms.FolderBrowserDialog();
            fbd.SelectedPath = msBkpFullFilePath;

            if (fbd.ShowDialog() == Forms.DialogResult.OK)
            {
                // The trailing separator is needed because the open step joins the label and the
                // file name directly. For example, "C:\Data" becomes "C:\Data\", which gives
                // "C:\Data\run.bkp".
                msBkpFullFilePath = fbd.SelectedPath + '\\';

                msBkpFullFilePathName = msBkpFullFilePath;

                lOutputBkp.Content = msBkpFullFilePathName;
            }
            e.Handled = true;
        }

        private void bOpenConvFile_Click(object sender, RoutedEventArgs e)
        {
            string sNewBkpDir = lOutputBkp.Content.ToString();
            sNewBkpDir = sNewBkpDir.Trim();

            string sNewBkpFile = txtBoxBkpName.Text;
            sNewBkpFile = sNewBkpFile.Trim();
            sFilePathName = "";

            bool bIsFileOK = false;
            if (!string.IsNullOrWhiteSpace(sNewBkpDir) && !string.IsNullOrWhiteSpace(sNewBkpFile))
            {
                // The test fileIndex > 0 requires at least one character before the dot. The
                // extension check ignores case, so "Run.BKP" passes, while ".bkp" and "run" fail.
                int fileIndex = sNewBkpFile.LastIndexOf('.');
                if (fileIndex > 0)
                {
                    if (sNewBkpFile.Substring(fileIndex + 1).ToLower() == "bkp")
                    {
                        sFilePathName = sNewBkpDir + sNewBkpFile;
                        bIsFileOK = true;
                    }
                }
            }

            sFilePathName = sFilePathName.Trim();
            if (!string.IsNullOrWhiteSpace(sFilePathName))
            {
                // A path that contains any of these characters is rejected before the other
                // checks. As with every failure below, the open button is disabled and nothing is
                // started.
                if (sFilePathName.Contains('&') || sFilePathName.Contains('|') || sFilePathName.Contains(';') || sFilePathName.Contains('$') || sFilePathName.Contains('>')
                || sFilePathName.Contains('<') || sFilePathName.Contains('!'))
                {
                    System.Windows.Forms.MessageBox.Show("Aspen Plus File name / path " + sNewBkpFile + " is not correct or does not exist.",
                        "Warning", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Warning, System.Windows.Forms.MessageBoxDefaultButton.Button1);
                    bOpenConvFile.IsEnabled = false;
                    return;
                }
            }
            if (!bIsFileOK)
            {
                System.Windows.Forms.MessageBox.Show("Aspen Plus File name " + sNewBkpFile + " is not correct or does not exist.",
                    "Warning", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Warning, System.Windows.Forms.MessageBoxDefaultButton.Button1);
                bOpenConvFile.IsEnabled = false;
                return;
            }
            // Existence is checked only after the name has passed the format check, so the message
            // here shows the full path.
            if (!File.Exists(sFilePathName))
            {
                System.Windows.Forms.MessageBox.Show("Aspen Plus File " + sFilePathName + " does not exist.",
                    "Warning", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Warning, System.Windows.Forms.MessageBoxDefaultButton.Button1);
                bOpenConvFile.IsEnabled = false;
                return;
            }

            if (bIsFileOK)
            {
                StartAP();
            }
        }

        void StartAP()
        {
            stinfo = new ProcessStartInfo("AspenPlus.exe");
            // FileName replaces the executable given to the constructor. With UseShellExecute set
            // to true, the shell opens the .bkp with whichever application is associated with that
            // extension.
            stinfo.FileName = sFilePathName;
            stinfo.UseShellExecute = true;
            Process.Start(stinfo);
        }
    }
}
