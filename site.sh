#!/bin/bash
# Builds and runs the site.
#   ./site.sh test   installs what is missing, builds, and runs the tests
#   ./site.sh start  builds and starts PostgreSQL, the SQL Server stand-in and the site on 127.0.0.1:8080
#   ./site.sh serve  starts them without building (the tests use it)
set -e
cd "$(dirname "$0")"
ROOT=$PWD
PACKAGES="mono-fastcgi-server4 mono-devel nginx-light postgresql libgdiplus python3-psycopg2 python3-pytest python3-requests zbar-tools"

install() {
    missing=$(for p in $PACKAGES; do dpkg -s "$p" >/dev/null 2>&1 || echo "$p"; done)
    if [ -n "$missing" ]; then
        apt-get update -qq
        DEBIAN_FRONTEND=noninteractive apt-get install -y -qq $missing >/dev/null
    fi
}

build() {
    dotnet build -nologo -v q College.csproj
}

wait_port() {
    for i in $(seq 600); do
        (echo >"/dev/tcp/127.0.0.1/$1") 2>/dev/null && return 0
        sleep 0.2
    done
    echo "nothing answers on port $1" >&2
    return 1
}

serve() {
    trap 'exit' TERM INT
    cluster=$(pg_lsclusters -h | awk '{print $1, $2; exit}')
    if ! pg_lsclusters -h | grep -q online; then
        pg_ctlcluster $cluster start
        trap "pg_ctlcluster $cluster stop" EXIT
    fi
    runuser -u postgres -- psql -qtc "select 1 from pg_roles where rolname = 'root'" | grep -q 1 ||
        runuser -u postgres -- createuser -s root
    /usr/bin/python3 stubs/sqlserver.py --port 1433 --schema App_Data/schema.sql &
    LANG=C LC_ALL=C fastcgi-mono-server4 /applications=/:"$ROOT"/ /socket=tcp:127.0.0.1:9000 &
    nginx -p "$ROOT"/ -c nginx.conf &
    wait_port 1433
    wait_port 9000
    wait_port 8080
    echo "Site ready: open http://127.0.0.1:8080/stubs/SignIn.aspx"
    wait
}

case "$1" in
    test) install; build; /usr/bin/python3 -m pytest -q tests ;;
    start) install; build; serve ;;
    serve) serve ;;
    *) echo "usage: $0 test|start|serve" >&2; exit 2 ;;
esac
