/*
 * Checks text that CommonUpsClass makes from raw device values: temperatures in both units, the
 * charge percentage in mains mode and operating time in the device details. The last two tests
 * fill ReceiveFromDevice's static buffers after Buffer_Init and clear them in finally, since later
 * tests share those fields.
 */
using UpsControl.Configuration;
using Xunit;

namespace UpsControl.Tests
{
    public class CommonUpsClassTests
    {
        [Fact]
        public void TemperaturConverter_ShowsReadingsAboveAndBelowZeroInBothUnits()
        {
            // Tenths of a degree; below zero the device sends the 16 bit complement (-1.0 = 0xFFF5).
            Assert.Equal("23.5 °C", CommonUpsClass.TemperaturConverter(235, "°C"));
            Assert.Equal("-1.0 °C", CommonUpsClass.TemperaturConverter(0xFFF5, "°C"));
            // 23.5 × 1.8 + 32 = 74.3 and -1.0 × 1.8 + 32 = 30.2.
            Assert.Equal("74.3 °F", CommonUpsClass.TemperaturConverter(235, "°F"));
            Assert.Equal("30.2 °F", CommonUpsClass.TemperaturConverter(0xFFF5, "°F"));
        }

        [Fact]
        public void CalcDeviceStorageValue_NetMode_ShowsEachChangeOnlyAfterTenReadings()
        {
            ReceiveFromDevice.Buffer_Init();
            try
            {
                // 2400 of 2700 = 88.9 %, then 2500 of 2700 = 92.6 %.
                ReceiveFromDevice.parameter.uCharger.intVal = 2700;
                ReceiveFromDevice.uCharger.intVal = 2400;
                string shown = null;
                // Ten calls with the same reading, the count the test name sets; 88.9 % then shows
                // as 89 after a line break.
                for (int i = 0; i < 10; i++)
                {
                    shown = CommonUpsClass.CalcDeviceStorageValue_NetMode();
                }
                Assert.Equal("\n89%", shown);

                // A single reading of 92.6 % must not yet replace the 89 % shown.
                ReceiveFromDevice.uCharger.intVal = 2500;
                Assert.Equal("\n89%", CommonUpsClass.CalcDeviceStorageValue_NetMode());
            }
            finally
            {
                // The calls above change these static fields, so they are zeroed for later tests.
                CommonUpsClass.ladeProzentGanz_old = 0;
                CommonUpsClass.wrongValue_count = 0;
                ReceiveFromDevice.ClearData();
            }
        }

        [Fact]
        public void LoadDeviceDetails_ShowsOperatingTimesAbove6553Hours()
        {
            // Language items are loaded only if no earlier test in this process did.
            if (AppData.languageItem.Count == 0)
            {
                Language.LoadAll();
            }
            ReceiveFromDevice.Buffer_Init();
            try
            {
                // 10000 h = 1 year (8784 h) + 7 weeks (1176 h) + 40 h
                ReceiveFromDevice.operatingHours[0].intVal = 100000;

                CommonUpsClass.LoadDeviceDetails();

                // 100000 is above 65535, the 16 bit limit, so the test fails if the time is cut to
                // 16 bits.
                Assert.Contains("1a 7w 40h", VisuBuffer.masterDeviceDetailsValues);
            }
            finally
            {
                ReceiveFromDevice.ClearData();
                VisuBuffer.ResetVisu();
            }
        }
    }
}
