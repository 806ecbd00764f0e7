// Stand-in: empty namespaces of outside libraries that the service's files import but take nothing from.
namespace OSInfo { }
namespace Sqlwrapper { }
namespace BriveDorOffline { }
namespace BriveDorWatcher { }
namespace BriveDorAppUpdater { }
namespace DedupBackup { }
namespace dedupengine { }
namespace IDShared.Utils { }
namespace ExchDBBackup { }
namespace BrimeRel.VssBackup { }
namespace BrimeRel.BackupLibraryNs { }
