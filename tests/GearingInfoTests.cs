/*
 * Checks GearingInfo against the gearing.xml that lies beside the tests and against altered copies
 * of it. UseGearing writes a copy with text replacements into a temp folder and makes that the
 * working directory, so the GearingInfo constructor reads the copy; each test that uses it resets
 * settings in finally, which also moves back to the output folder.
 */
using System;
using System.Globalization;
using System.IO;
using System.Threading;
using Xunit;

namespace Tether_Control_Fixed_Speed.Tests
{
    public class GearingInfoTests
    {
        [Fact]
        public void ShippedGearingGivesTheLineSpeedAndItsInverse()
        {
            TestSupport.ResetSettings();
            GearingInfo gearing = new GearingInfo();

            // 1800 RPM through 20:1, 2:1 and 1:1 turns the reel at 45 RPM; the 14 and 8 inch
            // diameters average 11 inches
            Assert.Equal(45.0, gearing.ReelSpeedMaxRPM, 6);
            Assert.Equal(45.0 * Math.PI * 11 / 12 * 0.3048, gearing.ReelSpeedMaxMetersPerMinute, 6);
            // Converting the top line speed back gives the motor's 1800 RPM, so the two
            // conversions are inverses of each other.
            Assert.Equal(1800.0, gearing.ConvertMetersPerMinuteToMotorRPM(gearing.ReelSpeedMaxMetersPerMinute), 6);
        }

        [Fact]
        public void ARatioWithoutAColonThrows()
        {
            // Replacing ">2:1<" with ">2<" drops the colon from a ratio element, which the
            // constructor must reject.
            UseGearing(">2:1<", ">2<");
            try
            {
                Exception ex = Assert.Throws<Exception>(() => new GearingInfo());
                Assert.Equal("Invalid xml sprocket gearing ratio", ex.Message);
            }
            finally
            {
                TestSupport.ResetSettings();
            }
        }

        [Fact]
        public void DecimalPointsAreReadTheSameWhereTheCultureWritesADecimalComma()
        {
            // Diameters of 14.5 and 7.5 still average 11 inches; under de-DE, where the point is a
            // group separator, a culture-dependent parse would misread "14.5".
            UseGearing(">14<", ">14.5<", ">8<", ">7.5<");
            CultureInfo culture = Thread.CurrentThread.CurrentCulture;
            Thread.CurrentThread.CurrentCulture = new CultureInfo("de-DE");
            try
            {
                GearingInfo gearing = new GearingInfo();
                Assert.Equal(Math.PI * 11, gearing.ReelAverageCircumference, 6);
            }
            finally
            {
                Thread.CurrentThread.CurrentCulture = culture;
                TestSupport.ResetSettings();
            }
        }

        /// <summary>Runs in a folder whose gearing.xml is the shipped one with these pairs replaced.</summary>
        private static void UseGearing(params string[] replacements)
        {
            TestSupport.ResetSettings();
            string xml = File.ReadAllText("gearing.xml");
            // Arguments come in pairs: each even index is the text to find, the next one its
            // replacement, applied in order.
            for (int i = 0; i < replacements.Length; i += 2)
            {
                xml = xml.Replace(replacements[i], replacements[i + 1]);
            }
            // One fixed folder is reused and its gearing.xml overwritten by every call.
            string directory = Path.Combine(Path.GetTempPath(), "gearingTest");
            Directory.CreateDirectory(directory);
            File.WriteAllText(Path.Combine(directory, "gearing.xml"), xml);
            Directory.SetCurrentDirectory(directory);
        }
    }
}
