/*
 * Loads gearing.xml once at construction and derives the reel's top line speed from the motor's
 * maximum RPM, three "a:b" gear ratios and the reel's full and empty diameters. All properties are
 * set only in the constructor. The construction fails with an exception if an element is missing
 * or a ratio is malformed. ConvertMetersPerMinuteToMotorRPM runs the same chain in reverse, using
 * the stored average circumference and ratios to turn a requested line speed into a motor RPM.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Xml;

namespace Tether_Control_Fixed_Speed
{
    public class GearingInfo
    {
        public double MotorSpeedMaxRPM { get; private set; }
        public double MotorGearingRatio { get; private set; }
        public double SprocketGearingRatio { get; private set; }
        public double ReelGearingRatio { get; private set; }
        public double ReelFullDiameterInches { get; private set; }
        public double ReelEmptyDiameterInches { get; private set; }
        public double ReelSpeedMaxRPM { get; private set; }
        /// <summary>
        /// Circumference in inches at the mean of the full and empty diameters, standing in for the
        /// reel's changing diameter.
        /// </summary>
        public double ReelAverageCircumference { get; private set; }
        public double ReelSpeedMaxFeetPerMinute { get; private set; }
        public double ReelSpeedMaxMetersPerMinute { get; private set; }
        public double ReelSpeedMaxMetersPerSecond { get; private set; }

        private XmlDocument document;
        
        public GearingInfo()
        {
            this.document = new XmlDocument();
            // The relative name is resolved against the process's current directory.
            this.document.Load("gearing.xml");

            this.MotorSpeedMaxRPM = double.Parse(GetElementStrByTagName("motorRPMMax"), CultureInfo.InvariantCulture);

            char [] delimiters = {':'};
            string[] motorRatioParts = GetElementStrByTagName("motorGearingRatio").Split(delimiters);
            // Each ratio must split into exactly two parts around ':'; "10:1:2" or "10" throws.
            if (motorRatioParts.Length != 2)
            {
                throw new Exception("Invalid xml motor gearing ratio");
            }
            // For example "10:1" gives 10.0, meaning the motor turns ten times per output turn.
            this.MotorGearingRatio = double.Parse(motorRatioParts[0], CultureInfo.InvariantCulture) / double.Parse(motorRatioParts[1], CultureInfo.InvariantCulture);

            string[] sprocketRatioParts = GetElementStrByTagName("sprocketGearingRatio").Split(delimiters);
            if (sprocketRatioParts.Length != 2)
            {
                throw new Exception("Invalid xml sprocket gearing ratio");
            }
            this.SprocketGearingRatio = double.Parse(sprocketRatioParts[0], CultureInfo.InvariantCulture) / double.Parse(sprocketRatioParts[1], CultureInfo.InvariantCulture);

            string[] reelRatioParts = GetElementStrByTagName("reelGearingRatio").Split(delimiters);
            if (reelRatioParts.Length != 2)
            {
                throw new Exception("Invalid xml reel gearing ratio");
            }
            this.ReelGearingRatio = double.Parse(reelRatioParts[0], CultureInfo.InvariantCulture) / double.Parse(reelRatioParts[1], CultureInfo.InvariantCulture);

            this.ReelFullDiameterInches = double.Parse(GetElementStrByTagName("reelFullDiameterInches"), CultureInfo.InvariantCulture);
            this.ReelEmptyDiameterInches = double.Parse(GetElementStrByTagName("reelEmptyDiameterInches"), CultureInfo.InvariantCulture);

            // With 1750 RPM and ratios 10, 2 and 1, the reel turns at 1750 / 10 / 2 / 1 = 87.5
            // RPM.
            ReelSpeedMaxRPM = MotorSpeedMaxRPM / this.MotorGearingRatio / this.SprocketGearingRatio / this.ReelGearingRatio;
            ReelAverageCircumference = Math.PI * (ReelFullDiameterInches + ReelEmptyDiameterInches) / 2;
            // Divides by 12 inches per foot: with diameters 12 and 6, the circumference is π·9 ≈
            // 28.27 in, so 87.5 × 28.27 / 12 ≈ 206.2 ft/min.
            ReelSpeedMaxFeetPerMinute = ReelSpeedMaxRPM * ReelAverageCircumference / 12;
            // There are 0.3048 metres per foot, so ≈ 62.84 m/min, or ≈ 1.05 m/s below.
            ReelSpeedMaxMetersPerMinute = ReelSpeedMaxFeetPerMinute * .3048;
            ReelSpeedMaxMetersPerSecond = ReelSpeedMaxMetersPerMinute / 60;
        }

        /// <summary>
        /// Inverse of the constructor's chain: 62.84 m/min → 206.2 ft/min → 2474 in/min ÷ 28.27 ≈
        /// 87.5 reel RPM, then × 10 × 2 × 1 = 1750 motor RPM.
        /// </summary>
        public double ConvertMetersPerMinuteToMotorRPM(double speedMetersPerMinute)
        {
            double speedFeetPerMinute = speedMetersPerMinute / .3048;
            double reelRPM = (speedFeetPerMinute * 12) / this.ReelAverageCircumference;
            double motorRPM = reelRPM * this.MotorGearingRatio * this.SprocketGearingRatio * this.ReelGearingRatio;
            return motorRPM;
        }

        /// <summary>
        /// Takes the first element with this tag anywhere in the document and returns the text of
        /// its first child node.
        /// </summary>
        private string GetElementStrByTagName(string tagName)
        {
            XmlNodeList nodeList = this.document.GetElementsByTagName(tagName);
            if (nodeList.Count <= 0)
            {
                throw new Exception("No xml gearing info found for " + tagName);
            }
            XmlNode node = nodeList[0];
            return node.FirstChild.Value;
        }
    }
}
