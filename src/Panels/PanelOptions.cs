/*
 * Edits the main window's settings and value limits in a modal dialog. The constructor copies
 * userSettings and userLimits into the controls, and OK parses them back, saves both objects and
 * rebuilds the archive tree when the archive folder exists. Each configuration integer is a bit
 * set with bits 1, 2 and 4 bound to one check box each. The date radio buttons are the inverse of
 * the stored flags.
 */
using System;
using System.IO;
using System.Windows;
using System.Windows.Forms;
using System.Drawing;

namespace IU_LogDataGraph
{
    public partial class PanelOptions : Window
   {
        /// <summary>
        /// Main window whose public userSettings and userLimits this dialog reads and writes
        /// directly.
        /// </summary>
        MainWindow ptrWindow;

        public PanelOptions(MainWindow ref_Window)
        {
            ptrWindow = ref_Window;
            InitializeComponent();
            // Bit 1 of each configuration integer maps to the first box of its group, bit 2 to the
            // second and bit 4 to the third.
            chbConfigTC3.IsChecked = (ptrWindow.userSettings.IsConfigTC & 1) != 0;
            chbConfigNK3.IsChecked = (ptrWindow.userSettings.IsConfigNK & 1) != 0;
            chbConfigRC3.IsChecked = (ptrWindow.userSettings.IsConfigRC & 1) != 0;
            chbConfigTC21.IsChecked = (ptrWindow.userSettings.IsConfigTC & 2) != 0;
            chbConfigNK21.IsChecked = (ptrWindow.userSettings.IsConfigNK & 2) != 0;
            chbConfigRC21.IsChecked = (ptrWindow.userSettings.IsConfigRC & 2) != 0;
            chbIsTapeDrive.IsChecked = ptrWindow.userSettings.IsTapeDrive;
            chbIsRelayAlarm.IsChecked = ptrWindow.userSettings.IsRelayAlarm;
            cbConfigTC.IsChecked = (ptrWindow.userSettings.IsConfigTC & 4) != 0;
            cbConfigNK.IsChecked = (ptrWindow.userSettings.IsConfigNK & 4) != 0;
            cbConfigRC.IsChecked = (ptrWindow.userSettings.IsConfigRC & 4) != 0;
            cbConfigTC19.IsChecked = ptrWindow.userSettings.IsConfigTC_19;
            cbConfigNK19.IsChecked = ptrWindow.userSettings.IsConfigNK_19;
            cbConfigRC19.IsChecked = ptrWindow.userSettings.IsConfigRC_19;
            cbConfigTCIU.IsChecked = ptrWindow.userSettings.IsConfigTC_IU;
            cbConfigNKIU.IsChecked = ptrWindow.userSettings.IsConfigNK_IU;
            cbConfigRCIU.IsChecked = ptrWindow.userSettings.IsConfigRC_IU;
            cbIsNegative.IsChecked = ptrWindow.userSettings.IsNegativeSpeed;
            // Numbers are shown in the formats used for parsing back: tape radius with one decimal
            // and error depths without decimals.
            txb_RadiusTape.Text = ptrWindow.userSettings.RadiusTape.ToString("F1");
            txb_PassesTape.Text = ptrWindow.userSettings.PassesTape.ToString();
            txb_PartRadius.Text = ptrWindow.userSettings.PartRadius.ToString();
            txb_MinDepth.Text = ptrWindow.userSettings.MinErrorDepth.ToString("F0");
            txb_MaxDepth.Text = ptrWindow.userSettings.MaxErrorDepth.ToString("F0");
            txb_MinSpeed.Text = ptrWindow.userSettings.MinErrorSpeed.ToString();
            txb_MaxSpeed.Text = ptrWindow.userSettings.MaxErrorSpeed.ToString();
            txb_MinTension.Text = ptrWindow.userSettings.MinErrorTension.ToString();
            txb_MaxTension.Text = ptrWindow.userSettings.MaxErrorTension.ToString();
            txb_PressMin.Text = ptrWindow.userSettings.MinErrorPressure.ToString();
            txb_PressMax.Text = ptrWindow.userSettings.MaxErrorPressure.ToString();
            // The limit switches and values belong to userLimits and clamp plotted values; the
            // error ranges above belong to userSettings and only flag records.
            checkBoxLimitsDepth.IsChecked = ptrWindow.userLimits.IsEnableLimitDepth;
            checkBoxLimitsSpeed.IsChecked = ptrWindow.userLimits.IsEnableLimitSpeed;
            checkBoxLimitsTension.IsChecked = ptrWindow.userLimits.IsEnableLimitTension;
            cbLimitsPressure.IsChecked = ptrWindow.userLimits.IsEnableLimitPressure;
            txtLimitsDepthMin.Text = ptrWindow.userLimits.MinDepth.ToString();
            txtLimitsDepthMax.Text = ptrWindow.userLimits.MaxDepth.ToString();
            txtLimitsSpeedMin.Text = ptrWindow.userLimits.MinSpeed.ToString();
            txtLimitsSpeedMax.Text = ptrWindow.userLimits.MaxSpeed.ToString();
            txtLimitsTensionMin.Text = ptrWindow.userLimits.MinTension.ToString();
            txtLimitsTensionMax.Text = ptrWindow.userLimits.MaxTension.ToString();
            txtLimitsPressureMin.Text = ptrWindow.userLimits.MinPressure.ToString();
            txtLimitsPressureMax.Text = ptrWindow.userLimits.MaxPressure.ToString();
            // The archive start year decides which year nodes the archive tree has after a
            // rebuild.
            cb_beginYear.Text = ptrWindow.userSettings.BeginArchiveYear.ToString();
            // Tree grouping: index 0 by year, 1 by team, 2 by well, matching
            // TreeView_ShowArchiveFiles.
            cbBoxRadioSetTreeView.SelectedIndex = ptrWindow.userSettings.radioButton_TreeView;
            checkBoxEnaLog.IsChecked = ptrWindow.userSettings.IsLogData;
            checkBoxEnaError.IsChecked = ptrWindow.userSettings.IsLogError;
            checkBoxEnaSaveConf.IsChecked = ptrWindow.userSettings.IsSaveConfOnClosed;
            // A stored colour of zero leaves the picker at its default.
            if (ptrWindow.userSettings.RA_Color != 0)
            {
                Color color = Color.FromArgb(ptrWindow.userSettings.RA_Color);
                colorPickerRA.SelectedColor = color;
            }
            textBoxRAWidth.Text = ptrWindow.userSettings.RA_Width.ToString();
            txb_PathArch.Text = ptrWindow.userSettings.PathArchive;
            txb_PathLog.Text = ptrWindow.userSettings.PathLogFiles;
            // Inverted mapping: IsDateLess2017 true selects the "any start" button, and
            // IsDateMoreCurrent true selects the "any end" button.
            if(ptrWindow.userSettings.IsDateLess2017)
            {
                rbBegin2017.IsChecked = false;
                rbBeginAny.IsChecked = true;
            }
            else
            {
                rbBegin2017.IsChecked = true;
                rbBeginAny.IsChecked = false;
            }
            if (ptrWindow.userSettings.IsDateMoreCurrent)
            {
                rbEndNow.IsChecked = false;
                rbEndAny.IsChecked = true;
            }
            else
            {
                rbEndNow.IsChecked = true;
                rbEndAny.IsChecked = false;
            }
        }

