/*
 * Implements a settings window with four panels, one per menu entry, that edits the main window's
 * userSettings and userLimits objects in place. Construction loads the stored values into every
 * control and tags each combo box item with its numeric value. Choosing a menu entry shows only
 * that entry's panel. Apply validates the visible panel's fields, writes them back, saves and
 * reloads the settings stores, then asks the main window to rebuild the archive tree or redraw the
 * graphs. A field that fails to parse is reset to its stored value and turned red, while a valid
 * one turns white.
 */
using Color = System.Drawing.Color;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace IU_LogDataGraph
{
    /// <summary>
    /// Логика взаимодействия для PanelOptions.xaml
    /// </summary>
    public partial class PanelOptions : Window
    {
        /// <summary>
        /// Panel kinds for CurrentPanel; none is set to -1 so it stays outside the 0-based values
        /// the other members get.
        /// </summary>
        private enum TypePanelOptions
        {
            PANEL_ARCHIVE,
            PANEL_ERRORS,
            PANEL_LIMITS,
            PANEL_ADD_PARAMS,
            PANEL_CONVERT,
            none = -1,
        }

        /// <summary>
        /// Owner window whose userSettings and userLimits are read and written directly, so each
        /// Apply changes the main window's objects rather than values held by this form.
        /// </summary>
        MainWindow mainWnd;
        /// <summary>
        /// Tag values for the width combo, paired with its items by position: the first item gets
        /// 1.5f and the fourth gets 3.0f.
        /// </summary>
        private float[] ra_width_values = {1.5f,2.0f,2.5f,3.0f };
        private double[] ra_len_values = { 0.25, 0.3, 0.5, 0.75, 0.8 };
        /// <summary>
        /// Filled with ARGB integers by InitializeRAColor and holds zeros until that runs.
        /// </summary>
        private int[] ra_color_values = new int[8];
        private TypePanelOptions CurrentPanel = TypePanelOptions.none;
        /// <summary>
        /// Replaced from BeginArchiveYear during construction and again by ApplyPanelArchive;
        /// Button_Apply_Click passes it to TreeView_ShowArchiveFiles.
        /// </summary>
        private int yearArchive = 2018;
        
        public PanelOptions(MainWindow mainWindow)
        {            
            // InitializeComponent must run first so the named controls exist before
            // InitializePanels fills them.
            this.InitializeComponent();
            this.mainWnd = mainWindow;
            InitializePanels();
        }
        
        /// <summary>
        /// Packs each System.Drawing colour into a 32-bit ARGB int. The index order must match the
        /// item order of cbox_RA_Color, because the tag loop pairs items and colours by position.
        /// </summary>
        private void InitializeRAColor()
        {
            this.ra_color_values[0] = Color.Red.ToArgb();
            this.ra_color_values[1] = Color.Blue.ToArgb();
            this.ra_color_values[2] = Color.LightBlue.ToArgb();
            this.ra_color_values[3] = Color.Cyan.ToArgb();
            this.ra_color_values[4] = Color.Green.ToArgb();
            this.ra_color_values[5] = Color.LightGreen.ToArgb();
            this.ra_color_values[6] = Color.Magenta.ToArgb();
            this.ra_color_values[7] = Color.Black.ToArgb();
        }

        /// <summary>
        /// Fills the controls of all four panels at once, so switching panels later needs no
        /// reload.
        /// </summary>
        private void InitializePanels() {

            // All panels start collapsed, and one becomes visible only after a menu item is
            // selected.
            HidePanels();
            
            // The combos show their saved captions, while the number each option stands for comes
            // from the Tag of the selected item.
            this.cbox_RA_Width.Text = this.mainWnd.userSettings.RA_WidthText;
            this.cbox_RA_Len.Text   = this.mainWnd.userSettings.RA_LenText;
            this.cbox_RA_Color.Text = this.mainWnd.userSettings.RA_ColorText;

            int index = 0;
            // Each item must be a ComboBoxItem, and there can be at most four of them, or the cast
            // or the array index throws. The same holds for the five length items and the eight
            // colour items below.
            foreach (ComboBoxItem item in cbox_RA_Width.Items) {
                item.Tag = ra_width_values[index++];
            }

            index = 0;
            foreach (ComboBoxItem item in cbox_RA_Len.Items) {
                item.Tag = ra_len_values[index++];
            }

            // Must run before the colour loop, otherwise every colour tag would be zero.
            InitializeRAColor();
            index = 0;
            foreach (ComboBoxItem item in cbox_RA_Color.Items) {
                item.Tag = ra_color_values[index++];
            }

            this.txtPathFolder.Text = this.mainWnd.userSettings.PathArchive;
            this.yearArchive = this.mainWnd.userSettings.BeginArchiveYear;
            this.cbox_Years.Text = this.yearArchive.ToString();

            // Stored code 1 checks Team, 2 checks Well, and any other value, including 0, falls
            // back to Year, which matches the codes ApplyPanelArchive writes.
            if (this.mainWnd.userSettings.radioButton_TreeView == 1) {
                this.rb_Team.IsChecked = true;
            }
            else
            if (this.mainWnd.userSettings.radioButton_TreeView == 2) { 
                this.rb_Well.IsChecked = true;
            }
            else
            {
                this.rb_Year.IsChecked = true;
            }

            /// Error parameters
            txtMinDepth.Text = mainWnd.userSettings.MinErrorDepth.ToString();
            txtMaxDepth.Text = mainWnd.userSettings.MaxErrorDepth.ToString();

            txtMinSpeed.Text = mainWnd.userSettings.MinErrorSpeed.ToString();
            txtMaxSpeed.Text = mainWnd.userSettings.MaxErrorSpeed.ToString();

            txtMinTension.Text = mainWnd.userSettings.MinErrorTension.ToString();
            txtMaxTension.Text = mainWnd.userSettings.MaxErrorTension.ToString();

            txtMinPressure.Text = mainWnd.userSettings.MinErrorPressure.ToString();
            txtMaxPressure.Text = mainWnd.userSettings.MaxErrorPressure.ToString();
            chBox_DateMoreCurrent.IsChecked = mainWnd.userSettings.IsDateMoreCurrent;
            chBox_DateLess2017.IsChecked = mainWnd.userSettings.IsDateLess2017;


            /// Limits  parameters
            txtMinLimitDepth.Text = mainWnd.userLimits.MinDepth.ToString();
            txtMaxLimitDepth.Text = mainWnd.userLimits.MaxDepth.ToString();

            txtMinLimitTension.Text = mainWnd.userLimits.MinTension.ToString();
            txtMaxLimitTension.Text = mainWnd.userLimits.MaxTension.ToString();

            // Speed and pressure have only an upper limit, so they have no minimum text box.
            txtMaxLimitSpeed.Text = mainWnd.userLimits.MaxSpeed.ToString();

            txtMaxLimitPressure.Text = mainWnd.userLimits.MaxPressure.ToString();

            // Enable flags load separately from the values, so a disabled limit still shows its
            // last stored numbers.
            chBox_enaDepth.IsChecked = mainWnd.userLimits.IsEnableLimitDepth;
            chBox_enaSpeed.IsChecked = mainWnd.userLimits.IsEnableLimitSpeed;
            chBox_enaTension.IsChecked = mainWnd.userLimits.IsEnableLimitTension;
            chBox_enaPressure.IsChecked = mainWnd.userLimits.IsEnableLimitPressure;
        }

        /// <summary>
        /// Collapsed rather than Hidden, so hidden panels take no layout space and the visible one
        /// fills the area.
        /// </summary>
        private void HidePanels() {
            panel_Errors.Visibility = Visibility.Collapsed;
            panel_Archive.Visibility = Visibility.Collapsed;
            panel_Limit.Visibility = Visibility.Collapsed;
            panel_RA.Visibility = Visibility.Collapsed;
        }


        /// <summary>
        /// Unboxes each selected item's Tag with the exact type stored in InitializePanels: float,
        /// double and int. Casting to any other type throws InvalidCastException, even for an equal
        /// number. Each combo needs a selected item here. The caption is saved alongside the number
        /// so the combo can show it next time.
        /// </summary>
        private void ApplyPanelRA() {
            ComboBoxItem item = (ComboBoxItem)cbox_RA_Width.SelectedItem;
            this.mainWnd.userSettings.RA_Width = (float)item.Tag;
            this.mainWnd.userSettings.RA_WidthText = this.cbox_RA_Width.Text;

            item = (ComboBoxItem)cbox_RA_Len.SelectedItem;
            this.mainWnd.userSettings.RA_Len = (double)item.Tag;
            this.mainWnd.userSettings.RA_LenText = this.cbox_RA_Len.Text;

            item = (ComboBoxItem)cbox_RA_Color.SelectedItem;
            this.mainWnd.userSettings.RA_Color = (int) item.Tag;
            this.mainWnd.userSettings.RA_ColorText = this.cbox_RA_Color.Text;
        }


        /// <summary>
        /// Validates each field on its own, so one bad field does not stop the others from being
        /// saved. Depth uses float.TryParse and the rest use int.TryParse, both with the current
        /// culture. For example, 12.5 is accepted for depth but rejected for speed, which then
        /// reverts to its stored value and turns red.
        /// </summary>
        private void ApplyPanelErrors() {
            int iError = 0;
            float error = 0;
            bool ret = false;

            ret = float.TryParse(txtMinDepth.Text, out error);
            if (ret == true) {
                this.mainWnd.userSettings.MinErrorDepth = error;
                txtMinDepth.Background = Brushes.White;
            }
            else {
                // On failure the box is refilled from the stored value, so it shows what is
                // actually kept.
                txtMinDepth.Text = this.mainWnd.userSettings.MinErrorDepth.ToString();
                txtMinDepth.Background = Brushes.Red;
            }
            
            ret = float.TryParse(txtMaxDepth.Text, out error);
            if (ret == true) {
                    this.mainWnd.userSettings.MaxErrorDepth = error;
                    txtMaxDepth.Background = Brushes.White;
                }
                else {
                    txtMaxDepth.Text = this.mainWnd.userSettings.MaxErrorDepth.ToString();
                    txtMaxDepth.Background = Brushes.Red;
                }


            ret = int.TryParse(txtMinSpeed.Text, out iError);
            if (ret == true){
                    this.mainWnd.userSettings.MinErrorSpeed = iError;
                    txtMinSpeed.Background = Brushes.White;
                }
                else {
                    txtMinSpeed.Text = this.mainWnd.userSettings.MinErrorSpeed.ToString();
                    txtMinSpeed.Background = Brushes.Red;
                }


            ret = int.TryParse(txtMaxSpeed.Text, out iError);
            if (ret == true) {
                    this.mainWnd.userSettings.MaxErrorSpeed = iError;
                    txtMaxSpeed.Background = Brushes.White;
                }
                else {
                    txtMaxSpeed.Text = this.mainWnd.userSettings.MaxErrorSpeed.ToString();
                    txtMaxSpeed.Background = Brushes.Red;
                }


            ret = int.TryParse(txtMinTension.Text, out iError);
            if (ret == true) {
                this.mainWnd.userSettings.MinErrorTension = iError;
                txtMinTension.Background = Brushes.White;
            }
            else {
                txtMinTension.Text = this.mainWnd.userSettings.MinErrorTension.ToString();
                txtMinTension.Background = Brushes.Red;
            }


            ret = int.TryParse(txtMaxTension.Text, out iError);
            if (ret == true){
                    this.mainWnd.userSettings.MaxErrorTension = iError;
                    txtMaxTension.Background = Brushes.White;
                }
                else{
                    txtMaxTension.Text = this.mainWnd.userSettings.MaxErrorTension.ToString();
                    txtMaxTension.Background = Brushes.Red;
                }

            ret = int.TryParse(txtMinPressure.Text, out iError);
            if (ret == true){
                    this.mainWnd.userSettings.MinErrorPressure = iError;
                    txtMinPressure.Background = Brushes.White;
                }
                else{
                    txtMinPressure.Text = this.mainWnd.userSettings.MinErrorPressure.ToString();
                    txtMinPressure.Background = Brushes.Red;
                }

            ret = int.TryParse(txtMaxPressure.Text, out iError);
            if (ret == true) {
                    this.mainWnd.userSettings.MaxErrorPressure = iError;
                    txtMaxPressure.Background = Brushes.White;
                }
                else {
                    txtMaxPressure.Text = this.mainWnd.userSettings.MaxErrorPressure.ToString();
                    txtMaxPressure.Background = Brushes.Red;
                }


            // IsChecked.Value requires these boxes to be two-state, where IsChecked is not null.
            this.mainWnd.userSettings.IsDateMoreCurrent = chBox_DateMoreCurrent.IsChecked.Value;
            this.mainWnd.userSettings.IsDateLess2017 = chBox_DateLess2017.IsChecked.Value;
            
        }


        /// <summary>
        /// Each enable flag goes straight to userLimits, but a parsed limit value goes to
        /// Properties.Settings.Default. Button_Apply_Click then saves and reloads those settings
        /// and calls userLimits.LoadUserSettings. A failed parse refills the box from userLimits.
        /// </summary>
        private void ApplyPanelLimits() {

            int iLimitValue = 0;
            float Limit = 0;
            bool ret = false;

            this.mainWnd.userLimits.IsEnableLimitDepth = chBox_enaDepth.IsChecked.Value;
            // While a limit is disabled its boxes are neither read nor recoloured, so their text
            // is kept and any earlier background stays.
            if (this.mainWnd.userLimits.IsEnableLimitDepth)
            { 

                
                ret = float.TryParse(txtMinLimitDepth.Text, out Limit);
                if (ret == true){
                        IU_LogDataGraph.Properties.Settings.Default.minLimitDepth = Limit;
                        txtMinLimitDepth.Background = Brushes.White;
                    }
                    else {
                        txtMinLimitDepth.Text = this.mainWnd.userLimits.MinDepth.ToString();
                        txtMinLimitDepth.Background = Brushes.Red;
                    }


                ret = float.TryParse(txtMaxLimitDepth.Text, out Limit);
                if (ret == true){
                        IU_LogDataGraph.Properties.Settings.Default.maxLimitDepth = Limit;
                        txtMaxLimitDepth.Background = Brushes.White;
                    }
                    else{
                        txtMaxLimitDepth.Text = this.mainWnd.userLimits.MaxDepth.ToString();
                        txtMaxLimitDepth.Background = Brushes.Red;
                    }
            }



            
            this.mainWnd.userLimits.IsEnableLimitSpeed = chBox_enaSpeed.IsChecked.Value;
            if (this.mainWnd.userLimits.IsEnableLimitSpeed){

                ret = int.TryParse(txtMaxLimitSpeed.Text, out iLimitValue);
                if (ret == true) {
                        IU_LogDataGraph.Properties.Settings.Default.maxLimitSpeed = iLimitValue;
                        txtMaxLimitSpeed.Background = Brushes.White;
                    }
                    else {
                        txtMaxLimitSpeed.Text = this.mainWnd.userLimits.MaxSpeed.ToString();
                        txtMaxLimitSpeed.Background = Brushes.Red;
                    }
            
            }



            this.mainWnd.userLimits.IsEnableLimitTension = chBox_enaTension.IsChecked.Value;
            if (this.mainWnd.userLimits.IsEnableLimitTension){

                ret = int.TryParse(txtMinLimitTension.Text, out iLimitValue);
                if (ret == true) {
                    IU_LogDataGraph.Properties.Settings.Default.minLimitTension = iLimitValue;
                    txtMinLimitTension.Background = Brushes.White;
                }
                else {
                    txtMinLimitTension.Text = this.mainWnd.userLimits.MinTension.ToString();
                    txtMinLimitTension.Background = Brushes.Red;
                }

                ret = int.TryParse(txtMaxLimitTension.Text, out iLimitValue);
                if (ret == true) {
                        IU_LogDataGraph.Properties.Settings.Default.maxLimitTension = iLimitValue;
                        txtMaxLimitTension.Background = Brushes.White;
                    }
                    else {
                        txtMaxLimitTension.Text = this.mainWnd.userLimits.MaxTension.ToString();
                        txtMaxLimitTension.Background = Brushes.Red;
                    }
            }



            this.mainWnd.userLimits.IsEnableLimitPressure = chBox_enaPressure.IsChecked.Value;
            if (this.mainWnd.userLimits.IsEnableLimitPressure){

                ret = int.TryParse(txtMaxLimitPressure.Text, out iLimitValue);
                if (ret == true){
                        IU_LogDataGraph.Properties.Settings.Default.maxLimitPressure = iLimitValue;
                        txtMaxLimitPressure.Background = Brushes.White;
                    }
                    else{
                        txtMaxLimitPressure.Text = this.mainWnd.userLimits.MaxPressure.ToString();
                        txtMaxLimitPressure.Background = Brushes.Red;
                    }
            }

        }

        
        /// <summary>
        /// If no radio button is checked, radioButton_TreeView keeps its previous value.
        /// </summary>
        private void ApplyPanelArchive() {

            if (rb_Year.IsChecked == true) {
                this.mainWnd.userSettings.radioButton_TreeView = 0;
            }
            else if (rb_Team.IsChecked == true) {
                this.mainWnd.userSettings.radioButton_TreeView = 1;
            }
            else if (rb_Well.IsChecked == true){ 
                this.mainWnd.userSettings.radioButton_TreeView = 2;
            }
                        

            // TryParse writes 0 into yearArchive when it fails, so the fallback is needed; for
            // example, text abc gives 0, and then the stored BeginArchiveYear is put back.
            bool ret = int.TryParse(cbox_Years.Text, out this.yearArchive);
            if (ret == false) {
                this.yearArchive = this.mainWnd.userSettings.BeginArchiveYear;
            }

            this.mainWnd.userSettings.PathArchive = txtPathFolder.Text;
            this.mainWnd.userSettings.BeginArchiveYear = this.yearArchive;
            // Saves immediately, and Button_Apply_Click calls SaveUserSettings again afterwards.
            this.mainWnd.userSettings.SaveUserSettings();
            
        }


        /// <summary>
        /// Applies only the panel whose menu item is selected, so edits on other panels stay in
        /// their controls until that panel is applied. With no selection nothing happens.
        /// </summary>
        private void Button_Apply_Click(object sender, RoutedEventArgs e) {
            ListBoxItem item = (ListBoxItem) lBox_MenuItems.SelectedItem;
            if (item == null) return;

            // The captions must match the ListBox item contents exactly and the same strings in
            // lBox_OnSelectionChanged. If one differs, that branch never runs.
            if (item.Content.ToString() == "Архив файлов")
            {
                        ApplyPanelArchive();
                        this.mainWnd.userSettings.SaveUserSettings();
                        // The application settings are saved and reloaded before the main window's
                        // LoadUserSettings call, so that call runs after the store holds the new
                        // values.
                        IU_LogDataGraph.Properties.Settings.Default.Save();
                        IU_LogDataGraph.Properties.Settings.Default.Reload();
                        this.mainWnd.userSettings.LoadUserSettings();

                        this.mainWnd.TreeView_ShowArchiveFiles(this.yearArchive);
            }
            else
            if (item.Content.ToString() == "Анализ ошибок") {
                        ApplyPanelErrors();
                        this.mainWnd.userSettings.SaveUserSettings();
                        IU_LogDataGraph.Properties.Settings.Default.Save();
                        IU_LogDataGraph.Properties.Settings.Default.Reload();
                        this.mainWnd.userSettings.LoadUserSettings();

                        // Uses the current yearArchive, which was set at construction or by an
                        // earlier archive Apply.
                        this.mainWnd.TreeView_ShowArchiveFiles(this.yearArchive);
            }
            else
            if (item.Content.ToString() == "Граничные значения данных") {
                        ApplyPanelLimits();
                        this.mainWnd.userSettings.SaveUserSettings();
                        IU_LogDataGraph.Properties.Settings.Default.Save();
                        IU_LogDataGraph.Properties.Settings.Default.Reload();
                        // This branch reloads userLimits instead of userSettings, because
                        // ApplyPanelLimits wrote the limit values into the application settings.
                        this.mainWnd.userLimits.LoadUserSettings();
                        // Redraws the graphs so the new limits are shown.
                        this.mainWnd.ShowAllGraph();
            }
            else
            if (item.Content.ToString() == "Отображение реле аварий")
            {
                ApplyPanelRA();
                this.mainWnd.userSettings.SaveUserSettings();
                IU_LogDataGraph.Properties.Settings.Default.Save();
                IU_LogDataGraph.Properties.Settings.Default.Reload();
                this.mainWnd.userSettings.LoadUserSettings();
                // Alarm-relay display changes need a graph redraw, not a tree rebuild.
                this.mainWnd.ShowAllGraph();
            }
        }

        private void lBox_OnSelectionChanged(object sender, SelectionChangedEventArgs e) {
            // Collapses every panel first so at most one is visible; with no selection, none is
            // shown.
            HidePanels();
            
            ListBox lbox = (ListBox) sender;
            ListBoxItem item = (ListBoxItem) lbox.SelectedItem;      

            if (item == null) return;

            if (item.Content.ToString() == "Архив файлов") {
                panel_Archive.Visibility = Visibility.Visible;
            }
            else
            if (item.Content.ToString() == "Анализ ошибок") {
                panel_Errors.Visibility = Visibility.Visible;
            }
            else
            if (item.Content.ToString() == "Граничные значения данных") {
                panel_Limit.Visibility = Visibility.Visible;
            }
            else if (item.Content.ToString() == "Отображение реле аварий") {
                panel_RA.Visibility = Visibility.Visible;
            }

        }

        private void Button_Cancel_Click(object sender, RoutedEventArgs e) {
            // Closes without applying, but anything applied earlier stays saved.
            this.Close();
        }

        private void Button_LocateFolder_Click(object sender, RoutedEventArgs e) {
                FolderPickerLib.FolderPickerDialog fpd = new FolderPickerLib.FolderPickerDialog();
                // Only a true result copies the chosen path; false or null keeps the current text.
                // The path is stored only when the archive panel is applied.
                bool? cancel = fpd.ShowDialog();
                if (cancel == true) {
                    txtPathFolder.Text = fpd.SelectedPath;
                 }

        }

    }
}
