/*
 * Loads binary instrument logs, decodes each fixed-size record into time, depth, speed, tension
 * and optional sensor values, and plots them as side-by-side ZedGraph panes that share a downward
 * time axis. Files come from an archive tree indexed from file headers at startup, a search list,
 * recent files or an open dialog. Each route fills logData, parses the header into fileInfo, sets
 * log_StartRec and log_CountRec, then calls ShowAllGraph. ShowAllGraph starts a BackgroundWorker
 * that runs FillingAllListGraph over the shared static lists and then builds the panes on the UI
 * thread. Out-of-range values go into error dictionaries, and a time tree over listTime lets
 * single days or hours be replotted.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Interop;
using System.Windows.Media;
using System.Windows.Threading;
using ZedGraph;

namespace IU_LogDataGraph
{
    public partial class MainWindow : Window
    {
        /// <summary>
        /// Shown in the window title and in the text returned by GetStringVersionApp.
        /// </summary>
        const string strVersion = "Версия 15.27.122";
        const string strTitle = "График СПО прибора Импульс-У ";
        const string optTxtSeismic = "Сейсмоприемник";
        const string optTxtPressure = "Давление, кПа";
        const string optTxtNotPresent = "нет";
        /// <summary>
        /// Header signatures. The first uint32 of a file is compared with these to pick the record
        /// layout, header length and record length. SIGNATURE_RS57 is only checked as a marker at
        /// byte 96 of files that start with SIGNATURE_V3x, and such files are refused.
        /// </summary>
        const uint SIGNATURE_V2x = 1195855692u;
        const uint SIGNATURE_V3x = 1380078921u;
        const uint SIGNATURE_V5x = 2016761161u;
        const uint SIGNATURE_RS57 = 2779096485u;
        const uint SIGNATURE_RS60 = 808866642u;
        /// <summary>
        /// Marker stored in listSAlarm for every 5.x record with a non-zero relay-alarm source.
        /// RefreshSpeedAlarm later replaces each entry at or above this value with a level on the
        /// speed axis.
        /// </summary>
        const double RelayAlarm_On = 500d;
        /// <summary>
        /// Open-dialog filter. The archive indexer uses the same three extensions.
        /// </summary>
        const string iu_extFilter = "Файлы 3.x (*.bin)|*.bin|Файлы 5.x (*.log)|*.log|Файлы RS60 (*.lrs)|*.lrs|Все файлы (*.*)|*.*";
        /// <summary>
        /// Fixed-width report header template with three labelled cells per line; a newline closes
        /// every third string. InitializeGT_Report writes field values at hard-coded character
        /// offsets into the concatenation of all nine strings, so changing the width of any label
        /// shifts every later offset.
        /// </summary>
        const string s1Report = "Заказчик:                            ";
        const string s2Report = "Площадь:                    ";
        const string s3Report = "Партия (отряд):           \n";
        const string s4Report = "Исполнитель:                         ";
        const string s5Report = "Скважина:                   ";
        const string s6Report = "Забой:                    \n";
        const string s7Report = "Дата:                                ";
        const string s8Report = "Тип скважины:               ";
        const string s9Report = "Башмак НКТ:               \n";

        /// <summary>
        /// Signature matches DependencyObject.SetValue, which lets the worker thread push
        /// progress-bar values through Dispatcher.Invoke.
        /// </summary>
        private delegate void UpdateProgressBarDelegate(DependencyProperty dp, object value);

        /// <summary>
        /// Record range for FillingAllListGraph: the start index and the exclusive end index.
        /// log_CountRec is compared with the loop index, so callers that pick a slice add the start
        /// back onto the slice length before drawing.
        /// </summary>
        private static int log_StartRec;
        private static int log_CountRec;
        /// <summary>
        /// Byte range in logData covered by the last FillingAllListGraph run, from the first
        /// requested record to the end of the last record copied. ExecuteMenuItem_SaveAsLogData
        /// writes exactly this slice after the header.
        /// </summary>
        private static int log_DataPos1;
        private static int log_DataPos2;

        /// <summary>
        /// The whole file, or several joined files, as raw bytes. All record arithmetic indexes
        /// into it using the header and record lengths held in fileInfo.
        /// </summary>
        private static byte[] logData = null;
        /// <summary>
        /// Scratch buffer for one record. Its 44 bytes cover every record length set by
        /// ParserFileHeaderData (16, 20 and 24).
        /// </summary>
        private static byte[] rec_data = new byte[44];
        /// <summary>
        /// First header bytes of a file, read by LoadFileHeaderData while the archive is indexed.
        /// ReadBytes returns a shorter array for files smaller than 384 bytes.
        /// </summary>
        private static byte[] logHeader = new byte[384];
        /// <summary>
        /// Output buffer for Save As: the header followed by the last plotted byte range.
        /// </summary>
        private static byte[] logSaveAs = null;
        /// <summary>
        /// One file read during a join, before its data is appended to logData.
        /// </summary>
        private static byte[] tmpBuffer = null;
        private static DirectoryInfo dir = null;
        /// <summary>
        /// Plot series filled by FillingAllListGraph, kept parallel by index. Each accepted record
        /// appends to listDate, listDepth, listSpeed and listTen; listMMark, listSAlarm with
        /// listSrcRA, and listVal grow only while their graph is enabled. listDate holds XDate
        /// values stored as doubles.
        /// </summary>
        private static List<double> listDate = new List<double>();
        private static List<double> listTen = new List<double>();
        private static List<double> listVal = new List<double>();
        private static List<double> listDepth = new List<double>();
        private static List<double> listSpeed = new List<double>();
        private static List<double> listSAlarm = new List<double>();
        private static List<byte> listSrcRA = new List<byte>();
        private static List<double> listMMark = new List<double>();
        /// <summary>
        /// Timestamps of every record that passed the time checks, recorded only while
        /// IsEnableListTime is set. The time tree and slice selection index into it, and it is
        /// kept, not cleared, when a load runs with IsEnableListTime off.
        /// </summary>
        private static List<DateTime> listTime = new List<DateTime>();

        /// <summary>
        /// Per-record decode state. The parsers write these fields and FillingAllListGraph appends
        /// them to the lists. Some carry values from one record to the next: rec_sec and rec_msec
        /// for time thinning, rec_speed in the 2.x layout, and rec_optType for the 3.x sensor type.
        /// </summary>
        private bool IsInitDateTime;
        private DateTime rec_dt;
        private XDate rec_xdt;
        private int rec_sec;
        private double rec_msec;
        private float rec_depth;
        private float rec_mmark;
        private double rec_speed_alarm;
        private int rec_speed;
        private int rec_tension;
        private TypeOptionalSensors rec_optType;
        private byte rec_srcRA;
        private ushort rec_seismic;
        private int rec_pressure;
        private double rec_optValue;
        private string rec_optTxtType;
        /// <summary>
        /// State for deriving speed in the 2.x layout, which stores no speed. dt_v2x and path1 hold
        /// the reference time and depth, and dt_speed is zero whenever a new reference must be
        /// taken.
        /// </summary>
        private DateTime dt_v2x;
        private int dt_speed;
        private float path1;
        private float path2;
        private double rec_speed_v2x;
        private short rec_ten16;
        private int rec_val32;
        /// <summary>
        /// Gate for ShowAllGraph. It is true when idle, false while the worker runs, and false for
        /// the whole session when the archive folder was missing at startup.
        /// </summary>
        private bool IsEnableLoadFile;
        /// <summary>
        /// Drawing surface for ZedGraph layout and hit-testing, created from the window handle in
        /// the constructor.
        /// </summary>
        private System.Drawing.Graphics g;
        private BackgroundWorker worker;
        private BackgroundWorker worker_Time;
        /// <summary>
        /// One pane per series, placed side by side: depth, speed, tension and the optional sensor
        /// value. ClearGraphPanes replaces them with fresh GraphPane objects on every redraw.
        /// </summary>
        private MasterPane masterPane;
        private GraphPane paneD;
        private GraphPane paneS;
        private GraphPane paneT;
        private GraphPane paneV;
        private LineItem CurveD;
        private LineItem CurveDM;
        private LineItem CurveS;
        private LineItem CurveSA;
        private LineItem CurveT;
        private LineItem CurveV;
        /// <summary>
        /// Which optional series are plotted. They decide both which lists FillingAllListGraph
        /// fills and which curves are drawn, so a change takes effect only through a reload with
        /// ShowAllGraph.
        /// </summary>
        private TypeSetGraph EnableMMarkGraph;
        private TypeSetGraph EnableAlarmGraph;
        private TypeSetGraph EnableOptSensGraph;
        /// <summary>
        /// Axis ranges applied to the panes. They take the user limits when those are enabled,
        /// otherwise the minima and maxima observed in the data.
        /// </summary>
        private float ScaleMinDepth;
        private float ScaleMaxDepth;
        private int ScaleMinTension;
        private int ScaleMaxTension;
        private int ScaleMaxSpeed;
        private int ScaleMaxValue;
        /// <summary>
        /// Ranges observed while decoding. minDT and maxDT are seeded from the first accepted
        /// record. The depth, speed, tension and pressure ranges start at zero, so each of them
        /// always includes zero.
        /// </summary>
        private DateTime dt_min;
        private DateTime dt_max;
        private int minDT;
        private int maxDT;
        private float minDepth;
        private float maxDepth;
        private int minSpeed;
        private int maxSpeed;
        private int minTen;
        private int maxTen;
        private int minPress;
        private int maxPress;
        /// <summary>
        /// Counter for repeated file names, shared by the tree and search builders.
        /// </summary>
        private int indexRepeat;
        /// <summary>
        /// Running byte length of logData during a join. Zero means no file has been copied in yet.
        /// </summary>
        private int sum_join_files;
        private int sum_treenode_files;
        private PanelErrors panelErrors;
        /// <summary>
        /// Per-load error counts that colour the status fields: time errors and value errors.
        /// </summary>
        private int CheckErrTime;
        private int CheckErrData;
        private PanelOptions panelOptions;
        private int sum_search_files;
        private IU_LogDataGraph.Panels.PanelRTrippInfo panelGT;
        /// <summary>
        /// Set once InitializeGT_Report has built the report header. Printing and showing the
        /// header require it.
        /// </summary>
        private bool IsEnableGT_Report;
        /// <summary>
        /// Enables the click readout: labels with the values of the nearest point plus red
        /// horizontal cursor lines.
        /// </summary>
        private bool IsEnableTextValues;
        private TextObj TextValueD;
        private TextObj TextValueS;
        private TextObj TextValueT;
        private TextObj TextValueV;
        private LineObj lineHorD;
        private LineObj lineHorS;
        private LineObj lineHorT;
        private LineObj lineHorV;

        /// <summary>
        /// Raw archive model built by TreeView_ModelArchive: one root whose children are year
        /// nodes, each holding team, well and file nodes. The displayed trees and all searches are
        /// derived from it.
        /// </summary>
        public ObservableCollection<TreeNodeClass> ArchiveFiles { get; private set; }
        public bool IsAxisTypeDate { get; set; }
        public int SetAxisScaleDate { get; set; }
        /// <summary>
        /// The displayed archive tree, regrouped from ArchiveFiles according to the grouping
        /// setting.
        /// </summary>
        public ObservableCollection<TreeNodeClass> TreeArchiveNodes { get; private set; }
        /// <summary>
        /// Day/hour tree built over listTime for the loaded data.
        /// </summary>
        public ObservableCollection<TreeNodeClass> TimeNodes { get; private set; }

        /// <summary>
        /// Whether loads record timestamps into listTime. Tab changes switch it.
        /// </summary>
        private bool IsEnableListTime = true;
        public LogDataInfoClass fileInfo = new LogDataInfoClass();
        /// <summary>
        /// Start time of the current load. It is used for the elapsed-time display and as the
        /// current year in the record time check.
        /// </summary>
        private DateTime dt1x = DateTime.Now;
        private StringBuilder sbLegendDepth = new StringBuilder();
        private StringBuilder sbLegendSpeed = new StringBuilder();
        private StringBuilder sbLegendTension = new StringBuilder();
        private StringBuilder sbLegendValues = new StringBuilder();
        private TreeNodeClass root_ArchiveFiles = new TreeNodeClass();
        private TreeNodeClass root_TreeArchive = new TreeNodeClass { Text = "Архив файлов прибора Импульс-У" };
        /// <summary>
        /// Paths of the checked files collected for a join, in tree order.
        /// </summary>
        private List<string> listJoinFiles = new List<string>();
        private StringBuilder sbJoinFiles = new StringBuilder();
        /// <summary>
        /// Name of the first joined file, which becomes the display name of the joined data.
        /// </summary>
        private StringBuilder sbJoinFirstFile = new StringBuilder();
        private StringBuilder sbFileName2 = new StringBuilder();
        private TreeNodeClass root_Times = new TreeNodeClass();
        /// <summary>
        /// RecCount values of the checked hour nodes, sorted before use.
        /// </summary>
        private List<int> listCheckedTimes = new List<int>();
        /// <summary>
        /// Out-of-range values keyed by the record's byte position in logData. Positions are unique
        /// within one run, so Add never collides. PanelErrors reads these public dictionaries.
        /// </summary>
        public Dictionary<int, int> dictErrTime = new Dictionary<int, int>();
        public Dictionary<int, float> dictErrDepth = new Dictionary<int, float>();
        public Dictionary<int, int> dictErrSpeed = new Dictionary<int, int>();
        public Dictionary<int, int> dictErrTen = new Dictionary<int, int>();
        public Dictionary<int, int> dictErrVal = new Dictionary<int, int>();
        public UserSettingClass userSettings = new UserSettingClass();
        public UserLimitsValuesClass userLimits = new UserLimitsValuesClass();
        /// <summary>
        /// Search results keyed by display name, sorted, mapped back to the archive model nodes.
        /// </summary>
        private SortedList<string, TreeNodeClass> listSearch = new SortedList<string, TreeNodeClass>();
        private StringBuilder sbGT_Report = new StringBuilder();
        /// <summary>
        /// Pane-fraction positions of the readout labels: one X per pane for the three-pane layout
        /// and one Y per label. Two-line labels sit at 0.062, so ppTY3A moves the speed label to
        /// that height when the alarm line adds a second line.
        /// </summary>
        private double[] ppTX3 = new double[] { 0.008, 0.34, 0.672 };
        private double[] ppTY3 = new double[] { 0.062, 0.041, 0.041 };
        private double ppTY3A = 0.062;
        /// <summary>
        /// Same positions for the four-pane layout that includes the optional sensor pane.
        /// </summary>
        private double[] ppTX4 = new double[] { 0.008, 0.257, 0.507, 0.755 };
        private double[] ppTY4 = new double[] { 0.062, 0.041, 0.041, 0.041 };
        private double ppTY4A = 0.062;
        /// <summary>
        /// Time of the clicked point, kept between clicks.
        /// </summary>
        private XDate xdt = default(XDate);

        public MainWindow()
        {
            // Settings load first because every following step reads them: recent files, axis
            // mode, archive start year and archive path.
            InitializeComponent();
            this.Title = strTitle + " (" + strVersion + ")";
            userSettings.LoadUserSettings();
            userLimits.LoadUserSettings();
            mi_RecentFile1.Header = userSettings.RecentFile1;
            mi_RecentFile2.Header = userSettings.RecentFile2;
            mi_RecentFile3.Header = userSettings.RecentFile3;
            // The stored axis mode decides which of the two exclusive menu items is checked and
            // sets the status label.
            if (userSettings.IsAxisTypeDate)
            {
                mi_AxisTypeDateOrdinal.IsChecked = false;
                mi_AxisTypeDate.IsChecked = true;
                IsAxisTypeDate = true;
                txt_TypeAxisDate.Text = "По данным";
            }
            else
            {
                mi_AxisTypeDateOrdinal.IsChecked = true;
                mi_AxisTypeDate.IsChecked = false;
                IsAxisTypeDate = false;
                txt_TypeAxisDate.Text = "Равномерно";
            }
            // Auto mode takes precedence over the stored step. A stored step other than 1 or 100
            // checks no item and leaves the label with its XAML text.
            SetAxisScaleDate = userSettings.SetAxisScaleDate;
            if (userSettings.IsAxisDateAuto)
            {
                mi_AxisScaleDateAuto.IsChecked = true;
                mi_AxisScaleDate1Sec.IsChecked = false;
                mi_AxisScaleDateMSec.IsChecked = false;
                txt_ScaleAxisDate.Text = "Авто, 1 сек";
            }
            else if (SetAxisScaleDate == 1)
            {
                mi_AxisScaleDateAuto.IsChecked = false;
                mi_AxisScaleDate1Sec.IsChecked = true;
                mi_AxisScaleDateMSec.IsChecked = false;
                txt_ScaleAxisDate.Text = "1 секунда";
            }
            else if (SetAxisScaleDate == 100)
            {
                mi_AxisScaleDateAuto.IsChecked = false;
                mi_AxisScaleDate1Sec.IsChecked = false;
                mi_AxisScaleDateMSec.IsChecked = true;
                txt_ScaleAxisDate.Text = "100 миллисекунд";
            }
            // Year choices for the search box run from the archive's first year up to the current
            // one.
            for (int year = userSettings.BeginArchiveYear; year <= DateTime.Now.Year; year++)
            {
                cbBox_SetDate.Items.Add(year.ToString());
            }
            string currentYear = DateTime.Now.Year.ToString();
            cbBox_SetDate.SelectedItem = currentYear;
            cbBox_SetDate.Text = currentYear;
            // Zero means no colour was stored, so the relay-alarm line defaults to red.
            if (userSettings.RA_Color == 0)
            {
                userSettings.RA_Color = System.Drawing.Color.Red.ToArgb();
            }
            // Both flags are forced on at every start, so records with an out-of-range year are
            // skipped until the options dialog changes them.
            userSettings.IsDateLess2017 = true;
            userSettings.IsDateMoreCurrent = true;

            // Two workers are created. The first drives every redraw through ShowAllGraph; the
            // second runs the alternate handlers worker_Time_DoWork and
            // worker_Time_RunWorkerCompleted.
            worker = new BackgroundWorker();
            worker.DoWork += worker_DoWork;
            worker.RunWorkerCompleted += worker_RunWorkerCompleted;
            TimeNodes = new ObservableCollection<TreeNodeClass>();
            worker_Time = new BackgroundWorker();
            worker_Time.DoWork += worker_Time_DoWork;
            worker_Time.RunWorkerCompleted += worker_Time_RunWorkerCompleted;

            // The graph must exist before any load, because ShowAllGraph and the worker use
            // masterPane and the panes.
            InitializePanelGraph();
            // Graphics for this window's handle, passed to the ZedGraph layout and nearest-object
            // calls.
            g = System.Drawing.Graphics.FromHwnd(new WindowInteropHelper(this).Handle);
            ArchiveFiles = new ObservableCollection<TreeNodeClass>();
            TreeArchiveNodes = new ObservableCollection<TreeNodeClass>();

            // With an archive folder, the year nodes are created first, then files are indexed
            // into them, then the displayed tree is built from that model; the order matters
            // because each step reads the previous one's result.
            if (Directory.Exists(userSettings.PathArchive))
            {
                TreeView_ModelArchiveYears(userSettings.BeginArchiveYear);
                TreeView_ModelArchive(userSettings.PathArchive);
                TreeView_ShowArchiveFiles(userSettings.BeginArchiveYear);
                DispatcherTimer timer = new DispatcherTimer();
                timer.Interval = new TimeSpan(0, 0, 1);
                timer.Tick += timer_Tick;
                IsEnableLoadFile = true;
            }
            else
            {
                MessageBox.Show("Отсутствует папка с архивом файлов прибора Импульс-У!\nВыберите другую папку с архивом файлов и перегрузите программу.");
                panelOptions = new PanelOptions(this);
                panelOptions.ShowDialog();
                IsEnableLoadFile = false;
            }
            // No report header exists yet. The blank file name never matches a loaded file, so
            // ShowAllGraph starts with the header hidden.
            sbGT_Report.Clear();
            userSettings.GT_Company = string.Empty;
            userSettings.GT_Filename = "         ";
            IsEnableListTime = true;
            // Hover text and click readout handlers on the ZedGraph control.
            zedGraph.PointValueEvent += OnPointValueRequested;
            zedGraph.MouseDownEvent += zedGraph_MouseDownClick;
        }

        /// <summary>
        /// Creates the depth, speed and tension readout labels in master-pane fraction coordinates
        /// and adds them to the master pane's object list. worker_DoWork removes the old labels
        /// before calling this, so redraws do not stack copies.
        /// </summary>
        private void InitializeTextValuesPP3()
        {
            TextValueD = new TextObj("???", ppTX3[0], ppTY3[0], CoordType.PaneFraction, AlignH.Left, AlignV.Bottom);
            TextValueD.FontSpec.Fill.Color = System.Drawing.Color.GreenYellow;
            TextValueD.FontSpec.StringAlignment = System.Drawing.StringAlignment.Near;
            TextValueD.FontSpec.Size = 7f;
            TextValueD.FontSpec.IsBold = true;
            // The speed label shows a second line with the alarm state when alarms are plotted, so
            // it uses the higher two-line baseline.
            if (EnableAlarmGraph == TypeSetGraph.ADD_SET_ALARM)
            {
                TextValueS = new TextObj("???", ppTX3[1], ppTY3A, CoordType.PaneFraction, AlignH.Left, AlignV.Bottom);
            }
            else
            {
                TextValueS = new TextObj("???", ppTX3[1], ppTY3[1], CoordType.PaneFraction, AlignH.Left, AlignV.Bottom);
            }
            TextValueS.FontSpec.Fill.Color = System.Drawing.Color.GreenYellow;
            TextValueS.FontSpec.StringAlignment = System.Drawing.StringAlignment.Near;
            TextValueS.FontSpec.Size = 7f;
            TextValueS.FontSpec.IsBold = true;
            TextValueT = new TextObj("???", ppTX3[2], ppTY3[2], CoordType.PaneFraction, AlignH.Left, AlignV.Bottom);
            TextValueT.FontSpec.Fill.Color = System.Drawing.Color.GreenYellow;
            TextValueT.FontSpec.StringAlignment = System.Drawing.StringAlignment.Near;
            TextValueT.FontSpec.Size = 7f;
            TextValueT.FontSpec.IsBold = true;
            masterPane.GraphObjList.Add(TextValueD);
            masterPane.GraphObjList.Add(TextValueS);
            masterPane.GraphObjList.Add(TextValueT);
        }

        /// <summary>
        /// Four-label version for layouts with the optional sensor pane; the extra label shows the
        /// sensor value.
        /// </summary>
        private void InitializeTextValuesPP4()
        {
            TextValueD = new TextObj("???", ppTX4[0], ppTY4[0], CoordType.PaneFraction, AlignH.Left, AlignV.Bottom);
            TextValueD.FontSpec.Fill.Color = System.Drawing.Color.GreenYellow;
            TextValueD.FontSpec.StringAlignment = System.Drawing.StringAlignment.Near;
            TextValueD.FontSpec.Size = 7f;
            TextValueD.FontSpec.IsBold = true;
            if (EnableAlarmGraph == TypeSetGraph.ADD_SET_ALARM)
            {
                TextValueS = new TextObj("???", ppTX4[1], ppTY4A, CoordType.PaneFraction, AlignH.Left, AlignV.Bottom);
            }
            else
            {
                TextValueS = new TextObj("???", ppTX4[1], ppTY4[1], CoordType.PaneFraction, AlignH.Left, AlignV.Bottom);
            }
            TextValueS.FontSpec.Fill.Color = System.Drawing.Color.GreenYellow;
            TextValueS.FontSpec.StringAlignment = System.Drawing.StringAlignment.Near;
            TextValueS.FontSpec.Size = 7f;
            TextValueS.FontSpec.IsBold = true;
            TextValueT = new TextObj("???", ppTX4[2], ppTY4[2], CoordType.PaneFraction, AlignH.Left, AlignV.Bottom);
            TextValueT.FontSpec.Fill.Color = System.Drawing.Color.GreenYellow;
            TextValueT.FontSpec.StringAlignment = System.Drawing.StringAlignment.Near;
            TextValueT.FontSpec.Size = 7f;
            TextValueT.FontSpec.IsBold = true;
            TextValueV = new TextObj("???", ppTX4[3], ppTY4[3], CoordType.PaneFraction, AlignH.Left, AlignV.Bottom);
            TextValueV.FontSpec.Fill.Color = System.Drawing.Color.GreenYellow;
            TextValueV.FontSpec.StringAlignment = System.Drawing.StringAlignment.Near;
            TextValueV.FontSpec.Size = 7f;
            TextValueV.FontSpec.IsBold = true;
            masterPane.GraphObjList.Add(TextValueD);
            masterPane.GraphObjList.Add(TextValueS);
            masterPane.GraphObjList.Add(TextValueT);
            masterPane.GraphObjList.Add(TextValueV);
        }

        /// <summary>
        /// Blanks the readout texts and removes the cursor lines from their panes. The label
        /// objects stay in the master pane so the next click can reuse them. Each reference is
        /// checked because labels and lines are created only on demand.
        /// </summary>
        private void ClearLineTextValues()
        {
            if (TextValueD != null)
            {
                TextValueD.Text = string.Empty;
            }
            if (TextValueS != null)
            {
                TextValueS.Text = string.Empty;
            }
            if (TextValueT != null)
            {
                TextValueT.Text = string.Empty;
            }
            if (TextValueV != null)
            {
                TextValueV.Text = string.Empty;
            }
            if (lineHorD != null)
            {
                paneD.GraphObjList.Remove(lineHorD);
            }
            if (lineHorS != null)
            {
                paneS.GraphObjList.Remove(lineHorS);
            }
            if (lineHorT != null)
            {
                paneT.GraphObjList.Remove(lineHorT);
            }
            if (lineHorV != null)
            {
                paneV.GraphObjList.Remove(lineHorV);
            }
        }

        /// <summary>
        /// Click handler that draws a red horizontal cursor at the clicked time across every pane
        /// and fills the readouts from the nearest point. Returning false leaves the click to
        /// ZedGraph; returning true marks it as handled.
        /// </summary>
        public bool zedGraph_MouseDownClick(ZedGraphControl sender, System.Windows.Forms.MouseEventArgs e)
        {
            if (!IsEnableTextValues)
            {
                return false;
            }
            double x, y;
            GraphPane pane;
            object nearestObject;
            int index = 0;
            // index is the point index within the nearest curve. It is used directly on the
            // parallel lists, which holds because every curve is built from those lists in the
            // same order.
            masterPane.FindNearestPaneObject(e.Location, g, out pane, out nearestObject, out index);
            if (pane == null)
            {
                return false;
            }
            // Every curve plots the value on X and the time on Y, so y is the clicked time as an
            // XDate double.
            pane.ReverseTransform(e.Location, out x, out y);
            // Old cursor lines are removed before new ones are added, so only one line per pane
            // remains.
            if (lineHorD != null)
            {
                paneD.GraphObjList.Remove(lineHorD);
            }
            if (lineHorS != null)
            {
                paneS.GraphObjList.Remove(lineHorS);
            }
            if (lineHorT != null)
            {
                paneT.GraphObjList.Remove(lineHorT);
            }
            if (lineHorV != null)
            {
                paneV.GraphObjList.Remove(lineHorV);
            }
            // Each line spans its pane's current X scale range at the clicked time. The value pane
            // gets a line only when that pane is shown.
            lineHorD = new LineObj(System.Drawing.Color.Red, ScaleMinDepth, y, ScaleMaxDepth, y);
            paneD.GraphObjList.Add(lineHorD);
            lineHorS = new LineObj(System.Drawing.Color.Red, 0d, y, ScaleMaxSpeed, y);
            paneS.GraphObjList.Add(lineHorS);
            lineHorT = new LineObj(System.Drawing.Color.Red, ScaleMinTension, y, ScaleMaxTension, y);
            paneT.GraphObjList.Add(lineHorT);
            if (EnableOptSensGraph == TypeSetGraph.ADD_SET_OPT)
            {
                lineHorV = new LineObj(System.Drawing.Color.Red, 0d, y, ScaleMaxValue, y);
                paneV.GraphObjList.Add(lineHorV);
            }
            int count = listDate.Count;
            // A nearest object that is not a list point gives an index outside the lists, and the
            // readouts and lines are cleared instead.
            if (index >= 0 && index < count)
            {
                xdt = listDate[index];
                string format = "{0} {1}\n{2:f2} м";
                string date = xdt.DateTime.ToShortDateString();
                TextValueD.Text = string.Format(format, date, xdt.DateTime.ToShortTimeString(), listDepth[index]);
                if (EnableAlarmGraph == TypeSetGraph.ADD_SET_ALARM)
                {
                    // Only the tension and depth bits of the alarm source are shown; other bits
                    // are masked off. Neither bit gives the no-alarm text, one bit gives its name,
                    // and both give the combined name.
                    TypeIURelayAlarms alarm = (TypeIURelayAlarms)listSrcRA[index] & (TypeIURelayAlarms.ALARM_TENSION | TypeIURelayAlarms.ALARM_DEPTH);
                    if (alarm == TypeIURelayAlarms.ALARM_NONE)
                    {
                        TextValueS.Text = string.Format("{0:f0} м/час\nНет аварий", listSpeed[index]);
                    }
                    else
                    {
                        string alarmText = null;
                        if (alarm == TypeIURelayAlarms.ALARM_TENSION)
                        {
                            alarmText = "Натяжен";
                        }
                        else if (alarm == TypeIURelayAlarms.ALARM_DEPTH)
                        {
                            alarmText = "Глубина";
                        }
                        else if (alarm == (TypeIURelayAlarms.ALARM_TENSION | TypeIURelayAlarms.ALARM_DEPTH))
                        {
                            alarmText = "Гл, Нат";
                        }
                        else
                        {
                            alarmText = "???";
                        }
                        TextValueS.Text = string.Format("{0:f0} м/час\nРА: {1}", listSpeed[index], alarmText);
                    }
                }
                else
                {
                    TextValueS.Text = listSpeed[index].ToString("f0") + " м/час";
                }
                TextValueT.Text = listTen[index].ToString("f0") + " кг";
                if (EnableOptSensGraph == TypeSetGraph.ADD_SET_OPT)
                {
                    TextValueV.Text = listVal[index].ToString("f0");
                }
            }
            else
            {
                ClearLineTextValues();
            }
            // The added or removed graph objects appear only after the control repaints.
            zedGraph.Invalidate();
            return true;
        }

        /// <summary>
        /// Hover text for a point. Y holds the XDate time and X the value, so the text shows the
        /// time, then the value with two decimals.
        /// </summary>
        private string OnPointValueRequested(ZedGraphControl sender, GraphPane pane, CurveItem curve, int iPt)
        {
            PointPair point = curve[iPt];
            XDate time = point.Y;
            return string.Format("{0}\n{1:f2}", time.DateTime, point.X);
        }

        /// <summary>
        /// With a wildcard assembly version, the build number counts days after a fixed base date
        /// and the revision counts two-second units. The build time is rebuilt from both numbers
        /// and appended to the version constant.
        /// </summary>
        public string GetStringVersionApp()
        {
            Version version = Assembly.GetExecutingAssembly().GetName().Version;
            DateTime release = new DateTime(2000, 1, 1).AddDays(version.Build).AddSeconds(version.Revision * 2);
            string verFile = string.Format("{0}     {1} {2}", strVersion, release.ToShortDateString(), release.ToShortTimeString());
            return verFile;
        }

        private void timer_Tick(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Builds the report header by overwriting blanks of the template at hard-coded character
        /// offsets, one field each, then shows it as the master pane title. Each value must fit in
        /// the padding after its label: a longer value overwrites the next label, and one running
        /// past the end of the array makes Array.Copy throw.
        /// </summary>
        public void InitializeGT_Report()
        {
            string report = s1Report + s2Report + s3Report + s4Report + s5Report + s6Report + s7Report + s8Report + s9Report;
            char[] chReport = report.ToCharArray();
            Array.Copy(userSettings.GT_Company.ToCharArray(), 0, chReport, 13, userSettings.GT_Company.Length);
            Array.Copy(userSettings.GT_Service.ToCharArray(), 0, chReport, 105, userSettings.GT_Service.Length);
            Array.Copy(userSettings.GT_DateTripping.ToCharArray(), 0, chReport, 197, userSettings.GT_DateTripping.Length);
            Array.Copy(userSettings.GT_Field.ToCharArray(), 0, chReport, 51, userSettings.GT_Field.Length);
            Array.Copy(userSettings.GT_Well.ToCharArray(), 0, chReport, 143, userSettings.GT_Well.Length);
            Array.Copy(userSettings.GT_TypeWell.ToCharArray(), 0, chReport, 235, userSettings.GT_TypeWell.Length);
            Array.Copy(userSettings.GT_Team.ToCharArray(), 0, chReport, 81, userSettings.GT_Team.Length);
            Array.Copy(userSettings.GT_BottomHole.ToCharArray(), 0, chReport, 173, userSettings.GT_BottomHole.Length);
            Array.Copy(userSettings.GT_TubingWell.ToCharArray(), 0, chReport, 265, userSettings.GT_TubingWell.Length);
            // Ties the report to the loaded file; ShowAllGraph drops the report when a different
            // file name is loaded.
            userSettings.GT_Filename = fileInfo.logFileName;
            sbGT_Report.Clear();
            sbGT_Report.Append(chReport);
            masterPane.Title.Text = sbGT_Report.ToString();
            // Closes the report data panel if one was opened, then marks the report ready for
            // printing.
            if (panelGT != null)
            {
                panelGT.Close();
            }
            IsEnableGT_Report = true;
        }

        /// <summary>
        /// Styles the master pane once. The title holds the report header in a monospaced font so
        /// the template columns line up, and it stays hidden until a report is shown.
        /// IsSynchronizeYAxes zooms and pans the shared time axis of all panes together.
        /// </summary>
        private void InitializePanelGraph()
        {
            masterPane = zedGraph.MasterPane;
            masterPane.Fill = new Fill(System.Drawing.Color.LightGreen);
            masterPane.Margin.All = 2f;
            masterPane.InnerPaneGap = 2f;
            masterPane.Title.FontSpec.StringAlignment = System.Drawing.StringAlignment.Near;
            masterPane.Title.FontSpec.Family = "Courier New";
            masterPane.Title.FontSpec.Size = 7f;
            masterPane.Title.FontSpec.Fill.Brush = new System.Drawing.SolidBrush(System.Drawing.Color.AliceBlue);
            masterPane.Title.FontSpec.Fill.IsVisible = true;
            masterPane.Title.FontSpec.IsBold = false;
            masterPane.Title.IsVisible = false;
            zedGraph.IsSynchronizeYAxes = true;
            ClearGraphPanes();
        }

        /// <summary>
        /// Empties the master pane and replaces all four panes with new ones. The ShowGraph methods
        /// configure them and add them back in display order, so calling this first avoids
        /// duplicate panes.
        /// </summary>
        private void ClearGraphPanes()
        {
            masterPane.PaneList.Clear();
            paneD = new GraphPane();
            paneS = new GraphPane();
            paneT = new GraphPane();
            paneV = new GraphPane();
            paneD.Legend.Position = LegendPos.TopCenter;
            paneS.Legend.Position = LegendPos.TopCenter;
            paneT.Legend.Position = LegendPos.TopCenter;
            paneV.Legend.Position = LegendPos.TopCenter;
            zedGraph.AxisChange();
            zedGraph.Invalidate();
        }

        /// <summary>
        /// Resets the per-load error dictionaries and counters before decoding starts.
        /// </summary>
        private void ClearDictonaryError()
        {
            dictErrTime.Clear();
            dictErrDepth.Clear();
            dictErrSpeed.Clear();
            dictErrTen.Clear();
            dictErrVal.Clear();
            CheckErrData = 0;
            CheckErrTime = 0;
        }

        /// <summary>
        /// Resets the per-load lists and ranges. listTime survives when IsEnableListTime is off, so
        /// a time tree built from a full-file load still matches while slices are plotted from the
        /// time tab.
        /// </summary>
        private void ClearListLogData()
        {
            listDate.Clear();
            listDepth.Clear();
            listMMark.Clear();
            listTen.Clear();
            listSpeed.Clear();
            listSAlarm.Clear();
            listSrcRA.Clear();
            listVal.Clear();
            if (IsEnableListTime)
            {
                listTime.Clear();
            }
            ScaleMinDepth = 0f;
            ScaleMaxDepth = 0f;
            ScaleMaxSpeed = 0;
            ScaleMaxValue = 0;
            ScaleMinTension = 0;
            ScaleMaxTension = 0;
            minDT = 0;
            maxDT = 0;
            minDepth = 0f;
            maxDepth = 0f;
            minSpeed = 0;
            maxSpeed = 0;
            minTen = 0;
            maxTen = 0;
            minPress = 0;
            maxPress = 0;
        }

        /// <summary>
        /// Empties the info-tab fields before FillingTabPageInfo writes new values.
        /// </summary>
        private void ClearControlsInfo()
        {
            txt_InfoFilename.Text = string.Empty;
            txt_InfoNumIUpanel.Text = string.Empty;
            txt_InfoNumTeam.Text = string.Empty;
            txt_InfoNumWell.Text = string.Empty;
            txt_InfoTypeCfg.Text = string.Empty;
            txt_alarmMaxDepth.Text = string.Empty;
            txt_alarmMinDepth.Text = string.Empty;
            txt_alarmMaxTension.Text = string.Empty;
            txt_InfoErrDT.Text = string.Empty;
            txt_InfoErrDepth.Text = string.Empty;
            txt_InfoErrSpeed.Text = string.Empty;
            txt_InfoErrTen.Text = string.Empty;
            txt_InfoErrVal.Text = string.Empty;
        }

        /// <summary>
        /// Turns a NUL-padded char field into a string that ends before the first NUL; with no NUL
        /// the whole array is used. Example: {'1','2','\0',...} gives "12".
        /// </summary>
        private string GetNumTeam(char[] chTeam)
        {
            int length = 0;
            for (; length < chTeam.Length; length++)
            {
                if (chTeam[length] == 0)
                {
                    break;
                }
            }
            return new string(chTeam, 0, length);
        }

        /// <summary>
        /// Same NUL-terminated conversion, used for the well field.
        /// </summary>
        private string GetNumWell(char[] chWell)
        {
            int length = 0;
            for (; length < chWell.Length; length++)
            {
                if (chWell[length] == 0)
                {
                    break;
                }
            }
            return new string(chWell, 0, length);
        }

        /// <summary>
        /// Unchecks every node of the tree on the visible tab: index 0 is the archive tree, index 1
        /// the time tree. Other tabs are left alone.
        /// </summary>
        private void ClearAllCheckedFlags()
        {
            int tabIndex = tabctrlLog.SelectedIndex;
            if (tabIndex == 0)
            {
                CheckedTree(TreeArchiveNodes, false);
                return;
            }
            if (tabIndex == 1)
            {
                CheckedTree(TimeNodes, false);
            }
        }

        /// <summary>
        /// Counts how many of the five error kinds have entries. The modal error panel opens only
        /// if at least one kind has an entry; otherwise a message reports a clean file.
        /// </summary>
        private void ShowPanelLogDataErrors()
        {
            int errorKinds = 0;
            if (dictErrTime.Count > 0)
            {
                errorKinds++;
            }
            if (dictErrDepth.Count > 0)
            {
                errorKinds++;
            }
            if (dictErrSpeed.Count > 0)
            {
                errorKinds++;
            }
            if (dictErrTen.Count > 0)
            {
                errorKinds++;
            }
            if (dictErrVal.Count > 0)
            {
                errorKinds++;
            }
            if (errorKinds == 0)
            {
                MessageBox.Show("Файл данных прибора Импульс-У ошибок не содержит.", "И Н Ф О Р М А Ц И Я", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                return;
            }
            panelErrors = new PanelErrors(this);
            panelErrors.Owner = this;
            panelErrors.ShowDialog();
        }

        /// <summary>
        /// Fills three recent-file slots round-robin. The stored index advances and wraps from 4
        /// back to 1, so with RecentIndex 3 the new path goes into slot 1. A path already in any
        /// slot is not added again, and slot order does not follow recency.
        /// </summary>
        private void AddRecentFile()
        {
            if (userSettings.RecentFile1 == fileInfo.logFullPath || userSettings.RecentFile2 == fileInfo.logFullPath || userSettings.RecentFile3 == fileInfo.logFullPath)
            {
                return;
            }
            int recentIndex = userSettings.RecentIndex;
            recentIndex++;
            if (recentIndex >= 4)
            {
                recentIndex = 1;
            }
            if (recentIndex == 1)
            {
                userSettings.RecentFile1 = fileInfo.logFullPath;
                mi_RecentFile1.Header = fileInfo.logFullPath;
            }
            else if (recentIndex == 2)
            {
                userSettings.RecentFile2 = fileInfo.logFullPath;
                mi_RecentFile2.Header = fileInfo.logFullPath;
            }
            else if (recentIndex == 3)
            {
                userSettings.RecentFile3 = fileInfo.logFullPath;
                mi_RecentFile3.Header = fileInfo.logFullPath;
            }
            userSettings.RecentIndex = recentIndex;
        }

        /// <summary>
        /// Reads the size from disk and stores it in fileInfo.logFileLenght, which the record-count
        /// formulas rely on. It is shown with spaces as thousands separators: 1234567 becomes "1
        /// 234 567 байт". Convert.ToInt32 throws for files of 2 GiB or more.
        /// </summary>
        private void ShowLogDataFilesize(string FullPath)
        {
            if (FullPath != null)
            {
                FileInfo info = new FileInfo(FullPath);
                NumberFormatInfo numberFormat = new NumberFormatInfo();
                numberFormat.NumberGroupSeparator = " ";
                int length = Convert.ToInt32(info.Length);
                fileInfo.logFileLenght = length;
                txt_Filesize.Text = length.ToString("N0", numberFormat) + " байт";
            }
        }

        /// <summary>
        /// Shows the open dialog in the archive folder. On OK it records file name and path in
        /// fileInfo, updates title and size, and returns the path; on cancel it returns null.
        /// </summary>
        private string OpenFileLogData()
        {
            Microsoft.Win32.OpenFileDialog dialog = new Microsoft.Win32.OpenFileDialog();
            dialog.InitialDirectory = userSettings.PathArchive;
            dialog.Filter = iu_extFilter;
            bool? result = dialog.ShowDialog();
            if (result == true && dialog.FileName != null)
            {
                fileInfo.logFileName = dialog.SafeFileName;
                fileInfo.logFullPath = dialog.FileName;
                this.Title = string.Format("{0} ({1}) - {2}", strTitle, strVersion, fileInfo.logFullPath);
                ShowLogDataFilesize(fileInfo.logFullPath);
                return fileInfo.logFullPath;
            }
            return null;
        }

        /// <summary>
        /// Reads the whole file into logData. On failure it shows the message, leaves logData
        /// unchanged and returns false.
        /// </summary>
        private bool LoadFileLogData(string FullPath)
        {
            try
            {
                logData = File.ReadAllBytes(FullPath);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Reads up to 384 header bytes into logHeader. Only the read is inside the try; errors
        /// from opening the file propagate to the caller.
        /// </summary>
        private bool LoadFileHeaderData(string FullPath)
        {
            using (FileStream stream = new FileStream(FullPath, FileMode.Open, FileAccess.Read))
            {
                using (BinaryReader reader = new BinaryReader(stream))
                {
                    try
                    {
                        logHeader = reader.ReadBytes(384);
                    }
                    catch (Exception ex)
                    {
                        MessageBox.Show(ex.Message);
                        return false;
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// Identifies the layout from the signature at offset 0 and fills fileInfo with version,
        /// header and record lengths plus what the header offers (well, team, dates, sensor, alarm
        /// limits). These lengths drive all later record arithmetic. It returns false with a
        /// message for an unknown signature or a refused frame. Joins call it once per file, so the
        /// last parsed header wins.
        /// </summary>
        private bool ParserFileHeaderData(byte[] data)
        {
            char[] chWell = new char[16];
            char[] chTeam = new char[30];
            string dateTripping = null;
            ushort year = 0;
            uint signature = BitConverter.ToUInt32(data, 0);

            // 5.x and RS60 share a 96-byte header and 20-byte records; a second uint32 at offset 4
            // chooses among the three variants.
            if (signature == SIGNATURE_V5x || signature == SIGNATURE_RS60)
            {
                uint subSignature = BitConverter.ToUInt32(data, 4);
                if (subSignature == SIGNATURE_V5x)
                {
                    fileInfo.logDataVersion = TypeIUVersion.VersionData_RS60;
                }
                else if (subSignature == SIGNATURE_V3x)
                {
                    fileInfo.logDataVersion = TypeIUVersion.VersionData_RS60_3x;
                }
                else
                {
                    fileInfo.logDataVersion = TypeIUVersion.VersionData_5x;
                }
                fileInfo.logHeaderLenght = 96;
                fileInfo.logRecordLenght = 20;
                // Begin and end are seconds since the Unix epoch. The duration shows only the
                // hours component (0 to 23) and the minutes, so whole days are left out: 26 hours
                // shows as 2 hours.
                int seconds = BitConverter.ToInt32(data, 16);
                DateTime dateBegin = new DateTime(1970, 1, 1).Add(TimeSpan.FromTicks(seconds * TimeSpan.TicksPerSecond));
                seconds = BitConverter.ToInt32(data, 20);
                DateTime dateEnd = new DateTime(1970, 1, 1).Add(TimeSpan.FromTicks(seconds * TimeSpan.TicksPerSecond));
                dateTripping = string.Format("{0}", dateBegin.ToShortDateString());
                TimeSpan duration = dateEnd.Subtract(dateBegin);
                fileInfo.logDurationRam = string.Format("{0} час {1} мин", duration.Hours, duration.Minutes);
                fileInfo.logNumIUpanel = BitConverter.ToInt32(data, 12);
                int configuration = BitConverter.ToInt32(data, 24);
                // Only the low byte of the configuration word is used.
                fileInfo.logIUConfiguration = (TypeIUConfig)(configuration & 255);
                fileInfo.logTypeOptSensor = (TypeOptionalSensors)data[28];
                fileInfo.logNumWell = BitConverter.ToInt32(data, 32);
                // Numeric well and team numbers are also kept as text for the info tab and the
                // report.
                fileInfo.logStrWell = fileInfo.logNumWell.ToString();
                fileInfo.logNumTeam = BitConverter.ToInt32(data, 48);
                fileInfo.logStrTeam = fileInfo.logNumTeam.ToString();
                fileInfo.logAlarmMinDepth = BitConverter.ToInt32(data, 64);
                fileInfo.logAlarmMaxDepth = BitConverter.ToInt32(data, 68);
                fileInfo.logAlarmMaxTension = BitConverter.ToInt32(data, 72);
            }
            else if (signature == SIGNATURE_V3x)
            {
                // 3.x uses a 96-byte header and 24-byte records. A file whose data area starts
                // with SIGNATURE_RS57 is refused before anything is stored.
                uint frameSignature = BitConverter.ToUInt32(data, 96);
                if (frameSignature == SIGNATURE_RS57)
                {
                    MessageBox.Show("Формат файла данных не поддерживается.", "О Ш И Б К А", MessageBoxButton.OK, MessageBoxImage.Hand);
                    return false;
                }
                fileInfo.logDataVersion = TypeIUVersion.VersionData_3x;
                fileInfo.logHeaderLenght = 96;
                fileInfo.logRecordLenght = 24;
                // Well and team are NUL-padded text; Array.Copy widens each byte to one char.
                Array.Copy(data, 38, chWell, 0, 16);
                fileInfo.logStrWell = GetNumWell(chWell);
                Array.Copy(data, 54, chTeam, 0, 16);
                fileInfo.logStrTeam = GetNumTeam(chTeam);
                fileInfo.logTypeOptSensor = (TypeOptionalSensors)data[353];
                // Day and month are single bytes and the year is a uint16 at offset 6, formatted
                // as dd.MM.yyyy.
                year = BitConverter.ToUInt16(data, 6);
                dateTripping = string.Format("{0:d2}.{1:d2}.{2:d4}", data[4], data[5], year);
            }
            else if (signature == SIGNATURE_V2x)
            {
                // 2.x uses a 40-byte header and 16-byte records. Well and team are exactly four
                // characters with no NUL trimming.
                fileInfo.logDataVersion = TypeIUVersion.VersionData_2x;
                fileInfo.logHeaderLenght = 40;
                fileInfo.logRecordLenght = 16;
                Array.Copy(data, 24, chWell, 0, 4);
                fileInfo.logStrWell = new string(chWell, 0, 4);
                Array.Copy(data, 28, chTeam, 0, 4);
                fileInfo.logStrTeam = new string(chTeam, 0, 4);
                fileInfo.logTypeOptSensor = (TypeOptionalSensors)data[211];
                // Eight ASCII digit bytes become numbers by subtracting 48, the code of '0', and
                // are printed in an XX.XX.XXXX pattern.
                dateTripping = string.Format("{0}{1}.{2}{3}.{4}{5}{6}{7}", new object[] { data[16] - 48, data[17] - 48, data[18] - 48, data[19] - 48, data[20] - 48, data[21] - 48, data[22] - 48, data[23] - 48 });
            }
            else
            {
                MessageBox.Show("O1: Неизвестный формат файла данных.", "О Ш И Б К А", MessageBoxButton.OK, MessageBoxImage.Hand);
                return false;
            }
            txt_Version.Text = fileInfo.GetIUVersion();
            txt_OptSens.Text = fileInfo.GetTypeOpionalSensor();
            // In auto scale mode the step follows the sensor: seismic data gets 100 ms steps and
            // everything else gets 1 s steps.
            if (mi_AxisScaleDateAuto.IsChecked)
            {
                if (fileInfo.logTypeOptSensor == TypeOptionalSensors.TYPE_SENSOR_SEISMIC)
                {
                    SetAxisScaleDate = 100;
                    txt_ScaleAxisDate.Text = "Авто, 100 мсек";
                }
                else
                {
                    SetAxisScaleDate = 1;
                    txt_ScaleAxisDate.Text = "Авто, 1 сек";
                }
            }
            // Header values prefill the report fields, which the report panel shows for editing.
            userSettings.GT_Well = fileInfo.logStrWell;
            userSettings.GT_Team = fileInfo.logStrTeam;
            userSettings.GT_DateTripping = dateTripping;
            return true;
        }

        /// <summary>
        /// Parses the header of the loaded buffer, so callers must have filled logData first.
        /// </summary>
        private bool GetInfoFileHeaderData()
        {
            return ParserFileHeaderData(logData);
        }

        /// <summary>
        /// Reads one file and appends it through CopyJoinToLogData. A null path counts as success
        /// and changes nothing; read errors and errors thrown while appending are shown and return
        /// false.
        /// </summary>
        private bool LoadJoinFileToBuffer(string FullFilename)
        {
            if (FullFilename != null)
            {
                try
                {
                    tmpBuffer = File.ReadAllBytes(FullFilename);
                    return CopyJoinToLogData();
                }
                catch (Exception ex)
                {
                    MessageBox.Show(ex.Message);
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Appends tmpBuffer to logData once its header parses. The first file (sum_join_files 0)
        /// is copied whole, header included. Later files drop their header, and 3.x files also drop
        /// their first record. Example for 3.x: a 96 + 24*10 = 336-byte file adds 336 - 96 - 24 =
        /// 216 bytes. The lengths come from the header of the file being appended.
        /// </summary>
        private bool CopyJoinToLogData()
        {
            int sourceOffset = 0;
            int length = 0;
            int newLength = 0;
            if (ParserFileHeaderData(tmpBuffer))
            {
                if (sum_join_files == 0)
                {
                    length = tmpBuffer.Length;
                    Array.Resize(ref logData, length);
                    tmpBuffer.CopyTo(logData, 0);
                    sum_join_files = logData.Length;
                }
                else
                {
                    if (fileInfo.logDataVersion == TypeIUVersion.VersionData_3x)
                    {
                        length = tmpBuffer.Length - fileInfo.logHeaderLenght - fileInfo.logRecordLenght;
                        sourceOffset = fileInfo.logHeaderLenght + fileInfo.logRecordLenght;
                    }
                    else
                    {
                        length = tmpBuffer.Length - fileInfo.logHeaderLenght;
                        sourceOffset = fileInfo.logHeaderLenght;
                    }
                    newLength = sum_join_files + length;
                    Array.Resize(ref logData, newLength);
                    Array.Copy(tmpBuffer, sourceOffset, logData, sum_join_files, length);
                    sum_join_files += length;
                }
                return true;
            }
            return false;
        }

        /// <summary>
        /// Header probe for the archive selection. It records file length, version and sensor type,
        /// plus the recorded duration for 5.x/RS60, without loading the data. The sub-signature is
        /// read at offset 8 here. An unknown signature leaves those fields as the caller's
        /// fileInfo.Clear left them.
        /// </summary>
        private void GetSelectedFileInfo(string FullPath)
        {
            byte[] header = new byte[384];
            using (FileStream stream = new FileStream(FullPath, FileMode.Open, FileAccess.Read))
            {
                fileInfo.logFileLenght = (int)stream.Length;
                using (BinaryReader reader = new BinaryReader(stream))
                {
                    try
                    {
                        header = reader.ReadBytes(384);
                    }
                    catch (Exception ex)
                    {
                        MessageBox.Show(ex.Message);
                        return;
                    }
                }
            }
            uint signature = BitConverter.ToUInt32(header, 0);
            uint subSignature = BitConverter.ToUInt32(header, 8);
            if (signature == SIGNATURE_V5x || signature == SIGNATURE_RS60)
            {
                if (subSignature == SIGNATURE_RS60)
                {
                    fileInfo.logDataVersion = TypeIUVersion.VersionData_RS60;
                }
                else
                {
                    fileInfo.logDataVersion = TypeIUVersion.VersionData_5x;
                }
                fileInfo.logTypeOptSensor = (TypeOptionalSensors)header[28];
                int seconds = BitConverter.ToInt32(header, 16);
                DateTime dateBegin = new DateTime(1970, 1, 1).Add(TimeSpan.FromTicks(seconds * TimeSpan.TicksPerSecond));
                seconds = BitConverter.ToInt32(header, 20);
                DateTime dateEnd = new DateTime(1970, 1, 1).Add(TimeSpan.FromTicks(seconds * TimeSpan.TicksPerSecond));
                TimeSpan duration = dateEnd.Subtract(dateBegin);
                fileInfo.logDurationRam = string.Format("{0} час {1} мин", duration.Hours, duration.Minutes);
                return;
            }
            if (signature == SIGNATURE_V3x)
            {
                fileInfo.logDataVersion = TypeIUVersion.VersionData_3x;
                fileInfo.logTypeOptSensor = (TypeOptionalSensors)header[353];
                fileInfo.logDurationRam = string.Empty;
                return;
            }
            if (signature == SIGNATURE_V2x)
            {
                fileInfo.logDataVersion = TypeIUVersion.VersionData_2x;
                fileInfo.logTypeOptSensor = (TypeOptionalSensors)header[211];
                fileInfo.logDurationRam = string.Empty;
            }
        }

        /// <summary>
        /// Entry point for every redraw. It does nothing without data and refuses with a message
        /// while a load runs; otherwise it resets the status line, sizes the progress bar and
        /// starts the worker.
        /// </summary>
        public void ShowAllGraph()
        {
            if (IsEnableLoadFile)
            {
                if (logData == null)
                {
                    return;
                }
                IsEnableLoadFile = false;
                dt1x = DateTime.Now;
                txtStatus.Text = "Загрузка файла ...";
                txt_ETime.Text = string.Empty;
                txt_RecCount.Text = string.Empty;
                txt_ErrTime.Text = string.Empty;
                txt_ErrData.Text = string.Empty;
                ClearGraphPanes();
                // The worker reports the accepted-record count. With 1 s steps the maximum is a
                // tenth of log_CountRec, so 50000 records give 5000.
                if (SetAxisScaleDate == 100)
                {
                    pbExec.Maximum = log_CountRec;
                }
                else
                {
                    pbExec.Maximum = log_CountRec / 10d;
                }
                // The report header belongs to one file; loading another file hides and drops it.
                bool isSameFile = userSettings.GT_Filename == fileInfo.logFileName;
                if (!isSameFile)
                {
                    sbGT_Report.Clear();
                    masterPane.Title.IsVisible = false;
                    mi_DisplayGT_Report.IsChecked = false;
                    IsEnableGT_Report = false;
                }
                worker.RunWorkerAsync();
                return;
            }
            MessageBox.Show("Ждите, идет загрузка графика.", "Информация", MessageBoxButton.OK, MessageBoxImage.Asterisk);
        }

        /// <summary>
        /// Runs on a pool thread. Decoding happens here, then pane building is marshalled to the UI
        /// thread with Dispatcher.Invoke because the ZedGraph objects and WPF controls belong to
        /// that thread. Exceptions reach e.Error in the completed handler.
        /// </summary>
        private void worker_DoWork(object sender, DoWorkEventArgs e)
        {
            FillingAllListGraph(log_StartRec, log_CountRec);
            this.Dispatcher.Invoke(new Action(() =>
            {
                ShowGraph_Depth();
                ShowGraph_Speed();
                ShowGraph_Tension();
                // Old readout labels are removed and new ones created below, so the master pane
                // never holds two copies.
                if (TextValueD != null)
                {
                    masterPane.GraphObjList.Remove(TextValueD);
                }
                if (TextValueS != null)
                {
                    masterPane.GraphObjList.Remove(TextValueS);
                }
                if (TextValueT != null)
                {
                    masterPane.GraphObjList.Remove(TextValueT);
                }
                if (TextValueV != null)
                {
                    masterPane.GraphObjList.Remove(TextValueV);
                }
                // The optional value pane is added last, so it is rightmost. The four-label layout
                // is used only when that pane exists.
                if (EnableOptSensGraph == TypeSetGraph.ADD_SET_OPT)
                {
                    ShowGraph_OptVal();
                    if (IsEnableTextValues)
                    {
                        InitializeTextValuesPP4();
                    }
                }
                else if (IsEnableTextValues)
                {
                    InitializeTextValuesPP3();
                }
                // Lays the panes out in one row after all panes are added, then recomputes axes
                // and repaints.
                masterPane.SetLayout(g, PaneLayout.SingleRow);
                zedGraph.AxisChange();
                zedGraph.Invalidate();
            }));
            e.Result = true;
        }

        /// <summary>
        /// Runs on the UI thread. It re-enables loading first, so a failed run also releases the
        /// gate. It then shows the error or the summary, and rebuilds the time tree when one of the
        /// listed tabs is active.
        /// </summary>
        private void worker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            IsEnableLoadFile = true;
            if (e.Cancelled)
            {
                txtStatus.Text = "Отмена!";
                return;
            }
            if (e.Error != null)
            {
                txtStatus.Text = "Ошибка!";
                MessageBox.Show(e.Error.Message, "О Ш И Б К А", MessageBoxButton.OK, MessageBoxImage.Hand);
                return;
            }
            TabItem tabItem = (TabItem)tabctrlLog.SelectedItem;
            string tabName = tabItem.Name;
            ShowSummarizingResult();
            if (tabName == "tabpageArchive" || tabName == "tabpageSearch" || tabName == "tabpageOptList")
            {
                TreeView_ShowTimeData();
            }
            txtStatus.Text = "Готово";
            pbExec.Value = 0d;
        }

        /// <summary>
        /// Turns alarm markers into a visible level on the speed axis. Every entry at or above
        /// RelayAlarm_On becomes the maximum speed (the user limit if enabled, else the observed
        /// maximum) times RA_Len. Example: MaxSpeed 2000 with RA_Len 0.5 draws alarms at 1000 m/h;
        /// entries of zero stay on the axis.
        /// </summary>
        private void RefreshSpeedAlarm()
        {
            double alarmLevel;
            double alarmLength = userSettings.RA_Len;
            if (userLimits.IsEnableLimitSpeed)
            {
                alarmLevel = userLimits.MaxSpeed * alarmLength;
            }
            else
            {
                alarmLevel = maxSpeed * alarmLength;
            }
            for (int index = 0; index < listSAlarm.Count; index++)
            {
                if (listSAlarm[index] >= RelayAlarm_On)
                {
                    listSAlarm[index] = alarmLevel;
                }
            }
        }

        /// <summary>
        /// Decodes a 16-byte 2.x record: depth float at 4, tension int16 at 8, marker byte 10,
        /// sensor type byte 11 and value int32 at 12. Speed is derived from depth change over time.
        /// Each raw value is checked into its error dictionary and tracked for min/max, then
        /// clamped to the user limits for plotting.
        /// </summary>
        private bool ParserLogData_Ver2x(byte[] data, int position_X)
        {
            double elapsedSeconds = 0d;
            rec_depth = BitConverter.ToSingle(data, 4);
            if (rec_depth < userSettings.MinErrorDepth || rec_depth > userSettings.MaxErrorDepth)
            {
                dictErrDepth.Add(position_X, rec_depth);
                CheckErrData++;
            }
            // The ranges start at zero, so this else-if is enough. For a first record the range
            // becomes min(0, x) to max(0, x); later values widen one side or the other.
            if (rec_depth < minDepth)
            {
                minDepth = rec_depth;
            }
            else if (rec_depth > maxDepth)
            {
                maxDepth = rec_depth;
            }
            // Clamping happens after the check and tracking, so errors and legends show the raw
            // value while the curve shows the clamped one.
            if (userLimits.IsEnableLimitDepth)
            {
                if (rec_depth < userLimits.MinDepth)
                {
                    rec_depth = userLimits.MinDepth;
                }
                else if (rec_depth > userLimits.MaxDepth)
                {
                    rec_depth = userLimits.MaxDepth;
                }
            }
            // dt_speed 0 means no reference yet. The current time and depth become the reference
            // and any non-zero value (777) marks it as set. An unchanged depth gives speed 0. A
            // changed depth gives a speed only after more than one second, then the reference is
            // cleared. Meanwhile rec_speed keeps its last value. Example: 2 m in 4 s gives
            // 2/4*3600 = 1800 m/h.
            if (dt_speed == 0)
            {
                dt_v2x = rec_dt;
                path1 = rec_depth;
                dt_speed = 777;
            }
            else if (rec_depth == path1)
            {
                rec_speed = 0;
            }
            else
            {
                path2 = rec_depth - path1;
                TimeSpan interval = rec_dt.Subtract(dt_v2x);
                elapsedSeconds = interval.TotalSeconds;
                if (elapsedSeconds > 1d)
                {
                    rec_speed_v2x = path2 / interval.TotalSeconds * 3600d;
                    rec_speed = (int)rec_speed_v2x;
                    if (rec_speed < userSettings.MinErrorSpeed || rec_speed > userSettings.MaxErrorSpeed)
                    {
                        dictErrSpeed.Add(position_X, rec_speed);
                        CheckErrData++;
                    }
                    if (rec_speed > maxSpeed)
                    {
                        maxSpeed = rec_speed;
                    }
                    if (userLimits.IsEnableLimitSpeed && rec_speed > userLimits.MaxSpeed)
                    {
                        rec_speed = userLimits.MaxSpeed;
                    }
                    dt_speed = 0;
                }
            }
            // Tension is 16-bit in this layout; the int limits are cast back to short when
            // clamping.
            rec_ten16 = BitConverter.ToInt16(data, 8);
            if (rec_ten16 < userSettings.MinErrorTension || rec_ten16 > userSettings.MaxErrorTension)
            {
                dictErrTen.Add(position_X, rec_ten16);
                CheckErrData++;
            }
            if (rec_ten16 < minTen)
            {
                minTen = rec_ten16;
            }
            else if (rec_ten16 > maxTen)
            {
                maxTen = rec_ten16;
            }
            if (userLimits.IsEnableLimitTension)
            {
                if (rec_ten16 < userLimits.MinTension)
                {
                    rec_ten16 = (short)userLimits.MinTension;
                }
                else if (rec_ten16 > userLimits.MaxTension)
                {
                    rec_ten16 = (short)userLimits.MaxTension;
                }
            }
            rec_tension = rec_ten16;
            // A non-zero marker byte places a mark at the current depth; records without a mark
            // plot at depth 0.
            if (data[10] != 0)
            {
                rec_mmark = rec_depth;
            }
            else
            {
                rec_mmark = 0f;
            }
            rec_optType = (TypeOptionalSensors)data[11];
            rec_val32 = BitConverter.ToInt32(data, 12);
            // The sensor type comes from each record. Seismic values must lie in 0..1023 and fix
            // the scale at 1023; pressure is checked and only its maximum is tracked.
            if (rec_optType == TypeOptionalSensors.TYPE_SENSOR_NONE)
            {
                rec_optTxtType = optTxtNotPresent;
                rec_optValue = 0d;
            }
            else if (rec_optType == TypeOptionalSensors.TYPE_SENSOR_SEISMIC)
            {
                rec_optTxtType = optTxtSeismic;
                rec_optValue = rec_val32;
                if (rec_val32 < 0 || rec_val32 > 1023)
                {
                    dictErrVal.Add(position_X, rec_val32);
                    CheckErrData++;
                }
                ScaleMaxValue = 1023;
            }
            else if (rec_optType == TypeOptionalSensors.TYPE_SENSOR_PRESS)
            {
                rec_optTxtType = optTxtPressure;
                rec_optValue = rec_val32;
                if (rec_val32 > maxPress)
                {
                    maxPress = rec_val32;
                }
                if (rec_val32 < userSettings.MinErrorPressure || rec_val32 > userSettings.MaxErrorPressure)
                {
                    dictErrVal.Add(position_X, rec_val32);
                    CheckErrData++;
                }
            }
            return true;
        }

        /// <summary>
        /// Decodes a 24-byte 3.x record: depth float at 4, speed int32 at 8, tension int32 at 12,
        /// marker byte 16, sensor type byte 17, then seismic uint16 at 18 or pressure int32 at 20.
        /// It follows the same check, track and clamp order as the 2.x parser.
        /// </summary>
        private bool ParserLogData_Ver3x(byte[] data, int position_X)
        {
            rec_depth = BitConverter.ToSingle(data, 4);
            if (rec_depth < userSettings.MinErrorDepth || rec_depth > userSettings.MaxErrorDepth)
            {
                dictErrDepth.Add(position_X, rec_depth);
                CheckErrData++;
            }
            if (rec_depth < minDepth)
            {
                minDepth = rec_depth;
            }
            else if (rec_depth > maxDepth)
            {
                maxDepth = rec_depth;
            }
            if (userLimits.IsEnableLimitDepth)
            {
                if (rec_depth < userLimits.MinDepth)
                {
                    rec_depth = userLimits.MinDepth;
                }
                else if (rec_depth > userLimits.MaxDepth)
                {
                    rec_depth = userLimits.MaxDepth;
                }
            }
            rec_speed = BitConverter.ToInt32(data, 8);
            if (rec_speed < userSettings.MinErrorSpeed || rec_speed > userSettings.MaxErrorSpeed)
            {
                dictErrSpeed.Add(position_X, rec_speed);
                CheckErrData++;
            }
            if (rec_speed > maxSpeed)
            {
                maxSpeed = rec_speed;
            }
            // Speed is clamped only from above; negative speeds are kept.
            if (userLimits.IsEnableLimitSpeed && rec_speed > userLimits.MaxSpeed)
            {
                rec_speed = userLimits.MaxSpeed;
            }
            rec_tension = BitConverter.ToInt32(data, 12);
            if (rec_tension < userSettings.MinErrorTension || rec_tension > userSettings.MaxErrorTension)
            {
                dictErrTen.Add(position_X, rec_tension);
                CheckErrData++;
            }
            if (rec_tension < minTen)
            {
                minTen = rec_tension;
            }
            else if (rec_tension > maxTen)
            {
                maxTen = rec_tension;
            }
            if (userLimits.IsEnableLimitTension)
            {
                if (rec_tension < userLimits.MinTension)
                {
                    rec_tension = userLimits.MinTension;
                }
                else if (rec_tension > userLimits.MaxTension)
                {
                    rec_tension = userLimits.MaxTension;
                }
            }
            if (data[16] != 0)
            {
                rec_mmark = rec_depth;
            }
            else
            {
                rec_mmark = 0f;
            }
            rec_optType = (TypeOptionalSensors)data[17];
            if (rec_optType == TypeOptionalSensors.TYPE_SENSOR_NONE)
            {
                rec_optTxtType = optTxtNotPresent;
                rec_optValue = 0d;
            }
            else if (rec_optType == TypeOptionalSensors.TYPE_SENSOR_SEISMIC)
            {
                rec_seismic = BitConverter.ToUInt16(data, 18);
                // rec_seismic is unsigned, so only the upper bound can put a value into
                // dictErrVal.
                if (rec_seismic < 0 || rec_seismic > 1023)
                {
                    dictErrVal.Add(position_X, rec_seismic);
                    CheckErrData++;
                }
                rec_optTxtType = optTxtSeismic;
                rec_optValue = rec_seismic;
                ScaleMaxValue = 1023;
            }
            else if (rec_optType == TypeOptionalSensors.TYPE_SENSOR_PRESS)
            {
                rec_pressure = BitConverter.ToInt32(data, 20);
                if (rec_pressure < userSettings.MinErrorPressure || rec_pressure > userSettings.MaxErrorPressure)
                {
                    dictErrVal.Add(position_X, rec_pressure);
                    CheckErrData++;
                }
                if (rec_pressure < minPress)
                {
                    minPress = rec_pressure;
                }
                else if (rec_pressure > maxPress)
                {
                    maxPress = rec_pressure;
                }
                // Pressure is clamped only from above.
                if (userLimits.IsEnableLimitPressure && rec_pressure > userLimits.MaxPressure)
                {
                    rec_pressure = userLimits.MaxPressure;
                }
                rec_optTxtType = optTxtPressure;
                rec_optValue = rec_pressure;
            }
            return true;
        }

        /// <summary>
        /// Decodes a 20-byte 5.x/RS60 record: depth float at 4, tension int32 at 8, speed uint16 at
        /// 12, alarm source byte 14, marker byte 15, and the sensor value at 16 (uint16 seismic or
        /// int32 pressure). Unlike the older layouts, the sensor type comes from the file header,
        /// not the record.
        /// </summary>
        private bool ParserLogData_Ver5x(byte[] data, int position_X)
        {
            rec_depth = BitConverter.ToSingle(data, 4);
            if (rec_depth < userSettings.MinErrorDepth || rec_depth > userSettings.MaxErrorDepth)
            {
                dictErrDepth.Add(position_X, rec_depth);
                CheckErrData++;
            }
            if (rec_depth < minDepth)
            {
                minDepth = rec_depth;
            }
            else if (rec_depth > maxDepth)
            {
                maxDepth = rec_depth;
            }
            if (userLimits.IsEnableLimitDepth)
            {
                if (rec_depth < userLimits.MinDepth)
                {
                    rec_depth = userLimits.MinDepth;
                }
                else if (rec_depth > userLimits.MaxDepth)
                {
                    rec_depth = userLimits.MaxDepth;
                }
            }
            rec_tension = BitConverter.ToInt32(data, 8);
            if (rec_tension < userSettings.MinErrorTension || rec_tension > userSettings.MaxErrorTension)
            {
                dictErrTen.Add(position_X, rec_tension);
                CheckErrData++;
            }
            if (rec_tension < minTen)
            {
                minTen = rec_tension;
            }
            else if (rec_tension > maxTen)
            {
                maxTen = rec_tension;
            }
            if (userLimits.IsEnableLimitTension)
            {
                if (rec_tension < userLimits.MinTension)
                {
                    rec_tension = userLimits.MinTension;
                }
                else if (rec_tension > userLimits.MaxTension)
                {
                    rec_tension = userLimits.MaxTension;
                }
            }
            // Speed is unsigned here, so it is never below zero.
            rec_speed = BitConverter.ToUInt16(data, 12);
            if (rec_speed < userSettings.MinErrorSpeed || rec_speed > userSettings.MaxErrorSpeed)
            {
                dictErrSpeed.Add(position_X, rec_speed);
                CheckErrData++;
            }
            if (rec_speed > maxSpeed)
            {
                maxSpeed = rec_speed;
            }
            if (userLimits.IsEnableLimitSpeed && rec_speed > userLimits.MaxSpeed)
            {
                rec_speed = userLimits.MaxSpeed;
            }
            // Any non-zero alarm source stores the RelayAlarm_On marker, which RefreshSpeedAlarm
            // later scales; the source bits are kept for the click readout.
            rec_srcRA = data[14];
            if (rec_srcRA == 0)
            {
                rec_speed_alarm = 0d;
            }
            else
            {
                rec_speed_alarm = RelayAlarm_On;
            }
            if (data[15] == 0)
            {
                rec_mmark = 0f;
            }
            else
            {
                rec_mmark = rec_depth;
            }
            if (fileInfo.logTypeOptSensor == TypeOptionalSensors.TYPE_SENSOR_NONE)
            {
                rec_optTxtType = optTxtNotPresent;
                rec_optValue = 0d;
            }
            else if (fileInfo.logTypeOptSensor == TypeOptionalSensors.TYPE_SENSOR_SEISMIC)
            {
                rec_seismic = BitConverter.ToUInt16(data, 16);
                if (rec_seismic < 0 || rec_seismic > 1023)
                {
                    dictErrVal.Add(position_X, rec_seismic);
                    CheckErrData++;
                }
                rec_optTxtType = optTxtSeismic;
                rec_optValue = rec_seismic;
                ScaleMaxValue = 1023;
            }
            else if (fileInfo.logTypeOptSensor == TypeOptionalSensors.TYPE_SENSOR_PRESS)
            {
                rec_pressure = BitConverter.ToInt32(data, 16);
                rec_optTxtType = optTxtPressure;
                rec_optValue = rec_pressure;
                if (rec_pressure < userSettings.MinErrorPressure || rec_pressure > userSettings.MaxErrorPressure)
                {
                    dictErrVal.Add(position_X, rec_pressure);
                    CheckErrData++;
                }
                if (rec_pressure < minPress)
                {
                    minPress = rec_pressure;
                }
                else if (rec_pressure > maxPress)
                {
                    maxPress = rec_pressure;
                }
                if (userLimits.IsEnableLimitPressure && rec_pressure > userLimits.MaxPressure)
                {
                    rec_pressure = userLimits.MaxPressure;
                }
            }
            return true;
        }

        /// <summary>
        /// Decodes records startRec to countRec - 1 into the plot lists and then sets the axis
        /// ranges; countRec is an end index, not a count. Records with a bad time are logged in
        /// dictErrTime and usually skipped. Depending on SetAxisScaleDate it keeps one record per
        /// second or spreads records within a second 100 ms apart. It runs on the worker thread, so
        /// UI updates go through the Dispatcher.
        /// </summary>
        public void FillingAllListGraph(int startRec, int countRec)
        {
            double progressStep = 0d;
            int recordCount = 0;
            int seconds = 0;
            int position = 0;
            IsInitDateTime = false;
            dt_speed = 0;
            ClearDictonaryError();
            ClearListLogData();
            UpdateProgressBarDelegate updateProgress = new UpdateProgressBarDelegate(pbExec.SetValue);
            int recordLength = fileInfo.logRecordLenght;
            int headerLength = fileInfo.logHeaderLenght;
            // Start offset of the slice for Save As, capped at the buffer length. Example: 3.x
            // with startRec 1 gives 1*24 + 96 = 120.
            log_DataPos1 = Math.Min(startRec * recordLength + headerLength, logData.Length);
            log_DataPos2 = log_DataPos1;
            for (int record = startRec; record < countRec; record++)
            {
                /// <summary>
                /// Byte offset of the record. The loop stops at the first record that would run
                /// past the buffer, so a truncated tail is ignored.
                /// </summary>
                position = record * recordLength + headerLength;
                if (position > logData.Length - recordLength)
                {
                    break;
                }
                Array.Copy(logData, position, rec_data, 0, recordLength);
                log_DataPos2 = position + recordLength;
                /// <summary>
                /// Every layout starts a record with its time in seconds since the Unix epoch. Zero
                /// marks an empty record and is always skipped.
                /// </summary>
                seconds = BitConverter.ToInt32(rec_data, 0);
                if (seconds == 0)
                {
                    dictErrTime.Add(position, seconds);
                    CheckErrTime++;
                    continue;
                }
                rec_dt = new DateTime(1970, 1, 1).Add(TimeSpan.FromTicks(seconds * TimeSpan.TicksPerSecond));
                /// <summary>
                /// Accepted years run from the hard-coded lower bound to the year in which this
                /// load started. An out-of-range time is always counted, but skipped only if either
                /// flag is on; both are on after startup.
                /// </summary>
                if (rec_dt.Year > dt1x.Year || rec_dt.Year < 2017)
                {
                    dictErrTime.Add(position, seconds);
                    CheckErrTime++;
                    if (userSettings.IsDateMoreCurrent || userSettings.IsDateLess2017)
                    {
                        continue;
                    }
                }
                if (IsEnableListTime)
                {
                    listTime.Add(rec_dt);
                }
                /// <summary>
                /// The first accepted record seeds the time range. rec_sec 99 never equals a
                /// seconds value, so that record is never thinned away.
                /// </summary>
                if (!IsInitDateTime)
                {
                    minDT = seconds;
                    maxDT = seconds;
                    rec_sec = 99;
                    IsInitDateTime = true;
                }
                else if (seconds < minDT)
                {
                    minDT = seconds;
                }
                else if (seconds > maxDT)
                {
                    maxDT = seconds;
                }
                /// <summary>
                /// 1 s mode keeps a record only when its second differs from the last kept one.
                /// Records dropped here are never parsed, so they are neither plotted nor
                /// range-checked.
                /// </summary>
                if (SetAxisScaleDate == 1)
                {
                    if (rec_sec == rec_dt.Second)
                    {
                        continue;
                    }
                    rec_sec = rec_dt.Second;
                    rec_xdt = new XDate(rec_dt);
                }
                else if (SetAxisScaleDate == 100)
                {
                    if (rec_sec != rec_dt.Second)
                    {
                        rec_sec = rec_dt.Second;
                        rec_msec = 0d;
                    }
                    else
                    {
                        rec_msec += 100d;
                    }
                    rec_xdt = new XDate(rec_dt);
                    rec_xdt.AddMilliseconds(rec_msec);
                }
                /// <summary>
                /// 5.x, RS60 and RS60_3x share the 20-byte parser.
                /// </summary>
                if (fileInfo.logDataVersion == TypeIUVersion.VersionData_5x)
                {
                    ParserLogData_Ver5x(rec_data, position);
                }
                else if (fileInfo.logDataVersion == TypeIUVersion.VersionData_RS60)
                {
                    ParserLogData_Ver5x(rec_data, position);
                }
                else if (fileInfo.logDataVersion == TypeIUVersion.VersionData_RS60_3x)
                {
                    ParserLogData_Ver5x(rec_data, position);
                }
                else if (fileInfo.logDataVersion == TypeIUVersion.VersionData_3x)
                {
                    ParserLogData_Ver3x(rec_data, position);
                }
                else if (fileInfo.logDataVersion == TypeIUVersion.VersionData_2x)
                {
                    ParserLogData_Ver2x(rec_data, position);
                }
                else
                {
                    // An unknown version stops the run before the ranges are set.
                    MessageBox.Show("O2: Неизвестный формат файла данных.", "О Ш И Б К А", MessageBoxButton.OK, MessageBoxImage.Hand);
                    return;
                }
                /// <summary>
                /// All lists are appended together here, so index i refers to the same record in
                /// every enabled list.
                /// </summary>
                listDate.Add(rec_xdt);
                listDepth.Add(rec_depth);
                listSpeed.Add(rec_speed);
                listTen.Add(rec_tension);
                if (EnableMMarkGraph == TypeSetGraph.ADD_SET_MMARK)
                {
                    listMMark.Add(rec_mmark);
                }
                if (EnableAlarmGraph == TypeSetGraph.ADD_SET_ALARM)
                {
                    listSAlarm.Add(rec_speed_alarm);
                    listSrcRA.Add(rec_srcRA);
                }
                if (EnableOptSensGraph == TypeSetGraph.ADD_SET_OPT)
                {
                    listVal.Add(rec_optValue);
                }
                recordCount++;
                progressStep++;
                /// <summary>
                /// Progress goes to the UI every 1000 accepted records, carrying the
                /// accepted-record count.
                /// </summary>
                if (progressStep >= 1000d)
                {
                    this.Dispatcher.Invoke(updateProgress, new object[] { ProgressBar.ValueProperty, (double)recordCount });
                    progressStep = 0d;
                }
            }
            if (userLimits.IsEnableLimitDepth)
            {
                ScaleMinDepth = userLimits.MinDepth;
                ScaleMaxDepth = userLimits.MaxDepth;
            }
            else
            {
                ScaleMinDepth = minDepth;
                ScaleMaxDepth = maxDepth;
            }
            if (userLimits.IsEnableLimitSpeed)
            {
                ScaleMaxSpeed = userLimits.MaxSpeed;
            }
            else
            {
                ScaleMaxSpeed = maxSpeed;
            }
            if (userLimits.IsEnableLimitTension)
            {
                ScaleMinTension = userLimits.MinTension;
                ScaleMaxTension = userLimits.MaxTension;
            }
            else
            {
                ScaleMinTension = minTen;
                ScaleMaxTension = maxTen;
            }
            // 3.x stores the sensor type per record, so the type of the last decoded record
            // becomes the file's type.
            if (fileInfo.logDataVersion == TypeIUVersion.VersionData_3x)
            {
                fileInfo.logTypeOptSensor = rec_optType;
            }
            if (fileInfo.logTypeOptSensor == TypeOptionalSensors.TYPE_SENSOR_PRESS)
            {
                if (userLimits.IsEnableLimitPressure)
                {
                    ScaleMaxValue = userLimits.MaxPressure;
                }
                else
                {
                    ScaleMaxValue = maxPress;
                }
            }
            else if (fileInfo.logTypeOptSensor == TypeOptionalSensors.TYPE_SENSOR_SEISMIC)
            {
                minPress = 0;
                maxPress = 1023;
            }
            else
            {
                EnableOptSensGraph = TypeSetGraph.None;
                this.Dispatcher.Invoke(DispatcherPriority.Background, new DispatcherOperationCallback(param =>
                {
                    mi_AddOptSensorGraph.IsChecked = false;
                    return null;
                }), null);
            }
            // The seconds range is converted back to DateTime for the real-time axis limits.
            dt_min = new DateTime(1970, 1, 1).Add(TimeSpan.FromTicks(minDT * TimeSpan.TicksPerSecond));
            dt_max = new DateTime(1970, 1, 1).Add(TimeSpan.FromTicks(maxDT * TimeSpan.TicksPerSecond));
        }

        /// <summary>
        /// Configures the depth pane, the only pane with a visible time axis. Time runs downward
        /// (reversed Y), spaced either by point order (DateAsOrdinal) or by real time between
        /// dt_min and dt_max. Curves get array copies of the lists, so list changes show only after
        /// the next redraw. Marks are drawn as diamonds; records without a mark sit at depth 0.
        /// </summary>
        private void ShowGraph_Depth()
        {
            paneD.XAxis.Title.Text = "Глубина, метры";
            paneD.XAxis.Type = AxisType.Linear;
            paneD.YAxis.Title.Text = "Дата/Время";
            paneD.YAxis.Scale.IsReverse = true;
            if (!IsAxisTypeDate)
            {
                paneD.YAxis.Type = AxisType.DateAsOrdinal;
            }
            else
            {
                paneD.YAxis.Type = AxisType.Date;
                paneD.YAxis.Scale.Min = new XDate(dt_min);
                paneD.YAxis.Scale.Max = new XDate(dt_max);
                paneD.YAxis.Scale.MajorStep = 1d;
                paneD.YAxis.Scale.MinorStep = 0.5;
            }
            // The millisecond format is used only with 100 ms steps, where the offsets are
            // visible.
            if (SetAxisScaleDate == 100)
            {
                paneD.YAxis.Scale.Format = "dd.MM.yyyy HH:mm:ss.fff";
            }
            else
            {
                paneD.YAxis.Scale.Format = "dd.MM.yyyy HH:mm:ss";
            }
            paneD.XAxis.Scale.Min = ScaleMinDepth;
            paneD.XAxis.Scale.Max = ScaleMaxDepth;
            paneD.XAxis.Scale.Format = "F1";
            paneD.IsBoundedRanges = true;
            paneD.YAxis.MajorGrid.IsZeroLine = false;
            paneD.YAxis.MajorGrid.Color = System.Drawing.Color.Black;
            paneD.YAxis.MajorGrid.IsVisible = true;
            paneD.XAxis.MajorGrid.IsZeroLine = true;
            paneD.XAxis.MajorGrid.Color = System.Drawing.Color.Black;
            paneD.XAxis.MajorGrid.IsVisible = true;
            if (CurveD != null)
            {
                CurveD.Clear();
            }
            paneD.CurveList.Clear();
            sbLegendDepth.Length = 0;
            sbLegendDepth.AppendFormat("Min: {0:F2}\nMax: {1:F2}", minDepth, maxDepth);
            CurveD = paneD.AddCurve(sbLegendDepth.ToString(), listDepth.ToArray(), listDate.ToArray(), System.Drawing.Color.Black, SymbolType.None);
            CurveD.Line.Width = 1.5f;
            if (EnableMMarkGraph == TypeSetGraph.ADD_SET_MMARK)
            {
                if (CurveDM != null)
                {
                    CurveDM.Clear();
                }
                CurveDM = paneD.AddCurve(null, listMMark.ToArray(), listDate.ToArray(), System.Drawing.Color.Blue, SymbolType.Diamond);
                CurveDM.Line.IsVisible = false;
                CurveDM.Symbol.Fill.Color = System.Drawing.Color.Blue;
                CurveDM.Symbol.Fill.Type = FillType.Solid;
                CurveDM.Symbol.Size = 7f;
            }
            masterPane.Add(paneD);
        }

        /// <summary>
        /// Tension pane with a hidden Y axis, since the depth pane shows the time. A maximum of
        /// zero or less falls back to 5 so the axis has a range.
        /// </summary>
        private void ShowGraph_Tension()
        {
            if (!IsAxisTypeDate)
            {
                paneT.YAxis.Type = AxisType.DateAsOrdinal;
            }
            else
            {
                paneT.YAxis.Type = AxisType.Date;
            }
            paneT.YAxis.IsVisible = false;
            paneT.XAxis.Title.Text = "Натяжение, кг";
            paneT.XAxis.Type = AxisType.Linear;
            paneT.YAxis.Scale.IsReverse = true;
            if (ScaleMaxTension <= 0)
            {
                ScaleMaxTension = 5;
            }
            paneT.XAxis.Scale.Min = ScaleMinTension;
            paneT.XAxis.Scale.Max = ScaleMaxTension;
            paneT.XAxis.Scale.Format = "F1";
            paneT.YAxis.MajorGrid.IsZeroLine = false;
            paneT.YAxis.MajorGrid.Color = System.Drawing.Color.Red;
            paneT.YAxis.MajorGrid.IsVisible = false;
            paneT.XAxis.MajorGrid.IsZeroLine = true;
            paneT.XAxis.MajorGrid.Color = System.Drawing.Color.Red;
            paneT.XAxis.MajorGrid.IsVisible = true;
            if (CurveT != null)
            {
                CurveT.Clear();
            }
            paneT.CurveList.Clear();
            sbLegendTension.Length = 0;
            sbLegendTension.AppendFormat("Min: {0}\nMax: {1}", minTen, maxTen);
            CurveT = paneT.AddCurve(sbLegendTension.ToString(), listTen.ToArray(), listDate.ToArray(), System.Drawing.Color.Blue, SymbolType.None);
            CurveT.Line.Width = 1.5f;
            masterPane.Add(paneT);
        }

        /// <summary>
        /// Speed pane. Alarm markers are rescaled first so the alarm curve gets its plot level. The
        /// X range is 0 to ScaleMaxSpeed, with 500 when the maximum is 0. The legend minimum is
        /// always shown as 0.
        /// </summary>
        private void ShowGraph_Speed()
        {
            if (EnableAlarmGraph == TypeSetGraph.ADD_SET_ALARM)
            {
                RefreshSpeedAlarm();
            }
            if (!IsAxisTypeDate)
            {
                paneS.YAxis.Type = AxisType.DateAsOrdinal;
            }
            else
            {
                paneS.YAxis.Type = AxisType.Date;
            }
            paneS.YAxis.IsVisible = false;
            paneS.XAxis.Title.Text = "Скорость, м/час";
            paneS.XAxis.Type = AxisType.Linear;
            paneS.YAxis.Scale.IsReverse = true;
            int defaultMaxSpeed = 500;
            if (ScaleMaxSpeed == 0)
            {
                ScaleMaxSpeed = defaultMaxSpeed;
            }
            paneS.XAxis.Scale.Min = 0d;
            paneS.XAxis.Scale.Max = ScaleMaxSpeed;
            paneS.XAxis.Scale.Format = "F1";
            paneS.YAxis.MajorGrid.IsZeroLine = false;
            paneS.YAxis.MajorGrid.Color = System.Drawing.Color.Red;
            paneS.YAxis.MajorGrid.IsVisible = true;
            paneS.XAxis.MajorGrid.IsZeroLine = true;
            paneS.XAxis.MajorGrid.Color = System.Drawing.Color.Red;
            paneS.XAxis.MajorGrid.IsVisible = true;
            if (CurveS != null)
            {
                CurveS.Clear();
            }
            paneS.CurveList.Clear();
            sbLegendSpeed.Clear();
            sbLegendSpeed.AppendFormat("Min: {0}\nMax: {1}", 0, maxSpeed);
            if (EnableAlarmGraph == TypeSetGraph.ADD_SET_ALARM)
            {
                System.Drawing.Color alarmColor = System.Drawing.Color.FromArgb(userSettings.RA_Color);
                float alarmWidth = userSettings.RA_Width;
                if (CurveSA != null)
                {
                    CurveSA.Clear();
                }
                CurveSA = paneS.AddCurve(null, listSAlarm.ToArray(), listDate.ToArray(), alarmColor, SymbolType.None);
                CurveSA.Line.IsVisible = true;
                CurveSA.Line.Width = alarmWidth;
            }
            CurveS = paneS.AddCurve(sbLegendSpeed.ToString(), listSpeed.ToArray(), listDate.ToArray(), System.Drawing.Color.Blue, SymbolType.None);
            CurveS.Line.Width = 1.5f;
            masterPane.Add(paneS);
        }

        /// <summary>
        /// Optional sensor pane. Its axis title is the label left by the last decoded record, its
        /// range is 0 to ScaleMaxValue (5 when unset), and its legend shows 0 to maxPress.
        /// </summary>
        private void ShowGraph_OptVal()
        {
            if (!IsAxisTypeDate)
            {
                paneV.YAxis.Type = AxisType.DateAsOrdinal;
            }
            else
            {
                paneV.YAxis.Type = AxisType.Date;
            }
            paneV.YAxis.IsVisible = false;
            paneV.XAxis.Title.Text = rec_optTxtType;
            paneV.XAxis.Type = AxisType.Linear;
            paneV.YAxis.Scale.IsReverse = true;
            paneV.YAxis.Scale.MajorUnit = DateUnit.Minute;
            paneV.YAxis.Scale.MinorUnit = DateUnit.Second;
            if (ScaleMaxValue == 0)
            {
                ScaleMaxValue = 5;
            }
            paneV.XAxis.Scale.Min = 0d;
            paneV.XAxis.Scale.Max = ScaleMaxValue;
            paneV.XAxis.Scale.Format = "F1";
            paneV.YAxis.MajorGrid.IsZeroLine = false;
            paneV.YAxis.MajorGrid.Color = System.Drawing.Color.Red;
            paneV.YAxis.MajorGrid.IsVisible = false;
            paneV.XAxis.MajorGrid.IsZeroLine = true;
            paneV.XAxis.MajorGrid.Color = System.Drawing.Color.Red;
            paneV.XAxis.MajorGrid.IsVisible = true;
            if (CurveV != null)
            {
                CurveV.Clear();
            }
            paneV.CurveList.Clear();
            sbLegendValues.Length = 0;
            sbLegendValues.AppendFormat("Min: {0}\nMax: {1}", 0, maxPress);
            CurveV = paneV.AddCurve(sbLegendValues.ToString(), listVal.ToArray(), listDate.ToArray(), System.Drawing.Color.Red, SymbolType.None);
            CurveV.Line.Width = 1.5f;
            masterPane.Add(paneV);
        }

        /// <summary>
        /// Fills the info tab from fileInfo and the error counts. Panel number, configuration and
        /// alarm limits come only from 5.x/RS60 headers; other versions show dashes, and their
        /// alarm fields stay empty.
        /// </summary>
        private void FillingTabPageInfo()
        {
            ClearControlsInfo();
            txt_InfoFilename.Text = fileInfo.logFileName;
            txt_InfoNumTeam.Text = fileInfo.logStrTeam;
            txt_InfoNumWell.Text = fileInfo.logStrWell;
            if (fileInfo.logDataVersion == TypeIUVersion.VersionData_5x || fileInfo.logDataVersion == TypeIUVersion.VersionData_RS60)
            {
                txt_InfoNumIUpanel.Text = fileInfo.logNumIUpanel.ToString();
                txt_InfoTypeCfg.Text = fileInfo.GetIUConfiguration();
                txt_alarmMinDepth.Text = fileInfo.logAlarmMinDepth.ToString() + " м";
                txt_alarmMaxDepth.Text = fileInfo.logAlarmMaxDepth.ToString() + " м";
                txt_alarmMaxTension.Text = fileInfo.logAlarmMaxTension.ToString() + " кг";
            }
            else
            {
                txt_InfoNumIUpanel.Text = "---";
                txt_InfoTypeCfg.Text = "---";
            }
            txt_InfoErrDT.Text = dictErrTime.Count.ToString();
            txt_InfoErrDepth.Text = dictErrDepth.Count.ToString();
            txt_InfoErrSpeed.Text = dictErrSpeed.Count.ToString();
            txt_InfoErrTen.Text = dictErrTen.Count.ToString();
            txt_InfoErrVal.Text = dictErrVal.Count.ToString();
        }

        /// <summary>
        /// Updates the status line after a load. On the archive tab the count shows the file's
        /// record count with the listTime count in parentheses; other tabs show log_CountRec.
        /// Except for 5.x, the duration is measured from the third listTime entry to the last, and
        /// fewer than four entries keep the old text. The load time is measured from dt1x.
        /// </summary>
        private void ShowSummarizingResult()
        {
            if (logData == null)
            {
                return;
            }
            NumberFormatInfo numberFormat = new NumberFormatInfo();
            numberFormat.NumberGroupSeparator = " ";
            string recordText = null;
            int tabIndex = tabctrlLog.SelectedIndex;
            if (tabIndex == 0)
            {
                recordText = string.Format("{0} ({1})", fileInfo.LogRecordCount.ToString("N0", numberFormat), listTime.Count.ToString("N0", numberFormat));
            }
            else
            {
                recordText = string.Format("{0}", log_CountRec.ToString("N0", numberFormat));
            }
            txt_RecCount.Text = recordText;
            if (fileInfo.logDataVersion != TypeIUVersion.VersionData_5x)
            {
                int lastIndex = listTime.Count - 1;
                if (lastIndex > 2)
                {
                    DateTime firstTime = listTime[2];
                    DateTime lastTime = listTime[lastIndex];
                    TimeSpan duration = lastTime.Subtract(firstTime);
                    txt_Duration.Text = string.Format("{0} час {1} мин", duration.Hours, duration.Minutes);
                }
            }
            if (CheckErrTime > 0)
            {
                txt_ErrTime.Background = Brushes.Red;
                txt_ErrTime.Foreground = Brushes.White;
                txt_ErrTime.Text = "Ошибки ВРЕМЕНИ";
            }
            else
            {
                txt_ErrTime.Background = Brushes.White;
                txt_ErrTime.Foreground = Brushes.Black;
                txt_ErrTime.Text = "НЕТ";
            }
            if (CheckErrData > 0)
            {
                txt_ErrData.Background = Brushes.Yellow;
                txt_ErrData.Text = "Ошибки ДАННЫХ";
            }
            else
            {
                txt_ErrData.Background = Brushes.White;
                txt_ErrData.Text = "НЕТ";
            }
            txt_InfoErrDT.Text = dictErrTime.Count.ToString();
            txt_InfoErrDepth.Text = dictErrDepth.Count.ToString();
            txt_InfoErrSpeed.Text = dictErrSpeed.Count.ToString();
            txt_InfoErrTen.Text = dictErrTen.Count.ToString();
            txt_InfoErrVal.Text = dictErrVal.Count.ToString();
            FillingTabPageInfo();
            TimeSpan elapsed = DateTime.Now.Subtract(dt1x);
            txt_ETime.Text = string.Format("{0:N0} ms ({1:F1} сек)", elapsed.TotalMilliseconds, elapsed.TotalSeconds);
        }

        /// <summary>
        /// Sets the check state of every node at every depth.
        /// </summary>
        private void CheckedTree(ObservableCollection<TreeNodeClass> items, bool isChecked)
        {
            foreach (TreeNodeClass node in items)
            {
                node.IsChecked = isChecked;
                if (node.Children.Count != 0)
                {
                    CheckedTree(node.Children, isChecked);
                }
            }
        }

        /// <summary>
        /// Collects the RecCount of every checked hour node at any depth; checked day and root
        /// nodes are ignored.
        /// </summary>
        private void GetCheckedRecCount(ObservableCollection<TreeNodeClass> items)
        {
            foreach (TreeNodeClass node in items)
            {
                if (node.TypeTimeNode == TypeTimeNodes.HOUR_NODE)
                {
                    if (node.IsChecked == true)
                    {
                        listCheckedTimes.Add(node.RecCount);
                    }
                }
                if (node.Children.Count != 0)
                {
                    GetCheckedRecCount(node.Children);
                }
            }
        }

        /// <summary>
        /// Full open sequence: dialog, read, header parse, record count, start index, recent list,
        /// draw. The count is (file length - header) / record length: a 5.x file of 96 + 20*1000 =
        /// 20096 bytes gives 1000, and a partial tail is dropped by integer division. Every version
        /// except 5.x starts at record 1, which skips the first record.
        /// </summary>
        private void ExecuteMenuItem_OpenLogFile()
        {
            string fullPath = OpenFileLogData();
            if (fullPath != null)
            {
                if (!LoadFileLogData(fullPath))
                {
                    return;
                }
                if (!GetInfoFileHeaderData())
                {
                    return;
                }
                int dataLength = fileInfo.logFileLenght - fileInfo.logHeaderLenght;
                int recordCount = dataLength / fileInfo.logRecordLenght;
                fileInfo.LogRecordCount = recordCount;
                log_CountRec = recordCount;
                if (fileInfo.logDataVersion != TypeIUVersion.VersionData_5x)
                {
                    log_StartRec = 1;
                }
                else
                {
                    log_StartRec = 0;
                }
                AddRecentFile();
                ShowAllGraph();
            }
        }

        /// <summary>
        /// Gathers checked nodes in tree order. Checked folder nodes add their null Fullpath, which
        /// LoadJoinFileToBuffer treats as nothing to join, and append nothing to the name, so the
        /// first real file still names the joined data.
        /// </summary>
        private void FillingListJoinFiles(ObservableCollection<TreeNodeClass> items)
        {
            foreach (TreeNodeClass node in items)
            {
                if (node.IsChecked == true)
                {
                    listJoinFiles.Add(node.Fullpath);
                    sbJoinFiles.AppendLine(node.Fullpath);
                    if (sbJoinFirstFile.Length == 0)
                    {
                        sbJoinFirstFile.Append(node.Filename);
                    }
                }
                if (node.Children.Count != 0)
                {
                    FillingListJoinFiles(node.Children);
                }
            }
        }

        /// <summary>
        /// Builds one buffer from all checked archive files in tree order, shows the list for
        /// confirmation, then draws the whole buffer. The record count comes from the joined buffer
        /// length, not from fileInfo.logFileLenght. A file that fails leaves the buffer as it was
        /// and is left out of the list.
        /// </summary>
        private void ExecuteMenuItem_JoinListFiles(ObservableCollection<TreeNodeClass> items)
        {
            bool res = false;
            StringBuilder sbFiles = new StringBuilder();
            sum_join_files = 0;
            sbJoinFiles.Length = 0;
            listJoinFiles.Clear();
            sbJoinFirstFile.Clear();
            try
            {
                FillingListJoinFiles(items);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, ex.Source);
                return;
            }
            try
            {
                listJoinFiles.ForEach(sItem =>
                {
                    res = LoadJoinFileToBuffer(sItem);
                    if (res)
                    {
                        sbFiles.AppendLine(sItem);
                    }
                });
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, ex.Source);
                return;
            }
            // Nothing was appended, so there is no joined data to draw.
            if (logData == null || sum_join_files == 0)
            {
                return;
            }
            int dataLength = logData.Length - fileInfo.logHeaderLenght;
            int recordCount = dataLength / fileInfo.logRecordLenght;
            log_CountRec = recordCount;
            if (fileInfo.logDataVersion != TypeIUVersion.VersionData_5x)
            {
                log_StartRec = 1;
            }
            else
            {
                log_StartRec = 0;
            }
            NumberFormatInfo numberFormat = new NumberFormatInfo();
            numberFormat.NumberGroupSeparator = " ";
            string totalSize = logData.Length.ToString("N0", numberFormat);
            txt_Filesize.Text = string.Format("Сумма: {0} байт", totalSize);
            fileInfo.logFileName = sbJoinFirstFile.ToString();
            MessageBoxResult result = MessageBox.Show(sbFiles.ToString(), "Список объединенных файлов", MessageBoxButton.OKCancel, MessageBoxImage.Asterisk);
            if (result == MessageBoxResult.Cancel)
            {
                return;
            }
            ShowAllGraph();
        }

        /// <summary>
        /// Plots the day or hour chosen in the time tree. node.RecCount indexes listTime. The loop
        /// walks forward until the day or hour number changes and stores the run length, then the
        /// start is added to form the end index FillingAllListGraph expects. Example: an hour
        /// starting at 120 whose successor starts at 180 gives start 120 and end 180.
        /// </summary>
        private void ExecuteTreeView_TimeData_DoubleClick(TreeView tv_sender)
        {
            TreeNodeClass node = (TreeNodeClass)tv_sender.SelectedItem;
            if (node == null)
            {
                return;
            }
            if (node.TypeTimeNode == TypeTimeNodes.ROOT_NODE)
            {
                return;
            }
            int startRec = node.RecCount;
            int count = listTime.Count;
            int index = 0;
            DateTime startTime = listTime[startRec];
            if (node.TypeTimeNode == TypeTimeNodes.DAY_NODE)
            {
                int day = startTime.Day;
                for (index = startRec; index < count; index++)
                {
                    if (day != listTime[index].Day)
                    {
                        log_CountRec = index - startRec;
                        break;
                    }
                }
                if (index == count)
                {
                    log_CountRec = index - startRec;
                }
            }
            else if (node.TypeTimeNode == TypeTimeNodes.HOUR_NODE)
            {
                int hour = startTime.Hour;
                for (index = startRec; index < count; index++)
                {
                    if (hour != listTime[index].Hour)
                    {
                        log_CountRec = index - startRec;
                        break;
                    }
                }
                if (index == count)
                {
                    log_CountRec = index - startRec;
                }
            }
            // A 3.x slice at index 0 starts at 1, as whole-file 3.x loads do.
            if (startRec == 0 && fileInfo.logDataVersion == TypeIUVersion.VersionData_3x)
            {
                startRec = 1;
            }
            log_StartRec = startRec;
            log_CountRec += log_StartRec;
            ShowAllGraph();
        }

        /// <summary>
        /// Plots the checked hours as one range. It starts at the smallest checked RecCount and its
        /// length is the sum of the checked hours' lengths. Example: hours at 100 (60 records) and
        /// 160 (40 records) give start 100 and end 200. If checked hours are not adjacent, the
        /// range still starts at the first one and only the total length is kept.
        /// </summary>
        private void ExecuteMenuItem_ShowGraphTimeData()
        {
            if (listTime == null)
            {
                return;
            }
            log_StartRec = -1;
            log_CountRec = 0;
            listCheckedTimes.Clear();
            GetCheckedRecCount(TimeNodes);
            listCheckedTimes.Sort();
            int count = listTime.Count;
            listCheckedTimes.ForEach(recCount =>
            {
                if (log_StartRec == -1)
                {
                    log_StartRec = recCount;
                }
                int hour = listTime[recCount].Hour;
                int index = recCount;
                while (index < count)
                {
                    int dtHour = listTime[index].Hour;
                    if (hour != dtHour)
                    {
                        log_CountRec += index - recCount;
                        break;
                    }
                    index++;
                }
                if (index == count)
                {
                    log_CountRec += index - recCount;
                }
            });
            // As with whole-file loads, every version except 5.x moves a start of 0 to 1.
            if (log_StartRec == 0 && fileInfo.logDataVersion != TypeIUVersion.VersionData_5x)
            {
                log_StartRec = 1;
            }
            log_CountRec += log_StartRec;
            ShowAllGraph();
        }

        /// <summary>
        /// Writes the current header followed by the record bytes the last draw covered
        /// (log_DataPos1 to log_DataPos2), so Save As after plotting a slice saves only that slice.
        /// The positions are reset afterwards, so a second Save As without a redraw writes only the
        /// header.
        /// </summary>
        private void ExecuteMenuItem_SaveAsLogData()
        {
            Array.Resize(ref logSaveAs, fileInfo.logHeaderLenght);
            Array.Copy(logData, 0, logSaveAs, 0, fileInfo.logHeaderLenght);
            Array.Resize(ref logSaveAs, fileInfo.logHeaderLenght + (log_DataPos2 - log_DataPos1));
            Array.Copy(logData, log_DataPos1, logSaveAs, fileInfo.logHeaderLenght, log_DataPos2 - log_DataPos1);
            Microsoft.Win32.SaveFileDialog dialog = new Microsoft.Win32.SaveFileDialog();
            string directory = Path.GetDirectoryName(fileInfo.logFullPath);
            dialog.InitialDirectory = directory;
            dialog.FileName = fileInfo.logFileName;
            dialog.DefaultExt = ".BIN";
            dialog.Filter = "Файл прибора Импульс-У |*.bin";
            bool? result = dialog.ShowDialog();
            if (result == true)
            {
                try
                {
                    File.WriteAllBytes(dialog.FileName, logSaveAs);
                }
                catch (Exception ex)
                {
                    MessageBox.Show(ex.Message, "О Ш И Б К А", MessageBoxButton.OK, MessageBoxImage.Hand);
                }
            }
            log_DataPos1 = 0;
            log_DataPos2 = 0;
        }

        /// <summary>
        /// Rebuilds the displayed archive tree from ArchiveFiles in the grouping chosen in
        /// settings: 0 by year, 1 by year and team, 2 by year, team and well. Any other value
        /// leaves an empty tree. It is called at startup and after the options dialog saves.
        /// </summary>
        public void TreeView_ShowArchiveFiles(int YearArchive)
        {
            TreeArchiveNodes.Clear();
            root_TreeArchive.Children.Clear();
            listJoinFiles.Clear();
            sum_treenode_files = 0;
            if (userSettings.radioButton_TreeView == 0)
            {
                TreeView_FillingArchiveYear(YearArchive);
            }
            else if (userSettings.radioButton_TreeView == 1)
            {
                TreeView_FillingArchiveTeam(YearArchive);
            }
            else if (userSettings.radioButton_TreeView == 2)
            {
                TreeView_FillingArchiveWell(YearArchive);
            }
            treeview_Arch.ItemsSource = TreeArchiveNodes;
            CheckedTree(TreeArchiveNodes, false);
            txt_FileCount.Text = string.Format("{0} файлов.", sum_treenode_files);
        }

        /// <summary>
        /// Returns the first node in nodes with the given well number, or null; the indexer calls
        /// it on a team node's children.
        /// </summary>
        private TreeNodeClass FindNodeWell(ObservableCollection<TreeNodeClass> nodes, int numWell)
        {
            foreach (TreeNodeClass node in nodes)
            {
                if (node.NumWell == numWell)
                {
                    return node;
                }
                if (node.Children.Count != 0)
                {
                    FindNodeWell(node.Children, numWell);
                }
            }
            return null;
        }

        /// <summary>
        /// Returns the first node in nodes with the given team number, or null; the indexer calls
        /// it on a year node's children.
        /// </summary>
        private TreeNodeClass FindNodeTeam(ObservableCollection<TreeNodeClass> nodes, int numTeam)
        {
            foreach (TreeNodeClass node in nodes)
            {
                if (node.NumTeam == numTeam)
                {
                    return node;
                }
                if (node.Children.Count != 0)
                {
                    FindNodeTeam(node.Children, numTeam);
                }
            }
            return null;
        }

        /// <summary>
        /// Looks up a year node among the children of the single ArchiveFiles root. Years outside
        /// BeginArchiveYear to the current year give null, and their files are not indexed.
        /// </summary>
        private TreeNodeClass FindNodeYear(int year)
        {
            int count = ArchiveFiles[0].Children.Count;
            TreeNodeClass root = ArchiveFiles[0];
            for (int index = 0; index < count; index++)
            {
                if (root.Children[index].Year == year)
                {
                    return root.Children[index];
                }
            }
            return null;
        }

        /// <summary>
        /// Same NUL-terminated conversion as GetNumTeam, used for 3.x header fields.
        /// </summary>
        private string ConvertParamV3x(char[] chText)
        {
            int length = 0;
            for (; length < chText.Length; length++)
            {
                if (chText[length] == 0)
                {
                    break;
                }
            }
            return new string(chText, 0, length);
        }

        /// <summary>
        /// Reads team and well numbers from a header for the archive index. 5.x/RS60 store them as
        /// int32 at 32 and 48, 2.x as four ASCII digits at 24 and 28, and 3.x as NUL-terminated
        /// text at 38 and 54. Values that cannot be read or parsed, and files with an unknown
        /// signature, give 0, so such files are grouped under team 0 and well 0.
        /// </summary>
        private void GetParamsFromHeader(string fullpath, out int paramNumTeam, out int ParamNumWell)
        {
            int numTeam = 0;
            int numWell = 0;
            if (!LoadFileHeaderData(fullpath))
            {
                paramNumTeam = numTeam;
                ParamNumWell = numWell;
                return;
            }
            uint signature = BitConverter.ToUInt32(logHeader, 0);
            if (signature == SIGNATURE_V5x || signature == SIGNATURE_RS60)
            {
                try
                {
                    numWell = BitConverter.ToInt32(logHeader, 32);
                }
                catch
                {
                    numWell = 0;
                }
                try
                {
                    numTeam = BitConverter.ToInt32(logHeader, 48);
                }
                catch
                {
                    numTeam = 0;
                }
                paramNumTeam = numTeam;
                ParamNumWell = numWell;
                return;
            }
            StringBuilder sbParam = new StringBuilder();
            char[] chParam = new char[16];
            // The buffer starts zeroed, so a 3.x field with no NUL ends at 16 characters and a 2.x
            // field is exactly the four copied characters.
            Array.Clear(chParam, 0, 16);
            if (signature == SIGNATURE_V2x)
            {
                Array.Copy(logHeader, 24, chParam, 0, 4);
                sbParam.Clear();
                sbParam.Append(chParam, 0, 4);
                try
                {
                    numWell = Convert.ToInt32(sbParam.ToString());
                }
                catch
                {
                    numWell = 0;
                }
                Array.Copy(logHeader, 28, chParam, 0, 4);
                sbParam.Clear();
                sbParam.Append(chParam, 0, 4);
                try
                {
                    numTeam = Convert.ToInt32(sbParam.ToString());
                }
                catch
                {
                    numTeam = 0;
                }
            }
            else if (signature == SIGNATURE_V3x)
            {
                Array.Copy(logHeader, 38, chParam, 0, 16);
                sbParam.Clear();
                sbParam.Append(ConvertParamV3x(chParam));
                try
                {
                    numWell = Convert.ToInt32(sbParam.ToString());
                }
                catch
                {
                    numWell = 0;
                }
                Array.Copy(logHeader, 54, chParam, 0, 16);
                sbParam.Clear();
                sbParam.Append(ConvertParamV3x(chParam));
                try
                {
                    numTeam = Convert.ToInt32(sbParam.ToString());
                }
                catch
                {
                    numTeam = 0;
                }
            }
            paramNumTeam = numTeam;
            ParamNumWell = numWell;
        }

        /// <summary>
        /// Creates the ArchiveFiles root with one year node per year, from the current year down to
        /// yearBegArch. The indexer only attaches files to these nodes.
        /// </summary>
        private void TreeView_ModelArchiveYears(int yearBegArch)
        {
            int currentYear = DateTime.Now.Year;
            root_ArchiveFiles.Text = "TreeFiles";
            for (int year = currentYear; year >= yearBegArch; year--)
            {
                TreeNodeClass yearNode = new TreeNodeClass { Text = year.ToString(), Year = year, TypeArchiveNode = TypeArchiveNodes.NODE_YEAR };
                root_ArchiveFiles.Children.Add(yearNode);
            }
            ArchiveFiles.Add(root_ArchiveFiles);
        }

        /// <summary>
        /// Indexes a folder and, recursively, all its subfolders. Each .BIN, .LOG or .LRS file
        /// becomes a node under year, team and well, and missing team and well nodes are created on
        /// the way. Team and well come from the header through GetParamsFromHeader, which opens
        /// every file.
        /// </summary>
        private void TreeView_ModelArchive(string sPath)
        {
            dir = new DirectoryInfo(sPath);
            string[] extensions = new string[] { "*.BIN", "*.LOG", "*.LRS" };
            IEnumerable<FileInfo> files = extensions.SelectMany(ext => dir.GetFiles(ext));
            StringBuilder sbFullPath = new StringBuilder();
            StringBuilder sbText = new StringBuilder();
            if (files != null)
            {
                foreach (FileInfo file in files)
                {
                    sbFullPath.Clear();
                    sbFullPath.AppendFormat("{0}\\{1}", dir.FullName, file.Name);
                    char[] chName = file.Name.ToCharArray();
                    int fileYear;
                    // The year is read from characters 4 and 5 of the file name plus 2000, so
                    // those characters "19" give 2019. Names shorter than six characters or
                    // without digits there are skipped.
                    if (chName.Length < 6 || !int.TryParse(new string(chName, 4, 2), out fileYear))
                    {
                        continue;
                    }
                    int numTeam = 0;
                    int numWell = 0;
                    GetParamsFromHeader(sbFullPath.ToString(), out numTeam, out numWell);
                    TreeNodeClass yearNode = FindNodeYear(fileYear + 2000);
                    if (yearNode != null)
                    {
                        int year = yearNode.Year;
                        TreeNodeClass teamNode = FindNodeTeam(yearNode.Children, numTeam);
                        if (teamNode != null)
                        {
                            TreeNodeClass wellNode = FindNodeWell(teamNode.Children, numWell);
                            if (wellNode != null)
                            {
                                TreeNodeClass fileNode = new TreeNodeClass { Text = file.Name, Year = year, NumTeam = numTeam, NumWell = numWell, Filename = file.Name, Fullpath = sbFullPath.ToString(), TypeArchiveNode = TypeArchiveNodes.NODE_FILE };
                                // Parent is a collection on the node; adding the parent there and
                                // the child to Children links the two both ways.
                                fileNode.Parent.Add(wellNode);
                                wellNode.Children.Add(fileNode);
                            }
                            else
                            {
                                sbText.Clear();
                                sbText.AppendFormat("Скважина {0}", numWell.ToString());
                                TreeNodeClass newWellNode = new TreeNodeClass { Text = sbText.ToString(), Year = year, NumTeam = numTeam, NumWell = numWell, TypeArchiveNode = TypeArchiveNodes.NODE_WELL };
                                newWellNode.Parent.Add(teamNode);
                                teamNode.Children.Add(newWellNode);
                                TreeNodeClass fileNode = new TreeNodeClass { Text = file.Name, Year = year, NumTeam = numTeam, NumWell = numWell, Filename = file.Name, Fullpath = sbFullPath.ToString(), TypeArchiveNode = TypeArchiveNodes.NODE_FILE };
                                fileNode.Parent.Add(newWellNode);
                                newWellNode.Children.Add(fileNode);
                            }
                        }
                        else
                        {
                            sbText.Clear();
                            sbText.AppendFormat("Партия (бригада) {0}", numTeam.ToString());
                            TreeNodeClass newTeamNode = new TreeNodeClass { Text = sbText.ToString(), Year = year, NumTeam = numTeam, TypeArchiveNode = TypeArchiveNodes.NODE_TEAM };
                            newTeamNode.Parent.Add(yearNode);
                            yearNode.Children.Add(newTeamNode);
                            sbText.Clear();
                            sbText.AppendFormat("Скважина {0}", numWell.ToString());
                            TreeNodeClass newWellNode = new TreeNodeClass { Text = sbText.ToString(), Year = year, NumTeam = numTeam, NumWell = numWell, TypeArchiveNode = TypeArchiveNodes.NODE_WELL };
                            newWellNode.Parent.Add(newTeamNode);
                            newTeamNode.Children.Add(newWellNode);
                            TreeNodeClass fileNode = new TreeNodeClass { Text = file.Name, Year = year, NumTeam = numTeam, NumWell = numWell, Filename = file.Name, Fullpath = sbFullPath.ToString(), TypeArchiveNode = TypeArchiveNodes.NODE_FILE };
                            fileNode.Parent.Add(newWellNode);
                            newWellNode.Children.Add(fileNode);
                        }
                    }
                }
            }
            foreach (DirectoryInfo subDir in dir.GetDirectories())
            {
                TreeView_ModelArchive(subDir.FullName);
            }
        }

        /// <summary>
        /// Year grouping: for each year from now down to year_arch, every file node of that year is
        /// collected from the model and placed under a year node, sorted by display name.
        /// </summary>
        private void TreeView_FillingArchiveYear(int year_arch)
        {
            int currentYear = DateTime.Now.Year;
            for (int year = currentYear; year >= year_arch; year--)
            {
                TreeNodeClass yearNode = new TreeNodeClass { Text = year.ToString(), Year = year, TypeArchiveNode = TypeArchiveNodes.NODE_YEAR };
                root_TreeArchive.Children.Add(yearNode);
                SortedList<string, TreeNodeClass> sortedFiles = new SortedList<string, TreeNodeClass>();
                FillingFiles_Year(ArchiveFiles, sortedFiles, year);
                foreach (KeyValuePair<string, TreeNodeClass> pair in sortedFiles)
                {
                    yearNode.Children.Add(pair.Value);
                }
            }
            TreeArchiveNodes.Add(root_TreeArchive);
        }

        /// <summary>
        /// Copies matching file nodes into slist, keyed by display text. A repeated file name gets
        /// a numbered display name: the first "A.bin" stays as it is, the next becomes "A(1).bin",
        /// then "A(2).bin". The counter lives in IndexRepeat of the first entry. The tree shows
        /// these copies, not the model nodes.
        /// </summary>
        private void FillingFiles_Year(ObservableCollection<TreeNodeClass> nodes, SortedList<string, TreeNodeClass> slist, int year)
        {
            foreach (TreeNodeClass node in nodes)
            {
                if (node.TypeArchiveNode == TypeArchiveNodes.NODE_FILE && node.Year == year)
                {
                    sbFileName2.Clear();
                    if (slist.ContainsKey(node.Filename))
                    {
                        indexRepeat = slist[node.Filename].IndexRepeat + 1;
                        slist[node.Filename].IndexRepeat = indexRepeat;
                        sbFileName2.AppendFormat("{0}({1}){2}", Path.GetFileNameWithoutExtension(node.Fullpath), indexRepeat, Path.GetExtension(node.Fullpath));
                    }
                    else
                    {
                        sbFileName2.Append(node.Filename);
                    }
                    TreeNodeClass fileNode = new TreeNodeClass { Text = sbFileName2.ToString(), Filename = node.Filename, Fullpath = node.Fullpath, NumTeam = node.NumTeam, NumWell = node.NumWell, TypeArchiveNode = TypeArchiveNodes.NODE_FILE };
                    slist.Add(fileNode.Text, fileNode);
                    sum_treenode_files++;
                }
                if (node.Children.Count != 0)
                {
                    FillingFiles_Year(node.Children, slist, year);
                }
            }
        }

        /// <summary>
        /// Team grouping: year, then team sorted by number, then files sorted by display name.
        /// </summary>
        private void TreeView_FillingArchiveTeam(int year_arch)
        {
            int currentYear = DateTime.Now.Year;
            for (int year = currentYear; year >= year_arch; year--)
            {
                TreeNodeClass yearNode = new TreeNodeClass { Text = year.ToString(), Year = year, TypeArchiveNode = TypeArchiveNodes.NODE_YEAR };
                root_TreeArchive.Children.Add(yearNode);
                SortedList<int, TreeNodeClass> sortedTeams = new SortedList<int, TreeNodeClass>();
                FillingTeam_Team(ArchiveFiles, sortedTeams, year);
                foreach (KeyValuePair<int, TreeNodeClass> pair in sortedTeams)
                {
                    yearNode.Children.Add(pair.Value);
                }
            }
            TreeArchiveNodes.Add(root_TreeArchive);
        }

        /// <summary>
        /// For every model team node of the year, adds a display team node keyed by team number and
        /// fills it with that team's files for the year.
        /// </summary>
        private void FillingTeam_Team(ObservableCollection<TreeNodeClass> nodes, SortedList<int, TreeNodeClass> slist, int year)
        {
            foreach (TreeNodeClass node in nodes)
            {
                if (node.TypeArchiveNode == TypeArchiveNodes.NODE_TEAM && node.Year == year)
                {
                    TreeNodeClass teamNode = new TreeNodeClass { Text = "Партия (бригада) " + node.NumTeam.ToString(), NumTeam = node.NumTeam, TypeArchiveNode = TypeArchiveNodes.NODE_TEAM };
                    slist.Add(node.NumTeam, teamNode);
                    SortedList<string, TreeNodeClass> sortedFiles = new SortedList<string, TreeNodeClass>();
                    FillingFiles_Team(ArchiveFiles, sortedFiles, year, node.NumTeam);
                    foreach (KeyValuePair<string, TreeNodeClass> pair in sortedFiles)
                    {
                        teamNode.Children.Add(pair.Value);
                    }
                }
                if (node.Children.Count != 0)
                {
                    FillingTeam_Team(node.Children, slist, year);
                }
            }
        }

        /// <summary>
        /// Same duplicate-name numbering as FillingFiles_Year, limited to one team in one year.
        /// </summary>
        private void FillingFiles_Team(ObservableCollection<TreeNodeClass> nodes, SortedList<string, TreeNodeClass> slist, int year, int team)
        {
            foreach (TreeNodeClass node in nodes)
            {
                if (node.TypeArchiveNode == TypeArchiveNodes.NODE_FILE && node.Year == year && node.NumTeam == team)
                {
                    sbFileName2.Clear();
                    if (slist.ContainsKey(node.Filename))
                    {
                        indexRepeat = slist[node.Filename].IndexRepeat + 1;
                        slist[node.Filename].IndexRepeat = indexRepeat;
                        sbFileName2.AppendFormat("{0}({1}){2}", Path.GetFileNameWithoutExtension(node.Fullpath), indexRepeat, Path.GetExtension(node.Fullpath));
                    }
                    else
                    {
                        sbFileName2.Append(node.Filename);
                    }
                    TreeNodeClass fileNode = new TreeNodeClass { Text = sbFileName2.ToString(), Filename = node.Filename, Fullpath = node.Fullpath, NumTeam = node.NumTeam, NumWell = node.NumWell, TypeArchiveNode = TypeArchiveNodes.NODE_FILE };
                    slist.Add(fileNode.Text, fileNode);
                    sum_treenode_files++;
                }
                if (node.Children.Count != 0)
                {
                    FillingFiles_Team(node.Children, slist, year, team);
                }
            }
        }

        /// <summary>
        /// Full grouping: year, then team, then well, then files, each level sorted.
        /// </summary>
        private void TreeView_FillingArchiveWell(int year_arch)
        {
            int currentYear = DateTime.Now.Year;
            for (int year = currentYear; year >= year_arch; year--)
            {
                TreeNodeClass yearNode = new TreeNodeClass { Text = year.ToString(), Year = year, TypeArchiveNode = TypeArchiveNodes.NODE_YEAR };
                root_TreeArchive.Children.Add(yearNode);
                SortedList<int, TreeNodeClass> sortedTeams = new SortedList<int, TreeNodeClass>();
                FillingTeam_Well(ArchiveFiles, sortedTeams, year);
                foreach (KeyValuePair<int, TreeNodeClass> pair in sortedTeams)
                {
                    yearNode.Children.Add(pair.Value);
                }
            }
            TreeArchiveNodes.Add(root_TreeArchive);
        }

        /// <summary>
        /// Adds a display team node for each model team of the year and fills it with that team's
        /// wells.
        /// </summary>
        private void FillingTeam_Well(ObservableCollection<TreeNodeClass> nodes, SortedList<int, TreeNodeClass> slist, int year)
        {
            foreach (TreeNodeClass node in nodes)
            {
                if (node.TypeArchiveNode == TypeArchiveNodes.NODE_TEAM && node.Year == year)
                {
                    TreeNodeClass teamNode = new TreeNodeClass { Text = "Партия (бригада) " + node.NumTeam.ToString(), NumTeam = node.NumTeam, TypeArchiveNode = TypeArchiveNodes.NODE_TEAM };
                    slist.Add(node.NumTeam, teamNode);
                    SortedList<int, TreeNodeClass> sortedWells = new SortedList<int, TreeNodeClass>();
                    FillingWell_Well(ArchiveFiles, sortedWells, year, node.NumTeam);
                    foreach (KeyValuePair<int, TreeNodeClass> pair in sortedWells)
                    {
                        teamNode.Children.Add(pair.Value);
                    }
                }
                if (node.Children.Count != 0)
                {
                    FillingTeam_Well(node.Children, slist, year);
                }
            }
        }

        /// <summary>
        /// Adds a display well node for each model well of the year and team and fills it with that
        /// well's files.
        /// </summary>
        private void FillingWell_Well(ObservableCollection<TreeNodeClass> nodes, SortedList<int, TreeNodeClass> slist, int year, int team)
        {
            foreach (TreeNodeClass node in nodes)
            {
                if (node.TypeArchiveNode == TypeArchiveNodes.NODE_WELL && node.Year == year && node.NumTeam == team)
                {
                    TreeNodeClass wellNode = new TreeNodeClass { Text = "Скважина " + node.NumWell.ToString(), NumTeam = node.NumTeam, NumWell = node.NumWell, TypeArchiveNode = TypeArchiveNodes.NODE_WELL };
                    slist.Add(node.NumWell, wellNode);
                    SortedList<string, TreeNodeClass> sortedFiles = new SortedList<string, TreeNodeClass>();
                    FillingFiles_Well(ArchiveFiles, sortedFiles, year, node.NumTeam, node.NumWell);
                    foreach (KeyValuePair<string, TreeNodeClass> pair in sortedFiles)
                    {
                        wellNode.Children.Add(pair.Value);
                    }
                }
                if (node.Children.Count != 0)
                {
                    FillingWell_Well(node.Children, slist, year, team);
                }
            }
        }

        /// <summary>
        /// Same duplicate-name numbering as FillingFiles_Year, limited to one well of one team in
        /// one year.
        /// </summary>
        private void FillingFiles_Well(ObservableCollection<TreeNodeClass> nodes, SortedList<string, TreeNodeClass> slist, int year, int team, int well)
        {
            foreach (TreeNodeClass node in nodes)
            {
                if (node.TypeArchiveNode == TypeArchiveNodes.NODE_FILE && node.Year == year && node.NumTeam == team && node.NumWell == well)
                {
                    sbFileName2.Clear();
                    if (slist.ContainsKey(node.Filename))
                    {
                        indexRepeat = slist[node.Filename].IndexRepeat + 1;
                        slist[node.Filename].IndexRepeat = indexRepeat;
                        sbFileName2.AppendFormat("{0}({1}){2}", Path.GetFileNameWithoutExtension(node.Fullpath), indexRepeat, Path.GetExtension(node.Fullpath));
                    }
                    else
                    {
                        sbFileName2.Append(node.Filename);
                    }
                    TreeNodeClass fileNode = new TreeNodeClass { Text = sbFileName2.ToString(), Filename = node.Filename, Fullpath = node.Fullpath, NumTeam = node.NumTeam, NumWell = node.NumWell, TypeArchiveNode = TypeArchiveNodes.NODE_FILE };
                    slist.Add(fileNode.Text, fileNode);
                    sum_treenode_files++;
                }
                if (node.Children.Count != 0)
                {
                    FillingFiles_Well(node.Children, slist, year, team, well);
                }
            }
        }

        /// <summary>
        /// Selecting a file node shows its size, version, sensor and duration from a header probe
        /// without loading it. Folder nodes have no Fullpath and are ignored.
        /// </summary>
        private void treeviewArch_OnSelectedItemChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
        {
            TreeNodeClass node = (TreeNodeClass)e.NewValue;
            if (node != null && node.Fullpath != null)
            {
                fileInfo.Clear();
                GetSelectedFileInfo(node.Fullpath);
                NumberFormatInfo numberFormat = new NumberFormatInfo();
                numberFormat.NumberGroupSeparator = " ";
                txt_Filesize.Text = fileInfo.logFileLenght.ToString("N0", numberFormat) + " байт";
                txt_Version.Text = fileInfo.GetIUVersion();
                txt_OptSens.Text = fileInfo.GetTypeOpionalSensor();
                txt_Duration.Text = fileInfo.logDurationRam;
                this.Title = string.Format("{0} ({1}) - {2}", strTitle, strVersion, node.Fullpath);
            }
        }

        /// <summary>
        /// Loads and draws the chosen file. fileInfo.logFileLenght was set by the selection probe
        /// when the node was selected, and the record count depends on it. User value limits are
        /// switched off for every new file, so the raw range is shown.
        /// </summary>
        private void treeviewArch_OnDoubleClick(object sender, MouseButtonEventArgs e)
        {
            TreeView treeView = sender as TreeView;
            TreeNodeClass node = (TreeNodeClass)treeView.SelectedItem;
            if (node != null && node.Fullpath != null)
            {
                if (!LoadFileLogData(node.Fullpath))
                {
                    return;
                }
                if (!GetInfoFileHeaderData())
                {
                    return;
                }
                fileInfo.logFileName = node.Filename;
                fileInfo.logFullPath = node.Fullpath;
                int dataLength = fileInfo.logFileLenght - fileInfo.logHeaderLenght;
                int recordCount = dataLength / fileInfo.logRecordLenght;
                fileInfo.LogRecordCount = recordCount;
                log_CountRec = recordCount;
                if (fileInfo.logDataVersion != TypeIUVersion.VersionData_5x)
                {
                    log_StartRec = 1;
                }
                else
                {
                    log_StartRec = 0;
                }
                userLimits.IsEnableLimitDepth = false;
                userLimits.IsEnableLimitSpeed = false;
                userLimits.IsEnableLimitTension = false;
                userLimits.IsEnableLimitPressure = false;
                AddRecentFile();
                TimeNodes.Clear();
                ShowAllGraph();
            }
        }

        /// <summary>
        /// Enter on a file node does the same as a double click, except that the recent-file list
        /// is not updated.
        /// </summary>
        private void treeviewArch_OnKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                TreeView treeView = sender as TreeView;
                TreeNodeClass node = (TreeNodeClass)treeView.SelectedItem;
                if (node != null && node.Fullpath != null)
                {
                    if (!LoadFileLogData(node.Fullpath))
                    {
                        return;
                    }
                    if (!GetInfoFileHeaderData())
                    {
                        return;
                    }
                    fileInfo.logFileName = node.Filename;
                    fileInfo.logFullPath = node.Fullpath;
                    int dataLength = fileInfo.logFileLenght - fileInfo.logHeaderLenght;
                    int recordCount = dataLength / fileInfo.logRecordLenght;
                    fileInfo.LogRecordCount = recordCount;
                    log_CountRec = recordCount;
                    if (fileInfo.logDataVersion != TypeIUVersion.VersionData_5x)
                    {
                        log_StartRec = 1;
                    }
                    else
                    {
                        log_StartRec = 0;
                    }
                    userLimits.IsEnableLimitDepth = false;
                    userLimits.IsEnableLimitSpeed = false;
                    userLimits.IsEnableLimitTension = false;
                    userLimits.IsEnableLimitPressure = false;
                    TimeNodes.Clear();
                    ShowAllGraph();
                }
            }
        }

        /// <summary>
        /// Stores the Uid of the clicked check box in the shared CheckBoxId holder.
        /// </summary>
        private void treeviewArch_OnMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            CheckBox checkBox = (CheckBox)sender;
            CheckBoxId.checkBoxId = checkBox.Uid;
        }

        /// <summary>
        /// Alternate worker that decodes the data and builds the panes inside DoWork itself. It
        /// adds tension before speed, so its pane order differs from worker_DoWork.
        /// </summary>
        private void worker_Time_DoWork(object sender, DoWorkEventArgs e)
        {
            FillingAllListGraph(log_StartRec, log_CountRec);
            ShowGraph_Depth();
            ShowGraph_Tension();
            ShowGraph_Speed();
            if (EnableOptSensGraph == TypeSetGraph.ADD_SET_OPT)
            {
                ShowGraph_OptVal();
            }
            masterPane.SetLayout(g, PaneLayout.SingleRow);
            zedGraph.AxisChange();
            zedGraph.Invalidate();
            e.Result = true;
        }

        private void worker_Time_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            if (e.Cancelled)
            {
                txtStatus.Text = "Отмена!";
                return;
            }
            if (e.Error != null)
            {
                txtStatus.Text = "Ошибка!";
                return;
            }
            txtStatus.Text = "Готово";
            pbExec.Value = 0d;
        }

        /// <summary>
        /// Builds the time tree from listTime: a day node whenever the day number changes and an
        /// hour node whenever the hour number changes. RecCount is stored as the listTime index
        /// plus one, so the first entry gives RecCount 1, and slice selection starts there.
        /// Position is computed as if the listTime index were the file record number.
        /// </summary>
        private void TreeView_FillingTimeData()
        {
            int position = 0;
            int lastDay = -1;
            int lastHour = -1;
            int recordLength = fileInfo.logRecordLenght;
            int headerLength = fileInfo.logHeaderLenght;
            root_Times.Text = fileInfo.logFileName;
            root_Times.Position = 0;
            root_Times.TypeTimeNode = TypeTimeNodes.ROOT_NODE;
            TimeNodes.Add(root_Times);
            TreeNodeClass dayNode = new TreeNodeClass();
            if (logData != null)
            {
                int day = 0;
                int hour = 0;
                int record = 0;
                foreach (DateTime time in listTime)
                {
                    day = time.Day;
                    hour = time.Hour;
                    position = record * recordLength + headerLength;
                    if (lastDay != day)
                    {
                        lastDay = day;
                        dayNode = new TreeNodeClass { Text = time.ToShortDateString(), Position = position, RecCount = record + 1, TypeTimeNode = TypeTimeNodes.DAY_NODE };
                        dayNode.Parent.Add(root_Times);
                        root_Times.Children.Add(dayNode);
                    }
                    if (lastHour != hour)
                    {
                        lastHour = hour;
                        TreeNodeClass hourNode = new TreeNodeClass { Text = time.ToShortTimeString(), Position = position, RecCount = record + 1, TypeTimeNode = TypeTimeNodes.HOUR_NODE };
                        hourNode.Parent.Add(dayNode);
                        dayNode.Children.Add(hourNode);
                    }
                    record++;
                }
            }
            treeview_Time.ItemsSource = TimeNodes;
            CheckedTree(TimeNodes, false);
        }

        /// <summary>
        /// Rebuilds the time tree for the current data. The old nodes are cleared first because
        /// TreeView_FillingTimeData appends to root_Times.
        /// </summary>
        private void TreeView_ShowTimeData()
        {
            if (logData == null)
            {
                return;
            }
            dt1x = DateTime.Now;
            txtStatus.Text = "Создание меток ...";
            if (SetAxisScaleDate == 100)
            {
                pbExec.Maximum = listDate.Count;
            }
            else
            {
                pbExec.Maximum = listDate.Count / 10d;
            }
            TimeNodes.Clear();
            root_Times.Children.Clear();
            TreeView_FillingTimeData();
            txtStatus.Text = "Готово";
        }

        private void treeviewTime_OnDouble_Click(object sender, MouseButtonEventArgs e)
        {
            TreeView treeView = (TreeView)sender;
            if (treeView == null)
            {
                return;
            }
            ExecuteTreeView_TimeData_DoubleClick(treeView);
        }

        /// <summary>
        /// Enter plots the selected day or hour; Space records the check box Uid when the sender is
        /// a check box.
        /// </summary>
        private void treeviewTime_OnKeyDown_Click(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                TreeView treeView = (TreeView)sender;
                if (treeView == null)
                {
                    return;
                }
                ExecuteTreeView_TimeData_DoubleClick(treeView);
                return;
            }
            if (e.Key == Key.Space)
            {
                CheckBox checkBox = sender as CheckBox;
                if (checkBox != null)
                {
                    CheckBoxId.checkBoxId = checkBox.Uid;
                }
            }
        }

        private void treeviewTime_OnMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            CheckBox checkBox = (CheckBox)sender;
            CheckBoxId.checkBoxId = checkBox.Uid;
        }

        /// <summary>
        /// Searches the whole archive model for files that match year, team and well. Results go
        /// into slist keyed by display name, with the same (n) numbering for repeated names as the
        /// trees, and sum_search_files counts them. Unlike the tree builders, it stores the model
        /// node itself, whose Filename and Fullpath are used when opening.
        /// </summary>
        private void SearchFilesC3_YTW(ObservableCollection<TreeNodeClass> nodes, SortedList<string, TreeNodeClass> slist, int year, int team, int well)
        {
            foreach (TreeNodeClass node in nodes)
            {
                if (node.TypeArchiveNode == TypeArchiveNodes.NODE_FILE && node.Year == year && node.NumTeam == team && node.NumWell == well)
                {
                    sbFileName2.Clear();
                    if (slist.ContainsKey(node.Filename))
                    {
                        indexRepeat = slist[node.Filename].IndexRepeat + 1;
                        slist[node.Filename].IndexRepeat = indexRepeat;
                        sbFileName2.AppendFormat("{0}({1}){2}", Path.GetFileNameWithoutExtension(node.Fullpath), indexRepeat, Path.GetExtension(node.Fullpath));
                    }
                    else
                    {
                        sbFileName2.Append(node.Filename);
                    }
                    slist.Add(sbFileName2.ToString(), node);
                    sum_search_files++;
                }
                if (node.Children.Count != 0)
                {
                    SearchFilesC3_YTW(node.Children, slist, year, team, well);
                }
            }
        }

        /// <summary>
        /// Same search filtered by year and team.
        /// </summary>
        private void SearchFilesC21_YT(ObservableCollection<TreeNodeClass> nodes, SortedList<string, TreeNodeClass> slist, int year, int team)
        {
            foreach (TreeNodeClass node in nodes)
            {
                if (node.TypeArchiveNode == TypeArchiveNodes.NODE_FILE && node.Year == year && node.NumTeam == team)
                {
                    sbFileName2.Clear();
                    if (slist.ContainsKey(node.Filename))
                    {
                        indexRepeat = slist[node.Filename].IndexRepeat + 1;
                        slist[node.Filename].IndexRepeat = indexRepeat;
                        sbFileName2.AppendFormat("{0}({1}){2}", Path.GetFileNameWithoutExtension(node.Fullpath), indexRepeat, Path.GetExtension(node.Fullpath));
                    }
                    else
                    {
                        sbFileName2.Append(node.Filename);
                    }
                    slist.Add(sbFileName2.ToString(), node);
                    sum_search_files++;
                }
                if (node.Children.Count != 0)
                {
                    SearchFilesC21_YT(node.Children, slist, year, team);
                }
            }
        }

        /// <summary>
        /// Same search filtered by year and well.
        /// </summary>
        private void SearchFilesC22_YW(ObservableCollection<TreeNodeClass> nodes, SortedList<string, TreeNodeClass> slist, int year, int well)
        {
            foreach (TreeNodeClass node in nodes)
            {
                if (node.TypeArchiveNode == TypeArchiveNodes.NODE_FILE && node.Year == year && node.NumWell == well)
                {
                    sbFileName2.Clear();
                    if (slist.ContainsKey(node.Filename))
                    {
                        indexRepeat = slist[node.Filename].IndexRepeat + 1;
                        slist[node.Filename].IndexRepeat = indexRepeat;
                        sbFileName2.AppendFormat("{0}({1}){2}", Path.GetFileNameWithoutExtension(node.Fullpath), indexRepeat, Path.GetExtension(node.Fullpath));
                    }
                    else
                    {
                        sbFileName2.Append(node.Filename);
                    }
                    slist.Add(sbFileName2.ToString(), node);
                    sum_search_files++;
                }
                if (node.Children.Count != 0)
                {
                    SearchFilesC22_YW(node.Children, slist, year, well);
                }
            }
        }

        /// <summary>
        /// Same search filtered by team and well, across all years.
        /// </summary>
        private void SearchFilesC23_TW(ObservableCollection<TreeNodeClass> nodes, SortedList<string, TreeNodeClass> slist, int team, int well)
        {
            foreach (TreeNodeClass node in nodes)
            {
                if (node.TypeArchiveNode == TypeArchiveNodes.NODE_FILE && node.NumTeam == team && node.NumWell == well)
                {
                    sbFileName2.Clear();
                    if (slist.ContainsKey(node.Filename))
                    {
                        indexRepeat = slist[node.Filename].IndexRepeat + 1;
                        slist[node.Filename].IndexRepeat = indexRepeat;
                        sbFileName2.AppendFormat("{0}({1}){2}", Path.GetFileNameWithoutExtension(node.Fullpath), indexRepeat, Path.GetExtension(node.Fullpath));
                    }
                    else
                    {
                        sbFileName2.Append(node.Filename);
                    }
                    slist.Add(sbFileName2.ToString(), node);
                    sum_search_files++;
                }
                if (node.Children.Count != 0)
                {
                    SearchFilesC23_TW(node.Children, slist, team, well);
                }
            }
        }

        /// <summary>
        /// Same search filtered by team only, across all years.
        /// </summary>
        private void SearchFilesC11_T(ObservableCollection<TreeNodeClass> nodes, SortedList<string, TreeNodeClass> slist, int team)
        {
            foreach (TreeNodeClass node in nodes)
            {
                if (node.TypeArchiveNode == TypeArchiveNodes.NODE_FILE && node.NumTeam == team)
                {
                    sbFileName2.Clear();
                    if (slist.ContainsKey(node.Filename))
                    {
                        indexRepeat = slist[node.Filename].IndexRepeat + 1;
                        slist[node.Filename].IndexRepeat = indexRepeat;
                        sbFileName2.AppendFormat("{0}({1}){2}", Path.GetFileNameWithoutExtension(node.Fullpath), indexRepeat, Path.GetExtension(node.Fullpath));
                    }
                    else
                    {
                        sbFileName2.Append(node.Filename);
                    }
                    slist.Add(sbFileName2.ToString(), node);
                    sum_search_files++;
                }
                if (node.Children.Count != 0)
                {
                    SearchFilesC11_T(node.Children, slist, team);
                }
            }
        }

        /// <summary>
        /// Same search filtered by well only, across all years.
        /// </summary>
        private void SearchFilesC12_W(ObservableCollection<TreeNodeClass> nodes, SortedList<string, TreeNodeClass> slist, int well)
        {
            foreach (TreeNodeClass node in nodes)
            {
                if (node.TypeArchiveNode == TypeArchiveNodes.NODE_FILE && node.NumWell == well)
                {
                    sbFileName2.Clear();
                    if (slist.ContainsKey(node.Filename))
                    {
                        indexRepeat = slist[node.Filename].IndexRepeat + 1;
                        slist[node.Filename].IndexRepeat = indexRepeat;
                        sbFileName2.AppendFormat("{0}({1}){2}", Path.GetFileNameWithoutExtension(node.Fullpath), indexRepeat, Path.GetExtension(node.Fullpath));
                    }
                    else
                    {
                        sbFileName2.Append(node.Filename);
                    }
                    slist.Add(sbFileName2.ToString(), node);
                    sum_search_files++;
                }
                if (node.Children.Count != 0)
                {
                    SearchFilesC12_W(node.Children, slist, well);
                }
            }
        }

        /// <summary>
        /// Settings, including recent files and axis choices, are saved when the window closes.
        /// </summary>
        private void Window_Closing(object sender, CancelEventArgs e)
        {
            userSettings.SaveUserSettings();
        }

        /// <summary>
        /// Double click or F9 on the error box opens the error panel.
        /// </summary>
        private void gboxError_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            ShowPanelLogDataErrors();
        }

        private void gboxError_KeyDown_F9_Click(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.F9)
            {
                ShowPanelLogDataErrors();
            }
        }

        /// <summary>
        /// Turns time recording on only for the archive and search tabs. On other tabs a redraw
        /// keeps the existing listTime and time tree, so slices chosen in the time tab keep
        /// indexing the full-file list.
        /// </summary>
        private void tabCtrl_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            TabControl tabControl = (TabControl)sender;
            int tabIndex = tabControl.SelectedIndex;
            if (tabIndex == -1)
            {
                return;
            }
            TabItem tabItem = (TabItem)tabControl.Items[tabIndex];
            if (tabItem.Name == "tabpageArchive" || tabItem.Name == "tabpageSearch")
            {
                IsEnableListTime = true;
                return;
            }
            IsEnableListTime = false;
        }

        private void chBox_SearchDate_Checked(object sender, RoutedEventArgs e)
        {
            cbBox_SetDate.IsEnabled = true;
        }

        private void chBox_SearchDate_Unchecked(object sender, RoutedEventArgs e)
        {
            cbBox_SetDate.IsEnabled = false;
        }

        private void chBox_SearchTeam_Checked(object sender, RoutedEventArgs e)
        {
            txt_SearchTeam.IsEnabled = true;
        }

        private void chBox_SearchTeam_Unchecked(object sender, RoutedEventArgs e)
        {
            txt_SearchTeam.IsEnabled = false;
        }

        private void chBox_SearchWell_Checked(object sender, RoutedEventArgs e)
        {
            txt_SearchWell.IsEnabled = true;
        }

        private void chBox_SearchWell_Unchecked(object sender, RoutedEventArgs e)
        {
            txt_SearchWell.IsEnabled = false;
        }

        /// <summary>
        /// Builds a bit mask from the enabled criteria (year 0x10000, team 0x100, well 0x1) and
        /// dispatches on the exact combination: year and well give 0x10001 and run the year/well
        /// search. Year alone or no criteria falls to the default branch with an error. A field
        /// that does not parse as a number aborts with the parse message.
        /// </summary>
        private void Button_Search_Click(object sender, RoutedEventArgs e)
        {
            int year = 0;
            int team = 0;
            int well = 0;
            uint searchMask = 0u;
            if (chBox_SearchDate.IsChecked == true)
            {
                try
                {
                    if (cbBox_SetDate.Text != null)
                    {
                        year = int.Parse(cbBox_SetDate.Text);
                        searchMask |= 0x10000u;
                    }
                    else
                    {
                        MessageBox.Show("Ошибка, дата не выбрана!", "Выбор даты");
                        return;
                    }
                }
                catch (Exception ex)
                {
                    MessageBox.Show(ex.Message, "Выбор даты");
                    return;
                }
            }
            if (chBox_SearchTeam.IsChecked == true)
            {
                try
                {
                    if (txt_SearchTeam.Text != null)
                    {
                        team = int.Parse(txt_SearchTeam.Text);
                        searchMask |= 0x100u;
                    }
                    else
                    {
                        MessageBox.Show("Ошибка, партия (бригада) не задана!", "Выбор партии (бригады)");
                        return;
                    }
                }
                catch (Exception ex)
                {
                    MessageBox.Show(ex.Message, "Выбор партии (бригады)");
                    return;
                }
            }
            if (chBox_SearchWell.IsChecked == true)
            {
                try
                {
                    if (txt_SearchWell.Text != null)
                    {
                        well = int.Parse(txt_SearchWell.Text);
                        searchMask |= 0x1u;
                    }
                    else
                    {
                        MessageBox.Show("Ошибка, номер скважины не задан!", "Выбор номера скважины");
                        return;
                    }
                }
                catch (Exception ex)
                {
                    MessageBox.Show(ex.Message, "Выбор номера скважины");
                    return;
                }
            }
            // Old results are cleared before the search fills listSearch again.
            sum_search_files = 0;
            txt_SearchPrompt.Text = string.Empty;
            listBox_Search.ItemsSource = null;
            listBox_Search.Items.Clear();
            listSearch.Clear();
            switch (searchMask)
            {
                case 0x10101u:
                    SearchFilesC3_YTW(ArchiveFiles, listSearch, year, team, well);
                    break;
                case 0x10100u:
                    SearchFilesC21_YT(ArchiveFiles, listSearch, year, team);
                    break;
                case 0x10001u:
                    SearchFilesC22_YW(ArchiveFiles, listSearch, year, well);
                    break;
                case 0x101u:
                    SearchFilesC23_TW(ArchiveFiles, listSearch, team, well);
                    break;
                case 0x100u:
                    SearchFilesC11_T(ArchiveFiles, listSearch, team);
                    break;
                case 0x1u:
                    SearchFilesC12_W(ArchiveFiles, listSearch, well);
                    break;
                default:
                    txt_SearchPrompt.Text = string.Empty;
                    MessageBox.Show("Неизвестная команда селектора поиска.", "Ошибка при поиске файлов");
                    return;
            }
            // The list box shows the sorted keys, and the selection handlers map them back through
            // listSearch.
            listBox_Search.ItemsSource = listSearch.Keys;
            txt_SearchPrompt.Text = sum_search_files.ToString();
        }

        /// <summary>
        /// Shows the size and path of the selected result without loading it and puts the full path
        /// in the item's tooltip. fileInfo is cleared first; the size read stores logFileLenght for
        /// the following open.
        /// </summary>
        private void listBox_Search_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            ListBox listBox = (ListBox)sender;
            if (listBox != null)
            {
                string key = (string)listBox.SelectedItem;
                if (key == null)
                {
                    return;
                }
                ListBoxItem listBoxItem = (ListBoxItem)listBox.ItemContainerGenerator.ContainerFromItem(key);
                TreeNodeClass node = listSearch[key];
                if (node != null)
                {
                    string fullPath = node.Fullpath;
                    if (fullPath != null)
                    {
                        fileInfo.Clear();
                        ShowLogDataFilesize(fullPath);
                        this.Title = string.Format("{0} ({1}) - {2}", strTitle, strVersion, fullPath);
                        if (listBoxItem != null)
                        {
                            listBoxItem.ToolTip = fullPath;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Opens the selected result. The key is found by a linear scan, then the file is read,
        /// parsed and drawn with user limits off, as for the archive tree. The event argument is
        /// not used, so the Enter handler passes null.
        /// </summary>
        private void listBox_Search_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            ListBox listBox = (ListBox)sender;
            if (listBox.SelectedItem == null)
            {
                return;
            }
            string selectedKey = listBox.SelectedItem.ToString();
            TreeNodeClass node = new TreeNodeClass();
            foreach (string key in listSearch.Keys)
            {
                if (key == selectedKey)
                {
                    node = listSearch[key];
                    break;
                }
            }
            if (node != null && node.Fullpath != null)
            {
                if (!LoadFileLogData(node.Fullpath))
                {
                    return;
                }
                if (!GetInfoFileHeaderData())
                {
                    return;
                }
                ShowLogDataFilesize(node.Fullpath);
                fileInfo.logFileName = node.Filename;
                fileInfo.logFullPath = node.Fullpath;
                int dataLength = fileInfo.logFileLenght - fileInfo.logHeaderLenght;
                int recordCount = dataLength / fileInfo.logRecordLenght;
                fileInfo.LogRecordCount = recordCount;
                log_CountRec = recordCount;
                if (fileInfo.logDataVersion != TypeIUVersion.VersionData_5x)
                {
                    log_StartRec = 1;
                }
                else
                {
                    log_StartRec = 0;
                }
                userLimits.IsEnableLimitDepth = false;
                userLimits.IsEnableLimitSpeed = false;
                userLimits.IsEnableLimitTension = false;
                userLimits.IsEnableLimitPressure = false;
                AddRecentFile();
                TimeNodes.Clear();
                ShowAllGraph();
                this.Title = string.Format("{0} ({1}) - {2}", strTitle, strVersion, fileInfo.logFullPath);
            }
        }

        /// <summary>
        /// Enter in the result list opens the selected file like a double click.
        /// </summary>
        private void listBox_Search_KeyDownClick(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                listBox_Search_MouseDoubleClick(sender, null);
            }
        }

        private void Button_OpenLogFile_Click(object sender, RoutedEventArgs e)
        {
            ExecuteMenuItem_OpenLogFile();
        }

        /// <summary>
        /// Runs only on the time tab: plots the checked hours. From any other tab a message
        /// explains what to do.
        /// </summary>
        private void Button_ShowGraphTimeChunk_Click(object sender, RoutedEventArgs e)
        {
            TabItem tabItem = (TabItem)tabctrlLog.SelectedItem;
            string tabName = tabItem.Name;
            if (tabName == "tabpageTime")
            {
                if (logData == null)
                {
                    return;
                }
                ExecuteMenuItem_ShowGraphTimeData();
                return;
            }
            MessageBox.Show("Для выполнения этой команды нужно загрузить файл,\n а затем перейти на вкладку < Данные по времени >.", "О Ш И Б К А");
        }

        private void Button_ClearFlags_Click(object sender, RoutedEventArgs e)
        {
            ClearAllCheckedFlags();
        }

        private void MenuItem_LoadLogData(object sender, RoutedEventArgs e)
        {
            ExecuteMenuItem_OpenLogFile();
        }

        /// <summary>
        /// Save As asks for confirmation first and needs loaded data.
        /// </summary>
        private void MenuItem_SaveAsLogData(object sender, RoutedEventArgs e)
        {
            if (logData == null)
            {
                return;
            }
            if (MessageBox.Show("Вы уверены, что хотите СОХРАНИТЬ файл?", "В Н И М А Н И Е", MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.No)
            {
                return;
            }
            ExecuteMenuItem_SaveAsLogData();
        }

        /// <summary>
        /// Opens the modal report data panel. InitializeGT_Report closes it when the data is
        /// accepted.
        /// </summary>
        private void MenuItem_ShowPanelGT_Click(object sender, RoutedEventArgs e)
        {
            panelGT = new IU_LogDataGraph.Panels.PanelRTrippInfo(this);
            panelGT.Owner = this;
            panelGT.ShowDialog();
        }

        /// <summary>
        /// Printing requires report data. If the header is hidden, it is rebuilt and shown, and the
        /// panes are laid out again to make room for the title before the print dialog opens.
        /// </summary>
        private void MenuItem_Print_Click(object sender, RoutedEventArgs e)
        {
            if (!IsEnableGT_Report)
            {
                MessageBox.Show("Внимание! Необходимо заполнить поля заголовка отчета.", "Информация");
                return;
            }
            if (!masterPane.Title.IsVisible)
            {
                InitializeGT_Report();
                masterPane.Title.IsVisible = true;
                masterPane.SetLayout(g, PaneLayout.SingleRow);
                zedGraph.Invalidate();
                mi_DisplayGT_Report.IsChecked = true;
            }
            zedGraph.DoPrint();
        }

        private void MenuItem_PageSetup_Click(object sender, RoutedEventArgs e)
        {
            zedGraph.DoPageSetup();
        }

        /// <summary>
        /// Same preparation as printing, followed by the print preview.
        /// </summary>
        private void MenuItem_PrintPreview_Click(object sender, RoutedEventArgs e)
        {
            if (!IsEnableGT_Report)
            {
                MessageBox.Show("Внимание! Необходимо заполнить поля заголовка отчета.", "Информация");
                return;
            }
            if (!masterPane.Title.IsVisible)
            {
                InitializeGT_Report();
                masterPane.Title.IsVisible = true;
                masterPane.SetLayout(g, PaneLayout.SingleRow);
                zedGraph.Invalidate();
                mi_DisplayGT_Report.IsChecked = true;
            }
            zedGraph.DoPrintPreview();
        }

        /// <summary>
        /// Opens the path stored in slot 1. The size is read from disk, so the record count matches
        /// the file. User limits are switched off, and the recent list is not changed.
        /// </summary>
        private void MenuItem_RecentFile1_Click(object sender, RoutedEventArgs e)
        {
            string fullPath = userSettings.RecentFile1;
            string fileName = Path.GetFileName(fullPath);
            if (!LoadFileLogData(fullPath))
            {
                return;
            }
            if (!GetInfoFileHeaderData())
            {
                return;
            }
            ShowLogDataFilesize(fullPath);
            fileInfo.logFileName = fileName;
            fileInfo.logFullPath = fullPath;
            int dataLength = fileInfo.logFileLenght - fileInfo.logHeaderLenght;
            int recordCount = dataLength / fileInfo.logRecordLenght;
            fileInfo.LogRecordCount = recordCount;
            log_CountRec = recordCount;
            if (fileInfo.logDataVersion != TypeIUVersion.VersionData_5x)
            {
                log_StartRec = 1;
            }
            else
            {
                log_StartRec = 0;
            }
            userLimits.IsEnableLimitDepth = false;
            userLimits.IsEnableLimitSpeed = false;
            userLimits.IsEnableLimitTension = false;
            userLimits.IsEnableLimitPressure = false;
            TimeNodes.Clear();
            ShowAllGraph();
        }

        /// <summary>
        /// Same as slot 1, for the path in slot 2.
        /// </summary>
        private void MenuItem_RecentFile2_Click(object sender, RoutedEventArgs e)
        {
            string fullPath = userSettings.RecentFile2;
            string fileName = Path.GetFileName(fullPath);
            if (!LoadFileLogData(fullPath))
            {
                return;
            }
            if (!GetInfoFileHeaderData())
            {
                return;
            }
            ShowLogDataFilesize(fullPath);
            fileInfo.logFileName = fileName;
            fileInfo.logFullPath = fullPath;
            int dataLength = fileInfo.logFileLenght - fileInfo.logHeaderLenght;
            int recordCount = dataLength / fileInfo.logRecordLenght;
            fileInfo.LogRecordCount = recordCount;
            log_CountRec = recordCount;
            if (fileInfo.logDataVersion != TypeIUVersion.VersionData_5x)
            {
                log_StartRec = 1;
            }
            else
            {
                log_StartRec = 0;
            }
            userLimits.IsEnableLimitDepth = false;
            userLimits.IsEnableLimitSpeed = false;
            userLimits.IsEnableLimitTension = false;
            userLimits.IsEnableLimitPressure = false;
            TimeNodes.Clear();
            ShowAllGraph();
        }

        /// <summary>
        /// Same as slot 1, for the path in slot 3.
        /// </summary>
        private void MenuItem_RecentFile3_Click(object sender, RoutedEventArgs e)
        {
            string fullPath = userSettings.RecentFile3;
            string fileName = Path.GetFileName(fullPath);
            if (!LoadFileLogData(fullPath))
            {
                return;
            }
            if (!GetInfoFileHeaderData())
            {
                return;
            }
            ShowLogDataFilesize(fullPath);
            fileInfo.logFileName = fileName;
            fileInfo.logFullPath = fullPath;
            int dataLength = fileInfo.logFileLenght - fileInfo.logHeaderLenght;
            int recordCount = dataLength / fileInfo.logRecordLenght;
            fileInfo.LogRecordCount = recordCount;
            log_CountRec = recordCount;
            if (fileInfo.logDataVersion != TypeIUVersion.VersionData_5x)
            {
                log_StartRec = 1;
            }
            else
            {
                log_StartRec = 0;
            }
            userLimits.IsEnableLimitDepth = false;
            userLimits.IsEnableLimitSpeed = false;
            userLimits.IsEnableLimitTension = false;
            userLimits.IsEnableLimitPressure = false;
            TimeNodes.Clear();
            ShowAllGraph();
        }

        private void MenuItem_Exit(object sender, RoutedEventArgs e)
        {
            Close();
        }

        /// <summary>
        /// When checked, enables the click readout and creates labels for the current number of
        /// panes. When unchecked, clears the texts and cursor lines.
        /// </summary>
        private void MenuItem_DisplayCurValues_Click(object sender, RoutedEventArgs e)
        {
            MenuItem menuItem = (MenuItem)sender;
            if (menuItem.IsChecked)
            {
                IsEnableTextValues = true;
                if (EnableOptSensGraph == TypeSetGraph.ADD_SET_OPT)
                {
                    InitializeTextValuesPP4();
                    return;
                }
                InitializeTextValuesPP3();
                return;
            }
            IsEnableTextValues = false;
            ClearLineTextValues();
            zedGraph.Invalidate();
        }

        /// <summary>
        /// Shows or hides the report header as the master pane title. Showing needs report data;
        /// without it the check is undone. The redraw lays the panes out again for the new title
        /// height.
        /// </summary>
        private void MenuItem_DisplayGTReport_Click(object sender, RoutedEventArgs e)
        {
            MenuItem menuItem = (MenuItem)sender;
            if (menuItem.IsChecked)
            {
                if (!IsEnableGT_Report)
                {
                    MessageBox.Show("Внимание! Необходимо заполнить поля заголовка отчета.", "Информация");
                    menuItem.IsChecked = false;
                    return;
                }
                masterPane.Title.IsVisible = true;
            }
            else
            {
                masterPane.Title.IsVisible = false;
            }
            ShowAllGraph();
        }

        /// <summary>
        /// Auto picks 100 ms steps when the file has a seismic sensor or marks are plotted,
        /// otherwise 1 s steps, then redraws. Unchecking does nothing; the other scale items clear
        /// this one.
        /// </summary>
        private void MenuItem_ScaleAxisDateAuto_Click(object sender, RoutedEventArgs e)
        {
            MenuItem menuItem = (MenuItem)sender;
            if (menuItem.IsChecked)
            {
                userSettings.IsAxisDateAuto = true;
                mi_AxisScaleDateMSec.IsChecked = false;
                mi_AxisScaleDate1Sec.IsChecked = false;
                if (fileInfo.logTypeOptSensor == TypeOptionalSensors.TYPE_SENSOR_SEISMIC || EnableMMarkGraph == TypeSetGraph.ADD_SET_MMARK)
                {
                    SetAxisScaleDate = 100;
                    txt_ScaleAxisDate.Text = "Авто, 100 мсек";
                }
                else
                {
                    SetAxisScaleDate = 1;
                    txt_ScaleAxisDate.Text = "Авто, 1 сек";
                }
                if (logData != null)
                {
                    ShowAllGraph();
                }
            }
        }

        /// <summary>
        /// Fixed 1 s step, stored in settings and applied with a redraw.
        /// </summary>
        private void MenuItem_ScaleAxisDate1Sec_Click(object sender, RoutedEventArgs e)
        {
            MenuItem menuItem = (MenuItem)sender;
            if (menuItem.IsChecked)
            {
                userSettings.IsAxisDateAuto = false;
                userSettings.SetAxisScaleDate = 1;
                SetAxisScaleDate = 1;
                txt_ScaleAxisDate.Text = "1 секунда";
                mi_AxisScaleDateMSec.IsChecked = false;
                mi_AxisScaleDateAuto.IsChecked = false;
                if (logData != null)
                {
                    ShowAllGraph();
                }
            }
        }

        /// <summary>
        /// Fixed 100 ms step, stored in settings and applied with a redraw.
        /// </summary>
        private void MenuItem_ScaleAxisDateMSec_Click(object sender, RoutedEventArgs e)
        {
            MenuItem menuItem = (MenuItem)sender;
            if (menuItem.IsChecked)
            {
                userSettings.IsAxisDateAuto = false;
                userSettings.SetAxisScaleDate = 100;
                SetAxisScaleDate = 100;
                txt_ScaleAxisDate.Text = "100 миллисекунд";
                mi_AxisScaleDateAuto.IsChecked = false;
                mi_AxisScaleDate1Sec.IsChecked = false;
                if (logData != null)
                {
                    ShowAllGraph();
                }
            }
        }

        /// <summary>
        /// Ordinal spacing places points evenly by index, whatever the gaps between timestamps.
        /// </summary>
        private void MenuItem_TypeAxisDateOrdinal_Click(object sender, RoutedEventArgs e)
        {
            MenuItem menuItem = (MenuItem)sender;
            if (menuItem.IsChecked)
            {
                userSettings.IsAxisTypeDate = false;
                IsAxisTypeDate = false;
                mi_AxisTypeDate.IsChecked = false;
                txt_TypeAxisDate.Text = "Равномерно";
                if (logData != null)
                {
                    ShowAllGraph();
                }
            }
        }

        /// <summary>
        /// Real-time spacing places points by timestamp between the observed time limits.
        /// </summary>
        private void MenuItem_TypeAxisDate_Click(object sender, RoutedEventArgs e)
        {
            MenuItem menuItem = (MenuItem)sender;
            if (menuItem.IsChecked)
            {
                userSettings.IsAxisTypeDate = true;
                IsAxisTypeDate = true;
                mi_AxisTypeDateOrdinal.IsChecked = false;
                txt_TypeAxisDate.Text = "По данным";
                if (logData != null)
                {
                    ShowAllGraph();
                }
            }
        }

        private void MenuItem_TreeGraphTime_Click(object sender, RoutedEventArgs e)
        {
            TreeView_ShowTimeData();
        }

        private void MenuItem_ShowGraphTime_Click(object sender, RoutedEventArgs e)
        {
            ExecuteMenuItem_ShowGraphTimeData();
        }

        /// <summary>
        /// Joining works only from the archive tab, whose tree holds the check boxes.
        /// </summary>
        private void MenuItem_ShowGraphJoinFiles_Click(object sender, RoutedEventArgs e)
        {
            int tabIndex = tabctrlLog.SelectedIndex;
            if (tabIndex == 0 && TreeArchiveNodes.Count > 0)
            {
                ExecuteMenuItem_JoinListFiles(TreeArchiveNodes);
            }
        }

        /// <summary>
        /// Turning marks on in auto mode also switches to 100 ms steps; turning them off does not
        /// switch back.
        /// </summary>
        private void MenuItem_AddMMarkGraph_Click(object sender, RoutedEventArgs e)
        {
            MenuItem menuItem = (MenuItem)sender;
            if (menuItem.IsChecked)
            {
                EnableMMarkGraph = TypeSetGraph.ADD_SET_MMARK;
                if (mi_AxisScaleDateAuto.IsChecked)
                {
                    SetAxisScaleDate = 100;
                    txt_ScaleAxisDate.Text = "Авто, 100 мсек";
                }
            }
            else
            {
                EnableMMarkGraph = TypeSetGraph.None;
            }
            if (logData != null)
            {
                ShowAllGraph();
            }
        }

        /// <summary>
        /// Allowed only when the loaded file is 5.x; otherwise the check is undone. Unchecking does
        /// not redraw, so the alarm curve stays until the next redraw.
        /// </summary>
        private void MenuItem_AddAlarmGraph_Click(object sender, RoutedEventArgs e)
        {
            MenuItem menuItem = (MenuItem)sender;
            if (menuItem.IsChecked)
            {
                if (fileInfo.logDataVersion == TypeIUVersion.VersionData_5x)
                {
                    EnableAlarmGraph = TypeSetGraph.ADD_SET_ALARM;
                    if (logData != null)
                    {
                        ShowAllGraph();
                    }
                }
                else
                {
                    menuItem.IsChecked = false;
                }
            }
            else
            {
                EnableAlarmGraph = TypeSetGraph.None;
            }
        }

        /// <summary>
        /// Allowed only when the file header names an optional sensor; otherwise the check is
        /// undone with a warning. A change redraws when data is loaded.
        /// </summary>
        private void MenuItem_AddOptSensorGraph_Click(object sender, RoutedEventArgs e)
        {
            MenuItem menuItem = (MenuItem)sender;
            if (menuItem.IsChecked)
            {
                if (fileInfo.logTypeOptSensor != TypeOptionalSensors.TYPE_SENSOR_NONE)
                {
                    EnableOptSensGraph = TypeSetGraph.ADD_SET_OPT;
                }
                else
                {
                    EnableOptSensGraph = TypeSetGraph.None;
                    menuItem.IsChecked = false;
                    MessageBox.Show("Файл не содержит данных о доп. датчике", "В Н И М А Н И Е", MessageBoxButton.OK, MessageBoxImage.Exclamation);
                    return;
                }
            }
            else
            {
                EnableOptSensGraph = TypeSetGraph.None;
            }
            if (logData != null)
            {
                ShowAllGraph();
            }
        }

        /// <summary>
        /// Opens the modal options dialog, which edits userSettings and userLimits in place.
        /// </summary>
        private void MenuItem_PanelSettings_Click(object sender, RoutedEventArgs e)
        {
            panelOptions = new PanelOptions(this);
            panelOptions.Owner = this;
            panelOptions.ShowDialog();
        }

        private void MenuItem_About_Click(object sender, RoutedEventArgs e)
        {
            new PanelAbout(this) { Owner = this }.ShowDialog();
        }

        /// <summary>
        /// Help opens as a modeless window owned by the main window.
        /// </summary>
        private void MenuItem_BriefHelp_Click(object sender, RoutedEventArgs e)
        {
            PanelBriefInfo panelBriefInfo = new PanelBriefInfo();
            panelBriefInfo.Show();
            panelBriefInfo.Owner = this;
        }
    }
}
