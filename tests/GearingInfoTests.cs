using System;
using System.IO;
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
            Assert.Equal(1800.0, gearing.ConvertMetersPerMinuteToMotorRPM(gearing.ReelSpeedMaxMetersPerMinute), 6);
        }

        [Fact]
        public void ARatioWithoutAColonThrows()
        {
            TestSupport.ResetSettings();
            string shipped = File.ReadAllText("gearing.xml");
            string directory = Path.Combine(Path.GetTempPath(), "gearingTest");
            Directory.CreateDirectory(directory);
            File.WriteAllText(Path.Combine(directory, "gearing.xml"), shipped.Replace(">2:1<", ">2<"));
            Directory.SetCurrentDirectory(directory);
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
    }
}
