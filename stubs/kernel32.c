/*
 * Stand-in for the Windows kernel32.dll, for running on Linux under Mono: the event calls that
 * Gardalia.Win32.WinAPI declares (CreateEvent, SetEvent, ResetEvent, CloseHandle,
 * WaitForSingleObject), done with a pthread mutex and condition variable. Manual and auto reset,
 * the initial state, events shared by name and timeouts in milliseconds work as on Windows.
 */
#include <errno.h>
#include <pthread.h>
#include <stdlib.h>
#include <string.h>
#include <time.h>

#define WAIT_OBJECT_0 0x0u
#define WAIT_TIMEOUT 0x102u
#define INFINITE (-1)

struct event {
    pthread_mutex_t lock;
    pthread_cond_t signalled;
    int manual;
    int state;
    int handles;
    char *name;
    struct event *next;
};

static pthread_mutex_t named_lock = PTHREAD_MUTEX_INITIALIZER;
static struct event *named;

/* The exported name is the one Mono finds for an ANSI declaration of CreateEvent. */
void *CreateEventA(void *attributes, int manualReset, int initialState, const char *name)
{
    struct event *e;
    (void)attributes;
    pthread_mutex_lock(&named_lock);
    for (e = name ? named : NULL; e; e = e->next) {
        if (strcmp(e->name, name) == 0) {
            e->handles++;
            pthread_mutex_unlock(&named_lock);
            return e;
        }
    }
    e = calloc(1, sizeof *e);
    pthread_mutex_init(&e->lock, NULL);
    pthread_cond_init(&e->signalled, NULL);
    e->manual = manualReset;
    e->state = initialState;
    e->handles = 1;
    if (name) {
        e->name = strdup(name);
        e->next = named;
        named = e;
    }
    pthread_mutex_unlock(&named_lock);
    return e;
}

int SetEvent(struct event *e)
{
    pthread_mutex_lock(&e->lock);
    e->state = 1;
    if (e->manual)
        pthread_cond_broadcast(&e->signalled);
    else
        pthread_cond_signal(&e->signalled);
    pthread_mutex_unlock(&e->lock);
    return 1;
}

int ResetEvent(struct event *e)
{
    pthread_mutex_lock(&e->lock);
    e->state = 0;
    pthread_mutex_unlock(&e->lock);
    return 1;
}

int CloseHandle(struct event *e)
{
    struct event **p;
    pthread_mutex_lock(&named_lock);
    if (--e->handles > 0) {
        pthread_mutex_unlock(&named_lock);
        return 1;
    }
    for (p = &named; *p; p = &(*p)->next) {
        if (*p == e) {
            *p = e->next;
            break;
        }
    }
    pthread_mutex_unlock(&named_lock);
    pthread_cond_destroy(&e->signalled);
    pthread_mutex_destroy(&e->lock);
    free(e->name);
    free(e);
    return 1;
}

unsigned int WaitForSingleObject(struct event *e, int milliseconds)
{
    struct timespec deadline;
    int timedout = 0;
    clock_gettime(CLOCK_REALTIME, &deadline);
    if (milliseconds != INFINITE) {
        deadline.tv_sec += milliseconds / 1000;
        deadline.tv_nsec += (long)(milliseconds % 1000) * 1000000L;
        if (deadline.tv_nsec >= 1000000000L) {
            deadline.tv_sec++;
            deadline.tv_nsec -= 1000000000L;
        }
    }
    pthread_mutex_lock(&e->lock);
    while (!e->state && !timedout) {
        if (milliseconds == INFINITE)
            pthread_cond_wait(&e->signalled, &e->lock);
        else
            timedout = pthread_cond_timedwait(&e->signalled, &e->lock, &deadline) == ETIMEDOUT;
    }
    if (!e->state) {
        pthread_mutex_unlock(&e->lock);
        return WAIT_TIMEOUT;
    }
    if (!e->manual)
        e->state = 0;
    pthread_mutex_unlock(&e->lock);
    return WAIT_OBJECT_0;
}
