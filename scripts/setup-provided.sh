#!/bin/bash
# Loads the Provided data file (Cydario/Data/Provided.sql) into the Provided database named by
# $1 on localhost, as the mibemex account. Loading again replaces the rows, so it can be rerun.
set -e
db="${1:?usage: setup-provided.sh <database>}"
here="$(cd "$(dirname "$0")/.." && pwd)"
export PGPASSWORD=mibemex
psql -h localhost -U mibemex -d postgres -tAc "SELECT 1 FROM pg_database WHERE datname='$db'" | grep -q 1 ||
  psql -h localhost -U mibemex -d postgres -qc "CREATE DATABASE \"$db\""
psql -h localhost -U mibemex -d "$db" -q -v ON_ERROR_STOP=1 -f "$here/Cydario/Data/Provided.sql"
