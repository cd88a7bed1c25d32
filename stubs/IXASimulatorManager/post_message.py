#!/usr/bin/env python3
# Stands in for the management screen that drives IXASimulator (not in the repository): it posts a window message
# (16 = WM_CLOSE: quit; 32768 = 0x8000: reset; 32769 = 0x8001: re-activate Virfit) to the top-level window named
# TITLE, as PostMessage does under Mono's X11 driver: an X ClientMessage "_SWF_PostMessageAtom" carrying hwnd, msg,
# wParam, lParam, which Mono's message loop hands to the application's message filter.
# Usage: post_message.py TITLE MSG [TIMEOUT_S]   (waits up to TIMEOUT_S, default 20, for the window; exit 1 if none)
import ctypes, sys, time

x = ctypes.cdll.LoadLibrary("libX11.so.6")
W = ctypes.c_ulong
x.XOpenDisplay.restype = ctypes.c_void_p
x.XOpenDisplay.argtypes = [ctypes.c_char_p]
x.XDefaultRootWindow.restype = W
x.XDefaultRootWindow.argtypes = [ctypes.c_void_p]
x.XInternAtom.restype = W
x.XInternAtom.argtypes = [ctypes.c_void_p, ctypes.c_char_p, ctypes.c_int]
x.XQueryTree.argtypes = [ctypes.c_void_p, W, ctypes.POINTER(W), ctypes.POINTER(W),
                         ctypes.POINTER(ctypes.POINTER(W)), ctypes.POINTER(ctypes.c_uint)]
x.XFetchName.argtypes = [ctypes.c_void_p, W, ctypes.POINTER(ctypes.c_char_p)]
x.XSendEvent.argtypes = [ctypes.c_void_p, W, ctypes.c_int, ctypes.c_long, ctypes.c_void_p]
x.XFlush.argtypes = [ctypes.c_void_p]


class ClientMessage(ctypes.Structure):
    _fields_ = [("type", ctypes.c_int), ("serial", ctypes.c_ulong), ("send_event", ctypes.c_int),
                ("display", ctypes.c_void_p), ("window", W), ("message_type", W), ("format", ctypes.c_int),
                ("data", ctypes.c_long * 5), ("pad", ctypes.c_long * 12)]


def children(d, w):
    root, parent, kids, n = W(), W(), ctypes.POINTER(W)(), ctypes.c_uint()
    x.XQueryTree(d, w, ctypes.byref(root), ctypes.byref(parent), ctypes.byref(kids), ctypes.byref(n))
    return [kids[i] for i in range(n.value)]


def find(d, title):
    for w in children(d, x.XDefaultRootWindow(d)):
        name = ctypes.c_char_p()
        if x.XFetchName(d, w, ctypes.byref(name)) and name.value == title.encode():
            return w
    return None


title, msg = sys.argv[1], int(sys.argv[2])
timeout = float(sys.argv[3]) if len(sys.argv) > 3 else 20
d = x.XOpenDisplay(None)
end = time.time() + timeout
w = find(d, title)
while w is None and time.time() < end:
    time.sleep(0.2)
    w = find(d, title)
if w is None:
    sys.exit("no window named " + title)
client = children(d, w)
ev = ClientMessage(type=33, send_event=1, display=d, window=w, format=32,
                   message_type=x.XInternAtom(d, b"_SWF_PostMessageAtom", 0))
ev.data[0], ev.data[1] = client[0] if client else w, msg   # hwnd (Mono's client window), message; wParam = lParam = 0
x.XSendEvent(d, w, 0, 0, ctypes.byref(ev))
x.XFlush(d)
