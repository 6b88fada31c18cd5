#pragma warning disable 1591

namespace IU_LogDataGraph {
    
    
    /// <summary>
    /// PanelOptions
    /// </summary>
    public partial class PanelOptions : System.Windows.Window, System.Windows.Markup.IComponentConnector {
        
        #line 85 "..\..\PanelOptions.xaml"
        internal System.Windows.Controls.ListBox lBox_MenuItems;
        #line default
        #line hidden
        
        #line 107 "..\..\PanelOptions.xaml"
        internal System.Windows.Controls.StackPanel panel_RA;
        #line default
        #line hidden
        
        #line 110 "..\..\PanelOptions.xaml"
        internal System.Windows.Controls.ComboBox cbox_RA_Width;
        #line default
        #line hidden
        
        #line 125 "..\..\PanelOptions.xaml"
        internal System.Windows.Controls.ComboBox cbox_RA_Len;
        #line default
        #line hidden
        
        #line 140 "..\..\PanelOptions.xaml"
        internal System.Windows.Controls.ComboBox cbox_RA_Color;
        #line default
        #line hidden
        
        #line 162 "..\..\PanelOptions.xaml"
        internal System.Windows.Controls.StackPanel panel_Archive;
        #line default
        #line hidden
        
        #line 202 "..\..\PanelOptions.xaml"
        internal System.Windows.Controls.ComboBox cbox_Years;
        #line default
        #line hidden
        
        #line 215 "..\..\PanelOptions.xaml"
        internal System.Windows.Controls.TextBox txtPathFolder;
        #line default
        #line hidden
        
        #line 234 "..\..\PanelOptions.xaml"
        internal System.Windows.Controls.RadioButton rb_Year;
        #line default
        #line hidden
        
        #line 247 "..\..\PanelOptions.xaml"
        internal System.Windows.Controls.RadioButton rb_Team;
        #line default
        #line hidden
        
        #line 260 "..\..\PanelOptions.xaml"
        internal System.Windows.Controls.RadioButton rb_Well;
        #line default
        #line hidden
        
        #line 274 "..\..\PanelOptions.xaml"
        internal System.Windows.Controls.StackPanel panel_Limit;
        #line default
        #line hidden
        
        #line 278 "..\..\PanelOptions.xaml"
        internal System.Windows.Controls.CheckBox chBox_enaDepth;
        #line default
        #line hidden
        
        #line 305 "..\..\PanelOptions.xaml"
        internal System.Windows.Controls.TextBox txtMinLimitDepth;
        #line default
        #line hidden
        
        #line 311 "..\..\PanelOptions.xaml"
        internal System.Windows.Controls.TextBox txtMaxLimitDepth;
        #line default
        #line hidden
        
        #line 321 "..\..\PanelOptions.xaml"
        internal System.Windows.Controls.CheckBox chBox_enaSpeed;
        #line default
        #line hidden
        
        #line 331 "..\..\PanelOptions.xaml"
        internal System.Windows.Controls.TextBox txtMaxLimitSpeed;
        #line default
        #line hidden
        
        #line 341 "..\..\PanelOptions.xaml"
        internal System.Windows.Controls.CheckBox chBox_enaTension;
        #line default
        #line hidden
        
        #line 351 "..\..\PanelOptions.xaml"
        internal System.Windows.Controls.TextBox txtMinLimitTension;
        #line default
        #line hidden
        
        #line 357 "..\..\PanelOptions.xaml"
        internal System.Windows.Controls.TextBox txtMaxLimitTension;
        #line default
        #line hidden
        
        #line 366 "..\..\PanelOptions.xaml"
        internal System.Windows.Controls.CheckBox chBox_enaPressure;
        #line default
        #line hidden
        
        #line 376 "..\..\PanelOptions.xaml"
        internal System.Windows.Controls.TextBox txtMaxLimitPressure;
        #line default
        #line hidden
        
        #line 391 "..\..\PanelOptions.xaml"
        internal System.Windows.Controls.StackPanel panel_Errors;
        #line default
        #line hidden
        
        #line 395 "..\..\PanelOptions.xaml"
        internal System.Windows.Controls.Grid header;
        #line default
        #line hidden
        
