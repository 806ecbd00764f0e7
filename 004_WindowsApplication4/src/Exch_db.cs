// The Exchange 2010/2013 database backup as the service (007) runs it in its own process: Form1's
// ExchangeDatabaseBackup(databaseListFile, backupFolder) and the rest of the mode-1 job, without the command line.
namespace ExchDBBkp
{
    public class Exch_db : WindowsApplication4.Form1
    {
        public Exch_db() : base(true)
        {
        }
    }
}
