#!/bin/sh
# Starts a program of the project under Mono with the stand-ins it needs:
#   stubs/run.sh dcon [/autoconfig]   DCON Utility, with the module emulator and platform library
#   stubs/run.sh notepad              INotepad, with the stand-in printer
#   stubs/run.sh xpac                 the XPacNET example, with the module emulator and SDK stand-in
# Builds first when the program is not built, and the native stand-ins; starts Xvfb when DISPLAY
# is unset.
set -e
root=$(cd "$(dirname "$0")/.." && pwd)
case "$1" in
  dcon) proj=001_DCONUtility/DCONUtility.csproj; exe=DCONUtility.exe ;;
  notepad) proj=003_SmartDeviceProject2/src/SmartDeviceProject2/SmartDeviceProject2.csproj; exe=INotepad.exe ;;
  xpac) proj=003_SmartDeviceProject2/src/XPacExample/XPacExample.csproj; exe=XPacExample.exe ;;
  *) sed -n '2,6p' "$0"; exit 2 ;;
esac
shift
bin=$root/$(dirname $proj)/bin/Debug/net48
[ -f "$bin/$exe" ] || dotnet build -nologo -v q "$root/$proj"
make -s -C "$root/stubs/native"
cd "$bin"
pids=
if [ "$exe" != INotepad.exe ]; then
  python3 "$root/stubs/modemu.py" "$root/stubs/modules.txt" "$bin" & pids="$!"
  sleep 1
fi
if [ -z "$DISPLAY" ] && [ "$exe" != XPacExample.exe ]; then
  Xvfb :97 -screen 0 1024x768x24 >/dev/null 2>&1 & pids="$pids $!"
  export DISPLAY=:97
  sleep 1
fi
[ "$exe" = INotepad.exe ] && export CEPRINTER="${CEPRINTER-$bin/printer-output.txt}"
trap 'kill $pids 2>/dev/null' EXIT INT TERM
export LD_PRELOAD="$root/stubs/native/libptyioctl.so" LD_LIBRARY_PATH="$root/stubs/native" MONO_IOMAP=all
mono "$exe" "$@"
