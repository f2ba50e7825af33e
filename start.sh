#!/usr/bin/env bash
cd "$(dirname "$0")" && dotnet build src -v q || exit 1
data=$(realpath -m "${MUSICSTORE_DATA:-data}")
mkdir -p run
[ -d "$data/mysql" ] || mariadb-install-db --datadir="$data" --auth-root-authentication-method=normal --user=root > /dev/null
/usr/sbin/mariadbd --no-defaults --datadir="$data" --port=3307 --bind-address=127.0.0.1 --socket="$data/sock" \
    --user=root --character-set-server=utf8mb4 --old-mode=NO_NULL_COLLATION_IDS & pids=$!
trap 'kill $pids; wait' EXIT
trap exit INT TERM
for i in $(seq 30); do mariadb -h 127.0.0.1 -P 3307 -u root < schema.sql 2> /dev/null && break; sleep 1; done
fastcgi-mono-server4 /applications=/:"$PWD/src/" /socket=tcp:127.0.0.1:9000 & pids="$pids $!"
nginx -p "$PWD" -c nginx.conf & pids="$pids $!"
wait
