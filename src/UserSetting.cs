/*
 * Keeps the user's chart, archive, threshold and recent-file settings in memory and copies them to
 * and from Properties.Settings.Default. LoadUserSettings fills the properties from that store;
 * SaveUserSettings writes them back and then calls Save so they persist past the session. Until
 * Load runs, a new instance holds only type defaults. Of the log-header GT_ fields only GT_Service
 * is stored. The others, and the two date flags, live only in memory.
 */
namespace IU_LogDataGraph
{
    public class UserSettingClass
    {
        // устанавливается пользователем:
        public float RA_Width { get; set; }
        /// <summary>
        /// Each RA_ value has a matching Text string. The two halves are loaded and saved
        /// independently, and nothing here keeps a number and its text in step.
        /// </summary>
        public string RA_WidthText { get; set; }
        public double RA_Len { get; set; }
        public string RA_LenText { get; set; }
        public int RA_Color { get; set; }
        public string RA_ColorText { get; set; }

        public int radioButton_TreeView { get; set; }
        public bool IsAxisTypeDate { get; set; }
        public bool IsAxisDateAuto { get; set; }
        public int SetAxisScaleDate { get; set; }
        
        // архив с данными
        public string PathArchive { get; set; }
        public int BeginArchiveYear { get; set; }
        
        // доппороги для всех показаний
        public int MinErrorTension { get; set; }  
        public int MaxErrorTension { get; set; }  
        public int MinErrorSpeed { get; set; }    
        public int MaxErrorSpeed { get; set; }
        public int MinErrorPressure { get; set; }
        public int MaxErrorPressure { get; set; }
        /// <summary>
        /// Depth bounds are float while the other bounds are int. The store's members for all of
        /// these use lower-camel names such as minErrorDepth.
        /// </summary>
        public float MinErrorDepth { get; set; }
        public float MaxErrorDepth { get; set; }
        
        // раздел - собрать xml файл
        public bool IsDateMoreCurrent { get; set; }
        public bool IsDateLess2017 { get; set; }
       
        // раздел - конвертер в точки
        // названия предыдущих 3 файлов
        
        public int RecentIndex { get; set; }
        public string RecentFile1 { get; set; }
        public string RecentFile2 { get; set; }
        public string RecentFile3 { get; set; }
        
        // общие данные из шапки каротажного файла - заменяют текст пользователя в редакторе
        public string GT_Company { get; set; }      // организация
        public string GT_Service { get; set; }      // служба (цех,партия)
        public string GT_DateTripping { get; set; } // дата проведения каротажа  
        public string GT_Field { get; set; }        // месторождение
        public string GT_Well { get; set; }         // скважина
        public string GT_TypeWell { get; set; } 	// тип скважины
        public string GT_Team { get; set; } 		// экипаж
        public string GT_BottomHole { get; set; } 	// забой скважины
        public string GT_TubingWell { get; set; }   // фильтр
        public string GT_Filename { get; set; } // имя файла
        public string GT_DateFacility { get; set; }

        /// <summary>
        /// Leaves every property at its type default (null strings, zero numbers, false flags)
        /// until LoadUserSettings is called.
        /// </summary>
        public UserSettingClass()
        {
        }

