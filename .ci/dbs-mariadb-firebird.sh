#!/bin/bash
# Installs (Debian packages), starts and prepares the MariaDB and Firebird 3 servers that the MySQL and Firebird
# provider tests use, on localhost. Safe to run again: each step checks first.
#   MariaDB:  database rentarel, user rentarel/rentarel, who may also create databases named rr_*  (RENTAREL_MYSQL)
#   Firebird: /var/lib/firebird/3.0/data/rentarel.fdb, SYSDBA/rentarel  (RENTAREL_FIREBIRD)
set -euo pipefail
export DEBIAN_FRONTEND=noninteractive

FB_PASSWORD=rentarel
FB_DB=/var/lib/firebird/3.0/data/rentarel.fdb

need=()
command -v mariadbd >/dev/null 2>&1 || [ -x /usr/sbin/mariadbd ] || need+=(mariadb-server)
[ -x /usr/sbin/firebird ] || need+=(firebird3.0-server)
if [ ${#need[@]} -gt 0 ]; then
    echo "firebird3.0-server shared/firebird/sysdba_password/first_install password $FB_PASSWORD" | debconf-set-selections
    apt-get update -qq
    apt-get install -y -qq "${need[@]}" >/dev/null
fi

# MariaDB
if ! mysqladmin ping >/dev/null 2>&1; then
    service mariadb start >/dev/null
fi
for _ in $(seq 30); do mysqladmin ping >/dev/null 2>&1 && break; sleep 1; done
mysql -uroot <<'SQL'
CREATE DATABASE IF NOT EXISTS rentarel;
CREATE USER IF NOT EXISTS 'rentarel'@'localhost' IDENTIFIED BY 'rentarel';
GRANT ALL PRIVILEGES ON rentarel.* TO 'rentarel'@'localhost';
GRANT ALL PRIVILEGES ON `rr\_%`.* TO 'rentarel'@'localhost';
SQL

# Firebird 3 (SYSDBA's password as preseeded above)
if ! pgrep -x firebird >/dev/null; then
    service firebird3.0 start >/dev/null
fi
for _ in $(seq 30); do (exec 3<>/dev/tcp/127.0.0.1/3050) 2>/dev/null && break; sleep 1; done
if [ ! -f "$FB_DB" ]; then
    echo "CREATE DATABASE 'localhost:$FB_DB' USER 'SYSDBA' PASSWORD '$FB_PASSWORD' DEFAULT CHARACTER SET UTF8;" \
        | isql-fb -q -user SYSDBA -password "$FB_PASSWORD"
fi
echo "MariaDB and Firebird are ready."
