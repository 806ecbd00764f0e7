using System.IO;

namespace UserControls
{
    /// <summary>
    /// This is created specifically for Global Directory Operations
    /// </summary>
    public class SchGlobalOperation
    {
        /// <summary>
        /// Stores the three values as given, with no checks; passing null leaves the matching field
        /// null rather than the empty string it starts with.
        /// </summary>
        public SchGlobalOperation(string apppath, string exepath,string username)
        {
            sAppPath = apppath;
            sEXEPath = exepath;
            sUsername = username;
        }

        public string sAppPath = "";
        public string sEXEPath = "";
        public string sUsername = "";
    }
}
