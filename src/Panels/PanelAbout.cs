/*
 * Shows an about window whose text is the application version string taken from the main window
 * plus a fixed suffix, built once in the constructor.
 */
using System;
using System.Text;
using System.Windows;

namespace IU_LogDataGraph
{
   public partial class PanelAbout : Window
   {
      MainWindow rMainWindow;

      private StringBuilder sbAbout = new StringBuilder();
      private string strFull;
      private string verFile;

      public PanelAbout(MainWindow refWindow)
      {
         rMainWindow = refWindow;
         // InitializeComponent has to run before textOut is assigned below, because it creates the
         // named controls.
         InitializeComponent();

         verFile = rMainWindow.GetStringVersionApp();
         sbAbout.Clear();
         sbAbout.Append(verFile);
         sbAbout.AppendFormat("    НПП Образец");
         strFull = sbAbout.ToString();

         textOut.Text = strFull;

     }

      private void Window_Closed(object sender, System.EventArgs e)
      {
      }

   }

}
