#!/bin/sh
# Stand-in for the Windows desktop: run it once before the program or the tests start. It builds
# libuser32.so (user32.dll's SystemParametersInfo, from user32.c) beside itself and creates the two
# HKCU keys that Windows always has, Control Panel\Desktop and
# Software\Microsoft\Windows\CurrentVersion\Run, in Mono's registry. Put this folder on
# LD_LIBRARY_PATH when starting the program.
set -e
stubs=$(cd "$(dirname "$0")" && pwd)
gcc -shared -fPIC -o "$stubs/libuser32.so" "$stubs/user32.c"
reg="${HOME}/.mono/registry/CurrentUser"
mkdir -p "$reg/control panel/desktop" "$reg/software/microsoft/windows/currentversion/run"
