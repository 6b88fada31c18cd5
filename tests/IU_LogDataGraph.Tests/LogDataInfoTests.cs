/*
 * Checks that the text getters of LogDataInfoClass turn enum codes into their Russian labels,
 * including the fallback text for values that are not named members.
 */
using Xunit;

namespace IU_LogDataGraph.Tests
{
    public class LogDataInfoTests
    {
        /// <summary>
        /// Casting 99 gives a configuration code with no named member, and the expected result is
        /// the fallback text "неизвестна".
        /// </summary>
        [Theory]
        [InlineData(TypeIUConfig.Cfg_3Roll_HM, "3-х роликовая c ГМ")]
        [InlineData((TypeIUConfig)99, "неизвестна")]
        public void ConfigurationCodeGivesItsText(TypeIUConfig code, string text)
        {
            LogDataInfoClass info = new LogDataInfoClass { logIUConfiguration = code };

            Assert.Equal(text, info.GetIUConfiguration());
        }

        [Theory]
        [InlineData(TypeOptionalSensors.TYPE_SENSOR_PRESS, "Давление")]
        [InlineData(TypeOptionalSensors.TYPE_SENSOR_SEISMIC, "Сейсмоприемник")]
        [InlineData(TypeOptionalSensors.TYPE_SENSOR_NONE, "Отсутствует")]
        [InlineData((TypeOptionalSensors)1, "???")]
        public void OptionalSensorKindGivesItsText(TypeOptionalSensors sensor, string text)
        {
            LogDataInfoClass info = new LogDataInfoClass { logTypeOptSensor = sensor };

            Assert.Equal(text, info.GetTypeOpionalSensor());
        }

        [Fact]
        public void VersionGivesItsText()
        {
            LogDataInfoClass info = new LogDataInfoClass { logDataVersion = TypeIUVersion.VersionData_RS60_3x };

            Assert.Equal("Программа RS60 - V3.x", info.GetIUVersion());
        }
    }
}
