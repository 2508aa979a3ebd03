#!/usr/bin/env bash
# Instala o MariaDB (pacotes do Debian) se faltar, inicia-o nesta maquina e cria o banco valbefen,
# o usuario valbefen (senha valbefen) e as tabelas de coleta_refugo.sql.
set -e
if ! command -v mariadbd >/dev/null; then
  apt-get update -qq
  DEBIAN_FRONTEND=noninteractive apt-get install -y -qq mariadb-server >/dev/null
fi
if ! mariadb-admin ping >/dev/null 2>&1; then
  service mariadb start >/dev/null
fi
mariadb -e "CREATE DATABASE IF NOT EXISTS valbefen;
  CREATE USER IF NOT EXISTS 'valbefen'@'localhost' IDENTIFIED BY 'valbefen';
  GRANT ALL ON valbefen.* TO 'valbefen'@'localhost';"
mariadb valbefen < "$(dirname "$0")/coleta_refugo.sql"
