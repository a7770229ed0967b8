#!/usr/bin/env bash
# ./run.sh start: builds, readies MariaDB, lays the example site out in site/ and serves it on
#   http://127.0.0.1:${PORT:-8080}/ until stopped.
# ./run.sh test: the same on port ${PORT:-8090}, with a mail sink, then runs the tests against it.
set -euo pipefail
cd "$(dirname "$0")"

database() {
    service mariadb status >/dev/null 2>&1 || service mariadb start
    mysql -e "CREATE DATABASE IF NOT EXISTS eldaren; CREATE USER IF NOT EXISTS 'eldaren'@'localhost' IDENTIFIED BY 'eldaren'; GRANT ALL ON eldaren.* TO 'eldaren'@'localhost';"
    mysql eldaren < src/Schema.sql
}

layout() {
    rm -rf site
    mkdir -p site/bin site/Portals/0 site/DesktopModules/jalneVo
    cp src/bin/Debug/net48/*.dll site/bin/
    cp -r src/*.ascx src/eldaRen.dnn src/App_LocalResources src/OriginalVideo src/Js src/RatingStars stubs/*.exe stubs/FlowPlayer site/DesktopModules/jalneVo/
    cp example/Default.aspx example/web.config site/
    cat > site/nginx.conf <<CONF
pid $PWD/site/nginx.pid;
error_log $PWD/site/nginx.log;
events {}
http {
    include /etc/nginx/mime.types;
    access_log off;
    client_max_body_size 100m;
    client_body_temp_path $PWD/site/tmp;
    server {
        listen 127.0.0.1:$PORT;
        root $PWD/site;
        index Default.aspx;
        location ~ \.(aspx|axd)\$ {
            include /etc/nginx/fastcgi_params;
            fastcgi_param SCRIPT_FILENAME \$document_root\$fastcgi_script_name;
            fastcgi_param PATH_INFO "";
            fastcgi_pass 127.0.0.1:$((PORT + 1));
        }
    }
}
CONF
}

serve() {
    fastcgi-mono-server4 /applications=/:"$PWD/site" /socket=tcp:127.0.0.1:$((PORT + 1)) &
    nginx -c "$PWD/site/nginx.conf" -g 'daemon off;' &
    trap 'kill $(jobs -p) 2>/dev/null' EXIT
    until curl -s -o /dev/null "http://127.0.0.1:$PORT/Default.aspx"; do sleep 1; done
}

case "${1:-}" in
    start) PORT=${PORT:-8080} ;;
    test) PORT=${PORT:-8090} ;;
    *) echo "usage: $0 start|test" >&2; exit 2 ;;
esac
dotnet build eldaRen.slnx
database
layout
if [ "$1" = start ]; then
    serve
    echo "The example site runs at http://127.0.0.1:$PORT/Default.aspx (Ctrl+C stops it)"
    wait
else
    python3 -u -m smtpd -n -c DebuggingServer 127.0.0.1:2525 > site/mail.log &
    serve
    SITE_URL="http://127.0.0.1:$PORT/" MAIL_LOG="$PWD/site/mail.log" dotnet test eldaRen.slnx --no-build
fi
