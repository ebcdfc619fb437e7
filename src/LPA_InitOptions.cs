/*
 * Holds an IP string plus font, line width, radius and corner radius values.
 */
namespace RalveRia.LPAPI
{
    public class LPA_InitOptions
    {
        public string ip;

        public string fontName;
        public double fontHeight;
        public double lineWidth;
        public double radius;
        public double cornerRadius;
    }
}
