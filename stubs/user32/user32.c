/* Stand-in for the Windows user32.dll, over X11: only the functions the project imports. A window
 * handle is an X window id. SendMessage and SystemParametersInfo have no X counterpart: they print
 * what was asked on stderr. X errors are ignored. */
#include <X11/Xlib.h>
#include <X11/Xutil.h>
#include <stdint.h>
#include <stdio.h>
#include <string.h>

#define SWP_NOSIZE 1
#define SWP_NOMOVE 2
#define HWND_TOPMOST ((intptr_t)-1)
#define WM_SETTEXT 0x000C
#define KEYEVENTF_KEYUP 2

typedef int (*EnumWindowsProc)(intptr_t hwnd, intptr_t lparam);

static unsigned char keys[256];

static int ignore_error(Display *d, XErrorEvent *e) { return 0; }

/* The handler is set on every call, as other X code in the process may set its own. */
static Display *display(void)
{
    static Display *d;
    if (!d)
        d = XOpenDisplay(NULL);
    XSetErrorHandler(ignore_error);
    return d;
}

int EnumWindows(EnumWindowsProc callback, intptr_t lparam)
{
    Display *d = display();
    Window root, parent, *children;
    unsigned int n, i;
    if (!d || !XQueryTree(d, DefaultRootWindow(d), &root, &parent, &children, &n))
        return 0;
    for (i = 0; i < n && callback(children[i], lparam); i++)
        ;
    if (children)
        XFree(children);
    return 1;
}

int GetWindowText(intptr_t hwnd, char *text, int count)
{
    char *name = NULL;
    text[0] = 0;
    if (!display() || !XFetchName(display(), hwnd, &name) || !name)
        return 0;
    snprintf(text, count, "%s", name);
    XFree(name);
    return strlen(text);
}

static int matches(Window w, const char *class_name, const char *name)
{
    XClassHint hint = {0};
    char *title = NULL;
    int ok = 1;
    if (class_name) {
        ok = XGetClassHint(display(), w, &hint) && hint.res_class && !strcmp(hint.res_class, class_name);
        if (hint.res_name) XFree(hint.res_name);
        if (hint.res_class) XFree(hint.res_class);
    }
    if (ok && name) {
        ok = XFetchName(display(), w, &title) && title && !strcmp(title, name);
        if (title) XFree(title);
    }
    return ok;
}

/* The first child of parent (the root when 0) after child_after that has that class and name; a null
 * class or name matches any. */
intptr_t FindWindowEx(intptr_t parent, intptr_t child_after, const char *class_name, const char *name)
{
    Display *d = display();
    Window root, up, *children, found = 0;
    unsigned int n, i = 0;
    if (!d || !XQueryTree(d, parent ? parent : DefaultRootWindow(d), &root, &up, &children, &n))
        return 0;
    if (child_after)
        while (i < n && children[i++] != child_after)
            ;
    for (; i < n && !found; i++)
        if (matches(children[i], class_name, name))
            found = children[i];
    if (children)
        XFree(children);
    return found;
}

intptr_t FindWindow(const char *class_name, const char *name)
{
    return FindWindowEx(0, 0, class_name, name);
}

intptr_t GetActiveWindow(void)
{
    Window focus = 0;
    int revert;
    if (display())
        XGetInputFocus(display(), &focus, &revert);
    return focus;
}

int SetWindowPos(intptr_t hwnd, intptr_t insert_after, int x, int y, int cx, int cy, unsigned int flags)
{
    Display *d = display();
    if (!d)
        return 0;
    if (!(flags & SWP_NOMOVE))
        XMoveWindow(d, hwnd, x, y);
    if (!(flags & SWP_NOSIZE) && cx > 0 && cy > 0)
        XResizeWindow(d, hwnd, cx, cy);
    if (insert_after == HWND_TOPMOST)
        XRaiseWindow(d, hwnd);
    XSync(d, False);
    return 1;
}

int ShowWindow(intptr_t hwnd, int show)
{
    Display *d = display();
    if (!d)
        return 0;
    if (show)
        XMapWindow(d, hwnd);
    else
        XUnmapWindow(d, hwnd);
    XSync(d, False);
    return 1;
}

intptr_t SendMessage(intptr_t hwnd, int msg, intptr_t wparam, intptr_t lparam)
{
    if (msg == WM_SETTEXT)
        fprintf(stderr, "SendMessage window 0x%lx WM_SETTEXT \"%s\"\n", (long)hwnd, (const char *)lparam);
    else
        fprintf(stderr, "SendMessage window 0x%lx message 0x%x wParam %ld\n", (long)hwnd, msg, (long)wparam);
    return 0;
}

int SystemParametersInfo(unsigned int action, unsigned int param, const char *value, unsigned int flags)
{
    fprintf(stderr, "SystemParametersInfo action 0x%x value \"%s\"\n", action, value);
    return 1;
}

short GetAsyncKeyState(int key)
{
    return keys[key & 255] ? (short)0x8000 : 0;
}

void keybd_event(unsigned char key, unsigned char scan, unsigned int flags, uintptr_t extra)
{
    keys[key] = !(flags & KEYEVENTF_KEYUP);
}
