/*
 * Stand-in for the native RAAT manager library (libraatmanager), the vendor's audio engine.
 * It is not the engine: it keeps the ids it is given, logs through the callback while it is
 * being created (the callback pointer is not kept), reports its discovery data (raat_version,
 * protocol_version, config_version and the port of a TCP socket it really listens on), keeps
 * the bits it is sent, and blocks in RAAT__manager_run until RAAT__manager_stop.
 * A client that connects to its port gets its state as "key=value" lines, then the socket closes.
 */
#include <arpa/inet.h>
#include <netinet/in.h>
#include <poll.h>
#include <pthread.h>
#include <stdint.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <sys/socket.h>
#include <time.h>
#include <unistd.h>

typedef struct { int32_t seq; int32_t level; int64_t time; const char *message; } RC__LogEntry;
typedef void (*RC__LogEntryCallback)(RC__LogEntry *entry, void *userdata);
typedef void (*RAAT__DiscoveryDataCallback)(const char *key, const char *value);

enum { RC__STATUS_SUCCESS = 0, RC__STATUS_UNEXPECTED_ERROR, RC__STATUS_OUT_OF_MEMORY, RC__STATUS_NOT_IMPLEMENTED,
       RC__STATUS_NOT_SUPPORTED, RC__STATUS_INVALID_ARGUMENT, RC__STATUS_CANCELED };
enum { LOG_CRITICAL = 0, LOG_ERROR, LOG_WARNING, LOG_INFO, LOG_TRACE, LOG_DEBUG };

typedef struct {
    char appdata_dir[1024], unique_id[128], machine_id[128], machine_name[256], os_version[256];
    char vendor[256], model[256], service_id[128];
    int is_dev, listen_fd, port, stopped, refresh_discovery, refresh_devices;
    char *bits;
    pthread_mutex_t lock;
} manager;

static const char *status_names[] = { "Success", "UnexpectedError", "OutOfMemory", "NotImplemented",
                                      "NotSupported", "InvalidArgument", "Canceled" };

const char *RC__status_to_string(int status)
{
    return status >= 0 && status <= RC__STATUS_CANCELED ? status_names[status] : "Unknown";
}

void RC__suppress_crash_dialogs(void) {}

int RC__set_crash_flush_path(const char *path) { (void)path; return RC__STATUS_SUCCESS; }

static void say(RC__LogEntryCallback cb, void *ud, int level, const char *fmt, const char *arg)
{
    static int seq;
    char msg[1024];
    RC__LogEntry e;
    if (!cb) return;
    snprintf(msg, sizeof msg, fmt, arg);
    e.seq = ++seq; e.level = level; e.time = (int64_t)time(NULL); e.message = msg;
    cb(&e, ud);
}

static void copy(char *to, size_t n, const char *from) { snprintf(to, n, "%s", from ? from : ""); }

int RAAT__manager_new(void *alloc, const uint16_t *appdata_dir, const char *unique_id, const char *machine_id,
                      const char *machine_name, const char *os_version, const char *vendor, const char *model,
                      const char *service_id, uint8_t is_dev, RC__LogEntryCallback cb_log, void *cb_log_userdata,
                      manager **self)
{
    struct sockaddr_in a;
    socklen_t alen = sizeof a;
    size_t i;
    manager *m = calloc(1, sizeof *m);
    (void)alloc;
    if (!m || !self) return m ? RC__STATUS_INVALID_ARGUMENT : RC__STATUS_OUT_OF_MEMORY;
    for (i = 0; appdata_dir && appdata_dir[i] && i < sizeof m->appdata_dir - 1; i++)
        m->appdata_dir[i] = appdata_dir[i] < 0x80 ? (char)appdata_dir[i] : '?';
    copy(m->unique_id, sizeof m->unique_id, unique_id);
    copy(m->machine_id, sizeof m->machine_id, machine_id);
    copy(m->machine_name, sizeof m->machine_name, machine_name);
    copy(m->os_version, sizeof m->os_version, os_version);
    copy(m->vendor, sizeof m->vendor, vendor);
    copy(m->model, sizeof m->model, model);
    copy(m->service_id, sizeof m->service_id, service_id);
    m->is_dev = is_dev;
    pthread_mutex_init(&m->lock, NULL);

    m->listen_fd = socket(AF_INET, SOCK_STREAM, 0);
    memset(&a, 0, sizeof a);
    a.sin_family = AF_INET;
    a.sin_addr.s_addr = htonl(INADDR_ANY);
    if (m->listen_fd < 0 || bind(m->listen_fd, (struct sockaddr *)&a, sizeof a) < 0 || listen(m->listen_fd, 8) < 0 ||
        getsockname(m->listen_fd, (struct sockaddr *)&a, &alen) < 0) {
        say(cb_log, cb_log_userdata, LOG_ERROR, "[raatmanager stand-in] could not open its socket%s", "");
        free(m);
        return RC__STATUS_UNEXPECTED_ERROR;
    }
    m->port = ntohs(a.sin_port);

    say(cb_log, cb_log_userdata, LOG_INFO, "[raatmanager stand-in] created for unique_id %s", m->unique_id);
    say(cb_log, cb_log_userdata, LOG_DEBUG, "[raatmanager stand-in] machine %s", m->machine_name);
    say(cb_log, cb_log_userdata, LOG_TRACE, "[raatmanager stand-in] service %s", m->service_id);
    say(cb_log, cb_log_userdata, LOG_WARNING, "[raatmanager stand-in] no audio devices on %s", m->os_version);
    *self = m;
    return RC__STATUS_SUCCESS;
}

