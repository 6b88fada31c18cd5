/*
 * Each test writes to the shared Properties.Settings.Default, reads the values back through
 * UserSettingClass or UserLimitsValuesClass, and then undoes its own changes.
 */
using Xunit;

namespace IU_LogDataGraph.Tests
{
    // Properties.Settings.Default is shared: these tests run one after another in this class.
    public class SettingsTests
    {
        [Fact]
        public void UserSettingsSurviveRestart()
        {
            // LoadUserSettings runs before the fields are assigned, so any field this test does
            // not set holds the stored value when the object is saved.
            UserSettingClass saved = new UserSettingClass();
            saved.LoadUserSettings();
            saved.PathArchive = "/archive/iu";
            saved.BeginArchiveYear = 2019;
            saved.MinErrorDepth = -5.5f;
            saved.MaxErrorTension = 12345;
            saved.MaxErrorPressure = 777;
            saved.IsAxisTypeDate = true;
            saved.SetAxisScaleDate = 100;
            saved.RecentIndex = 2;
            saved.RecentFile2 = "/archive/iu/IU_19_0001.LOG";
            saved.SaveUserSettings();

            // Reload re-reads the persisted settings and drops the in-memory values. This means
            // the loaded object can only see values that SaveUserSettings actually persisted.
            Properties.Settings.Default.Reload();
            UserSettingClass loaded = new UserSettingClass();
            loaded.LoadUserSettings();
            // Reset restores the default settings only after the loaded object has copied its
            // values. The assertions that follow therefore check the copy, and later tests start
            // from defaults.
            Properties.Settings.Default.Reset();

            Assert.Equal("/archive/iu", loaded.PathArchive);
            Assert.Equal(2019, loaded.BeginArchiveYear);
            Assert.Equal(-5.5f, loaded.MinErrorDepth);
            Assert.Equal(12345, loaded.MaxErrorTension);
            Assert.Equal(777, loaded.MaxErrorPressure);
            Assert.True(loaded.IsAxisTypeDate);
            Assert.Equal(100, loaded.SetAxisScaleDate);
            Assert.Equal(2, loaded.RecentIndex);
            Assert.Equal("/archive/iu/IU_19_0001.LOG", loaded.RecentFile2);
        }

        [Fact]
        public void LimitsAreReadFromStoredSettings()
        {
            // These writes change only the in-memory settings, and nothing saves them.
            Properties.Settings.Default.minLimitDepth = 10.5f;
            Properties.Settings.Default.maxLimitDepth = 2500f;
            Properties.Settings.Default.maxLimitSpeed = 3000;
            Properties.Settings.Default.minLimitTension = 50;
            Properties.Settings.Default.maxLimitTension = 900;
            Properties.Settings.Default.maxLimitPressure = 4000;

            UserLimitsValuesClass limits = new UserLimitsValuesClass();
            limits.LoadUserSettings();
            // Reload throws away the in-memory writes after the limits have copied them, so the
            // stored settings are left unchanged.
            Properties.Settings.Default.Reload();

            Assert.Equal(10.5f, limits.MinDepth);
            Assert.Equal(2500f, limits.MaxDepth);
            Assert.Equal(3000, limits.MaxSpeed);
            Assert.Equal(50, limits.MinTension);
            Assert.Equal(900, limits.MaxTension);
            Assert.Equal(4000, limits.MaxPressure);
        }

        [Fact]
        public void DefaultsClearReportHeader()
        {
            // Every report-header field starts non-empty, so an empty value afterwards shows that
            // InitializeDefaultsGT cleared it.
            UserSettingClass settings = new UserSettingClass
            {
                GT_Company = "Заказчик", GT_Field = "Площадь", GT_TypeWell = "Наклонная", GT_Well = "123",
                GT_BottomHole = "2500", GT_TubingWell = "1800", GT_Team = "7", GT_Service = "Цех 2"
            };

            settings.InitializeDefaultsGT();

            // Assert.All applies Assert.Empty to each of the eight strings and fails if any one of
            // them still has text.
            Assert.All(new[] { settings.GT_Company, settings.GT_Field, settings.GT_TypeWell, settings.GT_Well,
                settings.GT_BottomHole, settings.GT_TubingWell, settings.GT_Team, settings.GT_Service }, Assert.Empty);
        }
    }
}
