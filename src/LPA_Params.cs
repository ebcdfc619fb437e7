/*
 * Holds fixed local host, port and drawing defaults, plus a helper that normalizes an orientation
 * value.
 */
namespace RalveRia.LPAPI
{
    public static class LPA_Params
    {
        public const string IP = "127.0.0.1";
        public const int PORT1 = 15216;
        public const int PORT2 = 35216;

        public const string DEFAULT_FONT_NAME = "黑体";
        public const double DEFAULT_FONT_HEIGHT = 3.5;
        public const double DEFAULT_RADIUS = 10;
        public const double DEFAULT_LINE_WIDTH = 0.4;
        public const double DEFAULT_CORNER_RADIUS = 1.5;

        /// <summary>
        /// Values above 3 are treated as degrees and divided by 90 with integer division, so 180
        /// gives 2 and 270 gives 3; null and 0 to 3 pass through unchanged.
        /// </summary>
        public static int? AdjustOrientation(int? orientation)
        {
            if (orientation != null && orientation > 3)
            {
                return orientation / 90;
            }
            return orientation;
        }
    }
}
