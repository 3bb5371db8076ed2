#!/usr/bin/env bash
# Builds the game, starts the game server stand-in, then the game (host/) pointed at it, and stops
# the server when the game ends.
#   bash run.sh                 a new user signs in, creates a role and enters the main city
#   bash run.sh ARGS...         host's own options instead: --user NAME, --until-main-city, --frames N
#   bash run.sh --level N ...   the server stand-in's new roles start at level N (the rest goes to host)
# GAME_DATA_DIR chooses the device's data folder (default data/run, emptied first: a new install);
# BUILD_ROOT builds into another folder (dotnet build -p:BuildRoot=...).
set -euo pipefail
cd "$(dirname "$0")"

TCP_PORT=17255
HTTP_PORT=17280

if [ -n "${BUILD_ROOT:-}" ]; then
    BUILD_ARGS=(-p:BuildRoot="$BUILD_ROOT")
    BIN="$BUILD_ROOT/bin"
else
    BUILD_ARGS=()
    BIN=""
fi
echo "[run] building"
dotnet build host/Host.csproj -nologo -v:q -clp:NoSummary "${BUILD_ARGS[@]}"
dotnet build stubs/GameServer/GameServer.csproj -nologo -v:q -clp:NoSummary "${BUILD_ARGS[@]}"
if [ -n "$BIN" ]; then
    HOST_DLL="$BIN/Host/Debug/net10.0/Host.dll"
    SERVER_DLL="$BIN/GameServer/Debug/net10.0/GameServer.dll"
else
    HOST_DLL="host/bin/Debug/net10.0/Host.dll"
    SERVER_DLL="stubs/GameServer/bin/Debug/net10.0/GameServer.dll"
fi

if [ -z "${GAME_DATA_DIR:-}" ]; then
    GAME_DATA_DIR="$PWD/data/run"
    rm -rf "$GAME_DATA_DIR"
fi
mkdir -p "$GAME_DATA_DIR"
export GAME_DATA_DIR

# --level N is the server stand-in's; the other arguments are host's
SERVER_ARGS=()
HOST_ARGS=()
while [ $# -gt 0 ]; do
    if [ "$1" = "--level" ] && [ $# -ge 2 ]; then
        SERVER_ARGS+=(--level "$2")
        shift 2
    else
        HOST_ARGS+=("$1")
        shift
    fi
done
set -- "${HOST_ARGS[@]}"

echo "[run] starting the game server stand-in"
dotnet "$SERVER_DLL" --tcp "$TCP_PORT" --http "$HTTP_PORT" "${SERVER_ARGS[@]}" &
SERVER_PID=$!
trap 'kill "$SERVER_PID" 2>/dev/null || true; wait "$SERVER_PID" 2>/dev/null || true' EXIT

# Listening on 127.0.0.1:port (without connecting, which the server would log as a client).
listening() {
    grep -q "^ *[0-9]*: 0100007F:$(printf '%04X' "$1") 00000000:0000 0A" /proc/net/tcp
}
for i in $(seq 1 100); do
    if listening "$TCP_PORT" && listening "$HTTP_PORT"; then
        break
    fi
    if ! kill -0 "$SERVER_PID" 2>/dev/null; then
        echo "[run] the game server stand-in did not start" >&2
        exit 1
    fi
    sleep 0.1
done

if [ $# -eq 0 ]; then
    set -- --user "李逍遥" --until-main-city
fi
echo "[run] starting the game: $*"
set +e
http_proxy="http://127.0.0.1:$HTTP_PORT" dotnet "$HOST_DLL" "$@"
STATUS=$?
set -e
echo "[run] the game ended (exit code $STATUS)"
exit "$STATUS"
