#!/usr/bin/env bash
# Starts Back end on this machine: builds if needed, starts the server stand-in (stubs/RcardServer),
# then the web app 008_WebAppELS (fastcgi-mono-server4 behind nginx on 127.0.0.1:$PORT), waits until
# GET /api/getversion answers 200 and prints the URL. Ctrl-C, or ./stop.sh from another shell, ends
# what it started (by PID). Runtime files go to .run/.
#
# Settings (environment): PORT (web port, default 8080), SERVER_PORT (port the stand-in listens on,
# default 8090, as in 008_WebAppELS/App_Data/rcoservers.xml; given to the stand-in as its first
# argument; the web app reaches it only when rcoservers.xml names the same port), SERVER_EXE (the
# stand-in program, default stubs/RcardServer/bin/RcardServer.exe),
# START_TIMEOUT (seconds to wait for each part, default 60).
set -euo pipefail

ROOT="$(cd "$(dirname "$0")" && pwd)"
PORT="${PORT:-8080}"
SERVER_PORT="${SERVER_PORT:-8090}"
START_TIMEOUT="${START_TIMEOUT:-60}"
RUN="$ROOT/.run"
SITE="$ROOT/008_WebAppELS"
SERVER_PROJECT="$ROOT/stubs/RcardServer/RcardServer.csproj"

find_server_exe() {
  ls "$ROOT"/stubs/RcardServer/bin/RcardServer.exe "$ROOT"/stubs/RcardServer/bin/*/RcardServer.exe \
     "$ROOT"/stubs/RcardServer/bin/*/*/RcardServer.exe 2>/dev/null | head -1 || true
}

port_open() { (exec 3<>"/dev/tcp/127.0.0.1/$1") 2>/dev/null; }

# Build when an output is missing or a source is newer than it.
needs_build() {
  local out="$1"
  [ -f "$out" ] || return 0
  [ -n "$(find "$ROOT" \( -name bin -o -name obj -o -name .run -o -name .git \) -prune -o \
          \( -name '*.cs' -o -name '*.csproj' -o -name '*.props' -o -path '*/App_Data/*' \) -newer "$out" -print -quit)" ]
}

mkdir -p "$RUN"
if [ -f "$RUN/pids" ]; then
  echo "Back end seems to be running already (see $RUN/pids); run ./stop.sh first." >&2
  exit 1
fi

# A build leaves a stamp in bin/ (an up-to-date build does not rewrite its outputs).
if needs_build "$SITE/bin/.build-stamp" || [ ! -f "$SITE/bin/WebAppELS.dll" ]; then
  echo "Building 008_WebAppELS ..."
  dotnet build "$SITE/WebAppELS.csproj" -nologo -v q -clp:ErrorsOnly
  touch "$SITE/bin/.build-stamp"
fi
SERVER_EXE="${SERVER_EXE:-$(find_server_exe)}"
if [ -f "$SERVER_PROJECT" ] && { [ -z "$SERVER_EXE" ] || needs_build "$(dirname "$SERVER_PROJECT")/bin/.build-stamp"; }; then
  echo "Building the server stand-in ..."
  dotnet build "$SERVER_PROJECT" -nologo -v q -clp:ErrorsOnly
  touch "$(dirname "$SERVER_PROJECT")/bin/.build-stamp"
  SERVER_EXE="${SERVER_EXE:-$(find_server_exe)}"
fi
[ -n "$SERVER_EXE" ] && [ -f "$SERVER_EXE" ] || { echo "Server stand-in not found (set SERVER_EXE)." >&2; exit 1; }

for p in "$PORT" "$SERVER_PORT"; do
  if port_open "$p"; then echo "Port $p on 127.0.0.1 is in use." >&2; exit 1; fi
done

