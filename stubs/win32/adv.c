/* Stand-in for the product's Exchange backup natives ExchangeAPI64.dll and ExchangeRestore64.dll (mapped to this library
   in mono.config), working on the local Exchange host description (STUB_EXCHANGE_HOST, else ExchangeHost.ini; see
   stubs/PowerShell/ExchangeHost.cs): database, log and checkpoint files are copied for real; plus kernel32 CopyFile.
   Relative trace/log/status names are kept in IBCOMMON/ of the working folder. */
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <strings.h>
#include <stdint.h>
#include <limits.h>
#include <unistd.h>
#include <dirent.h>
#include <sys/stat.h>
#include <sys/statvfs.h>

#define WEAK __attribute__((weak))
uint32_t GetPrivateProfileString(const char *section, const char *key, const char *def, char *ret, uint32_t size, const char *file);
int64_t WritePrivateProfileString(const char *section, const char *key, const char *value, const char *file);

static void slashes(char *p) { for (; *p; p++) if (*p == '\\') *p = '/'; }

static const char *host_file(void) { const char *h = getenv("STUB_EXCHANGE_HOST"); return h && *h ? h : "ExchangeHost.ini"; }

static void host_read(const char *section, const char *key, char *out, size_t size)
{
    GetPrivateProfileString(section, key, "", out, (uint32_t)size, host_file());
}

/* "E:\x\y" -> <Drives>/E/x/y (Drives relative to the description's folder); other paths only get slashes. */
static void host_path(const char *win, char *out)
{
    char drives[PATH_MAX], dir[PATH_MAX], *s;
    if (strlen(win) >= 2 && win[1] == ':') {
        host_read("Exchange", "Drives", drives, sizeof drives);
        dir[0] = 0;
        if (drives[0] != '/') {
            snprintf(dir, sizeof dir, "%s", host_file());
            s = strrchr(dir, '/');
            if (s) s[1] = 0; else dir[0] = 0;
        }
        snprintf(out, PATH_MAX, "%s%s/%c%s", dir, drives, win[0] >= 'a' ? win[0] - 32 : win[0], win + 2);
    } else
        snprintf(out, PATH_MAX, "%s", win);
    slashes(out);
}

static void local_path(const char *name, char *out)
{
    snprintf(out, PATH_MAX, "%s%s", (name[0] == '/' || strchr(name, '\\') || strchr(name, '/')) ? "" : "IBCOMMON/", name);
    slashes(out);
}

static void append_line(const char *name, const char *text)
{
    char p[PATH_MAX];
    FILE *f;
    local_path(name, p);
    if ((f = fopen(p, "a"))) { fprintf(f, "%s\n", text); fclose(f); }
}

static int is_dir(const char *p) { struct stat st; return stat(p, &st) == 0 && S_ISDIR(st.st_mode); }
static int is_file(const char *p) { struct stat st; return stat(p, &st) == 0 && S_ISREG(st.st_mode); }

static void make_dirs(const char *path)
{
    char p[PATH_MAX], *s;
    snprintf(p, sizeof p, "%s", path);
    for (s = p + 1; *s; s++)
        if (*s == '/') { *s = 0; mkdir(p, 0777); *s = '/'; }
    mkdir(p, 0777);
}

static const char *base_name(const char *p) { const char *s = strrchr(p, '/'), *b = strrchr(p, '\\'); if (b > s) s = b; return s ? s + 1 : p; }

/* Copies src to dst (Windows or local paths), making dst's folder. */
static int copy_file(const char *src, const char *dst)
{
    char s[PATH_MAX], d[PATH_MAX], buf[65536], *slash;
    FILE *in, *out;
    size_t n;
    snprintf(s, sizeof s, "%s", src); slashes(s);
    snprintf(d, sizeof d, "%s", dst); slashes(d);
    if ((slash = strrchr(d, '/'))) { *slash = 0; make_dirs(d); *slash = '/'; }
    if (!(in = fopen(s, "rb"))) return 0;
    if (!(out = fopen(d, "wb"))) { fclose(in); return 0; }
    while ((n = fread(buf, 1, sizeof buf, in)) > 0) fwrite(buf, 1, n, out);
    fclose(in);
    return fclose(out) == 0;
}

