/*
 * user32.c - a plain stand-in, for Linux, for the Windows desktop functions of user32.dll that
 * Curtain.Framework declares in src/Windows/Win32.cs. The Windows desktop is a host program
 * and is not rebuilt: this stand-in has no windows of its own, so the searches find none and
 * the calls on a window do nothing. MapVirtualKey does the real work for MAPVK_VK_TO_CHAR.
 * The build compiles it into libuser32.so beside Curtain.Framework.dll, where Mono finds it
 * for DllImport("user32.dll").
 */
#include <stddef.h>

void *FindWindow(const char *className, const char *windowName)
{
    (void)className;
    (void)windowName;
    return NULL;
}

void *FindWindowEx(void *parent, void *childAfter, const char *className, const char *windowName)
{
    (void)parent;
    (void)childAfter;
    (void)className;
    (void)windowName;
    return NULL;
}

void *GetWindow(void *window, int command)
{
    (void)window;
    (void)command;
    return NULL;
}

void *GetForegroundWindow(void)
{
    return NULL;
}

void *GetWindowDC(void *window)
{
    (void)window;
    return NULL;
}

int IsIconic(void *window)
{
    (void)window;
    return 0;
}

int IsWindowVisible(void *window)
{
    (void)window;
    return 0;
}

int ShowWindowAsync(void *window, int show)
{
    (void)window;
    (void)show;
    return 1;
}

int SetForegroundWindow(void *window)
{
    (void)window;
    return 1;
}

int MessageBeep(unsigned int type)
{
    (void)type;
    return 1;
}

int ReleaseDC(void *window, void *dc)
{
    (void)window;
    (void)dc;
    return 0;
}

void *SendMessage(void *window, int message, int wParam, int lParam)
{
    (void)window;
    (void)message;
    (void)wParam;
    (void)lParam;
    return NULL;
}

/* MAPVK_VK_TO_CHAR (2): the unshifted character of a virtual key on a US keyboard, else 0. */
unsigned int MapVirtualKey(unsigned int code, unsigned int mapType)
{
    static const char punctuation[][2] =
    {
        { (char)0xBA, ';' }, { (char)0xBB, '=' }, { (char)0xBC, ',' }, { (char)0xBD, '-' },
        { (char)0xBE, '.' }, { (char)0xBF, '/' }, { (char)0xC0, '`' }, { (char)0xDB, '[' },
        { (char)0xDC, '\\' }, { (char)0xDD, ']' }, { (char)0xDE, '\'' }
    };
    size_t i;
    if (mapType != 2)
    {
        return 0;
    }
    if ((code >= 'A' && code <= 'Z') || (code >= '0' && code <= '9') || code == ' ')
    {
        return code;
    }
    if (code >= 0x60 && code <= 0x69)
    {
        return '0' + (code - 0x60);
    }
    for (i = 0; i < sizeof(punctuation) / sizeof(punctuation[0]); i++)
    {
        if (code == (unsigned char)punctuation[i][0])
        {
            return (unsigned int)punctuation[i][1];
        }
    }
    return 0;
}
