/*
 * Holds depth, speed, tension and pressure limits, each kind with its own enable flag.
 * LoadUserSettings copies the six limit values from the application settings. It leaves the enable
 * flags alone, so they stay false unless a caller sets them. Until LoadUserSettings runs, every
 * limit is zero, because the constructor sets nothing.
 */
namespace IU_LogDataGraph
{
    public class UserLimitsValuesClass
    {
        // включаются для текущего графика, не сохраняются
        public bool IsEnableLimitDepth { get; set; }
        public bool IsEnableLimitSpeed { get; set; }
        public bool IsEnableLimitTension { get; set; }
        public bool IsEnableLimitPressure { get; set; }

        // граничные значения данных
        public float MinDepth { get; set; }
        public float MaxDepth { get; set; }
        public int MaxSpeed { get; set; }
        public int MinTension { get; set; }
        public int MaxTension { get; set; }
        public int MaxPressure { get; set; }

        public UserLimitsValuesClass()
        {
        }

        public void LoadUserSettings()
        {
            // The values are copied once, so later changes to the settings are not seen until this
            // method runs again.
            MinDepth = Properties.Settings.Default.minLimitDepth;
            MaxDepth = Properties.Settings.Default.maxLimitDepth;
            MaxSpeed = Properties.Settings.Default.maxLimitSpeed;
            MinTension = Properties.Settings.Default.minLimitTension;
            MaxTension = Properties.Settings.Default.maxLimitTension;
            MaxPressure = Properties.Settings.Default.maxLimitPressure;
        }
    }
}
