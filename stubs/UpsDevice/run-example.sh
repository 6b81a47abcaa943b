#!/usr/bin/env bash
# Runs Communication/example against the UPS stand-in over a socat pty pair, then stops both.
# Arguments go to the stand-in, e.g. --id 1 --sub 101,102.
set -euo pipefail
cd "$(dirname "$0")/../.."

dir=$(mktemp -d)
pids=""
trap 'kill $pids 2>/dev/null; rm -rf "$dir"' EXIT
dotnet build -v q -nologo stubs/UpsDevice/UpsDevice.csproj -o "$dir/device" >/dev/null
dotnet build -v q -nologo Communication/example/Example.csproj -o "$dir/example" >/dev/null

socat -d -d pty,raw,echo=0,link="$dir/ups" pty,raw,echo=0,link="$dir/app" 2>"$dir/socat.log" &
pids=$!
for _ in $(seq 50); do [ -e "$dir/ups" ] && [ -e "$dir/app" ] && break; sleep 0.1; done

dotnet "$dir/device/UpsDevice.dll" "$dir/ups" "$@" >"$dir/device.log" &
pids="$pids $!"
for _ in $(seq 50); do grep -q ready "$dir/device.log" && break; sleep 0.1; done

dotnet "$dir/example/Example.dll" "$dir/app"