/* Copies every file of folder src whose name starts with prefix (all when prefix is "") into folder dst; -1 when src is missing. */
static int copy_files(const char *src, const char *prefix, const char *dst)
{
    char s[PATH_MAX], from[PATH_MAX], to[PATH_MAX];
    DIR *d;
    struct dirent *e;
    int n = 0;
    snprintf(s, sizeof s, "%s", src); slashes(s);
    if (!(d = opendir(s))) return -1;
    while ((e = readdir(d)))
        if (strncasecmp(e->d_name, prefix, strlen(prefix)) == 0) {
            snprintf(from, sizeof from, "%s/%s", s, e->d_name);
            snprintf(to, sizeof to, "%s/%s", dst, e->d_name);
            if (is_file(from) && copy_file(from, to)) n++;
        }
    closedir(d);
    return n;
}

static int64_t file_size(const char *p) { struct stat st; return stat(p, &st) == 0 ? (int64_t)st.st_size : 0; }

/* Writes a '#'-terminated UTF-16 list from a comma list, at most max characters. */
static void put_list(uint16_t *out, const char *list, int max)
{
    int i = 0;
    const char *c = list;
    while (*c && i < max - 2) {
        while (*c == ' ') c++;
        while (*c && *c != ',' && i < max - 2) out[i++] = (unsigned char)*c++;
        while (i > 0 && out[i - 1] == ' ') i--;
        out[i++] = '#';
        if (*c == ',') c++;
    }
    out[i] = 0;
}

static void first_server(char *out, size_t size)
{
    char *comma;
    host_read("Exchange", "Servers", out, size);
    if ((comma = strchr(out, ','))) *comma = 0;
}

/* ---- ExchangeAPI64: the legacy (2000-2007) streaming backup ---- */

/* 0 no Exchange, 1 a legacy (storage-group) server up to 2007, 2 a later one. */
int64_t IsExchangeInstalled(void)
{
    char server[256], section[300], version[32];
    first_server(server, sizeof server);
    if (!server[0]) return 0;
    snprintf(section, sizeof section, "Server %s", server);
    host_read(section, "Version", version, sizeof version);
    return atoi(version) != 0 && atoi(version) <= 2007 ? 1 : 2;
}
int LoadExchangeDll(void) { return IsExchangeInstalled() != 0; }
int FreeExchangeDll(void) { return 1; }
int SetPrivilegeBkp(void) { return 1; }
int ReleasePrivilege(void) { return 1; }

int64_t GetServerName(uint16_t *name)
{
    char server[256];
    first_server(server, sizeof server);
    put_list(name, server, 600);
    if (name[0]) name[strlen(server)] = 0;
    return server[0] ? 0 : -1;
}

int64_t GetBackupRestoreRegistered(char *server, uint16_t *apps)
{
    (void)server;
    put_list(apps, IsExchangeInstalled() == 1 ? "Microsoft Information Store" : "", 3000);
    return 0;
}

int64_t GetInstanceNames(char *server, char *annotation, uint16_t *names)
{
    char section[300], list[4096];
    (void)annotation;
    snprintf(section, sizeof section, "Server %s", server);
    host_read(section, "StorageGroups", list, sizeof list);
    put_list(names, list, 3000);
    return list[0] ? 0 : -1;
}

int64_t GetDatabaseDisplaynames(char *server, char *annotation, char *group, uint16_t *names)
{
    char section[300], list[4096];
    (void)server; (void)annotation;
    snprintf(section, sizeof section, "StorageGroup %s", group);
    host_read(section, "Databases", list, sizeof list);
    put_list(names, list, 3000);
    return list[0] ? 0 : -1;
}

static void work_ini(char *out) { local_path("ExchBackupINI.ini", out); }

int CreateBkpINIFile(void)
{
    char p[PATH_MAX];
    FILE *f;
    work_ini(p);
    if (!(f = fopen(p, "w"))) return 0;
    fclose(f);
    return 1;
}

int CopyINIFileToBkpSet(char *bkpPath)
{
    char p[PATH_MAX], d[PATH_MAX];
    work_ini(p);
    snprintf(d, sizeof d, "%s/ExchBackupINI.ini", bkpPath);
    return copy_file(p, d);
}