        #line 424 "..\..\PanelOptions.xaml"
        internal System.Windows.Controls.Grid depth;
        #line default
        #line hidden
        
        #line 433 "..\..\PanelOptions.xaml"
        internal System.Windows.Controls.TextBox txtMinDepth;
        #line default
        #line hidden
        
        #line 444 "..\..\PanelOptions.xaml"
        internal System.Windows.Controls.TextBox txtMaxDepth;
        #line default
        #line hidden
        
        #line 459 "..\..\PanelOptions.xaml"
        internal System.Windows.Controls.Grid speed;
        #line default
        #line hidden
        
        #line 469 "..\..\PanelOptions.xaml"
        internal System.Windows.Controls.TextBox txtMinSpeed;
        #line default
        #line hidden
        
        #line 480 "..\..\PanelOptions.xaml"
        internal System.Windows.Controls.TextBox txtMaxSpeed;
        #line default
        #line hidden
        
        #line 495 "..\..\PanelOptions.xaml"
        internal System.Windows.Controls.Grid ten;
        #line default
        #line hidden
        
        #line 504 "..\..\PanelOptions.xaml"
        internal System.Windows.Controls.TextBox txtMinTension;
        #line default
        #line hidden
        
        #line 514 "..\..\PanelOptions.xaml"
        internal System.Windows.Controls.TextBox txtMaxTension;
        #line default
        #line hidden
        
        #line 528 "..\..\PanelOptions.xaml"
        internal System.Windows.Controls.Grid press;
        #line default
        #line hidden
        
        #line 538 "..\..\PanelOptions.xaml"
        internal System.Windows.Controls.TextBox txtMinPressure;
        #line default
        #line hidden
        
        #line 548 "..\..\PanelOptions.xaml"
        internal System.Windows.Controls.TextBox txtMaxPressure;
        #line default
        #line hidden
        
        #line 562 "..\..\PanelOptions.xaml"
        internal System.Windows.Controls.CheckBox chBox_DateMoreCurrent;
        #line default
        #line hidden
        
        #line 568 "..\..\PanelOptions.xaml"
        internal System.Windows.Controls.CheckBox chBox_DateLess2017;
        #line default
        #line hidden
        
        private bool _contentLoaded;
        
