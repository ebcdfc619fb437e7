/*
 * Immutable pair of a status code and an optional result object; the two constants hold those
 * field names as camelCase strings.
 */
namespace RalveRia.LPAPI
{
    public class LPA_Response
    {
        public const string STATUS_CODE = "statusCode";
        public const string RESULT_INFO = "resultInfo";

        public int StatusCode { get; }
        public object ResultInfo { get; }

        public LPA_Response(int statusCode, object resultInfo = null)
        {
            this.StatusCode = statusCode;
            this.ResultInfo = resultInfo;
        }
    }
}
