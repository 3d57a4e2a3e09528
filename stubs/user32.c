/* Stand-in for Windows' user32.dll, built as libuser32.so beside the program.
 * It does on the X display what Windows does for the calls that the window makes: window
 * messages registered by name, the hotkey, and finding, naming, showing and redrawing windows.
 * A window handle is an X window; a hotkey press reaches the window as Mono's posted message. */
#include <X11/Xlib.h>
#include <X11/keysym.h>
#include <poll.h>
#include <pthread.h>
#include <stdlib.h>
#include <string.h>

#define WM_HOTKEY 0x312
#define VK_SNAPSHOT 0x2C
#define MAX_HOTKEYS 16

struct hotkey {
    Display *display;
    Window window;
    int id;
    KeyCode code;
    unsigned modifiers;
    volatile int stop;
    pthread_t thread;
};

static Display *display;
static struct hotkey *hotkeys[MAX_HOTKEYS];
static int (*previous_handler)(Display *, XErrorEvent *);
static volatile int x_error;

/* Errors on this library's connections are noted, never fatal; others go to the old handler. */
static int on_error(Display *d, XErrorEvent *e)
{
    int i, ours = d == display;
    for (i = 0; i < MAX_HOTKEYS; i++)
        if (hotkeys[i] && hotkeys[i]->display == d) ours = 1;
    if (ours) {
        x_error = e->error_code;
        return 0;
    }
    return previous_handler ? previous_handler(d, e) : 0;
}

static Display *open_display(void)
{
    if (!display) {
        previous_handler = XSetErrorHandler(on_error);
        display = XOpenDisplay(NULL);
    }
    return display;
}

/* The same name gives the same number in every process on the display. */
int RegisterWindowMessage(const char *name)
{
    if (!open_display()) return 0;
    return 0xC000 + (int)(XInternAtom(display, name, False) % 0x4000);
}

/* Posts WM_HOTKEY to the window at each press of the grabbed key. */
static void *listen_hotkey(void *arg)
{
    struct hotkey *key = arg;
    Atom post = XInternAtom(key->display, "_SWF_PostMessageAtom", False);
    struct pollfd fd = { ConnectionNumber(key->display), POLLIN, 0 };
    XEvent event;
    while (!key->stop) {
        poll(&fd, 1, 100);
        while (XPending(key->display)) {
            XNextEvent(key->display, &event);
            if (event.type != KeyPress || event.xkey.keycode != key->code) continue;
            memset(&event, 0, sizeof event);
            event.xclient.type = ClientMessage;
            event.xclient.window = key->window;
            event.xclient.message_type = post;
            event.xclient.format = 32;
            event.xclient.data.l[0] = key->window;
            event.xclient.data.l[1] = WM_HOTKEY;
            event.xclient.data.l[2] = key->id;
            XSendEvent(key->display, key->window, False, NoEventMask, &event);
            XFlush(key->display);
        }
    }
    XUngrabKey(key->display, key->code, key->modifiers, DefaultRootWindow(key->display));
    XSync(key->display, False);
    return NULL;
}

int RegisterHotKey(Window window, int id, int modifiers, int vk)
{
    struct hotkey *key;
    int slot;
    unsigned mask = (modifiers & 1 ? Mod1Mask : 0) | (modifiers & 2 ? ControlMask : 0) |
                    (modifiers & 4 ? ShiftMask : 0) | (modifiers & 8 ? Mod4Mask : 0);
    if (vk != VK_SNAPSHOT || !open_display()) return 0;
    for (slot = 0; slot < MAX_HOTKEYS && hotkeys[slot]; slot++) {}
    if (slot == MAX_HOTKEYS) return 0;
    key = calloc(1, sizeof *key);
    key->display = XOpenDisplay(NULL);
    if (!key->display) {
        free(key);
        return 0;
    }
    key->window = window;
    key->id = id;
    key->modifiers = mask;
    key->code = XKeysymToKeycode(key->display, XK_Print);
    hotkeys[slot] = key;
    x_error = 0;
    XGrabKey(key->display, key->code, mask, DefaultRootWindow(key->display), False, GrabModeAsync, GrabModeAsync);
    XSync(key->display, False);
    /* Another client holds the key. */
    if (x_error) {
        hotkeys[slot] = NULL;
        XCloseDisplay(key->display);
        free(key);
        return 0;
    }
    pthread_create(&key->thread, NULL, listen_hotkey, key);
    return 1;
}