        /// <summary>
        /// Properties.Settings.Default exposes typed members, so renaming or retyping a setting
        /// requires the matching line here to change or the build fails.
        /// </summary>
        public void LoadUserSettings()
        {
            RA_Width = Properties.Settings.Default.RA_Width;
            RA_WidthText = Properties.Settings.Default.RA_WidthText;
            RA_Len = Properties.Settings.Default.RA_Len;
            RA_LenText = Properties.Settings.Default.RA_LenText;
            RA_Color = Properties.Settings.Default.RA_Color;
            RA_ColorText = Properties.Settings.Default.RA_ColorText;

            radioButton_TreeView = Properties.Settings.Default.radioButton_TreeView;
            IsAxisTypeDate = Properties.Settings.Default.IsAxisTypeDate;
            IsAxisDateAuto = Properties.Settings.Default.IsAxisDateAuto;
            SetAxisScaleDate = Properties.Settings.Default.SetAxisScaleDate;

            PathArchive = Properties.Settings.Default.PathArchive;
            BeginArchiveYear = Properties.Settings.Default.BeginArchiveYear;
            MinErrorDepth = Properties.Settings.Default.minErrorDepth;
            MaxErrorDepth = Properties.Settings.Default.maxErrorDepth;
            MinErrorSpeed = Properties.Settings.Default.minErrorSpeed;
            MaxErrorSpeed = Properties.Settings.Default.maxErrorSpeed;
            MinErrorTension = Properties.Settings.Default.minErrorTension;
            MaxErrorTension = Properties.Settings.Default.maxErrorTension;
            MinErrorPressure = Properties.Settings.Default.minErrorPressure;
            MaxErrorPressure = Properties.Settings.Default.maxErrorPressure;

            RecentIndex = Properties.Settings.Default.RecentIndex;
            RecentFile1 = Properties.Settings.Default.RecentFile1;
            RecentFile2 = Properties.Settings.Default.RecentFile2;
            RecentFile3 = Properties.Settings.Default.RecentFile3;

            GT_Service = Properties.Settings.Default.GT_Service;

        }


        /// <summary>
        /// Writes back the same set of values that LoadUserSettings reads. The order does not
        /// matter because each assignment stands alone. The closing Save() is what persists them;
        /// without it the changes are lost when the application exits.
        /// </summary>
        public void SaveUserSettings()
        {
            Properties.Settings.Default.RA_Width = RA_Width;
            Properties.Settings.Default.RA_WidthText = RA_WidthText;
            Properties.Settings.Default.RA_Len = RA_Len;
            Properties.Settings.Default.RA_LenText = RA_LenText;
            Properties.Settings.Default.RA_Color = RA_Color;
            Properties.Settings.Default.RA_ColorText = RA_ColorText;
            
            Properties.Settings.Default.GT_Service = GT_Service;

            Properties.Settings.Default.radioButton_TreeView = radioButton_TreeView;
            Properties.Settings.Default.IsAxisTypeDate = IsAxisTypeDate;
            Properties.Settings.Default.IsAxisDateAuto = IsAxisDateAuto;
            Properties.Settings.Default.SetAxisScaleDate = SetAxisScaleDate;

            Properties.Settings.Default.PathArchive = PathArchive;
            Properties.Settings.Default.BeginArchiveYear = BeginArchiveYear; 
            Properties.Settings.Default.minErrorDepth = MinErrorDepth;
            Properties.Settings.Default.maxErrorDepth = MaxErrorDepth;
            Properties.Settings.Default.minErrorSpeed = MinErrorSpeed;
            Properties.Settings.Default.maxErrorSpeed = MaxErrorSpeed;
            Properties.Settings.Default.minErrorTension = MinErrorTension;
            Properties.Settings.Default.maxErrorTension = MaxErrorTension;
            Properties.Settings.Default.minErrorPressure = MinErrorPressure;
            Properties.Settings.Default.maxErrorPressure = MaxErrorPressure;

            Properties.Settings.Default.RecentIndex = RecentIndex;
            Properties.Settings.Default.RecentFile1 = RecentFile1;
            Properties.Settings.Default.RecentFile2 = RecentFile2;
            Properties.Settings.Default.RecentFile3 = RecentFile3;

            Properties.Settings.Default.Save();
        }

        /// <summary>
        /// Sets eight of the header strings to empty and leaves GT_DateTripping, GT_Filename and
        /// GT_DateFacility as they were. Because GT_Service is among those cleared, calling this
        /// before SaveUserSettings stores an empty service name.
        /// </summary>
        public void InitializeDefaultsGT()
        {
            GT_Company = string.Empty;
            GT_Field = string.Empty;
            GT_TypeWell = string.Empty;
            GT_Well = string.Empty;
            GT_BottomHole = string.Empty;
            GT_TubingWell = string.Empty;
            GT_Team = string.Empty;
            GT_Service = string.Empty;
        }

    }
}