static void answer(manager *m, int fd)
{
    char buf[4096];
    int n;
    pthread_mutex_lock(&m->lock);
    n = snprintf(buf, sizeof buf,
                 "unique_id=%s\nmachine_id=%s\nmachine_name=%s\nos_version=%s\nservice_id=%s\nis_dev=%d\n"
                 "bits=%s\nrefresh_discovery=%d\nrefresh_devices=%d\n",
                 m->unique_id, m->machine_id, m->machine_name, m->os_version, m->service_id, m->is_dev,
                 m->bits ? m->bits : "", m->refresh_discovery, m->refresh_devices);
    pthread_mutex_unlock(&m->lock);
    if (n > (int)sizeof buf) n = sizeof buf;
    if (write(fd, buf, (size_t)n) < 0) { /* the client went away */ }
    close(fd);
}

int RAAT__manager_run(manager *m)
{
    struct pollfd p;
    if (!m) return RC__STATUS_INVALID_ARGUMENT;
    p.fd = m->listen_fd;
    p.events = POLLIN;
    for (;;) {
        int stopped;
        pthread_mutex_lock(&m->lock);
        stopped = m->stopped;
        pthread_mutex_unlock(&m->lock);
        if (stopped) return RC__STATUS_SUCCESS;
        if (poll(&p, 1, 200) > 0) {
            int fd = accept(m->listen_fd, NULL, NULL);
            if (fd >= 0) answer(m, fd);
        }
    }
}

int RAAT__manager_stop(manager *m)
{
    if (!m) return RC__STATUS_INVALID_ARGUMENT;
    pthread_mutex_lock(&m->lock);
    m->stopped = 1;
    pthread_mutex_unlock(&m->lock);
    return RC__STATUS_SUCCESS;
}

void RAAT__manager_refresh_discovery(manager *m, uint8_t network_change)
{
    (void)network_change;
    pthread_mutex_lock(&m->lock);
    m->refresh_discovery++;
    pthread_mutex_unlock(&m->lock);
}

void RAAT__manager_refresh_devices(manager *m)
{
    pthread_mutex_lock(&m->lock);
    m->refresh_devices++;
    pthread_mutex_unlock(&m->lock);
}

void RAAT__manager_get_discovery_data(manager *m, RAAT__DiscoveryDataCallback cb)
{
    char port[16];
    snprintf(port, sizeof port, "%d", m->port);
    cb("raat_version", "1");
    cb("protocol_version", "5");
    cb("config_version", "1");
    cb("tcp_port", port);
}

void RAAT__manager_set_bits(manager *m, const char *json_str)
{
    pthread_mutex_lock(&m->lock);
    free(m->bits);
    m->bits = strdup(json_str ? json_str : "{}");
    pthread_mutex_unlock(&m->lock);
}

void RAAT__manager_delete(manager *m)
{
    if (!m) return;
    close(m->listen_fd);
    free(m->bits);
    pthread_mutex_destroy(&m->lock);
    free(m);
}
