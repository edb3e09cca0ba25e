/*
 * Stand-in for talderoMsg.dll, the NP6 POS host's native messaging library (called by 134
 * ZaldeVio.Framework.Np6Messaging through P/Invoke, Cdecl). Built with gcc as libtalderoMsg.so and
 * mapped for Mono by ZaldeVio.Framework.Np6Messaging.dll.config.
 *
 * Only the 13 functions 134 calls, from 134's callers: contexts opened with OpenEx; resources
 * registered by name in a context (the last context to add a name holds it); one message handler
 * per command and context; SendRecv hands
 * the message to the handler of its command in the context that holds the destination resource
 * and returns that handler's reply; Spam hands a message without destination to every handler of
 * the command. The state is process-wide (plugins run in AppDomains of one process); there is no
 * network (multicast/server port arguments are kept in the resource entry only).
 */
#include <stdlib.h>
#include <string.h>
#include <pthread.h>
#include <arpa/inet.h>

#define RESOURCE_NAME_SIZE 8

/* Status codes of 134's ErrorCodes (NPREM_MSG + NPREE_*). */
#define NPREMSG_SUCCESS         0x00000
#define NPREMSG_INVPARAM        0xa0b00
#define NPREMSG_RESNOTFOUND     0xa2300
#define NPREMSG_HOOKEXISTS      0xa2400
#define NPREMSG_HOOKNOTFOUND    0xa2500
#define NPREMSG_TIMEOUTNOTFOUND 0xa2600
#define NPREMSG_MEMORYAVAIL     0xa0100
#define NPREMSG_NULLCONTEXT     0xa6c00

#define RES_LOCAL 0x1
#define RES_DUP1 0x8

/* 134's NativeResources.MSGDESC (sequential layout). */
typedef struct MSGDESC {
    char Msg_Destination[RESOURCE_NAME_SIZE];
    unsigned short Msg_Command;
    int Msg_ParamSize;
    void *Msg_pParam;
    int Msg_PayloadSize;
    void *Msg_pPayload;
} MSGDESC;

/* 134's NativeResources._SResourceEntry: name, sockaddr_in (16 bytes), EResFlags. */
typedef struct SResourceEntry {
    char szResourceName[RESOURCE_NAME_SIZE];
    struct {
        short sin_family;
        unsigned short sin_port;
        unsigned int sin_addr;
        unsigned char sin_zero[8];
    } Inet;
    int nFlags;
} SResourceEntry;

typedef MSGDESC *(*Msgcallbackex)(MSGDESC *message, const char *source, void *pParam);

typedef struct Handler {
    unsigned short command;
    Msgcallbackex callback;
    void *pParam;
    struct Handler *next;
} Handler;

typedef struct Context {
    unsigned short serverPort;
    Handler *handlers;
    struct Context *next;
} Context;

typedef struct Resource {
    SResourceEntry entry;
    Context *owner;
    struct Resource *next;
} Resource;

static pthread_mutex_t g_lock = PTHREAD_MUTEX_INITIALIZER;
static Context *g_contexts;
static Resource *g_resources;

static void copy_name(char *dst, const char *src)
{
    memset(dst, 0, RESOURCE_NAME_SIZE);
    if (src)
        strncpy(dst, src, RESOURCE_NAME_SIZE - 1);
}

static Resource *find_resource(const char *name)
{
    char key[RESOURCE_NAME_SIZE];
    copy_name(key, name);
    for (Resource *r = g_resources; r; r = r->next)
        if (strncmp(r->entry.szResourceName, key, RESOURCE_NAME_SIZE) == 0)
            return r;
    return NULL;
}

static Handler *find_handler(Context *ctx, unsigned short command)
{
    for (Handler *h = ctx->handlers; h; h = h->next)
        if (h->command == command)
            return h;
    return NULL;
}

static int is_open(Context *ctx)
{
    for (Context *c = g_contexts; c; c = c->next)
        if (c == ctx)
            return 1;
    return 0;
}

int talderoMsg2_OpenEx(void **pCtx, const char *multiHomebase, const char *multicastIp, int multicastPort,
                       int multicastTtl, int nIsServer, int nServerPort)
{
    (void) multiHomebase; (void) multicastIp; (void) multicastPort; (void) multicastTtl; (void) nIsServer;
    Context *ctx = calloc(1, sizeof(Context));
    if (!ctx)
        return NPREMSG_MEMORYAVAIL;
    ctx->serverPort = (unsigned short) nServerPort;
    pthread_mutex_lock(&g_lock);
    ctx->next = g_contexts;
    g_contexts = ctx;
    pthread_mutex_unlock(&g_lock);
    *pCtx = ctx;
    return NPREMSG_SUCCESS;
}

