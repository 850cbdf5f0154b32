#!/usr/bin/env bash
# Starts NumaView: ./start.sh [INSTRUMENT|REMOTE|BOTH]   (default INSTRUMENT; BOTH = the instrument and a remote HMI on it)
# It builds the program and the NullDriver stand-in, lays out the run folder bin/Debug/net48 (Instruments/, Configuration/
# tags.xml, Local/), and runs in a private network namespace whose only interface is loopback, so that the tag and
# system-log multicasts stay on this machine. Needs root (or unshare rights), mono, and an X display (xvfb-run if none).
set -euo pipefail
cd "$(dirname "$0")"
mode=${1:-INSTRUMENT}
dotnet build stubs/NullDriver/NullDriver.csproj -v q -nologo >/dev/null
run=bin/Debug/net48
mkdir -p "$run/Instruments" "$run/Configuration"
cp stubs/NullDriver/bin/Cylavel.Instruments.NullDriver.dll "$run/Instruments/"
[ -f "$run/Configuration/tags.xml" ] || cp stubs/NullDriver/tags.xml "$run/Configuration/"
case "$mode" in
    BOTH) cmd='mono NumaView.exe INSTRUMENT & sleep 8; mono NumaView.exe REMOTE; wait' ;;
    *) cmd="exec mono NumaView.exe $mode" ;;
esac
x=(); [ -n "${DISPLAY:-}" ] || x=(xvfb-run -a -s "-screen 0 1024x768x24")
cd "$run"
exec unshare -n "${x[@]}" sh -c "ip link set lo up && ip link set lo multicast on && ip route add 224.0.0.0/4 dev lo && $cmd"
