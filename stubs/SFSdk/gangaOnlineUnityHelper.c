/* Stands in for the login/pay SDK's native helper (gangaOnlineUnityHelper), the functions yj_sdk imports.
 * A plain sign-in service: it answers init with success, login with a local user (the machine's user
 * name), pay with "not paid" and exit with "no SDK exit dialog". Answers go back as the SDK's do, through
 * Unity's UnitySendMessage(object, method, message), which the Unity player hands to native plug-ins
 * (player/ registers it with UnitySetSendMessage). Built by player/Player.csproj with gcc. */
#include <stdio.h>
#include <time.h>
#include <pthread.h>
#include <unistd.h>

/* stdlib.h is left out: this library exports its own exit, as the SDK's does. */
char *getenv(const char *name);

typedef void (*send_message_fn)(const char *obj, const char *method, const char *msg);

static send_message_fn send_message;
static char login_object[128], login_method[128];

/* The SDK's init runs beside the game, as the SDK's own does, and reports to "sdk_fs" when done. */
static void *init_sdk(void *arg)
{
    sleep(1);
    send_message("sdk_fs", "InitResponse", "{\"tag\":\"success\",\"value\":\"init\"}");
    return NULL;
}

/* The player gives the plug-in UnitySendMessage when it loads it; the SDK's init starts then. */
void UnitySetSendMessage(send_message_fn f)
{
    pthread_t t;
    send_message = f;
    if (pthread_create(&t, NULL, init_sdk, NULL) == 0) pthread_detach(t);
}

void setLoginListener(void *context, const char *gameObject, const char *listener)
{
    snprintf(login_object, sizeof login_object, "%s", gameObject);
    snprintf(login_method, sizeof login_method, "%s", listener);
}

void onCreate_listener(void *context, const char *gameObject, const char *listener)
{
    setLoginListener(context, gameObject, listener);
}

/* The local user signs in at once: its id, channel user and name come from the machine's user. */
void login(void *context, const char *customParams)
{
    const char *name = getenv("USER");
    char msg[1024];
    unsigned long id = 5381;
    const char *p;
    if (name == NULL || name[0] == '\0') name = "player";
    for (p = name; *p; p++) id = id * 33 + (unsigned char)*p;
    id %= 1000000000UL;
    snprintf(msg, sizeof msg,
        "{\"result\":\"1\",\"customParams\":\"%s\",\"userinfo\":{\"id\":\"%lu\",\"channelid\":\"local\","
        "\"channeluserid\":\"%s\",\"username\":\"%s\",\"token\":\"%08x%08x\",\"productcode\":\"local\"}}",
        customParams, id, name, name, (unsigned)time(NULL), (unsigned)clock() ^ (unsigned)id);
    if (send_message && login_object[0]) send_message(login_object, login_method, msg);
}

void logout(void *context, const char *customParams)
{
    if (send_message && login_object[0]) send_message(login_object, login_method, "{\"result\":\"0\",\"customParams\":\"\"}");
}

static void unpaid(const char *gameObject, const char *callBackInfo, const char *listener)
{
    char msg[1024];
    snprintf(msg, sizeof msg, "{\"result\":\"1\",\"customParams\":\"%s\"}", callBackInfo);
    if (send_message) send_message(gameObject, listener, msg);
}

void pay(void *context, const char *gameObject, int unitPrice, const char *unitName, int count,
    const char *callBackInfo, const char *callBackUrl, const char *payResultListener)
{
    unpaid(gameObject, callBackInfo, payResultListener);
}

void charge(void *context, const char *gameObject, const char *itemName, int unitPrice, int count,
    const char *callBackInfo, const char *callBackUrl, const char *payResultListener)
{
    unpaid(gameObject, callBackInfo, payResultListener);
}

void payExtend(void *context, const char *gameObject, int unitPrice, const char *unitName, const char *itemCode,
    const char *remain, int count, const char *callBackInfo, const char *callBackUrl, const char *payResultListener)
{
    unpaid(gameObject, callBackInfo, payResultListener);
}

void exit(void *context, const char *gameObject, const char *listener)
{
    if (send_message) send_message(gameObject, listener, "{\"result\":\"1\",\"data\":\"\"}");
}

void setRoleData(void *context, const char *roleId, const char *roleName, const char *roleLevel, const char *zoneId, const char *zoneName) { }
void setData(void *context, const char *key, const char *value) { }
void extend(void *context, const char *data, const char *gameObject, const char *listener) { }
int isMusicEnabled(void *context) { return 1; }
