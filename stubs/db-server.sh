#!/usr/bin/env bash
# Stands in for the database server that the driver stand-in (stubs/IBM.Data.DB2) talks to: a private PostgreSQL
# cluster on 127.0.0.1:50000 (DB2's default port) with the login db2test (password db2test), the database SAMPLE
# owned by it and there the schema DB2TEST, the login's default schema as on DB2.
# usage: stubs/db-server.sh start|stop     (data under $DB2STANDIN_DATA, default /var/tmp/db2standin)
set -euo pipefail
cd /tmp   # the postgres user may not enter the caller's directory
BIN=$(ls -d /usr/lib/postgresql/*/bin | sort -V | tail -n 1)
DATA=${DB2STANDIN_DATA:-/var/tmp/db2standin}
as_pg() { if [ "$(id -u)" = 0 ]; then runuser -u postgres -- "$@"; else "$@"; fi; }
psql_pg() { as_pg "$BIN/psql" -h "$DATA" -p 50000 -U postgres -v ON_ERROR_STOP=1 -qAt "$@"; }

case "${1:-}" in
start)
  if [ ! -f "$DATA/PG_VERSION" ]; then
    mkdir -p "$DATA"
    [ "$(id -u)" = 0 ] && chown postgres: "$DATA"
    as_pg "$BIN/initdb" -D "$DATA" -U postgres --auth-local=trust --auth-host=scram-sha-256 >/dev/null
    printf "listen_addresses = '127.0.0.1'\nport = 50000\nunix_socket_directories = '%s'\n" "$DATA" >> "$DATA/postgresql.conf"
  fi
  as_pg "$BIN/pg_ctl" -D "$DATA" status >/dev/null 2>&1 || as_pg "$BIN/pg_ctl" -D "$DATA" -l "$DATA/server.log" -w start >/dev/null
  if [ -z "$(psql_pg -c "SELECT 1 FROM pg_roles WHERE rolname = 'db2test'")" ]; then
    psql_pg -c "CREATE ROLE db2test LOGIN CREATEDB PASSWORD 'db2test'"
    psql_pg -c 'CREATE DATABASE "SAMPLE" OWNER db2test'
    psql_pg -d SAMPLE -c 'CREATE SCHEMA AUTHORIZATION db2test'
  fi
  echo "database server up on 127.0.0.1:50000 (login db2test/db2test, database SAMPLE)"
  ;;
stop)
  [ -f "$DATA/PG_VERSION" ] && as_pg "$BIN/pg_ctl" -D "$DATA" -m fast stop >/dev/null || true
  ;;
*)
  echo "usage: $0 start|stop" >&2; exit 2
  ;;
esac
