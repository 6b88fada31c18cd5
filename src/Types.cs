/*
 * Enumerations and one static holder used across the application to name archive tree nodes,
 * device configurations, jobs, data versions, relay alarms, optional sensors, graph sets and time
 * nodes.
 */
namespace IU_LogDataGraph
{
    public struct CheckBoxId
    {
        /// <summary>
        /// Static, so a single value is shared across the process, whatever struct instances exist.
        /// </summary>
        public static string checkBoxId;
    }

    public enum TypeArchiveNodes
    {
        None = 0,
        NODE_ROOT = 1,
        NODE_YEAR = 2,
        NODE_TEAM = 3,
        NODE_WELL = 4,
        NODE_FILE = 5,
    }

    public enum TypeIUConfig
    {
        None = 0,
        Cfg_3Roll = 17,
        Cfg_Wire = 18,
        Cfg_Wellhead = 24,
        Cfg_3Roll_EM = 33,
        Cfg_Wire_EM = 34,
        Cfg_3Roll_HM = 129,
        Cfg_Wire_HM = 130,
    }

    public enum TypeIUJob
    {
        None = 0,
        Job_Logging = 1,
        Job_Swabbing = 2,
        Job_Perforation = 3,
        Job_Other = 4,
    }

    public enum TypeIURelayAlarms
    {
        /// <summary>
        /// The values are distinct powers of two, so several alarms can be OR-ed into one int: 1 |
        /// 4 = 5 means tension and depth.
        /// </summary>
        ALARM_NONE = 0,
        ALARM_TENSION = 1,
        ALARM_DTEN = 2,
        ALARM_DEPTH = 4,
        ALARM_SLIP = 8,
        ALARM_ENGINE_PRESSURE = 16,
        ALARM_ENGINE_TEMP = 32,
    }

    public enum TypeIUVersion
    {
        None = 0,
        VersionData_2x = 1,
        VersionData_3x = 2,
        VersionData_5x = 3,
        VersionData_RS60 = 4,
        VersionData_RS60_3x = 5,
        VersionData_RS57 = 6,
    }

    public enum TypeOptionalSensors
    {
        TYPE_SENSOR_NONE = 0,
        TYPE_SENSOR_PRESS = 2,
        TYPE_SENSOR_SEISMIC = 4,
    }

    public enum TypeSetGraph
    {
        None = 0,
        STANDART_SET = 1,
        ADD_SET_MMARK = 2,
        ADD_SET_OPT = 3,
        ADD_SET_ALARM = 4,
    }

    public enum TypeTimeNodes
    {
        None = 0,
        ROOT_NODE = 17,
        DAY_NODE = 34,
        HOUR_NODE = 68,
    }
}
