#!/usr/bin/env bash
# Starts the program on this machine with the stand-ins: builds it, loads the clinic's database
# stand-in, starts the health-record API stand-in (records go to khealth-store/), puts the clinic's
# ini beside the program and runs it with Mono (under Xvfb where there is no display).
set -euo pipefail
cd "$(dirname "$0")"
export MONO_IOMAP=all
for tool in mono xvfb-run mysqld; do
  command -v $tool >/dev/null 2>&1 || { apt-get update && DEBIAN_FRONTEND=noninteractive apt-get install -y mono-complete mariadb-server xvfb fonts-nanum; break; }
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
if [ -z "${DISPLAY:-}" ]; then
  exec xvfb-run -a mono wellaRia.exe "$@"
fi
exec mono wellaRia.exe "$@"