PIDS=()
echo "$$ start.sh" > "$RUN/pids"
stop_all() {
  trap - INT TERM EXIT
  local i
  for ((i=${#PIDS[@]}-1; i>=0; i--)); do
    kill "${PIDS[$i]}" 2>/dev/null || true
  done
  for i in "${PIDS[@]}"; do
    for _ in $(seq 50); do kill -0 "$i" 2>/dev/null || break; sleep 0.1; done
    kill -9 "$i" 2>/dev/null || true
  done
  rm -f "$RUN/pids" "$RUN/fcgi.sock"
}
trap 'stop_all; exit 130' INT TERM
trap 'stop_all' EXIT

started() { PIDS+=("$1"); echo "$1 $2" >> "$RUN/pids"; }

wait_for() { # what, test command...
  local what="$1"; shift
  for _ in $(seq $((START_TIMEOUT * 5))); do
    if "$@"; then return 0; fi
    sleep 0.2
  done
  echo "$what did not come up within ${START_TIMEOUT}s; see the logs in $RUN." >&2
  exit 1
}

# 1. The server stand-in (its folder is its working directory, for the seed file beside it).
( cd "$(dirname "$SERVER_EXE")" && exec mono "$SERVER_EXE" "$SERVER_PORT" ) > "$RUN/server.log" 2>&1 &
started $! server
wait_for "The server stand-in (port $SERVER_PORT)" port_open "$SERVER_PORT"

# 2. The web app under Mono's FastCGI server, on a unix socket nginx can reach (mode 666).
rm -f "$RUN/fcgi.sock"
fastcgi-mono-server4 --applications=/:"$SITE" --socket=unix://666@localhost"$RUN/fcgi.sock" \
  --logfile="$RUN/fcgi.log" > "$RUN/fcgi.out" 2>&1 &
started $! fastcgi

# 3. nginx in front of it on 127.0.0.1:$PORT.
mkdir -p "$RUN/tmp"
chmod 777 "$RUN/tmp"
cat > "$RUN/nginx.conf" <<EOF
daemon off;
worker_processes 1;
pid $RUN/nginx.pid;
error_log $RUN/nginx-error.log;
events { worker_connections 256; }
http {
  access_log $RUN/nginx-access.log;
  client_body_temp_path $RUN/tmp/body;
  proxy_temp_path $RUN/tmp/proxy;
  fastcgi_temp_path $RUN/tmp/fastcgi;
  uwsgi_temp_path $RUN/tmp/uwsgi;
  scgi_temp_path $RUN/tmp/scgi;
  client_max_body_size 50m;
  map \$content_length \$content_length_or_0 { "" 0; default \$content_length; }
  server {
    listen 127.0.0.1:$PORT;
    root $SITE;
    location ~ ^/(bin|obj|src|App_\w+)(/|\$) { return 404; }
    location / {
      include /etc/nginx/fastcgi_params;
      fastcgi_param PATH_INFO "";
      fastcgi_param CONTENT_LENGTH \$content_length_or_0;
      fastcgi_param SCRIPT_FILENAME \$document_root\$fastcgi_script_name;
      fastcgi_pass unix:$RUN/fcgi.sock;
    }
  }
}
EOF
nginx -p "$RUN" -c "$RUN/nginx.conf" -e "$RUN/nginx-error.log" &
started $! nginx

# nginx answers 502 until Mono is ready.
version_ok() { [ "$(curl -s -o /dev/null -w '%{http_code}' "http://127.0.0.1:$PORT/api/getversion")" = 200 ]; }
wait_for "The web app (http://127.0.0.1:$PORT)" version_ok

echo "Back end is up: http://127.0.0.1:$PORT/api/  (e.g. http://127.0.0.1:$PORT/api/system)"
echo "Ctrl-C or ./stop.sh stops it."
trap 'echo "Stopping."; stop_all; exit 0' INT TERM
wait -n "${PIDS[@]}" || true
echo "A part of Back end ended (see the logs in $RUN); stopping the rest." >&2
exit 1
