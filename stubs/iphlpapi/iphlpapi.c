/*
 * Stand-in for Windows' IpHlpApi.dll, with the one call SOOD makes: GetIpNetTable fills a
 * MIB_IPNETTABLE (entry count, then one MIB_IPNETROW per neighbour) from Linux's /proc/net/arp.
 * Complete entries are dynamic (3), permanent ones static (4), the rest invalid (2).
 */
#include <arpa/inet.h>
#include <stdint.h>
#include <stdio.h>
#include <string.h>

#define ERROR_INSUFFICIENT_BUFFER 122
#define MAX_ROWS 1024

typedef struct {
    uint32_t dwIndex, dwPhysAddrLen;
    uint8_t bPhysAddr[8];
    uint32_t dwAddr, dwType;
} MIB_IPNETROW;

uint32_t GetIpNetTable(void *table, uint32_t *size, int32_t order)
{
    static MIB_IPNETROW rows[MAX_ROWS];
    uint32_t n = 0, need;
    char line[512], ip[64], mac[64], dev[64];
    unsigned hw, flags;
    FILE *f = fopen("/proc/net/arp", "r");
    (void)order;
    if (f) {
        if (fgets(line, sizeof line, f)) { /* header */ }
        while (n < MAX_ROWS && fgets(line, sizeof line, f)) {
            unsigned m[6];
            struct in_addr a;
            MIB_IPNETROW *r = &rows[n];
            if (sscanf(line, "%63s 0x%x 0x%x %63s %*s %63s", ip, &hw, &flags, mac, dev) != 5 || !inet_aton(ip, &a))
                continue;
            memset(r, 0, sizeof *r);
            r->dwAddr = a.s_addr;
            if (sscanf(mac, "%x:%x:%x:%x:%x:%x", &m[0], &m[1], &m[2], &m[3], &m[4], &m[5]) == 6) {
                int i;
                for (i = 0; i < 6; i++) r->bPhysAddr[i] = (uint8_t)m[i];
                r->dwPhysAddrLen = 6;
            }
            r->dwType = (flags & 0x4) ? 4 : (flags & 0x2) ? 3 : 2;
            n++;
        }
        fclose(f);
    }
    need = sizeof(uint32_t) + n * sizeof(MIB_IPNETROW);
    if (!table || *size < need) {
        *size = need;
        return ERROR_INSUFFICIENT_BUFFER;
    }
    memcpy(table, &n, sizeof n);
    memcpy((char *)table + sizeof n, rows, n * sizeof(MIB_IPNETROW));
    *size = need;
    return 0;
}
