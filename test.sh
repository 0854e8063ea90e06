#!/usr/bin/env bash
# Builds the solution and runs every test project under Mono; ends with the plain line "P passed, F failed".
set -euo pipefail
cd "$(dirname "$0")"
export MONO_IOMAP=all
dotnet build BackEnd.sln -nologo -v q -clp:ErrorsOnly
runner=$(ls -d "${NUGET_PACKAGES:-$HOME/.nuget/packages}"/xunit.runner.console/2.9.3/tools/net472/xunit.console.exe)
passed=0; failed=0; rc=0
for dll in tests/*/bin/*.Tests.dll; do
  # The runner is ended once it has printed its summary: the web app's per-request WCF channels are closed by
  # finalizers, and Mono's client Close() waits a minute each, which would hold the process open long after the run.
  # A run still without its summary after 20 minutes has hung: it is ended and counts as failed.
  log=$(mktemp); deadline=$((SECONDS + 1200))
  mono "$runner" "$dll" -noappdomain -parallel none > "$log" 2>&1 & pid=$!
  while kill -0 "$pid" 2>/dev/null && ! grep -q 'Total: [0-9]*, Errors' "$log" && [ "$SECONDS" -lt "$deadline" ]; do sleep 1; done
  sleep 1; kill -9 "$pid" 2>/dev/null || true; wait "$pid" 2>/dev/null || true
  out=$(cat "$log"); rm -f "$log"
  echo "$out"
  line=$(echo "$out" | grep -E 'Total: [0-9]+, Errors: [0-9]+, Failed: [0-9]+, Skipped: [0-9]+' | tail -1)
  [ -n "$line" ] || { echo "no summary from $dll"; rc=1; continue; }
  t=$(echo "$line" | sed -E 's/.*Total: ([0-9]+).*/\1/'); e=$(echo "$line" | sed -E 's/.*Errors: ([0-9]+).*/\1/')
  f=$(echo "$line" | sed -E 's/.*Failed: ([0-9]+).*/\1/'); s=$(echo "$line" | sed -E 's/.*Skipped: ([0-9]+).*/\1/')
  passed=$((passed + t - f - s)); failed=$((failed + f + e))
done
echo "$passed passed, $failed failed"
[ "$failed" -eq 0 ] && [ "$rc" -eq 0 ]
