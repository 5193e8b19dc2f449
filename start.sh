#!/usr/bin/env bash
# Starts the program on this machine with the stand-ins: builds it, loads the clinic's database
# stand-in, starts the health-record API stand-in (records go to khealth-store/), puts the clinic's
# ini beside the program and runs it with Mono (under Xvfb where there is no display), with the cmd
# stand-in on PATH for the restart after an update.
set -euo pipefail
cd "$(dirname "$0")"
export MONO_IOMAP=all
export PATH="$PWD/stubs/cmd:$PATH"
for tool in mono xvfb-run mysqld; do
  command -v $tool >/dev/null 2>&1 || { apt-get update && DEBIAN_FRONTEND=noninteractive apt-get install -y mono-complete mariadb-server xvfb xauth fonts-nanum; break; }
done
dotnet build wellaRia.slnx -nologo -v q
stubs/db/load.sh
if ! (exec 3<>/dev/tcp/127.0.0.1/18090) 2>/dev/null; then
  mono stubs/KHealthApi/bin/Debug/net48/KHealthApi.exe "$PWD/khealth-store" &
  sleep 1
fi
out=src/bin/Debug/net48
cp stubs/db/clinic.ini "$out/"
cd "$out"
# A display of its own that outlives the program, so that the program restarted after an update
# finds it too.
if [ -z "${DISPLAY:-}" ]; then
  export DISPLAY=:77
  [ -e /tmp/.X11-unix/X77 ] || { Xvfb :77 -screen 0 1024x768x24 >/dev/null 2>&1 & sleep 1; }
fi
exec mono wellaRia.exe "$@"