/* Takes the address of the context pointer; drops the context's resources and handlers. */
int talderoMsg2_Close(void **ppCtx, int announce)
{
    (void) announce;
    if (!ppCtx || !*ppCtx)
        return NPREMSG_NULLCONTEXT;
    Context *ctx = *ppCtx;
    pthread_mutex_lock(&g_lock);
    for (Context **c = &g_contexts; *c; c = &(*c)->next)
        if (*c == ctx) { *c = ctx->next; break; }
    for (Resource **r = &g_resources; *r;) {
        if ((*r)->owner == ctx) { Resource *d = *r; *r = d->next; free(d); }
        else r = &(*r)->next;
    }
    while (ctx->handlers) { Handler *h = ctx->handlers; ctx->handlers = h->next; free(h); }
    pthread_mutex_unlock(&g_lock);
    free(ctx);
    *ppCtx = NULL;
    return NPREMSG_SUCCESS;
}

int talderoMsg2_AddResource(void *pCtx, const char *resourceName)
{
    if (!resourceName || !*resourceName)
        return NPREMSG_INVPARAM;
    int status = NPREMSG_SUCCESS;
    pthread_mutex_lock(&g_lock);
    Resource *r = find_resource(resourceName);
    if (!is_open(pCtx))
        status = NPREMSG_NULLCONTEXT;
    else if (r) {
        /* A name announced again from another context (another plugin domain) is taken over by it. */
        if (r->owner != pCtx)
            r->entry.nFlags |= RES_DUP1;
        r->entry.Inet.sin_port = htons(((Context *) pCtx)->serverPort);
        r->owner = pCtx;
    }
    else if (!(r = calloc(1, sizeof(Resource))))
        status = NPREMSG_MEMORYAVAIL;
    else {
        copy_name(r->entry.szResourceName, resourceName);
        r->entry.Inet.sin_family = 2; /* AF_INET */
        r->entry.Inet.sin_port = htons(((Context *) pCtx)->serverPort);
        r->entry.Inet.sin_addr = htonl(INADDR_LOOPBACK);
        r->entry.nFlags = RES_LOCAL;
        r->owner = pCtx;
        r->next = g_resources;
        g_resources = r;
    }
    pthread_mutex_unlock(&g_lock);
    return status;
}

int talderoMsg2_DelResource(void *pCtx, const char *resourceName, int announce)
{
    (void) announce;
    int status = NPREMSG_RESNOTFOUND;
    char key[RESOURCE_NAME_SIZE];
    copy_name(key, resourceName);
    pthread_mutex_lock(&g_lock);
    for (Resource **r = &g_resources; *r; r = &(*r)->next)
        if ((*r)->owner == pCtx && strncmp((*r)->entry.szResourceName, key, RESOURCE_NAME_SIZE) == 0) {
            Resource *d = *r;
            *r = d->next;
            free(d);
            status = NPREMSG_SUCCESS;
            break;
        }
    pthread_mutex_unlock(&g_lock);
    return status;
}

int talderoMsg2_AddMsgHandlerEx(void *pCtx, unsigned short command, Msgcallbackex callback, void *pParam)
{
    int status = NPREMSG_SUCCESS;
    pthread_mutex_lock(&g_lock);
    Handler *h;
    if (!is_open(pCtx))
        status = NPREMSG_NULLCONTEXT;
    else if (!callback)
        status = NPREMSG_INVPARAM;
    else if (find_handler(pCtx, command))
        status = NPREMSG_HOOKEXISTS;
    else if (!(h = calloc(1, sizeof(Handler))))
        status = NPREMSG_MEMORYAVAIL;
    else {
        h->command = command;
        h->callback = callback;
        h->pParam = pParam;
        h->next = ((Context *) pCtx)->handlers;
        ((Context *) pCtx)->handlers = h;
    }
    pthread_mutex_unlock(&g_lock);
    return status;
}

int talderoMsg2_RemMsgHandler(void *pCtx, unsigned short command)
{
    int status = NPREMSG_HOOKNOTFOUND;
    pthread_mutex_lock(&g_lock);
    if (is_open(pCtx))
        for (Handler **h = &((Context *) pCtx)->handlers; *h; h = &(*h)->next)
            if ((*h)->command == command) {
                Handler *d = *h;
                *h = d->next;
                free(d);
                status = NPREMSG_SUCCESS;
                break;
            }
    pthread_mutex_unlock(&g_lock);
    return status;
}

MSGDESC *talderoMsg_AllocMessage(const char *destination, unsigned short command, int paramSize, const void *param,
                                 int payloadSize, const void *payload)
{
    MSGDESC *msg = calloc(1, sizeof(MSGDESC));
    if (!msg)
        return NULL;
    copy_name(msg->Msg_Destination, destination);
    msg->Msg_Command = command;
    msg->Msg_ParamSize = paramSize < 0 ? 0 : paramSize;
    msg->Msg_PayloadSize = payloadSize < 0 ? 0 : payloadSize;
    msg->Msg_pParam = calloc(1, (size_t) msg->Msg_ParamSize + 1);
    msg->Msg_pPayload = calloc(1, (size_t) msg->Msg_PayloadSize + 1);
    if (param && msg->Msg_ParamSize)
        memcpy(msg->Msg_pParam, param, (size_t) msg->Msg_ParamSize);
    if (payload && msg->Msg_PayloadSize)
        memcpy(msg->Msg_pPayload, payload, (size_t) msg->Msg_PayloadSize);
    return msg;
}

