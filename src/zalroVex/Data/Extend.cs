using System.Globalization;

namespace zalroVex.Data
{
    /// <summary>
    /// Extension methods of the data code.
    /// </summary>
    public static partial class Extend
    {
        /// <summary>
        /// A number written with a '.' decimal point, whatever the machine's culture.
        /// </summary>
        public static float ToFloat(this string value)
        {
            return float.Parse(value, CultureInfo.InvariantCulture);
        }
    }
}
