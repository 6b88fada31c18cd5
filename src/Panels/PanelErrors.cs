/*
 * Builds a summary of error counts. The constructor reads five error dictionaries from the main
 * window and adds one line for each dictionary that is not empty, always in the order time, depth,
 * speed, tension, extra parameters. With no errors at all, the text is empty.
 */
using System;
using System.Text;
using System.Windows;

namespace IU_LogDataGraph
{
   public partial class PanelErrors : Window
   {
      MainWindow rMainWindow;
      StringBuilder sbErrors = new StringBuilder();
      StringBuilder sbErrTime = new StringBuilder();
      StringBuilder sbErrDepth = new StringBuilder();
      StringBuilder sbErrSpeed = new StringBuilder();
      StringBuilder sbErrTension = new StringBuilder();
      StringBuilder sbErrValues = new StringBuilder();

      public PanelErrors(MainWindow refWindow)
      {
         rMainWindow = refWindow;
         InitializeComponent();

         // Each count goes into its own builder. A builder left empty adds nothing when they are
         // joined below.
         if (rMainWindow.dictErrTime.Count > 0)
         {
            sbErrTime.Length = 0;
            sbErrTime.AppendFormat("Ошибки дат/времени: {0}\n", rMainWindow.dictErrTime.Count);
         }

         if (rMainWindow.dictErrDepth.Count > 0)
         {
            sbErrDepth.Length = 0;
            sbErrDepth.AppendFormat("Ошибки глубин: {0}\n", rMainWindow.dictErrDepth.Count);
         }

         if (rMainWindow.dictErrSpeed.Count > 0)
         {
            sbErrSpeed.Length = 0;
            sbErrSpeed.AppendFormat("Ошибки скоростей: {0}\n", rMainWindow.dictErrSpeed.Count);
         }

         if (rMainWindow.dictErrTen.Count > 0)
         {
            sbErrTension.Length = 0;
            sbErrTension.AppendFormat("Ошибки натяжений: {0}\n", rMainWindow.dictErrTen.Count);
         }

         if (rMainWindow.dictErrVal.Count > 0)
         {
            sbErrValues.Length = 0;
            sbErrValues.AppendFormat("Ошибки доп.параметров: {0}\n", rMainWindow.dictErrVal.Count);
         }

         // The counts are read only once, here in the constructor, so later changes to the
         // dictionaries do not update the shown text.
         sbErrors.Clear();
         sbErrors.Append(sbErrTime);
         sbErrors.Append(sbErrDepth);
         sbErrors.Append(sbErrSpeed);
         sbErrors.Append(sbErrTension);
         sbErrors.Append(sbErrValues);

         textOut.Text = sbErrors.ToString();
     }

  }

}
