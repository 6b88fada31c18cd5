/*
 * Shows the brief help text in a modeless window opened from the main window.
 */
using System.Windows;

namespace IU_LogDataGraph
{
   public partial class PanelBriefInfo : Window
   {
      public PanelBriefInfo()
      {
         this.InitializeComponent();
      }

     private void Window_Closing(object sender, System.ComponentModel.CancelEventArgs e)
      {
      }


   }

}
