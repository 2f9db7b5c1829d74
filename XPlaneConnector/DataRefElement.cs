using System.Globalization;

namespace XPlaneConnector
{
    /// <summary>
    /// The latest value of one dataref. The connector keeps one object per subscribed dataref and
    /// updates that same object on every answer from X-Plane.
    /// </summary>
    public class DataRefElement
    {
        public string DataRef { get; set; }

        /// <summary>
        /// The value X-Plane sent (X-Plane sends every dataref as a float).
        /// </summary>
        public float Value { get; set; }

        /// <summary>
        /// Text of a string dataref, or the text of a local "aviator/..." entry.
        /// </summary>
        public string Data { get; set; }

        /// <summary>
        /// 1 for a single value; the byte count for a string dataref.
        /// </summary>
        public int ArraySize { get; set; } = 1;

        public string AsString()
        {
            return Data ?? Value.ToString(CultureInfo.InvariantCulture);
        }
    }
}
