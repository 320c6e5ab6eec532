#!/usr/bin/env bash
# Starts the SQL Server stand-in: a PostgreSQL 15 cluster of its own on loopback (run as the
# postgres user), then the stand-in (stubs/SqlServer) on the port of its settings.json.
# "start-sql.sh stop" stops both. The cluster lives in $ALRIRA_PG (default /tmp/alrira-pg).
set -euo pipefail
here=$(cd "$(dirname "$0")" && pwd)
dir=${ALRIRA_PG:-/tmp/alrira-pg}
bin=/usr/lib/postgresql/15/bin
settings="$here/SqlServer/settings.json"
pgport=$(python3 -c "import json,re,sys;print(re.search(r'Port=(\d+)', json.load(open(sys.argv[1]))['Postgres']).group(1))" "$settings")
as_pg() { if [ "$(id -u)" = 0 ]; then runuser -u postgres -- "$@"; else "$@"; fi; }
if [ "${1:-}" = stop ]; then
  [ -f "$dir/standin.pid" ] && kill "$(cat "$dir/standin.pid")" 2>/dev/null || true
  rm -f "$dir/standin.pid"
  as_pg "$bin/pg_ctl" -D "$dir/data" -m fast stop >/dev/null 2>&1 || true
  exit 0
fi
if [ ! -d "$dir/data" ]; then
  mkdir -p "$dir"
  [ "$(id -u)" = 0 ] && chown postgres "$dir"
  as_pg "$bin/initdb" -D "$dir/data" -A trust -U postgres -E UTF8 --locale=C.UTF-8 >/dev/null
fi
if ! as_pg "$bin/pg_ctl" -D "$dir/data" status >/dev/null 2>&1; then
  as_pg "$bin/pg_ctl" -D "$dir/data" -l "$dir/postgres.log" -w \
    -o "-p $pgport -k $dir -c listen_addresses=127.0.0.1" start >/dev/null
fi
dotnet build "$here/SqlServer/SqlServer.csproj" -nologo -v q >/dev/null
[ -f "$dir/standin.pid" ] && kill "$(cat "$dir/standin.pid")" 2>/dev/null && sleep 0.5
port=$(python3 -c "import json,sys;print(json.load(open(sys.argv[1]))['Port'])" "$settings")
nohup dotnet "$here/SqlServer/bin/Debug/net10.0/SqlServerStandIn.dll" >"$dir/standin.log" 2>&1 &
echo $! >"$dir/standin.pid"
for _ in $(seq 1 120); do
  if (echo >/dev/tcp/127.0.0.1/"$port") 2>/dev/null; then exit 0; fi
  kill -0 "$(cat "$dir/standin.pid")" 2>/dev/null || { cat "$dir/standin.log"; exit 1; }
  sleep 0.5
done
echo "the SQL Server stand-in did not start" >&2
exit 1