        private void PathSearchClick(object sender, RoutedEventArgs e)
        {
        }

        private void PathSearchClick2(object sender, RoutedEventArgs e)
        {
        }

        /// <summary>
        /// Applies the dialog. Date flags and configuration bits are written first, then the
        /// numbers are parsed. A parse failure shows the message, reloads both settings objects
        /// from storage and keeps the dialog open; grouping, paths and saving happen only after
        /// every number has parsed.
        /// </summary>
        private void BtnOk_Click(object sender, RoutedEventArgs e)
        {
            string pArchiveFullPath = txb_PathArch.Text;
            string pLogFullPath = txb_PathLog.Text;

            // The radio buttons map back inversely: the lower-bound button clears IsDateLess2017,
            // and any other choice sets it.
            if(rbBegin2017.IsChecked == true)
            {
                ptrWindow.userSettings.IsDateLess2017 = false;
            }
            else
            {
                ptrWindow.userSettings.IsDateLess2017 = true;
            }
            if (rbEndNow.IsChecked == true)
            {
                ptrWindow.userSettings.IsDateMoreCurrent = false;
            }
            else
            {
                ptrWindow.userSettings.IsDateMoreCurrent = true;
            }

            // Bits are rebuilt from zero, so unchecked boxes clear theirs.
            ptrWindow.userSettings.IsConfigTC = 0;
            ptrWindow.userSettings.IsConfigNK = 0;
            ptrWindow.userSettings.IsConfigRC = 0;

            if (chbConfigTC3.IsChecked == true)
            {
                ptrWindow.userSettings.IsConfigTC |= 1;
            }

            if (chbConfigTC21.IsChecked == true)
            {
                ptrWindow.userSettings.IsConfigTC |= 2;
            }

            if (cbConfigTC.IsChecked == true)
            {
                ptrWindow.userSettings.IsConfigTC |= 4;
            }

            // Casting the nullable IsChecked to bool throws if a box is left in the indeterminate
            // state.
            ptrWindow.userSettings.IsConfigTC_19 = (bool)cbConfigTC19.IsChecked;
            ptrWindow.userSettings.IsConfigTC_IU = (bool)cbConfigTCIU.IsChecked;

            if (chbConfigNK3.IsChecked == true)
            {
                ptrWindow.userSettings.IsConfigNK |= 1;
            }

            if (chbConfigNK21.IsChecked == true)
            {
                ptrWindow.userSettings.IsConfigNK |= 2;
            }

            if (cbConfigNK.IsChecked == true)
            {
                ptrWindow.userSettings.IsConfigNK |= 4;
            }

            ptrWindow.userSettings.IsConfigNK_19 = (bool)cbConfigNK19.IsChecked;
            ptrWindow.userSettings.IsConfigNK_IU = (bool)cbConfigNKIU.IsChecked;

            if (chbConfigRC3.IsChecked == true)
            {
                ptrWindow.userSettings.IsConfigRC |= 1;
            }

            if (chbConfigRC21.IsChecked == true)
            {
                ptrWindow.userSettings.IsConfigRC |= 2;
            }

            if (cbConfigRC.IsChecked == true)
            {
                ptrWindow.userSettings.IsConfigRC |= 4;
            }

            ptrWindow.userSettings.IsConfigRC_19 = (bool)cbConfigRC19.IsChecked;
            ptrWindow.userSettings.IsConfigRC_IU = (bool)cbConfigRCIU.IsChecked;

            ptrWindow.userSettings.IsTapeDrive = (bool)chbIsTapeDrive.IsChecked;
            ptrWindow.userSettings.IsRelayAlarm = (bool)chbIsRelayAlarm.IsChecked;
            ptrWindow.userSettings.IsNegativeSpeed = (bool)cbIsNegative.IsChecked;
            // Parsing uses the current culture, so decimal fields must use its separator.
            try
            {
                ptrWindow.userSettings.RadiusTape = Double.Parse(txb_RadiusTape.Text);
                ptrWindow.userSettings.PassesTape = Int32.Parse(txb_PassesTape.Text);
                ptrWindow.userSettings.PartRadius = Int32.Parse(txb_PartRadius.Text);
                ptrWindow.userSettings.MinErrorDepth = Double.Parse(txb_MinDepth.Text);
                ptrWindow.userSettings.MaxErrorDepth = Double.Parse(txb_MaxDepth.Text);
                ptrWindow.userSettings.MinErrorSpeed = Int32.Parse(txb_MinSpeed.Text);
                ptrWindow.userSettings.MaxErrorSpeed = Int32.Parse(txb_MaxSpeed.Text);
                ptrWindow.userSettings.MinErrorTension = Int32.Parse(txb_MinTension.Text);
                ptrWindow.userSettings.MaxErrorTension = Int32.Parse(txb_MaxTension.Text);
                ptrWindow.userSettings.MinErrorPressure = Int32.Parse(txb_PressMin.Text);
                ptrWindow.userSettings.MaxErrorPressure = Int32.Parse(txb_PressMax.Text);
                ptrWindow.userLimits.IsEnableLimitDepth = (bool)checkBoxLimitsDepth.IsChecked;
                ptrWindow.userLimits.IsEnableLimitSpeed = (bool)checkBoxLimitsSpeed.IsChecked;
                ptrWindow.userLimits.IsEnableLimitTension = (bool)checkBoxLimitsTension.IsChecked;
                ptrWindow.userLimits.IsEnableLimitPressure = (bool)cbLimitsPressure.IsChecked;
                ptrWindow.userLimits.MinDepth = float.Parse(txtLimitsDepthMin.Text);
                ptrWindow.userLimits.MaxDepth = float.Parse(txtLimitsDepthMax.Text);
                ptrWindow.userLimits.MinSpeed = Int32.Parse(txtLimitsSpeedMin.Text);
                ptrWindow.userLimits.MaxSpeed = Int32.Parse(txtLimitsSpeedMax.Text);
                ptrWindow.userLimits.MinTension = Int32.Parse(txtLimitsTensionMin.Text);
                ptrWindow.userLimits.MaxTension = Int32.Parse(txtLimitsTensionMax.Text);
                ptrWindow.userLimits.MinPressure = Int32.Parse(txtLimitsPressureMin.Text);
                ptrWindow.userLimits.MaxPressure = Int32.Parse(txtLimitsPressureMax.Text);
                ptrWindow.userSettings.BeginArchiveYear = Int32.Parse(cb_beginYear.Text);
                ptrWindow.userSettings.IsSaveConfOnClosed = (bool)checkBoxEnaSaveConf.IsChecked;
                ptrWindow.userSettings.IsLogData = (bool)checkBoxEnaLog.IsChecked;
                ptrWindow.userSettings.IsLogError = (bool)checkBoxEnaError.IsChecked;
                // The alarm colour is stored as an ARGB integer, which the main window turns back
                // into a colour for the alarm curve.
                ptrWindow.userSettings.RA_Color = colorPickerRA.SelectedColor.ToArgb();
                ptrWindow.userSettings.RA_Width = float.Parse(textBoxRAWidth.Text);
            }
            catch (Exception ex)
            {
                System.Windows.MessageBox.Show(ex.Message);
                ptrWindow.userSettings.LoadUserSettings();
                ptrWindow.userLimits.LoadUserSettings();
                return;
            }
            // Grouping and log path are applied only after all numbers have parsed.
            ptrWindow.userSettings.radioButton_TreeView = cbBoxRadioSetTreeView.SelectedIndex;
            ptrWindow.userSettings.PathLogFiles = pLogFullPath;
            // A missing archive folder keeps the old path and only warns; the dialog still saves
            // and closes.
            if (Directory.Exists(pArchiveFullPath))
            {
                ptrWindow.userSettings.PathArchive = pArchiveFullPath;
                // The displayed tree is regrouped from the existing model.
                ptrWindow.TreeView_ShowArchiveFiles(ptrWindow.userSettings.BeginArchiveYear);
            }
            else
            {
                System.Windows.MessageBox.Show("Архив файлов прибора ИУ в папке " + pArchiveFullPath + " не найден.\n" +
                                                "Попробуйте другую папку.");
            }


            // IsAxisScaleDateToMm mirrors the limits flag IsEnableLimitScale.
            if (ptrWindow.userLimits.IsEnableLimitScale)
            {
                ptrWindow.userSettings.IsAxisScaleDateToMm = true;
            }
            else
            {
                ptrWindow.userSettings.IsAxisScaleDateToMm = false;
            }

            // Both objects are saved before the dialog closes.
            ptrWindow.userLimits.SaveUserSettings();
            ptrWindow.userSettings.SaveUserSettings();

            Close();
        }


        /// <summary>
        /// Resets both objects to their defaults and closes; SaveUserSettings is not called here.
        /// </summary>
        private void Btn_DefaultClick(object sender, RoutedEventArgs e)
        {
            ptrWindow.userSettings.InitializeDefaultSettings();
            ptrWindow.userLimits.InitializeLimitsSettings();

            Close();
        }

        private void Btn_CancelClicked(object sender, RoutedEventArgs e)
        {
            Close();
        }

        private void Window_Closed(object sender, System.EventArgs e)
        {
        }

    }
}
