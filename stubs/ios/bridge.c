// Stand-in for the game's native iOS plugin (the Swift/Objective-C side of UnityIOSBridge's
// DllImport("__Internal") functions; not the real plugin), built into lib__Internal.so beside the
// program. Plain buffers: multiplayer messages wait here for Unity or for the iOS host's other half
// (IosHost.cs), which plays the match and calls RecieveMessageFromIos. iCloud data is a file in
// the folder IOS_ICLOUD_PATH (default ~/.local/share/wordgame-icloud). The Yelp check asks, as
// canOpenURL does, whether an app is registered for yelp: URLs (an x-scheme-handler/yelp entry in
// the user's ~/.config/mimeapps.list). Lines for Xcode go to standard error; _MessageFromIOS answers the last console line.
#include <errno.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>

typedef struct message
{
    struct message *next;
    int len;
    unsigned char data[];
} message;

static unsigned char *to_unity;         // the multiplayer message handed to Unity
static int to_unity_len;
static message *from_unity, *from_unity_last;  // what Unity sent, oldest first
static int matchmaking_tier;            // 0 when no matchmaking was asked for
static int leave_asked;
static unsigned char *cloud;            // the iCloud bytes last handed to Unity
static char console_last[4400] = "";

static void console(const char *line)
{
    fprintf(stderr, "Xcode: %s\n", line);
    snprintf(console_last, sizeof console_last, "%s", line);
}

// The folder is made by the iOS host's other half, which sets IOS_ICLOUD_PATH.
static void cloud_path(char *path, size_t size)
{
    const char *dir = getenv("IOS_ICLOUD_PATH");
    snprintf(path, size, "%s/icloud-save", dir != NULL ? dir : ".");
}

// ---- the functions UnityIOSBridge imports ----

void _LeaveIosMultiplayer(void)
{
    leave_asked = 1;
    console("leaving the match");
}

void *_SendMultiplayerMessageToUnity(int *len)
{
    *len = to_unity_len;
    return to_unity != NULL ? to_unity : (void *)"";
}

void _GetMultiplayerMessageFromUnity(const unsigned char *bytes, int len)
{
    message *m = malloc(sizeof(message) + (len > 0 ? len : 0));
    m->next = NULL;
    m->len = len > 0 ? len : 0;
    memcpy(m->data, bytes, m->len);
    if (from_unity_last != NULL) from_unity_last->next = m;
    else from_unity = m;
    from_unity_last = m;
}

void _StartIosMatchMaking(int tier)
{
    char line[64];
    matchmaking_tier = tier;
    snprintf(line, sizeof line, "matchmaking started, level tier %d", tier);
    console(line);
}

int isYelpInstalled(void)
{
    const char *key = "x-scheme-handler/yelp=";
    char file[4096], line[4096];
    int found = 0;
    snprintf(file, sizeof file, "%s/.config/mimeapps.list", getenv("HOME") != NULL ? getenv("HOME") : ".");
    FILE *f = fopen(file, "r");
    if (f == NULL) return 0;
    while (!found && fgets(line, sizeof line, f) != NULL)
        found = strncmp(line, key, strlen(key)) == 0 && line[strlen(key)] > ' ';
    fclose(f);
    return found;
}

void _PrintMessageFromUnity(const char *text)
{
    console(text != NULL ? text : "");
}

// The caller frees the answer (the marshaller frees a returned string).
char *_MessageFromIOS(void)
{
    return strdup(console_last);
}

void *_SentByteArrayToUnity(int *len)
{
    char path[4200], line[4300];
    free(cloud);
    cloud = NULL;
    *len = 0;
    cloud_path(path, sizeof path);
    FILE *f = fopen(path, "rb");
    if (f != NULL)
    {
        fseek(f, 0, SEEK_END);
        long size = ftell(f);
        fseek(f, 0, SEEK_SET);
        cloud = malloc(size > 0 ? size : 1);
        *len = (int)fread(cloud, 1, size, f);
        fclose(f);
    }
    else cloud = malloc(1);
    snprintf(line, sizeof line, "iCloud: %d bytes read", *len);
    console(line);
    return cloud;
}

void _GetByteArrayFromUnity(const unsigned char *bytes, int len)
{
    char path[4200], line[4300];
    cloud_path(path, sizeof path);
    FILE *f = fopen(path, "wb");
    if (f == NULL || (int)fwrite(bytes, 1, len, f) != len)
        snprintf(line, sizeof line, "iCloud: %s not written: %s", path, strerror(errno));
    else snprintf(line, sizeof line, "iCloud: %d bytes saved", len);
    if (f != NULL) fclose(f);
    console(line);
}

// ---- the iOS host's other half (IosHost.cs) ----

// Settings: the managed environment is not the process's, so the host hands them over.
void IosHost_SetSetting(const char *name, const char *value)
{
    if (value != NULL) setenv(name, value, 1);
    else unsetenv(name);
}

// A fresh start: no message waiting either way, no matchmaking asked for.
void IosHost_Reset(void)
{
    while (from_unity != NULL)
    {
        message *m = from_unity;
        from_unity = m->next;
        free(m);
    }
    from_unity_last = NULL;
    free(to_unity);
    to_unity = NULL;
    to_unity_len = 0;
    matchmaking_tier = 0;
    leave_asked = 0;
    console_last[0] = 0;
}

void IosHost_PutMessage(const unsigned char *bytes, int len)
{
    free(to_unity);
    to_unity = malloc(len > 0 ? len : 1);
    memcpy(to_unity, bytes, len);
    to_unity_len = len;
}

// The length of the oldest message Unity sent, or -1 when none is waiting.
int IosHost_NextMessageLength(void)
{
    return from_unity != NULL ? from_unity->len : -1;
}

// Copies the oldest message Unity sent (NextMessageLength bytes) and drops it.
void IosHost_TakeMessage(unsigned char *buffer)
{
    message *m = from_unity;
    if (m == NULL) return;
    from_unity = m->next;
    if (from_unity == NULL) from_unity_last = NULL;
    memcpy(buffer, m->data, m->len);
    free(m);
}

int IosHost_TakeMatchmaking(void)
{
    int tier = matchmaking_tier;
    matchmaking_tier = 0;
    return tier;
}

int IosHost_TakeLeave(void)
{
    int asked = leave_asked;
    leave_asked = 0;
    return asked;
}

void IosHost_Console(const char *line)
{
    console(line);
}
