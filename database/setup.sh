#!/usr/bin/env bash
# Sets up the local PostgreSQL database behind the ODBC data sources SigmaSizeDBv1sja,
# SigmaSizeDBszh and SigmaSizeDBsen, for the user who runs it. Safe to run again.
set -euo pipefail
here="$(cd "$(dirname "$0")" && pwd)"
db=sigmasize
user="$(id -un)"
sudo=""
[ "$(id -u)" = 0 ] || sudo=sudo

missing=""
for pkg in postgresql odbc-postgresql unixodbc; do
    dpkg -s "$pkg" >/dev/null 2>&1 || missing="$missing $pkg"
done
if [ -n "$missing" ]; then
    $sudo apt-get update
    $sudo env DEBIAN_FRONTEND=noninteractive apt-get install -y $missing
fi

read -r version cluster _ < <(pg_lsclusters -h)
pg_ctlcluster "$version" "$cluster" status >/dev/null || $sudo pg_ctlcluster "$version" "$cluster" start

as_postgres() { $sudo runuser -u postgres -- "$@"; }
as_postgres psql -qtA -v name="$user" <<'SQL' | grep -q 1 || as_postgres createuser -s "$user"
SELECT 1 FROM pg_roles WHERE rolname = :'name'
SQL
as_postgres psql -qtA -v name="$db" <<'SQL' | grep -q 1 || as_postgres createdb -O "$user" "$db"
SELECT 1 FROM pg_database WHERE datname = :'name'
SQL
PGOPTIONS="-c client_min_messages=warning" psql -q -v ON_ERROR_STOP=1 -d "$db" -f "$here/SigmaSizeDB.sql"

template="$(mktemp)"
for dsn in SigmaSizeDBv1sja SigmaSizeDBszh SigmaSizeDBsen; do
    $sudo odbcinst -u -s -l -n "$dsn" >/dev/null 2>&1 || true
    printf '[%s]\nDriver=PostgreSQL Unicode\nServername=\nDatabase=%s\nUsername=%s\n\n' "$dsn" "$db" "$user" >> "$template"
done
$sudo odbcinst -i -s -l -f "$template"
rm -f "$template"
