#!/usr/bin/env bash
# Builds everything and runs the tests against the stand-ins (the database is loaded by the tests).
set -euo pipefail
cd "$(dirname "$0")"
export MONO_IOMAP=all
if [ -z "${DISPLAY:-}" ]; then
  exec xvfb-run -a dotnet test wellaRia.slnx
fi
exec dotnet test wellaRia.slnx
