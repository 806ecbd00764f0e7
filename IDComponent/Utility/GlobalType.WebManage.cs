// The parameters of one backup or restore run that the service hands to the main application (CommandBuilder).
namespace IDComponent.Utility
{
    public partial class GlobalType
    {
        /// <summary>
        /// A value type: assigning or passing a StructParams copies every field, so a change made
        /// to a copy does not reach the caller's instance. A default StructParams has every string
        /// null, nAppID and nRetryCnt 0 and every flag false, so a field no caller sets stays in
        /// that state.
        /// </summary>
        public struct StructParams
        {
            public string OpName;
            public string sOpType;
            public string sUsername;
            public string sPassword;
            public string sPvtKey;
            public string sProfileUser;
            public string sBksetName;
            public string sBksetFile;
            public string sSourcePath;
            public string sDestination;
            public string sNoMirrorPath;
            public string sPortablePath;
            public string sPortNum;
            public string sAppDataPath;
            public string sExePath;
            public string sSessionFile;
            public string sArgsFile;
            public string sOutputFile;
            public string sErrorFile;
            public string sBWFile;
            public string sCLUCloseFile;
            public string sCLUTempPath;
            public string sVSSTemp;
            public string sCuttoffTime;
            public string sRestoreVersion;
            public string deviceId;
            public string StartDate;
            public string EndDate;
            /// <summary>
            /// A short, so nAppID holds only -32768 to 32767, while nRetryCnt below is a full int.
            /// </summary>
            public short nAppID;
            public int nRetryCnt;
            public bool IsDedupServer;
            public bool IsSnapshotRestore;
            public bool bIsLocalBackup;
            public bool bIsWimlibBackup;
            public bool bMultiEngine;
            public bool bNoMirrorTrf;
            public bool bProxy;
            public bool bRsync;
            public bool bRsyncEncStorage;
            public bool org_loc_restore;
        }
    }
}
