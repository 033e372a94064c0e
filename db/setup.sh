#!/usr/bin/env bash
# Sets the databases up on this machine: installs and starts MariaDB where missing, creates the
# portal database (fentera) and the school site's database (fentera_site) anew with the login
# fentera/fentera, and loads db/*.sql and the site's tables (stubs/site.sql).
set -euo pipefail
cd "$(dirname "$0")/.."

if ! command -v mariadbd >/dev/null 2>&1 && ! command -v mysqld >/dev/null 2>&1; then
    apt-get update -qq
    DEBIAN_FRONTEND=noninteractive apt-get install -y -qq mariadb-server >/dev/null
fi
if ! mysqladmin ping --silent >/dev/null 2>&1; then
    service mariadb start >/dev/null || service mysql start >/dev/null
fi

mysql -u root <<'SQL'
DROP DATABASE IF EXISTS fentera;
DROP DATABASE IF EXISTS fentera_site;
CREATE DATABASE fentera CHARACTER SET utf8mb4;
CREATE DATABASE fentera_site CHARACTER SET utf8mb4;
CREATE USER IF NOT EXISTS 'fentera'@'localhost' IDENTIFIED BY 'fentera';
CREATE USER IF NOT EXISTS 'fentera'@'127.0.0.1' IDENTIFIED BY 'fentera';
GRANT ALL ON fentera.* TO 'fentera'@'localhost', 'fentera'@'127.0.0.1';
GRANT ALL ON fentera_site.* TO 'fentera'@'localhost', 'fentera'@'127.0.0.1';
SQL

for f in db/*.sql; do
    mysql -u root fentera < "$f"
done
mysql -u root fentera_site < stubs/site.sql
