-- Stand-in central's database (stubs/central/start.sh loads it once): the tables the loader's
-- DAL reads, in their plainest form, and a little example data.
CREATE DATABASE nipdb;
USE nipdb;

CREATE TABLE n_ver (id INT PRIMARY KEY, ver_loader INT NOT NULL, ver_mgr INT NOT NULL);
CREATE TABLE n_usuario (id INT PRIMARY KEY, login VARCHAR(50) NOT NULL UNIQUE, senha VARCHAR(50) NOT NULL,
                        acp INT UNSIGNED NOT NULL DEFAULT 0, admin INT NOT NULL DEFAULT 0);
CREATE TABLE n_programas (id INT PRIMARY KEY, nome VARCHAR(50) NOT NULL, arquivo VARCHAR(100) NOT NULL, posicao INT NOT NULL);
CREATE VIEW n_programas_view AS SELECT id, nome, arquivo, posicao FROM n_programas ORDER BY posicao;

INSERT INTO n_ver VALUES (1, 100008, 500000);
-- acp 5 sets bits 0 and 2: AlreNex Manager and AlreNex Callcenter only.
INSERT INTO n_usuario VALUES (1, 'admin', 'admin', 0, 1), (2, 'usuario', 'usuario', 5, 0);
INSERT INTO n_programas VALUES (1, 'AlreNex Manager', 'AlreNex Manager.dll', 0),
                               (2, 'AlreNex Station', 'AlreNex Station.dll', 1),
                               (3, 'AlreNex Callcenter', 'AlreNex Callcenter.dll', 2),
                               (4, 'AlreNex Client', 'AlreNex Client.dll', 3);

-- The user, password and database that ServidorDAL passes.
CREATE USER 'unip_iface'@'%' IDENTIFIED BY 'DB_PASSWORD_PLACEHOLDER';
GRANT SELECT ON nipdb.* TO 'unip_iface'@'%';
