#!/bin/sh
# Stand-in for the MotProtect relay (device), written for this project: puts the built relay
# behind a pty so the app's serial code can open LINK. Builds nothing.
# Usage: stubs/relay/start.sh [RELAY_EXE] [LINK] [SERIAL]   (foreground; add & to background)
# Open LINK with LD_PRELOAD=.../stubs/relay/modemlines.so so Mono's SerialPort accepts the pty.
ROOT=$(cd "$(dirname "$0")/../.." && pwd)
EXE=${1:-$ROOT/stubs/relay/bin/Debug/net48/Relay.exe}
exec socat PTY,link="${2:-/tmp/motprotect-tty}",raw,echo=0 EXEC:"mono $EXE ${3:-ABC123}"
