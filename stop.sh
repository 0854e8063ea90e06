#!/usr/bin/env bash
# Stops what ./start.sh started, by the PIDs listed in .run/pids: first start.sh itself (it then stops
# nginx, the FastCGI server and the stand-in), then any of those still running.
set -euo pipefail
RUN="$(cd "$(dirname "$0")" && pwd)/.run"
[ -f "$RUN/pids" ] || { echo "Nothing to stop ($RUN/pids not found)."; exit 0; }
mapfile -t entries < <(cat "$RUN/pids")

# Only a process that is still the one started (start.sh, mono or nginx) is signalled.
ours() { grep -qaE "$2" "/proc/$1/cmdline" 2>/dev/null; }
gone() { for _ in $(seq 100); do kill -0 "$1" 2>/dev/null || return 0; sleep 0.1; done; return 1; }

for ((i=0; i<${#entries[@]}; i++)); do
  pid="${entries[$i]%% *}"; name="${entries[$i]#* }"
  [ "$name" = start.sh ] || continue
  if ours "$pid" 'start\.sh'; then kill "$pid" 2>/dev/null || true; gone "$pid" || true; fi
done
for ((i=${#entries[@]}-1; i>=0; i--)); do
  pid="${entries[$i]%% *}"; name="${entries[$i]#* }"
  [ "$name" != start.sh ] || continue
  if ours "$pid" 'mono|nginx'; then kill "$pid" 2>/dev/null || true; gone "$pid" || kill -9 "$pid" 2>/dev/null || true; fi
done
rm -f "$RUN/pids" "$RUN/fcgi.sock"
echo "Back end stopped."
