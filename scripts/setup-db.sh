#!/bin/bash
# Starts the local PostgreSQL 15 cluster and makes the account the program and the tests use.
set -e
pg_ctlcluster 15 main start 2>/dev/null || true
for i in $(seq 1 30); do pg_isready -q && break; sleep 1; done
su postgres -c "psql -tAc \"SELECT 1 FROM pg_roles WHERE rolname='mibemex'\"" | grep -q 1 ||
  su postgres -c "psql -qc \"CREATE ROLE mibemex LOGIN PASSWORD 'mibemex' CREATEDB\""
