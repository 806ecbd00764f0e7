/* Active Directory serverless binding for the mailbox screen (001): Windows finds the domain controller for "LDAP://RootDSE";
   Mono takes "RootDSE" as a host name. Loaded with LD_PRELOAD, this getaddrinfo resolves that name to this machine, where the
   domain controller stand-in (stubs/ActiveDirectory) listens; every other name goes to libc's own getaddrinfo. */
#define _GNU_SOURCE
#include <dlfcn.h>
#include <netdb.h>
#include <stddef.h>
#include <strings.h>

int getaddrinfo(const char *node, const char *service, const struct addrinfo *hints, struct addrinfo **res)
{
    static int (*real)(const char *, const char *, const struct addrinfo *, struct addrinfo **);
    if (!real) real = dlsym(RTLD_NEXT, "getaddrinfo");
    return real(node != NULL && strcasecmp(node, "RootDSE") == 0 ? "127.0.0.1" : node, service, hints, res);
}
