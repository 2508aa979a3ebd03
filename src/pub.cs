/*
 * Static state and helpers shared across screens. It holds the current coleta and CQ ids, a mode
 * and the preferences, and it provides text padding for a 32-column printer and two calls to the
 * MariaDB server named by the "servidor" setting. LerDados and TransacaoCMD each run on a pool
 * thread and open their own connection. They report through the shared result text as well as
 * through their return value, which is null or false on error.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Threading.Tasks;
using Android.Content;
using MySqlConnector;

namespace ValbeFen
{
    public static class pub
    {
        public static long coleta = 0;
        public static string modo = "";
        public static long icq = 0;
        public static ISharedPreferences config;
        public static string result = "";

        /// <summary>
        /// Accepts whatever double.TryParse accepts under the current culture. A null texto throws
        /// at Trim.
        /// </summary>
        public static bool IsNumeric(string texto)
        {
            return double.TryParse(texto.Trim(), out double n);
        }

        //---- Texto para a impressora de 32 colunas

        public static string CentrarTxt(string texto, int largura, Context ctx)
        {
            // Text longer than largura is cut first. The left pad takes half the spare room,
            // rounded down: "ABC" in 8 columns gets 2 spaces on the left and 3 on the right.
            texto = Cortar(texto, largura);
            return texto.PadLeft(texto.Length + (largura - texto.Length) / 2).PadRight(largura);
        }

        public static string EsquerdaTxt(string texto, int largura, Context ctx)
        {
            return Cortar(texto, largura).PadRight(largura);
        }

        public static string DireitaTxt(string texto, int largura, Context ctx)
        {
            return Cortar(texto, largura).PadLeft(largura);
        }

        private static string Cortar(string texto, int largura)
        {
            return texto.Length > largura ? texto.Substring(0, largura) : texto;
        }

        public static List<string> JustificaTxt(string texto, int largura, Context ctx)
        {
            //quebra o texto entre as palavras; a palavra maior que a largura e cortada
            List<string> linhas = new List<string>();
            string linha = "";
            // Only spaces split words, so tabs and line breaks stay inside a word. An empty or
            // all-space text gives an empty list.
            foreach (string p in texto.Split(' ', StringSplitOptions.RemoveEmptyEntries))
            {
                string palavra = p;
                if (linha != "" && linha.Length + 1 + palavra.Length > largura)
                {
                    linhas.Add(linha);
                    linha = "";
                }
                // A word wider than the line is emitted in full-width pieces, and its remainder
                // starts the next line. With width 4, "ab cdefghij" gives "ab", "cdef" and "ghij".
                while (palavra.Length > largura)
                {
                    linhas.Add(palavra.Substring(0, largura));
                    palavra = palavra.Substring(largura);
                }
                linha = linha == "" ? palavra : linha + " " + palavra;
            }
            if (linha != "")
            {
                linhas.Add(linha);
            }
            return linhas;
        }

        //---- Servidor da empresa (MariaDB), conexao do ajuste "servidor"

        public static Task<DataTable> LerDados(string query)
        {
            return Task.Run(() =>
            {
                try
                {
                    // The raw "servidor" setting is used as the connection string, so config must
                    // already be set.
                    using (MySqlConnection con = new MySqlConnection(config.GetString("servidor", "")))
                    {
                        con.Open();
                        DataTable dt = new DataTable();
                        dt.Load(new MySqlCommand(query, con).ExecuteReader());
                        // result is set to "OK" only after the whole result has been loaded into
                        // the table.
                        result = "OK";
                        return dt;
                    }
                }
                catch (Exception e)
                {
                    result = "Erro (LerDados): " + e.Message;
                    return null;
                }
            });
        }

        public static Task<bool> TransacaoCMD(string comandos)
        {
            //executa todos os comandos em uma transacao; desfaz tudo se um falhar
            return Task.Run(() =>
            {
                try
                {
                    using (MySqlConnection con = new MySqlConnection(config.GetString("servidor", "")))
                    {
                        con.Open();
                        using (MySqlTransaction tr = con.BeginTransaction())
                        {
                            // All statements go as one command text. If any of them fails before
                            // Commit, disposing the uncommitted transaction rolls it back.
                            new MySqlCommand(comandos, con, tr).ExecuteNonQuery();
                            tr.Commit();
                        }
                    }
                    result = "OK";
                    return true;
                }
                catch (Exception e)
                {
                    result = "Erro (TransacaoCMD): " + e.Message;
                    return false;
                }
            });
        }
    }
}
