/*
 * Reply type for a score report; it defines no fields of its own.
 */
using P31RestKit;
using P31RestKit.Web;

public class ScoreReportResponse : WebResponse
{


    public ScoreReportResponse()
    {
    }
}
