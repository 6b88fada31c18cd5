/*
 * Holds what is known about one loaded log file (file, header and record lengths, record count,
 * device version, configuration, job, sensor type, well, team and panel numbers, and alarm limits)
 * and turns the enum fields into display text. The text getters index three string lists that the
 * constructor fills, so each list's order fixes which text an enum value gets. Clear resets the
 * layout, panel, enum and text fields so one instance can be refilled for the next file.
 */
using System.Collections.Generic;
using System.Text;

namespace IU_LogDataGraph
{
    public class LogDataInfoClass
    {
        public int logFileLenght { get; set; }         // длина файла
        public int logHeaderLenght { get; set; }       // длина заголовка
        public int logRecordLenght { get; set; }       // длина записи
        public int LogRecordCount { get; set; }        // кол-во записей
        public TypeIUVersion logDataVersion { get; set; }          // версия данных
        public TypeIUConfig logIUConfiguration { get; set; }       // конфигурация каротажного оборудования
        public TypeIUJob logIUJob { get; set; }       // Тип операции
        public TypeOptionalSensors logTypeOptSensor { get; set; }  // опциональный сенсор
        public string logDurationRam { get; set; }          // длительность записи прибора 

        // информация о названии файла, номере прибора и скважины
        private StringBuilder _sbFilename;
        /// <summary>
        /// Backing buffers for the four text properties below. They are created once in the
        /// constructor and then emptied in place, never replaced, so the same objects last for the
        /// life of the instance.
        /// </summary>
        private StringBuilder _sbFullPath;
        private StringBuilder _sbNumWell;
        private StringBuilder _sbNumTeam;
        /// <summary>
        /// Display texts looked up by position; entry 0 of each list is the "unknown" text.
        /// </summary>
        private List<string> list_IUVersion;
        private List<string> list_IUConfig;
        private List<string> list_IUJob;

        /// <summary>
        /// The enum's underlying number is the list index, so TypeIUVersion values must run 0 to 6
        /// in the order the texts are added. A value outside that range makes the List indexer
        /// throw ArgumentOutOfRangeException.
        /// </summary>
        public string GetIUVersion()
        {
            int v = (int)logDataVersion;
            return list_IUVersion[v];
        }
        public string GetIUConfiguration()
        {
            int v = 0;
            // The explicit switch makes the chosen text independent of the enum's numeric values.
            // For example, Cfg_Wire_EM gives 5, "Проволока с ЭД", and any value not listed falls
            // back to 0, "неизвестна".
            switch (logIUConfiguration)
            {
                case TypeIUConfig.None: v = 0; break;// неизвестно
                case TypeIUConfig.Cfg_3Roll: v = 1; break;// ТРШ
                case TypeIUConfig.Cfg_Wire: v = 2; break;// Электродная проволока
                case TypeIUConfig.Cfg_Wellhead: v = 3; break;// 'Устьевая
                case TypeIUConfig.Cfg_3Roll_EM: v = 4; break;// 'ТРШ + электродный датчик
                case TypeIUConfig.Cfg_Wire_EM: v = 5; break;// 'электродная леска + электродный датчик
                case TypeIUConfig.Cfg_3Roll_HM: v = 6; break;// 'ТРШ + гамма м.
                case TypeIUConfig.Cfg_Wire_HM: v = 7; break;// 'электродная леска + гамма м.
                default: v = 0; break;
            }

            return list_IUConfig[v];
        }
        public string GetIUJob()
        {
            // Uses the same direct indexing as GetIUVersion over the five job texts, so only
            // underlying values 0 to 4 return a text.
            int v = (int)logIUJob;
            return list_IUJob[v];
        }
        public string GetTypeOpionalSensor()
        {
            // Any sensor value other than the three checked yields "???", so the result is never
            // null.
            string txt = null;
            if (logTypeOptSensor == TypeOptionalSensors.TYPE_SENSOR_PRESS) { txt = "Давление"; }
            else if (logTypeOptSensor == TypeOptionalSensors.TYPE_SENSOR_SEISMIC) { txt = "Сейсмоприемник"; }
            else if (logTypeOptSensor == TypeOptionalSensors.TYPE_SENSOR_NONE) { txt = "Отсутствует"; }
            else { txt = "???"; }
            return txt;
            
        }
        /// <summary>
        /// The getter builds a new string on every read. The setter truncates to length 0 and then
        /// appends, so assigning null leaves an empty buffer and later reads return "" rather than
        /// null.
        /// </summary>
        public string logFileName
        {
            get { return _sbFilename.ToString(); }
            set
            {
                _sbFilename.Length = 0;
                _sbFilename.Append(value);
            }
        }
        public string logFullPath
        {
            get { return _sbFullPath.ToString(); }
            set
            {
                _sbFullPath.Length = 0;
                _sbFullPath.Append(value);
            }
        }
        public string logStrWell
        {
            get { return _sbNumWell.ToString(); }
            set
            {
                _sbNumWell.Length = 0;
                _sbNumWell.Append(value);
            }
        }
        public string logStrTeam
        {
            get { return _sbNumTeam.ToString(); }
            set
            {
                _sbNumTeam.Length = 0;
                _sbNumTeam.Append(value);
            }
        }


