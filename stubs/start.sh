#!/bin/bash
# Starts the program: builds it if needed, starts PostgreSQL with the schema and the sample
# data, then the host, which prints its address. An argument overrides the host's port.
set -e
cd "$(dirname "$0")/.."
dotnet build -nologo -v q stubs/Host/Host.csproj >/dev/null
bash stubs/db.sh --sample
exec mono src/bin/Host.exe "$@"