        /// <summary>
        /// InitializeComponent
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [System.CodeDom.Compiler.GeneratedCodeAttribute("PresentationBuildTasks", "4.0.0.0")]
        public void InitializeComponent() {
            if (_contentLoaded) {
                return;
            }
            _contentLoaded = true;
            System.Uri resourceLocater = new System.Uri("/IU_LogDataGraph;component/panels/paneloptions.xaml", System.UriKind.Relative);
            
            #line 1 "..\..\PanelOptions.xaml"
            System.Windows.Application.LoadComponent(this, resourceLocater);
            
            #line default
            #line hidden
        }
        
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [System.CodeDom.Compiler.GeneratedCodeAttribute("PresentationBuildTasks", "4.0.0.0")]
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        void System.Windows.Markup.IComponentConnector.Connect(int connectionId, object target) {
            switch (connectionId)
            {
            case 1:
            this.lBox_MenuItems = ((System.Windows.Controls.ListBox)(target));
            
            #line 90 "..\..\PanelOptions.xaml"
            this.lBox_MenuItems.SelectionChanged += new System.Windows.Controls.SelectionChangedEventHandler(this.lBox_OnSelectionChanged);
            
            #line default
            #line hidden
            return;
            case 2:
            this.panel_RA = ((System.Windows.Controls.StackPanel)(target));
            return;
            case 3:
            this.cbox_RA_Width = ((System.Windows.Controls.ComboBox)(target));
            return;
            case 4:
            this.cbox_RA_Len = ((System.Windows.Controls.ComboBox)(target));
            return;
            case 5:
            this.cbox_RA_Color = ((System.Windows.Controls.ComboBox)(target));
            return;
            case 6:
            this.panel_Archive = ((System.Windows.Controls.StackPanel)(target));
            return;
            case 7:
            this.cbox_Years = ((System.Windows.Controls.ComboBox)(target));
            return;
            case 8:
            this.txtPathFolder = ((System.Windows.Controls.TextBox)(target));
            return;
            case 9:
            
            #line 222 "..\..\PanelOptions.xaml"
            ((System.Windows.Controls.Button)(target)).Click += new System.Windows.RoutedEventHandler(this.Button_LocateFolder_Click);
            
            #line default
            #line hidden
            return;
            case 10:
            this.rb_Year = ((System.Windows.Controls.RadioButton)(target));
            return;
            case 11:
            this.rb_Team = ((System.Windows.Controls.RadioButton)(target));
            return;
            case 12:
            this.rb_Well = ((System.Windows.Controls.RadioButton)(target));
            return;
            case 13:
            this.panel_Limit = ((System.Windows.Controls.StackPanel)(target));
            return;
            case 14:
            this.chBox_enaDepth = ((System.Windows.Controls.CheckBox)(target));
            return;
            case 15:
            this.txtMinLimitDepth = ((System.Windows.Controls.TextBox)(target));
            return;
            case 16:
            this.txtMaxLimitDepth = ((System.Windows.Controls.TextBox)(target));
            return;
            case 17:
            this.chBox_enaSpeed = ((System.Windows.Controls.CheckBox)(target));
            return;
            case 18:
            this.txtMaxLimitSpeed = ((System.Windows.Controls.TextBox)(target));
            return;
            case 19:
            this.chBox_enaTension = ((System.Windows.Controls.CheckBox)(target));
            return;
            case 20:
            this.txtMinLimitTension = ((System.Windows.Controls.TextBox)(target));
            return;
            case 21:
            this.txtMaxLimitTension = ((System.Windows.Controls.TextBox)(target));
            return;
            case 22:
            this.chBox_enaPressure = ((System.Windows.Controls.CheckBox)(target));
            return;
            case 23:
            this.txtMaxLimitPressure = ((System.Windows.Controls.TextBox)(target));
            return;
            case 24:
            this.panel_Errors = ((System.Windows.Controls.StackPanel)(target));
            return;
            case 25:
            this.header = ((System.Windows.Controls.Grid)(target));
            return;
            case 26:
            this.depth = ((System.Windows.Controls.Grid)(target));
            return;
            case 27:
            this.txtMinDepth = ((System.Windows.Controls.TextBox)(target));
            return;
            case 28:
            this.txtMaxDepth = ((System.Windows.Controls.TextBox)(target));
            return;
            case 29:
            this.speed = ((System.Windows.Controls.Grid)(target));
            return;
            case 30:
            this.txtMinSpeed = ((System.Windows.Controls.TextBox)(target));
            return;
            case 31:
            this.txtMaxSpeed = ((System.Windows.Controls.TextBox)(target));
            return;
            case 32:
            this.ten = ((System.Windows.Controls.Grid)(target));
            return;
            case 33:
            this.txtMinTension = ((System.Windows.Controls.TextBox)(target));
            return;
            case 34:
            this.txtMaxTension = ((System.Windows.Controls.TextBox)(target));
            return;
            case 35:
            this.press = ((System.Windows.Controls.Grid)(target));
            return;
            case 36:
            this.txtMinPressure = ((System.Windows.Controls.TextBox)(target));
            return;
            case 37:
            this.txtMaxPressure = ((System.Windows.Controls.TextBox)(target));
            return;
            case 38:
            this.chBox_DateMoreCurrent = ((System.Windows.Controls.CheckBox)(target));
            return;
            case 39:
            this.chBox_DateLess2017 = ((System.Windows.Controls.CheckBox)(target));
            return;
            case 40:
            
            #line 571 "..\..\PanelOptions.xaml"
            ((System.Windows.Controls.Button)(target)).Click += new System.Windows.RoutedEventHandler(this.Button_Apply_Click);
            
            #line default
            #line hidden
            return;
            case 41:
            
            #line 572 "..\..\PanelOptions.xaml"
            ((System.Windows.Controls.Button)(target)).Click += new System.Windows.RoutedEventHandler(this.Button_Cancel_Click);
            
            #line default
            #line hidden
            return;
            }
            this._contentLoaded = true;
        }
    }
}

#pragma warning restore 1591