/* Takes the address of the message pointer. */
void talderoMsg_FreeMessage(MSGDESC **ppMsg)
{
    if (!ppMsg || !*ppMsg)
        return;
    free((*ppMsg)->Msg_pParam);
    free((*ppMsg)->Msg_pPayload);
    free(*ppMsg);
    *ppMsg = NULL;
}

/*
 * Hands hMsg to the handler of its command in the context holding its destination and returns
 * that handler's reply (freed by the caller with FreeMessage). The sent message is the library's
 * from here on (134 never frees it) and is freed once the handler has run.
 */
MSGDESC *talderoMsg2_SendRecv(void *pCtx, const char *sender, MSGDESC *hMsg, unsigned int timeout, int *status)
{
    (void) timeout;
    Msgcallbackex callback = NULL;
    void *pParam = NULL;
    MSGDESC *reply = NULL;
    if (!hMsg) {
        *status = NPREMSG_INVPARAM;
        return NULL;
    }
    pthread_mutex_lock(&g_lock);
    Resource *r = find_resource(hMsg->Msg_Destination);
    Handler *h = r && is_open(pCtx) ? find_handler(r->owner, hMsg->Msg_Command) : NULL;
    if (h) {
        callback = h->callback;
        pParam = h->pParam;
    }
    *status = !is_open(pCtx) ? NPREMSG_NULLCONTEXT : !r ? NPREMSG_RESNOTFOUND : !h ? NPREMSG_HOOKNOTFOUND : NPREMSG_SUCCESS;
    pthread_mutex_unlock(&g_lock);
    if (callback) {
        reply = callback(hMsg, sender ? sender : "", pParam);
        /* A handler that gives no reply leaves the sender waiting until its timeout. */
        if (!reply)
            *status = NPREMSG_TIMEOUTNOTFOUND;
    }
    talderoMsg_FreeMessage(&hMsg);
    return reply;
}

/* Gives the message, without destination, to every handler of the command; replies are dropped. */
int talderoMsg2_Spam(void *pCtx, unsigned short command, int size, const void *message)
{
    Handler calls[256];
    int count = 0;
    const char *source = "";
    pthread_mutex_lock(&g_lock);
    if (!is_open(pCtx)) {
        pthread_mutex_unlock(&g_lock);
        return NPREMSG_NULLCONTEXT;
    }
    for (Resource *r = g_resources; r; r = r->next)
        if (r->owner == pCtx) { source = r->entry.szResourceName; break; }
    char sourceName[RESOURCE_NAME_SIZE];
    copy_name(sourceName, source);
    for (Context *c = g_contexts; c; c = c->next)
        for (Handler *h = c->handlers; h && count < 256; h = h->next)
            if (h->command == command)
                calls[count++] = *h;
    pthread_mutex_unlock(&g_lock);
    for (int i = 0; i < count; i++) {
        MSGDESC *msg = talderoMsg_AllocMessage("", command, 0, NULL, size, message);
        MSGDESC *reply = calls[i].callback(msg, sourceName, calls[i].pParam);
        talderoMsg_FreeMessage(&reply);
        talderoMsg_FreeMessage(&msg);
    }
    return NPREMSG_SUCCESS;
}

/* Gives the registry's own entry of the named resource (valid until the resource is deleted). */
int talderoMsg2_QueryResource(void *pCtx, const char *resourceName, unsigned int timeout, SResourceEntry **pResource)
{
    (void) pCtx; (void) timeout;
    pthread_mutex_lock(&g_lock);
    Resource *r = find_resource(resourceName);
    *pResource = r ? &r->entry : NULL;
    pthread_mutex_unlock(&g_lock);
    return r ? NPREMSG_SUCCESS : NPREMSG_RESNOTFOUND;
}

/* Resource names are the type followed by a number (POS0001, NPS0012): packed, each NUL-terminated. */
int talderoMsg2_QueryResourceByType(void *pCtx, const char *resourceType, unsigned int timeout, int *resourceCount,
                                    char **pResourceArray)
{
    (void) pCtx; (void) timeout;
    size_t typeLength = resourceType ? strlen(resourceType) : 0;
    size_t size = 0;
    int count = 0;
    pthread_mutex_lock(&g_lock);
    for (Resource *r = g_resources; r; r = r->next)
        if (strncmp(r->entry.szResourceName, resourceType ? resourceType : "", typeLength) == 0)
            size += strlen(r->entry.szResourceName) + 1;
    char *array = calloc(1, size + 1);
    char *next = array;
    for (Resource *r = g_resources; array && r; r = r->next)
        if (strncmp(r->entry.szResourceName, resourceType ? resourceType : "", typeLength) == 0) {
            strcpy(next, r->entry.szResourceName);
            next += strlen(next) + 1;
            count++;
        }
    pthread_mutex_unlock(&g_lock);
    *resourceCount = count;
    *pResourceArray = array;
    return array ? NPREMSG_SUCCESS : NPREMSG_MEMORYAVAIL;
}

/* Takes the address of the array pointer. */
void talderoMsg_FreeResourcesArray(char **ppResourceArray)
{
    if (!ppResourceArray)
        return;
    free(*ppResourceArray);
    *ppResourceArray = NULL;
}
