#!/usr/bin/env bash
# Stops what ./start.sh started: the PIDs listed in .run/pids (nginx, the FastCGI server, the stand-in).
set -euo pipefail
RUN="$(cd "$(dirname "$0")" && pwd)/.run"
[ -f "$RUN/pids" ] || { echo "Nothing to stop ($RUN/pids not found)."; exit 0; }
mapfile -t entries < <(tac "$RUN/pids")
for entry in "${entries[@]}"; do
  pid="${entry%% *}"; name="${entry#* }"
  # Only a process that is still the one started (mono or nginx) is signalled.
  if grep -qaE 'mono|nginx' "/proc/$pid/cmdline" 2>/dev/null; then
    kill "$pid" 2>/dev/null && echo "Stopped $name ($pid)"
  fi
done
for entry in "${entries[@]}"; do
  pid="${entry%% *}"
  for _ in $(seq 50); do kill -0 "$pid" 2>/dev/null || break; sleep 0.1; done
done
rm -f "$RUN/pids" "$RUN/fcgi.sock"
