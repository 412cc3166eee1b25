#!/usr/bin/env bash
# The one start command: builds the server stand-in and the player, starts the servers in the background, waits
# until their ports answer, runs the player with this terminal's input and stops the servers when it exits.
# Settings come from the environment as HostSettings reads them (RUMMY_GAME_HOST, RUMMY_GAME_PORT, RUMMY_WEB_URL, ...).
# ARTIFACTS_PATH, when set, is the build output folder (dotnet --artifacts-path) instead of the projects' own.
set -u
cd "$(dirname "$0")" || exit 1

build_args=()
server_dll=stubs/Server/bin/Debug/net10.0/Server.dll
player_dll=player/bin/Debug/net10.0/Player.dll
if [ -n "${ARTIFACTS_PATH:-}" ]; then
    build_args=(--artifacts-path "$ARTIFACTS_PATH")
    server_dll=$ARTIFACTS_PATH/bin/Server/debug/Server.dll
    player_dll=$ARTIFACTS_PATH/bin/Player/debug/Player.dll
fi
for project in stubs/Server/Server.csproj player/Player.csproj; do
    dotnet build "$project" -nologo -v quiet "${build_args[@]}" >/tmp/rummy-build.$$ 2>&1 \
        || { cat /tmp/rummy-build.$$; rm -f /tmp/rummy-build.$$; echo "start.sh: build of $project failed" >&2; exit 1; }
done
rm -f /tmp/rummy-build.$$

# The server reads a fifo as its stdin: kept open while the player runs, closed (end of input) to stop it.
fifo=$(mktemp -u /tmp/rummy-server.XXXXXX)
mkfifo "$fifo" || exit 1
if [ -n "${ARTIFACTS_PATH:-}" ]; then
    dotnet "$server_dll" <"$fifo" &
else
    dotnet run --no-build --project stubs/Server <"$fifo" &
fi
server=$!
exec 3>"$fifo"
rm -f "$fifo"

stop_server() {
    exec 3>&- 2>/dev/null
    for _ in $(seq 50); do kill -0 "$server" 2>/dev/null || return 0; sleep 0.1; done
    kill "$server" 2>/dev/null
    wait "$server" 2>/dev/null
}
trap stop_server EXIT
trap 'exit 130' INT TERM

answers() { (exec 5<>"/dev/tcp/$1/$2") 2>/dev/null; }

game_host=${RUMMY_GAME_HOST:-localhost}
game_port=${RUMMY_GAME_PORT:-9933}
web_url=${RUMMY_WEB_URL:-http://localhost:8089/}
[[ $web_url =~ ^([a-z]+)://([^:/]+)(:([0-9]+))? ]] || { echo "start.sh: cannot read RUMMY_WEB_URL $web_url" >&2; exit 1; }
web_host=${BASH_REMATCH[2]}
web_port=${BASH_REMATCH[4]:-$([ "${BASH_REMATCH[1]}" = https ] && echo 443 || echo 80)}
for _ in $(seq 300); do
    answers "$game_host" "$game_port" && answers "$web_host" "$web_port" && break
    kill -0 "$server" 2>/dev/null || { echo "start.sh: the server stand-in stopped" >&2; exit 1; }
    sleep 0.1
done
answers "$game_host" "$game_port" && answers "$web_host" "$web_port" \
    || { echo "start.sh: the servers do not answer on $game_host:$game_port and $web_url" >&2; exit 1; }

dotnet "$player_dll"