        public int logNumWell { get; set; }        // скважина N
        public int logNumTeam { get; set; }        // бригада N
        public int logNumIUpanel { get; set; }        // прибор УКИ N

        public int logAlarmMinDepth { get; set; }         // мин глубина рейса
        public int logAlarmMaxDepth { get; set; }         // макс глубина рейса      
        public int logAlarmMaxTension { get; set; }         // макс натяж троса

        public LogDataInfoClass()
        {
            _sbFilename = new StringBuilder();
            _sbFullPath = new StringBuilder();
            _sbNumTeam = new StringBuilder();
            _sbNumWell = new StringBuilder();

            list_IUVersion = new List<string>();
            list_IUVersion.Add("Версия неизвестна");  // unknown
            list_IUVersion.Add("Прибор Импульс-У 2.x");  // Импульс-У 2.x
            list_IUVersion.Add("Прибор Импульс-У 3.x");  // Импульс-У 3.x
            list_IUVersion.Add("Прибор Импульс-У 5.x");  // Импульс-У 5.x
            list_IUVersion.Add("Программа RS 15.60");
            list_IUVersion.Add("Программа RS60 - V3.x");  // Программа RS60_3.x
            list_IUVersion.Add("Программа RS 13.57");

            list_IUConfig = new List<string>();
            list_IUConfig.Add("неизвестна");  // unknown
            list_IUConfig.Add("3-х роликовая");
            list_IUConfig.Add("Проволока");
            list_IUConfig.Add("Устьевая");
            list_IUConfig.Add("3-х роликовая c ЭД");
            list_IUConfig.Add("Проволока с ЭД");
            list_IUConfig.Add("3-х роликовая c ГМ");
            list_IUConfig.Add("Проволока с ГМ");

            list_IUJob = new List<string>();
            list_IUJob.Add("неизвестно");
            list_IUJob.Add("Каротаж");
            list_IUJob.Add("Свабирование");
            list_IUJob.Add("Перфорация");
            list_IUJob.Add("Иное");  

        }

        /// <summary>
        /// Buffers are truncated rather than reallocated. logDurationRam, logNumWell, logNumTeam
        /// and the three alarm limits are not reset here and keep the previous file's values.
        /// </summary>
        public void Clear()
        {
            _sbFilename.Length = 0;
            _sbFullPath.Length = 0;
            _sbNumTeam.Length = 0;
            _sbNumWell.Length = 0;
            logFileLenght = 0;
            logHeaderLenght = 0;
            logRecordLenght = 0;
            LogRecordCount = 0;
            logNumIUpanel = 0;
            logDataVersion = TypeIUVersion.None;
            logIUConfiguration = TypeIUConfig.None;
            logTypeOptSensor = TypeOptionalSensors.TYPE_SENSOR_NONE;
            logIUJob = TypeIUJob.None;
            
        }
    }
}
