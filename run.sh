#!/usr/bin/env bash
# ./run.sh start : build, then start PostgreSQL, the SQL Server stand-in, ASP.NET on Mono and nginx
#                  on http://127.0.0.1:8080/ until Ctrl-C.
# ./run.sh test  : build, start the same stack in the background, run the tests, stop the stack.
set -euo pipefail
ROOT="$(cd "$(dirname "$0")" && pwd)"
RUN="${ENTERPRISE_RUN:-/tmp/enterprise-run}"
PG_PORT=54329
SQL_PORT=14339
FCGI_PORT=9009
WEB_PORT=8080
PG_BIN="$(ls -d /usr/lib/postgresql/*/bin | sort -V | tail -1)"
PIDS=()

build() {
    dotnet build "$ROOT/src/Enterprise.csproj" -nologo -v q
    dotnet build "$ROOT/stubs/SqlServer/SqlServer.csproj" -nologo -v q -o "$RUN/sqlserver"
}

start_postgres() {
    mkdir -p "$RUN" "$RUN/sqlfiles" "$ROOT/src/Documents"
    chmod 777 "$RUN" "$RUN/sqlfiles"
    if [ ! -f "$RUN/pgdata/PG_VERSION" ]; then
        mkdir -p "$RUN/pgdata" && chown postgres "$RUN/pgdata"
        runuser -u postgres -- "$PG_BIN/initdb" -D "$RUN/pgdata" -U postgres -A trust >"$RUN/initdb.log"
    fi
    runuser -u postgres -- "$PG_BIN/postgres" -D "$RUN/pgdata" -p $PG_PORT -k "$RUN" -c listen_addresses=127.0.0.1 \
        -c "datestyle=ISO, MDY" >"$RUN/postgres.log" 2>&1 &
    PIDS+=($!)
    for _ in $(seq 60); do
        psql -h 127.0.0.1 -p $PG_PORT -U postgres -d postgres -qAtc 'select 1' >/dev/null 2>&1 && break
        sleep 0.5
    done
    psql -h 127.0.0.1 -p $PG_PORT -U postgres -d postgres -q -v ON_ERROR_STOP=1 \
        -c 'drop database if exists enterprise' -c 'create database enterprise'
    for f in schema procedures seed; do
        psql -h 127.0.0.1 -p $PG_PORT -U postgres -d enterprise -q -v ON_ERROR_STOP=1 -f "$ROOT/db/$f.sql"
    done
}

start_sqlserver() {
    dotnet "$RUN/sqlserver/SqlServer.dll" $SQL_PORT \
        "Host=127.0.0.1;Port=$PG_PORT;Username=postgres;Database=enterprise" >"$RUN/sqlserver.log" 2>&1 &
    PIDS+=($!)
    disown
    for _ in $(seq 60); do (exec 3<>/dev/tcp/127.0.0.1/$SQL_PORT) 2>/dev/null && break; sleep 0.5; done
}

start_web() {
    MONO_IOMAP=all fastcgi-mono-server4 /applications=/:"$ROOT/src" /socket=tcp:127.0.0.1:$FCGI_PORT \
        >"$RUN/fastcgi.log" 2>&1 &
    PIDS+=($!)
    mkdir -p "$RUN/nginx"
    cat >"$RUN/nginx.conf" <<CONF
worker_processes 1;
pid $RUN/nginx.pid;
error_log $RUN/nginx-error.log;
events { worker_connections 64; }
http {
    access_log off;
    client_body_temp_path $RUN/nginx/body;
    fastcgi_temp_path $RUN/nginx/fastcgi;
    proxy_temp_path $RUN/nginx/proxy;
    uwsgi_temp_path $RUN/nginx/uwsgi;
    scgi_temp_path $RUN/nginx/scgi;
    client_max_body_size 20m;
    server {
        listen 127.0.0.1:$WEB_PORT;
        root $ROOT/src;
        index Default.aspx;
        location / {
            include /etc/nginx/fastcgi_params;
            fastcgi_index Default.aspx;
            fastcgi_param SCRIPT_FILENAME \$document_root\$fastcgi_script_name;
            fastcgi_param PATH_INFO "";
            fastcgi_read_timeout 600;
            fastcgi_pass 127.0.0.1:$FCGI_PORT;
        }
    }
}
CONF
    nginx -c "$RUN/nginx.conf" -g 'daemon off;' &
    PIDS+=($!)
    for _ in $(seq 240); do
        curl -sf -o /dev/null "http://127.0.0.1:$WEB_PORT/Default.aspx" && return 0
        sleep 0.5
    done
    echo "the web server did not answer" >&2
    return 1
}

stop_all() {
    [ -f "$RUN/nginx.pid" ] && nginx -c "$RUN/nginx.conf" -s stop 2>/dev/null && sleep 0.5 || true
    [ -f "$RUN/pgdata/postmaster.pid" ] && runuser -u postgres -- "$PG_BIN/pg_ctl" -D "$RUN/pgdata" -m fast -w stop >/dev/null 2>&1 || true
    for p in "${PIDS[@]}"; do pkill -KILL -P "$p" 2>/dev/null || true; kill -KILL "$p" 2>/dev/null || true; done
    pkill -KILL -f "fastcgi-mono-server4.*$FCGI_PORT" 2>/dev/null || true
    PIDS=()
}

start_all() {
    build
    trap stop_all EXIT
    start_postgres
    start_sqlserver
    start_web
}

case "${1:-}" in
    start)
        start_all
        echo "Serving http://127.0.0.1:$WEB_PORT/ (Ctrl-C stops)"
        trap 'exit 0' INT TERM
        wait
        ;;
    test)
        start_all
        set +e
        rm -rf "$RUN/results"
        dotnet test "$ROOT/tests/Tests.csproj" -nologo --logger "trx;LogFileName=tests.trx" --results-directory "$RUN/results"
        status=$?
        counters=$(grep -o '<Counters [^>]*' "$RUN/results/tests.trx" 2>/dev/null || true)
        passed=$(echo "$counters" | sed -n 's/.* passed="\([0-9]*\)".*/\1/p')
        failed=$(echo "$counters" | sed -n 's/.* failed="\([0-9]*\)".*/\1/p')
        echo "Tests: ${passed:-0} passed, ${failed:-0} failed"
        exit $status
        ;;
    *)
        echo "usage: ./run.sh start|test" >&2
        exit 2
        ;;
esac
