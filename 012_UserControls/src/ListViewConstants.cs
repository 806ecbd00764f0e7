// Column positions of the log list view.
namespace UserControls
{
    public class ListViewConstants
    {
        public enum e_HeaderItems
        {
            LOGOPERATION = 0,
            LOGDATETIME = 1,
            LOGDURATION = 2,
            LOGSTATUS = 3,
            LOGFILES = 4,
            LOGDELETE = 5
        }
    }
}