int UnregisterHotKey(Window window, int id)
{
    int slot;
    for (slot = 0; slot < MAX_HOTKEYS; slot++) {
        struct hotkey *key = hotkeys[slot];
        if (!key || key->window != window || key->id != id) continue;
        key->stop = 1;
        pthread_join(key->thread, NULL);
        hotkeys[slot] = NULL;
        XCloseDisplay(key->display);
        free(key);
        return 1;
    }
    return 0;
}

/* The window with the input focus. */
Window GetForegroundWindow(void)
{
    Window focus = None;
    int revert;
    if (!open_display()) return None;
    XGetInputFocus(display, &focus, &revert);
    return focus == PointerRoot ? None : focus;
}

/* 0 at a top-level window, whose parent is the root. */
int GetParent(int window)
{
    Window root = None, parent = None, *children = NULL;
    unsigned count;
    if (!open_display() || !XQueryTree(display, window, &root, &parent, &children, &count)) return 0;
    if (children) XFree(children);
    return parent == root ? 0 : (int)parent;
}

int GetWindowText(Window window, char *text, int size)
{
    char *name = NULL;
    int length = 0;
    if (size <= 0 || !open_display()) return 0;
    text[0] = 0;
    if (XFetchName(display, window, &name) && name) {
        strncpy(text, name, size - 1);
        text[size - 1] = 0;
        length = strlen(text);
        XFree(name);
    }
    XSync(display, False);
    return length;
}

static void raise_window(Window window, int focus)
{
    XMapRaised(display, window);
    if (focus) XSetInputFocus(display, window, RevertToParent, CurrentTime);
    XSync(display, False);
}

Window SetActiveWindow(Window window)
{
    Window previous = GetForegroundWindow();
    if (!display || !window) return None;
    XSetInputFocus(display, window, RevertToParent, CurrentTime);
    XSync(display, False);
    return previous;
}

int ShowWindow(Window window, int command)
{
    if (!window || !open_display()) return 0;
    if (command == 0) {
        XUnmapWindow(display, window);
        XSync(display, False);
    } else
        raise_window(window, 0);
    return 1;
}

void SwitchToThisWindow(Window window, int alt_tab)
{
    if (window && open_display()) raise_window(window, 1);
}

/* Searches the window tree, depth first, for a window with the name. */
static Window find_named(Window window, const char *title)
{
    Window root, parent, *children = NULL, found = None;
    unsigned count, i;
    char *name = NULL;
    if (XFetchName(display, window, &name) && name) {
        if (!strcmp(name, title)) found = window;
        XFree(name);
    }
    if (!found && XQueryTree(display, window, &root, &parent, &children, &count))
        for (i = 0; i < count && !found; i++) found = find_named(children[i], title);
    if (children) XFree(children);
    return found;
}

Window FindWindow(const char *class_name, const char *title)
{
    Window found;
    if (!title || !open_display()) return None;
    found = find_named(DefaultRootWindow(display), title);
    XSync(display, False);
    return found;
}

/* Repaints through exposures: of the window and, when asked, of all its children. */
static void expose(Window window, int all)
{
    Window root, parent, *children = NULL;
    unsigned count, i;
    XClearArea(display, window, 0, 0, 0, 0, True);
    if (all && XQueryTree(display, window, &root, &parent, &children, &count))
        for (i = 0; i < count; i++) expose(children[i], all);
    if (children) XFree(children);
}

int RedrawWindow(Window window, void *rect, void *region, unsigned flags)
{
    if (!window || !open_display()) return 0;
    expose(window, flags & 0x80);
    XSync(display, False);
    return 1;
}
