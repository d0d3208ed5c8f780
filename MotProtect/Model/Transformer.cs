/*
 * Transformer settings in which the integer Ratio is recomputed whenever Dividend or Divisor
 * changes, and Value yields Ratio when Used is set or 1 otherwise.
 */
using System.Xml.Serialization;

namespace MotProtect.Model
{
    public class Transformer : BaseDeviceProfileModel
    {
        public Transformer()
        {
        }
        private int _dividend;
        private int _divisor;

        public bool Used { get; set; }

        [XmlIgnore]
        public bool NotUsed { get { return !Used; } }

        public int Dividend { get { return _dividend; } set { if (_dividend != value) { _dividend = value; calcRatio(); } } }
        public int Divisor { get { return _divisor; } set { if (_divisor != value) { _divisor = value; calcRatio(); } } }

        /// <summary>
        /// Ratio also has a public setter, so an explicit assignment holds until Dividend or
        /// Divisor changes again.
        /// </summary>
        public int Ratio { get; set; }

        [XmlIgnore]
        public int Value { get { return Used ? Ratio : 1; } }

        /// <summary>
        /// Integer division truncates: Dividend 5 and Divisor 2 give Ratio 2. A zero Divisor leaves
        /// Ratio as it was.
        /// </summary>
        private void calcRatio()
        {
            if (Divisor != 0)
                Ratio = Dividend / Divisor;
        }

    }
}
