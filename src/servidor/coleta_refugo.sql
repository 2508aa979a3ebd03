-- Tabelas do servidor da empresa (MariaDB) que recebem os CQs exportados (acq.ExportarCQ)
CREATE TABLE IF NOT EXISTS coleta_refugo (
  Id BIGINT NOT NULL PRIMARY KEY,
  Coleta BIGINT NOT NULL,
  Data DATE NOT NULL,
  Artesao BIGINT NOT NULL
);

CREATE TABLE IF NOT EXISTS coleta_refugo_item (
  Id BIGINT NOT NULL AUTO_INCREMENT PRIMARY KEY,
  Refugo BIGINT NOT NULL,
  Produto BIGINT NOT NULL,
  Grade VARCHAR(10) NOT NULL,
  Qtde DECIMAL(12,3) NOT NULL,
  Motivo VARCHAR(100) NOT NULL,
  Valor DECIMAL(12,2) NOT NULL
);
