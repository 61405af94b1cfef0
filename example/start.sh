#!/usr/bin/env bash
# Starts the host example: starts the database stand-in (stubs/db-server.sh) if it isn't running, builds the
# example and runs it with the given command, e.g.
#   example/start.sh tree "Server=127.0.0.1:50000;Database=SAMPLE;UID=db2test;PWD=db2test"
#   example/start.sh --informix tree "Server=127.0.0.1:50000;Database=SAMPLE;UID=db2test;PWD=db2test"
set -euo pipefail
cd "$(dirname "$0")/.."
bash stubs/db-server.sh start
out=$(dotnet build example/Example.csproj -v q -nologo 2>&1) || { echo "$out" >&2; exit 1; }
MONO_IOMAP=all exec mono example/bin/Debug/net48/Example.exe "$@"
