/* kernel32 private-profile (INI file) functions, working on the file for real: GetPrivateProfileString(A) and
   WritePrivateProfileString(A). Section and key names match case-insensitively; backslashes in the path become slashes. */
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <strings.h>
#include <ctype.h>
#include <stdint.h>
#include <sys/stat.h>

static char *unix_path(const char *path)
{
    char *p = strdup(path ? path : ""), *c;
    for (c = p; *c; c++) if (*c == '\\') *c = '/';
    return p;
}

static char *read_all(const char *path, long *len)
{
    struct stat st;
    FILE *f;
    char *buf;
    *len = 0;
    if (stat(path, &st) != 0 || !S_ISREG(st.st_mode) || (f = fopen(path, "rb")) == NULL) return NULL;
    fseek(f, 0, SEEK_END);
    *len = ftell(f);
    fseek(f, 0, SEEK_SET);
    buf = malloc(*len + 1);
    *len = (long)fread(buf, 1, *len, f);
    buf[*len] = '\0';
    fclose(f);
    return buf;
}

/* Trims [s, e) of blanks; returns the new start and sets *e. */
static const char *trim(const char *s, const char **e)
{
    while (s < *e && isspace((unsigned char)*s)) s++;
    while (*e > s && isspace((unsigned char)(*e)[-1])) (*e)--;
    return s;
}

static int same(const char *s, const char *e, const char *name)
{
    size_t n = strlen(name);
    return (size_t)(e - s) == n && strncasecmp(s, name, n) == 0;
}

/* Finds the section and, within it, the key line. Offsets are -1 when absent. sec_end is where the section's last
   non-blank line ends (the place to add a key). */
static void locate(const char *buf, long len, const char *section, const char *key,
                   long *sec_start, long *sec_end, long *key_start, long *key_end, long *val_start)
{
    long pos = 0;
    int in_section = 0;
    *sec_start = *sec_end = *key_start = *key_end = *val_start = -1;
    while (pos < len)
    {
        const char *line = buf + pos, *nl = memchr(line, '\n', len - pos);
        const char *end = nl ? nl : buf + len, *e = end, *s = trim(line, &e);
        long next = (long)(end - buf) + (nl ? 1 : 0);
        if (s < e && *s == '[')
        {
            const char *close = memchr(s, ']', e - s);
            const char *ne = close ? close : e, *ns = trim(s + 1, &ne);
            if (in_section) return;
            in_section = same(ns, ne, section);
            if (in_section) *sec_start = pos, *sec_end = next;
        }
        else if (in_section && s < e)
        {
            const char *eq = memchr(s, '=', e - s);
            *sec_end = next;
            if (key && eq && *s != ';')
            {
                const char *ke = eq, *ks = trim(s, &ke);
                if (same(ks, ke, key))
                {
                    *key_start = pos, *key_end = next, *val_start = (long)(eq + 1 - buf);
                    return;
                }
            }
        }
        pos = next;
    }
}

uint32_t GetPrivateProfileString(const char *section, const char *key, const char *def, char *ret, uint32_t size, const char *file)
{
    long len, ss, se, ks, ke, vs;
    char *path = unix_path(file), *buf = read_all(path, &len);
    const char *value = def ? def : "", *vend;
    size_t n;
    free(path);
    if (size == 0 || ret == NULL) { free(buf); return 0; }
    vend = value + strlen(value);
    if (buf && section && key)
    {
        locate(buf, len, section, key, &ss, &se, &ks, &ke, &vs);
        if (vs >= 0)
        {
            vend = buf + ke;
            value = trim(buf + vs, &vend);
            if (vend - value >= 2 && (*value == '"' || *value == '\'') && vend[-1] == *value) value++, vend--;
        }
    }
    n = (size_t)(vend - value);
    if (n > size - 1) n = size - 1;
    memcpy(ret, value, n);
    ret[n] = '\0';
    free(buf);
    return (uint32_t)n;
}

uint32_t GetPrivateProfileStringA(const char *section, const char *key, const char *def, char *ret, uint32_t size, const char *file)
{
    return GetPrivateProfileString(section, key, def, ret, size, file);
}

/* value NULL deletes the key, key NULL deletes the section; a missing file, section or key is created. */
int64_t WritePrivateProfileString(const char *section, const char *key, const char *value, const char *file)
{
    long len, ss, se, ks, ke, vs, cut_from, cut_to;
    char *path = unix_path(file), *buf = read_all(path, &len), *insert = NULL;
    FILE *f;
    if (section == NULL) { free(path); free(buf); return 0; }
    if (buf == NULL) { buf = calloc(1, 1); len = 0; }
    locate(buf, len, section, key, &ss, &se, &ks, &ke, &vs);
    if (key == NULL)                           /* drop the whole section */
    {
        cut_from = ss; cut_to = se;
        if (ss >= 0) { long p = se; while (p < len && buf[p] != '[') { const char *nl = memchr(buf + p, '\n', len - p); p = nl ? (long)(nl - buf) + 1 : len; } cut_to = p; }
    }
    else if (value == NULL) { cut_from = ks; cut_to = ke; }
    else
    {
        size_t need = strlen(section) + strlen(key) + strlen(value) + 16;
        insert = malloc(need);
        if (ks >= 0) { cut_from = ks; cut_to = ke; snprintf(insert, need, "%s=%s\n", key, value); }
        else if (ss >= 0) { cut_from = cut_to = se; snprintf(insert, need, "%s%s=%s\n", (se > 0 && buf[se - 1] != '\n') ? "\n" : "", key, value); }
        else { cut_from = cut_to = len; snprintf(insert, need, "%s[%s]\n%s=%s\n", (len > 0 && buf[len - 1] != '\n') ? "\n" : "", section, key, value); }
    }
    if (cut_from < 0) { free(path); free(buf); free(insert); return 1; }
    f = fopen(path, "wb");
    free(path);
    if (!f) { free(buf); free(insert); return 0; }
    fwrite(buf, 1, cut_from, f);
    if (insert) fputs(insert, f);
    fwrite(buf + cut_to, 1, len - cut_to, f);
    fclose(f);
    free(buf);
    free(insert);
    return 1;
}

int64_t WritePrivateProfileStringA(const char *section, const char *key, const char *value, const char *file)
{
    return WritePrivateProfileString(section, key, value, file);
}