static void ini_count(const char *ini, const char *section, const char *key, const char *prefix, const char *value)
{
    char n[32], k[64];
    GetPrivateProfileString(section, key, "0", n, sizeof n, ini);
    snprintf(n, sizeof n, "%d", atoi(n) + 1);
    WritePrivateProfileString(section, key, n, ini);
    snprintf(k, sizeof k, "%s%s", prefix, n);
    WritePrivateProfileString(section, k, value, ini);
}

/* Backs up the '#'-separated databases of one storage group into <bkpPath><group>/<db>/ (database file, then its logs
   and checkpoint under Logs/). Returns 0 done, -1 failed, 2 cancelled ("2" in the status file), -3 no disk space. */
int64_t DoBackup(char *server, char *annotation, char *group, char *dbnames, char *bkpPath, char *traceFile, char *logFile,
                 char *errorFile, char *statusFile, int64_t version)
{
    char ini[PATH_MAX], status[PATH_MAX], dbs[4096], *db, *next, section[300], edb[PATH_MAX], logs[PATH_MAX], prefix[32];
    char src[PATH_MAX], dst[PATH_MAX], msg[PATH_MAX + 300], line[8] = "";
    struct statvfs vfs;
    FILE *f;
    (void)annotation; (void)version;
    work_ini(ini);
    WritePrivateProfileString("Microsoft Exchange Server", "SNAME", server, ini);
    ini_count(ini, "BACKEDUP STORAGE GROUPS", "NOSG", "SG", group);
    snprintf(dbs, sizeof dbs, "%s", dbnames);
    for (db = dbs; db && *db; db = next) {
        if ((next = strchr(db, '#'))) *next++ = 0;
        if (!*db) continue;
        local_path(statusFile, status);
        if ((f = fopen(status, "r"))) { if (!fgets(line, sizeof line, f)) line[0] = 0; fclose(f); }
        if (line[0] == '2') return 2;
        snprintf(section, sizeof section, "Database %s", db);
        host_read(section, "EdbFilePath", edb, sizeof edb);
        host_read(section, "LogFolderPath", logs, sizeof logs);
        host_read(section, "LogFilePrefix", prefix, sizeof prefix);
        host_path(edb, src);
        snprintf(dst, sizeof dst, "%s/%s/%s", bkpPath, group, db);
        slashes(dst);
        make_dirs(dst);
        if (statvfs(dst, &vfs) == 0 && (int64_t)vfs.f_bavail * (int64_t)vfs.f_frsize < file_size(src)) return -3;
        snprintf(dst, sizeof dst, "%s/%s/%s/%s", bkpPath, group, db, base_name(edb));
        if (!edb[0] || !copy_file(src, dst)) {
            snprintf(msg, sizeof msg, "Backup of %s\\%s failed: cannot read %s", group, db, edb[0] ? edb : "(unknown database)");
            append_line(errorFile, msg);
            return -1;
        }
        host_path(logs, src);
        snprintf(dst, sizeof dst, "%s/%s/%s/Logs", bkpPath, group, db);
        copy_files(src, prefix, dst);
        snprintf(section, sizeof section, "BKP INFO OF->%s", group);
        ini_count(ini, section, "NODB", "DB", db);
        snprintf(section, sizeof section, "%s->Database File Path", db);
        WritePrivateProfileString(db, section, edb, ini);
        snprintf(section, sizeof section, "%s->Database LogFolder Path", db);
        WritePrivateProfileString(db, section, logs, ini);
        snprintf(msg, sizeof msg, "Backed up %s\\%s", group, db);
        append_line(logFile, msg);
        append_line(traceFile, msg);
    }
    return 0;
}

/* ---- ExchangeRestore64: the legacy restore of a backup set made by DoBackup ---- */

int64_t IsExchangeInstalledRest(void) { return IsExchangeInstalled(); }
int LoadExchangeDllRest(void) { return IsExchangeInstalled() != 0; }
int FreeExchangeDllRest(void) { return 1; }
int SetPrivilegeRst(void) { return 1; }
int ReleasePrivilegeRst(void) { return 1; }

