/*
 * Lets the user edit the report header fields in a modal form. It shows the values held in the
 * main window's userSettings. Accept writes the edited texts back, stamps the current time as the
 * trip date, builds the report header and redraws the graph. Defaults restores the default field
 * values and refreshes the boxes.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Forms;

namespace IU_LogDataGraph.Panels
{
    public partial class PanelRTrippInfo : Window
    {
        /// <summary>
        /// Main window whose userSettings hold the report fields and whose methods build and show
        /// the report.
        /// </summary>
        MainWindow rWindow;

        public PanelRTrippInfo(MainWindow refWindow)
        {
            rWindow = refWindow;
            InitializeComponent();
            FillingTextControls(rWindow);
        }

        private void FillingTextControls(MainWindow rWindow)
        {
            txtCompany.Text = rWindow.userSettings.GT_Company;
            txtField.Text = rWindow.userSettings.GT_Field;
            txtTypeWell.Text = rWindow.userSettings.GT_TypeWell;
            txtNumberWell.Text = rWindow.userSettings.GT_Well;
            txtBottom.Text = rWindow.userSettings.GT_BottomHole;
            txtTubingWell.Text = rWindow.userSettings.GT_TubingWell;
            txtNumberTeam.Text = rWindow.userSettings.GT_Team;
            txtService.Text = rWindow.userSettings.GT_Service;
        }
        /// <summary>
        /// True only when all eight report fields are longer than three characters; a well number
        /// "12" fails the check.
        /// </summary>
        public bool VerificationResults()
        {
            bool resChkCompany;
            bool resChkField;
            bool resChkTypeWell;
            bool resChkNumberWell;
            bool resChkBottom;
            bool resChkService;
            bool resChkTubingWell;
            bool resChkNumberTeam;

            resChkCompany = rWindow.userSettings.GT_Company.Length > 3;
            resChkField = rWindow.userSettings.GT_Field.Length > 3;
            resChkTypeWell = rWindow.userSettings.GT_TypeWell.Length > 3;
            resChkNumberWell = rWindow.userSettings.GT_Well.Length > 3;
            resChkBottom = rWindow.userSettings.GT_BottomHole.Length > 3;
            resChkService = rWindow.userSettings.GT_Service.Length > 3;
            resChkTubingWell = rWindow.userSettings.GT_TubingWell.Length > 3;
            resChkNumberTeam = rWindow.userSettings.GT_Team.Length > 3;

            if (resChkCompany && resChkField && resChkTypeWell && resChkNumberWell && resChkBottom && resChkService && resChkTubingWell && resChkNumberTeam)
            {
               return true;
            }
            else
            {
               return false;
            }
        }

        private void Button_Accept(object sender, RoutedEventArgs e)
        {
            rWindow.userSettings.GT_Company = txtCompany.Text;
            rWindow.userSettings.GT_Field = txtField.Text;
            rWindow.userSettings.GT_TypeWell = txtTypeWell.Text;
            rWindow.userSettings.GT_Well = txtNumberWell.Text;
            rWindow.userSettings.GT_BottomHole = txtBottom.Text;
            rWindow.userSettings.GT_TubingWell = txtTubingWell.Text;
            rWindow.userSettings.GT_Team = txtNumberTeam.Text;
            rWindow.userSettings.GT_Service = txtService.Text;
            // The trip date is replaced by the current time, overwriting the date taken from the
            // file header.
            rWindow.userSettings.GT_DateTripping = DateTime.Now.ToString();
            rWindow.userSettings.GT_DateFacility = string.Empty;
            // Matching the loaded file name makes ShowAllGraph keep the report instead of dropping
            // it.
            rWindow.userSettings.GT_Filename = rWindow.fileInfo.logFileName;

            // InitializeGT_Report closes this panel and marks the report ready, then the redraw
            // shows the graph with the new header.
            rWindow.InitializeGT_Report();
            rWindow.ShowAllGraph();
      }

        private void Button_Defaults(object sender, RoutedEventArgs e)
        {
            // Restores the default report fields and shows them again in the boxes.
            rWindow.userSettings.InitializeDefaultsGT();
            FillingTextControls(rWindow);
        }

    }

}
