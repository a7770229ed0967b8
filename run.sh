#!/usr/bin/env bash
# ./run.sh test: builds, readies MariaDB and runs the tests.
set -euo pipefail
cd "$(dirname "$0")"

database() {
    service mariadb status >/dev/null 2>&1 || service mariadb start
    mysql -e "CREATE DATABASE IF NOT EXISTS eldaren; CREATE USER IF NOT EXISTS 'eldaren'@'localhost' IDENTIFIED BY 'eldaren'; GRANT ALL ON eldaren.* TO 'eldaren'@'localhost';"
    mysql eldaren < src/Schema.sql
}

dotnet build eldaRen.slnx
database
case "${1:-}" in
    test) dotnet test eldaRen.slnx --no-build ;;
    *) echo "usage: $0 test" >&2; exit 2 ;;
esac