void data_root(char *root, size_t size);

/* Puts the databases of the backup set's ExchBackupINI.ini back in their place, with their logs: only those the restore
   information 001 writes names ("<db>->BKP PATH" under "RST OF-><group>" of ExchRestoreINI.ini, in IBCOMMON/ of the
   working folder, the program folder, for Exchange 2007, or of the data root, for the other versions). */
int Restore(char *tempRestorePath, char *backupIniPath, int64_t version)
{
    char ini[PATH_MAX], dir[PATH_MAX], *slash, n[32], k[64], group[256], section[300], db[256], key[300], edb[PATH_MAX];
    char logs[PATH_MAX], src[PATH_MAX], dst[PATH_MAX], rst[PATH_MAX], picked[PATH_MAX], rkey[300], root[PATH_MAX] = ".";
    char rootRst[PATH_MAX];
    int g, j, groups, count, ok = 1, restored = 0;
    (void)tempRestorePath; (void)version;
    local_path("ExchRestoreINI.ini", rst);
    data_root(root, sizeof root);
    snprintf(rootRst, sizeof rootRst, "%s/IBCOMMON/ExchRestoreINI.ini", root);
    snprintf(ini, sizeof ini, "%s", backupIniPath); slashes(ini);
    if (is_dir(ini)) strcat(ini, "/ExchBackupINI.ini");
    if (!is_file(ini)) return 0;
    snprintf(dir, sizeof dir, "%s", ini);
    if ((slash = strrchr(dir, '/'))) *slash = 0;
    GetPrivateProfileString("BACKEDUP STORAGE GROUPS", "NOSG", "0", n, sizeof n, ini);
    groups = atoi(n);
    for (g = 1; g <= groups; g++) {
        snprintf(k, sizeof k, "SG%d", g);
        GetPrivateProfileString("BACKEDUP STORAGE GROUPS", k, "", group, sizeof group, ini);
        snprintf(section, sizeof section, "BKP INFO OF->%s", group);
        GetPrivateProfileString(section, "NODB", "0", n, sizeof n, ini);
        count = atoi(n);
        for (j = 1; j <= count; j++) {
            snprintf(k, sizeof k, "DB%d", j);
            GetPrivateProfileString(section, k, "", db, sizeof db, ini);
            snprintf(key, sizeof key, "RST OF->%s", group);
            snprintf(rkey, sizeof rkey, "%s->BKP PATH", db);
            if (!GetPrivateProfileString(key, rkey, "", picked, sizeof picked, rst)
                && !GetPrivateProfileString(key, rkey, "", picked, sizeof picked, rootRst)) continue;
            snprintf(key, sizeof key, "%s->Database File Path", db);
            GetPrivateProfileString(db, key, "", edb, sizeof edb, ini);
            snprintf(key, sizeof key, "%s->Database LogFolder Path", db);
            GetPrivateProfileString(db, key, "", logs, sizeof logs, ini);
            snprintf(src, sizeof src, "%s/%s/%s/%s", dir, group, db, base_name(edb));
            host_path(edb, dst);
            if (!edb[0] || !copy_file(src, dst)) { ok = 0; continue; }
            snprintf(src, sizeof src, "%s/%s/%s/Logs", dir, group, db);
            host_path(logs, dst);
            copy_files(src, "", dst);
            restored++;
        }
    }
    return ok && restored > 0;
}

/* ---- ExchangeAPI64 / ExchangeRestore64: the 2010/2013 VSS job's file copies ---- */

int Filexists(char *path) { char p[PATH_MAX]; snprintf(p, sizeof p, "%s", path); slashes(p); return is_file(p); }
int Directoryexists(char *path) { char p[PATH_MAX]; snprintf(p, sizeof p, "%s", path); slashes(p); return is_dir(p); }

/* The backup folder comes as characters that need not end in NUL: it is read up to the first non-printable character and
   cut after its last separator (the caller always ends it with one). The database is the last one recorded under
   [BACKEDUP Databases] of the folder's ExchBackupINI.ini; its file goes to <folder><db>/. */
