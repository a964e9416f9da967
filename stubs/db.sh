#!/bin/bash
# Starts PostgreSQL 15 and makes the role, the database and the schema (src/Inventory.sql).
# With --sample it also loads the sample data (stubs/sample-data.sql). Run as root.
set -e
cd "$(dirname "$0")/.."
pg_ctlcluster 15 main start >/dev/null 2>&1 || true
sql() { su postgres -c "psql -tAc \"$1\""; }
sql "select 1 from pg_roles where rolname = 'welririx'" | grep -q 1 || sql "create role welririx login password 'welririx'"
sql "select 1 from pg_database where datname = 'welririx'" | grep -q 1 || sql "create database welririx owner welririx"
export PGPASSWORD=welririx PGOPTIONS="-c client_min_messages=warning"
psql -q -h 127.0.0.1 -U welririx -d welririx -v ON_ERROR_STOP=1 -f src/Inventory.sql
if [ "$1" = "--sample" ]; then
	psql -q -h 127.0.0.1 -U welririx -d welririx -v ON_ERROR_STOP=1 -f stubs/sample-data.sql
fi
