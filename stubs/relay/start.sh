#!/bin/sh
# Stand-in for the MotProtect relay (device), written for this project: builds the solution and
# the preload shim, puts the relay stand-in behind a pty at LINK and starts MotProtect against it.
# Usage: stubs/relay/start.sh [SERIAL] [LINK] [CLOCK_OFFSET_SECONDS]   (comPort must name LINK)
ROOT=$(cd "$(dirname "$0")/../.." && pwd)
LINK=${2:-/tmp/motprotect-tty}
cd "$ROOT" && dotnet build MotProtect.slnx >/dev/null || exit 1
gcc -shared -fPIC -o stubs/relay/modemlines.so stubs/relay/modemlines.c -ldl || exit 1
socat PTY,link="$LINK",raw,echo=0 EXEC:"mono $ROOT/stubs/relay/bin/Debug/net48/Relay.exe ${1:-ABC123} ${3:-0}" &
RELAY=$!
trap 'kill $RELAY' EXIT
while [ ! -e "$LINK" ]; do sleep 0.1; done
cd MotProtect/bin/Debug/net48 || exit 1
MONO_IOMAP=all LD_PRELOAD="$ROOT/stubs/relay/modemlines.so" setsid mono MotProtect.exe &
# A restart of MotProtect (Options, Connection options) is a new process in the same process
# group: the relay stays up until no process of that group runs any more.
wait $!
while pgrep -g $! -r R,S,D,T >/dev/null; do sleep 1; done
