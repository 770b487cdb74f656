#!/usr/bin/env bash
# Starts the local DynamoDB server (server.js) on 127.0.0.1, runs the given command, then stops the server.
set -u
here=$(cd "$(dirname "$0")" && pwd)
[ -d "$here/node_modules" ] || (cd "$here" && npm install --no-audit --no-fund >&2)
log=$(mktemp)
node "$here/server.js" >"$log" 2>&1 &
server=$!
trap 'kill $server 2>/dev/null; wait $server 2>/dev/null; rm -f "$log"' EXIT
for _ in $(seq 1 100); do
  grep -q "ready" "$log" && break
  kill -0 $server 2>/dev/null || { cat "$log" >&2; exit 1; }
  sleep 0.2
done
"$@"