int DoEdbBackup(int64_t handle, uint16_t *edbPath, char *backupPath, int vss)
{
    char bk[PATH_MAX], edb[PATH_MAX], ini[PATH_MAX], n[32], k[32], db[256], dst[PATH_MAX], *cut;
    int i;
    (void)handle; (void)vss;
    for (i = 0; i < PATH_MAX - 1 && (unsigned char)backupPath[i] >= 0x20 && (unsigned char)backupPath[i] < 0x7f; i++) bk[i] = backupPath[i];
    bk[i] = 0;
    slashes(bk);
    if (!(cut = strrchr(bk, '/'))) return 0;
    cut[1] = 0;
    for (i = 0; i < PATH_MAX - 1 && edbPath[i]; i++) edb[i] = (char)edbPath[i];
    edb[i] = 0;
    snprintf(ini, sizeof ini, "%sExchBackupINI.ini", bk);
    GetPrivateProfileString("BACKEDUP Databases", "NODB", "", n, sizeof n, ini);
    snprintf(k, sizeof k, "DB%s", n);
    GetPrivateProfileString("BACKEDUP Databases", k, "", db, sizeof db, ini);
    if (!db[0]) return 0;
    snprintf(dst, sizeof dst, "%s%s/%s", bk, db, base_name(edb));
    return copy_file(edb, dst);
}

/* Copies the logs of the shadowed log folder into <bkplogpath>Log Files/; database is "db\<prefix><generation>\". */
int DoLogBackup(char *bkplogpath, char *logpath, char *database, int vss)
{
    char prefix[4] = "", dst[PATH_MAX];
    const char *s = strchr(database, '\\');
    (void)vss;
    if (s) snprintf(prefix, sizeof prefix, "%.3s", s + 1);
    snprintf(dst, sizeof dst, "%s/Log Files", bkplogpath);
    slashes(dst);
    return copy_files(logpath, prefix, dst) >= 0;
}

static void trim_sep(const char *in, char *out, size_t size)
{
    size_t n;
    snprintf(out, size, "%s", in);
    n = strlen(out);
    while (n > 0 && (out[n - 1] == '\\' || out[n - 1] == '/')) out[--n] = 0;
}

/* Puts the database file of <backup>\<db>\ back at the path the backup's ExchBackupINI.ini records for it. */
int RestoreEDBFile(int64_t handle, char *edbFolder, char *database, char *iniPath, int32_t version, int vss)
{
    char db[256], ini[PATH_MAX], key[300], edb[PATH_MAX], src[PATH_MAX], dst[PATH_MAX];
    (void)handle; (void)version; (void)vss;
    trim_sep(database, db, sizeof db);
    trim_sep(iniPath, ini, sizeof ini);
    slashes(ini);
    snprintf(key, sizeof key, "%s->Database File Path", db);
    GetPrivateProfileString(db, key, "", edb, sizeof edb, ini);
    if (!edb[0]) return 0;
    snprintf(src, sizeof src, "%s/%s", edbFolder, base_name(edb));
    host_path(edb, dst);
    return copy_file(src, dst);
}

/* Puts the backed-up logs (and checkpoint) back into the database's log folder. */
int Exchange2010LogfileRestore(char *logFolder, char *database, char *iniPath, int vss)
{
    char db[256], ini[PATH_MAX], key[300], logs[PATH_MAX], dst[PATH_MAX];
    (void)vss;
    trim_sep(database, db, sizeof db);
    trim_sep(iniPath, ini, sizeof ini);
    slashes(ini);
    snprintf(key, sizeof key, "%s->Database LogFolder Path", db);
    GetPrivateProfileString(db, key, "", logs, sizeof logs, ini);
    if (!logs[0]) return 0;
    host_path(logs, dst);
    return copy_files(logFolder, "", dst) > 0;
}

/* kernel32 CopyFile. */
WEAK int CopyFile(const char *existing, const char *newFile, int failIfExists)
{
    char d[PATH_MAX];
    snprintf(d, sizeof d, "%s", newFile); slashes(d);
    if (failIfExists && is_file(d)) return 0;
    return copy_file(existing, newFile);
}
WEAK int CopyFileA(const char *existing, const char *newFile, int failIfExists) { return CopyFile(existing, newFile, failIfExists); }
