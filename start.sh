#!/usr/bin/env bash
# Builds, then starts EvtaDex.exe with the serial stand-in preloaded into mono and two simulated
# devices on COM3: a transmitter (model 19) at address 1 and the programmable controller
# (model 30) at address 2, both at 9600 baud, even parity. Without a display it runs under xvfb-run.
set -euo pipefail
cd "$(dirname "$0")"
bash build.sh
export EVTADEX_SIM_DEVICES="${EVTADEX_SIM_DEVICES:-COM3:1:19:9600:E;COM3:2:30:9600:E}"
run=(env LD_PRELOAD="$PWD/stubs/kernel32/bin/libkernel32.so" mono EvtaDex/bin/Debug/net48/EvtaDex.exe)
if [ -n "${DISPLAY:-}" ]; then "${run[@]}"; else xvfb-run -a "${run[@]}"; fi
