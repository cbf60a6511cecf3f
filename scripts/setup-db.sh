#!/bin/bash
# Starts the local PostgreSQL 15 cluster and makes the account the program and the tests use, then
# the office database "mibemex" (schema, the office "Main Office" and the administrator
# "Administrator, Mibemex" with password "mibemex", through scripts/SetupOffice) and the Provided
# database "mibemex_provided" (filled by scripts/setup-provided.sh when that exists).
# Running it again changes nothing.
set -e
cd "$(dirname "$0")/.."
pg_ctlcluster 15 main start 2>/dev/null || true
for i in $(seq 1 30); do pg_isready -q && break; sleep 1; done
su postgres -c "psql -tAc \"SELECT 1 FROM pg_roles WHERE rolname='mibemex'\"" | grep -q 1 ||
  su postgres -c "psql -qc \"CREATE ROLE mibemex LOGIN PASSWORD 'mibemex' CREATEDB\""

export PGPASSWORD=mibemex
for db in mibemex mibemex_provided; do
  psql -h localhost -U mibemex -d postgres -tAc "SELECT 1 FROM pg_database WHERE datname='$db'" | grep -q 1 ||
    psql -h localhost -U mibemex -d postgres -qc "CREATE DATABASE $db"
done

dotnet build scripts/SetupOffice -nologo -v:q >/dev/null
MONO_IOMAP=all mono scripts/SetupOffice/bin/Debug/net48/SetupOffice.exe localhost,5432 mibemex mibemex mibemex

if [ -f scripts/setup-provided.sh ]; then
  bash scripts/setup-provided.sh mibemex_provided
fi
