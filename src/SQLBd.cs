/*
 * Keeps a local SQLite database file, jcoleta.db, in the app's documents folder and exposes it
 * through static methods that create, check, delete, back up, query and insert into it. Most data
 * methods rebuild the file path, dispose whatever connection the shared con field holds, open a
 * fresh one, and run a single insert, primary-key lookup, scalar query or listing. Each method
 * catches its own exceptions and returns a sentinel (false, -1, "" or null) after writing "Erro
 * (...): message" into resultado, so callers check the return value and then read resultado.
 * CriarDB has to run before the table methods, because it is the only method that creates the
 * tables.
 */
using SQLite;
using System;
using System.IO;
using System.Collections.Generic;
using System.Linq;
using Xamarin.Essentials;
using Android.Util;


namespace ValbeFen
{
    public static class SQLBd
    {
        /// <summary>
        /// Holds "OK" or an error text from the last method that set it. Inserts, ChecarDB and some
        /// single-row lookups write it only on failure, so after a successful call to one of them
        /// it still holds whatever an earlier call left there.
        /// </summary>
        public static string resultado;

        private static string qry;
        /// <summary>
        /// Resolved once, when the class is first used. Every database and backup path below is
        /// combined with this folder.
        /// </summary>
        private static string folder = Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments);

        /// <summary>
        /// Public and replaced on nearly every call: the old connection is disposed before a new
        /// one is assigned. A reference a caller took from here is therefore disposed as soon as
        /// the next data method runs.
        /// </summary>
        public static SQLiteConnection con;
        private static SQLiteCommand cmd;

        /// <summary>
        /// Recomputed at the top of most methods, so it points to jcoleta.db in folder whenever a
        /// method reads it.
        /// </summary>
        private static string LocalDB;


        /// <summary>
        /// Copies the live database to a monthly backup file. It returns the folder path on success
        /// and the exception message on failure, and both are plain strings, so a caller can only
        /// tell them apart by their content.
        /// </summary>
        public static string LocalArquivo()
        {
            //Retorna o endereco local e nome do arq. do Sqlite
            LocalDB = System.IO.Path.Combine(folder, "jcoleta.db");
            // The backup name carries the two-digit current month, so a copy made in March is
            // "jcoletabck03.db". Repeated copies in the same month, and copies in the same month
            // of a later year, overwrite that file because it is opened with FileMode.Create.
            string tstr = System.IO.Path.Combine(folder,
                                                 "jcoletabck" + DateTime.Now.ToString("MM") + ".db") ;        // nome local do backup 


            //Copia o arquivo para a pasta MyDocuments
            try
            {
                // FileMode.Open throws when jcoleta.db does not exist yet. The catch below turns
                // that into the returned message, and no backup file is created.
                using (BinaryReader reader = new BinaryReader(new FileStream(LocalDB, FileMode.Open)))
                using (BinaryWriter writer = new BinaryWriter(new FileStream(tstr, FileMode.Create)))
                {
                    int tamanho;
                    byte[] buffer = new byte[2048];

                    // Read returns 0 only at end of file, which ends the loop. The last chunk can
                    // be shorter than the buffer: a 5000-byte database is copied as 2048, 2048 and
                    // then 904 bytes, which is why tamanho and not buffer.Length is passed to
                    // Write.
                    while ((tamanho = reader.Read(buffer, 0, buffer.Length)) > 0)
                    {
                        writer.Write(buffer, 0, tamanho);
                    }

                    // Pushes buffered bytes to the backup file before the using blocks dispose
                    // both streams.
                    writer.Flush();
                }
            }
            catch (Exception e)
            {
                GC.Collect();
                return e.Message;
            }

            GC.Collect();
            return folder;
        }

        //Compartilhar o arquivo
        public static async void Compartilhar(string arquivo)
        {
            // Opens the platform share dialog for the file at arquivo through Xamarin.Essentials.
            // LocalArquivo returns the folder and not the backup file's full path, so a caller
            // sharing the backup has to build that path itself. Because the method is async void,
            // the caller regains control at this await and cannot wait for completion or observe
            // an exception.
            await Share.RequestAsync(new ShareFileRequest
            {
                Title = "MeuDB",
                File = new ShareFile(arquivo),
            });
        }
    
        
        /// <summary>
        /// Only opens the connection and does not create tables. With sqlite-net's default open
        /// flags, a missing database file is created empty.
        /// </summary>
        public static bool IniciarCON()
        {
            //Inicia a conexao local com o banco de dados sqlite

            try
            {
                LocalDB = System.IO.Path.Combine(folder, "jcoleta.db");
                // Writes the documents folder path to the Android log under the tag "DB".
                Android.Util.Log.Info("DB", folder);
                // The null-conditional handles the first call, when no connection exists yet. A
                // later call closes the previous handle before con is replaced.
                con?.Dispose();
                con = new SQLiteConnection(LocalDB);
                resultado = "OK";
                return true;
            }
            catch (Exception e)
            {
                resultado = "Erro (IniciarCON): " + e.Message;
                return false;
            }
        }

        /// <summary>
        /// Opens the database and makes sure all nine tables exist. sqlite-net's CreateTable
        /// creates a table when it is absent and otherwise adds any columns the class has gained,
        /// so calling this on every start leaves existing rows in place.
        /// </summary>
        public static bool CriarDB()
        {
            //Cria os arquivos caso ainda nao existam no Banco de Dados

            try
            {
                LocalDB = System.IO.Path.Combine(folder, "jcoleta.db");
                Android.Util.Log.Info("DB", folder);
                con?.Dispose();
                con = new SQLiteConnection(LocalDB);
                // The raw SQL further down refers to tables such as produtos, produtor,
                // coleta_cab, coleta_item, grade, cq and cqitens by name, so those queries depend
                // on the table names these classes map to.
                con.CreateTable<empresa>();
                con.CreateTable<produtor>();
                con.CreateTable<produtos>();
                con.CreateTable<coleta_cab>();
                con.CreateTable<coleta_item>();
                con.CreateTable<grade>();
                con.CreateTable<manifesto>();
                con.CreateTable<cq>();
                con.CreateTable<cqitens>();

                resultado = "OK";
                return true;
            }
            catch (Exception e)
            {
                resultado = "Erro (CriarDB): " + e.Message;
                return false;
            }
        }

        /// <summary>
        /// A missing file is not treated as an error, so this returns true and resultado "OK"
        /// whether or not anything was deleted.
        /// </summary>
        public static bool ApagarDB()
        {
            //apaga o banco de dados

            try
            {
                LocalDB = System.IO.Path.Combine(folder, "jcoleta.db");

                // After deletion, the next method that opens a connection starts from a new empty
                // file with no tables until CriarDB runs again.
                if (System.IO.File.Exists(LocalDB))
                {
                    System.IO.File.Delete(LocalDB);
                }
                resultado = "OK";
                return true;
            }
            catch (Exception e)
            {
                resultado = "Erro (ApagarDB): " + e.Message;
                return false;
            }
        }

        /// <summary>
        /// Returns false both when the file is absent and when the check throws. Only the exception
        /// path writes resultado, so callers distinguish the two cases by reading it.
        /// </summary>
        public static bool ChecarDB()
        {
            //Checa se existe o banco de dados

            try
            {
                LocalDB = System.IO.Path.Combine(folder, "jcoleta.db");

                if (System.IO.File.Exists(LocalDB))
                {
                    return true;
                }

                return false;
            }
            catch (Exception e)
            {
                resultado = "Erro (ChecarDB): " + e.Message;
                return false;
            }
        }

        /// <summary>
        /// Runs a statement that returns no rows, such as an insert, update or delete. The
        /// affected-row count from Execute is discarded, so true means only that no exception
        /// occurred, even when zero rows matched.
        /// </summary>
        public static bool ExecutarCMD(string query)
        {
            //Executa um comando, tipo delete, insert

            try
            {
                LocalDB = System.IO.Path.Combine(folder, "jcoleta.db");
                con?.Dispose();
                con = new SQLiteConnection(LocalDB);

                con.Execute(query);
                resultado = "OK";
                return true;
            }
            catch (Exception e)
            {
                resultado = "Erro (ExecutarCMD): " + e.Message;
                return false;
            }
        }

        /// <summary>
        /// Returns the first column of the first row of the query, converted to text.
        /// </summary>
        public static string RetornarString(string query)
        {
            //comando para retornar um string, sum, maximo
            try
            {
                LocalDB = System.IO.Path.Combine(folder, "jcoleta.db");
                con?.Dispose();
                con = new SQLiteConnection(LocalDB);

                // "OK" is written before the query runs. If ExecuteScalar or ToString throws, the
                // catch overwrites it, so resultado still reflects the outcome.
                resultado = "OK";
                return con.ExecuteScalar<string>(query).ToString();
            }
            catch (Exception e)
            {
                resultado = "Erro (RetornarString): " + e.Message;
                return "";
            }
        }

        //---------------- Retorna inteiro -----------------------
        public static int RetornarInteiro(string query)
        {
            // -1 is the failure value. A query that legitimately yields -1 can only be told apart
            // from a failure by resultado, which is set to "OK" before the query and to an error
            // text if it throws.
            try
            {
                LocalDB = System.IO.Path.Combine(folder, "jcoleta.db");
                con?.Dispose();
                con = new SQLiteConnection(LocalDB);
                resultado = "OK";
                // Converts the first column of the first row to int. For example, "SELECT COUNT(*)
                // FROM produtos" on a table with 12 rows returns 12.
                return con.ExecuteScalar<int>(query);
            }
            catch (Exception e)
            {
                resultado = "Erro (RetornarInteiro): " + e.Message;
                return -1;
            }
        }


        //---------------- Retorna Longo -----------------------
        public static long RetornarLongo(string query)
        {
            // Same pattern as RetornarInteiro, but with a 64-bit result for values that may exceed
            // the int range. Failure again returns -1.
            try
            {
                LocalDB = System.IO.Path.Combine(folder, "jcoleta.db");
                con?.Dispose();
                con = new SQLiteConnection(LocalDB);
                resultado = "OK";
                return con.ExecuteScalar<long>(query);
            }
            catch (Exception e)
            {
                resultado = "Erro (RetornarLongo): " + e.Message;
                return -1;
            }
        }

        public static double RetornarDouble(string query)
        {
            // Same pattern with a double result, for SUM or AVG over decimal columns. On failure
            // it returns -1 and writes the error text into resultado.
            try
            {
                LocalDB = System.IO.Path.Combine(folder, "jcoleta.db");
                con?.Dispose();
                con = new SQLiteConnection(LocalDB);
                resultado = "OK";
                return con.ExecuteScalar<double>(query);
            }
            catch (Exception e)
            {
                resultado = "Erro (RetornarInteiro): " + e.Message;
                return -1;
            }
        }

        //---- Comandos da TABELA Empresa (cadastro)

        public static bool IncluirEmpresa(empresa dd)
        {
            // Inserts the object as a new row. A constraint violation, such as a duplicate primary
            // key, or a missing table throws and ends up as false plus the message in resultado.
            // Success does not touch resultado.
            try
            {
                LocalDB = System.IO.Path.Combine(folder, "jcoleta.db");
                con?.Dispose();
                con = new SQLiteConnection(LocalDB);
                con.Insert(dd);
                return true;
            }
            catch (Exception e)
            {
                resultado = "Erro (Empresa): " + e.Message;
                return false;
            }
        }


        /// <summary>
        /// Looks the company up by primary key with Get, which throws when no row matches. A
        /// missing id therefore returns null and leaves an error message in resultado instead of an
        /// empty object.
        /// </summary>
        public static empresa RetornarEmpresa(long fil)
        {
            empresa empresa = new empresa();


            try
            {
                LocalDB = System.IO.Path.Combine(folder, "jcoleta.db");
                con?.Dispose();
                con = new SQLiteConnection(LocalDB);

                empresa = con.Get<empresa>(fil);

                resultado = "OK";
                return empresa;
            }
            catch (Exception e)
            {
                resultado = "Erro (RetornarEmpresa): " + e.Message;
                return null;
            }
        }


        //------------- TABELA produto  ------------//

        public static bool IncluirProduto(produtos dd)
        {
            //inclui uma produto

            try
            {
                // Same insert pattern as IncluirEmpresa, for the produtos table.
                LocalDB = System.IO.Path.Combine(folder, "jcoleta.db");
                con?.Dispose();
                con = new SQLiteConnection(LocalDB);
                con.Insert(dd);
                return true;
            }
            catch (Exception e)
            {
                resultado = "Erro (Produto): " + e.Message;
                return false;
            }
        }


        /// <summary>
        /// Primary-key lookup through Get. An unknown product code throws inside Get and comes back
        /// as null. Success does not reset resultado.
        /// </summary>
        public static produtos UmProduto(long pro)
        {
            //retorna os dados de um produto

            produtos umproduto = new produtos();
            try
            {
                LocalDB = System.IO.Path.Combine(folder, "jcoleta.db");
                con?.Dispose();
                con = new SQLiteConnection(LocalDB);
                umproduto = con.Get<produtos>(pro);
                return umproduto;
            }
            catch (Exception e)
            {
                resultado = "Erro (UmProduto): " + e.Message;
                return null;
            }
        }


        /// <summary>
        /// Interprets one search text in three ways: blank returns every product, a numeric text
        /// matches a code, and any other text matches the description.
        /// </summary>
        public static List<produtos> ListarProdutos(string filtro)
        {
            //Retorna uma lista de produto

            string cq = "";
            string oque = "";
            string param = "";

            try
            {
                LocalDB = System.IO.Path.Combine(folder, "jcoleta.db");
                con?.Dispose();
                con = new SQLiteConnection(LocalDB);

                // A blank or whitespace-only filter returns all rows in the table's natural order.
                // A null filter throws on Trim and ends in the catch, returning null.
                if (filtro.Trim() == "")
                {
                    return con.Table<produtos>().ToList();
                }

                if (pub.IsNumeric(filtro))
                {
                    param = filtro.Trim();
                    // Numeric filters longer than 7 characters are searched as barcodes. For
                    // example, "7891234567890" (13 digits) is matched against codbarras, while
                    // "1234" is matched against the produto code.
                    if (filtro.Trim().Length > 7)
                    //código de barras - acha na hora
                    {
                        cq = "SELECT * FROM produtos WHERE (codbarras = ?);";
                    }
                    else

                    {
                        cq = "SELECT * FROM produtos WHERE (produto = ?);";
                    }
                }
                else
                {
                    //descricao
                    oque = filtro.Trim();
                    // Each space becomes a wildcard, so "caixa azul" turns into "%caixa%azul%".
                    // That matches descriptions containing "caixa" followed somewhere later by
                    // "azul". SQLite's LIKE ignores case for ASCII letters.
                    oque = oque.Replace(" ", "%");
                    oque = "%" + oque + "%";
                    param = oque;
                    cq = "SELECT * FROM produtos WHERE (Descricao LIKE ?) ORDER BY Descricao;";

                }

                // The value in param is bound to the single ? placeholder rather than spliced into
                // the SQL text, so quotes in the filter do not alter the statement.
                return con.Query<produtos>(cq, param).ToList();
            }
            catch (Exception e)
            {
                resultado = "Erro (ListarProdutos): " + e.Message;
                return null;
            }
        }


        //------------- TABELA produtor  ------------//

        public static bool IncluirProdutor(produtor dd)
        {
            //inclui um produtor

            try
            {
                // Same insert pattern, for the produtor table.
                LocalDB = System.IO.Path.Combine(folder, "jcoleta.db");
                con?.Dispose();
                con = new SQLiteConnection(LocalDB);
                con.Insert(dd);
                return true;
            }
            catch (Exception e)
            {
                resultado = "Erro (Produtor): " + e.Message;
                return false;
            }
        }


        /// <summary>
        /// Same three-way search as ListarProdutos, except that any numeric filter, whatever its
        /// length, is matched against id. Text searches are ordered by nome.
        /// </summary>
        public static List<produtor> ListarProdutor(string filtro)
        {
            //Retorna uma lista de produtor

            string cq = "";
            string oque = "";
            string param = "";

            try
            {
                LocalDB = System.IO.Path.Combine(folder, "jcoleta.db");
                con?.Dispose();
                con = new SQLiteConnection(LocalDB);

                if (filtro.Trim() == "")
                {
                    return con.Table<produtor>().ToList();
                }

                if (pub.IsNumeric(filtro))
                {
                    param = filtro.Trim();
                    cq = "SELECT * FROM produtor WHERE (id = ?);";
                }
                else
                {
                    //descricao
                    oque = filtro.Trim();
                    // "joao silva" becomes "%joao%silva%", so words are matched in order with
                    // anything between them.
                    oque = oque.Replace(" ", "%");
                    oque = "%" + oque + "%";
                    param = oque;
                    cq = "SELECT * FROM produtor WHERE (nome LIKE ?) ORDER BY nome;";

                }

                return con.Query<produtor>(cq, param).ToList();
            }
            catch (Exception e)
            {
                resultado = "Erro (ListarProdutor): " + e.Message;
                return null;
            }
        }


        /// <summary>
        /// Primary-key lookup through Get. An unknown id returns null with the error text in
        /// resultado.
        /// </summary>
        public static produtor UmProdutor(long pro)
        {
            //retorna os dados de um produtor

            produtor umprodutor = new produtor();
            try
            {
                LocalDB = System.IO.Path.Combine(folder, "jcoleta.db");
                con?.Dispose();
                con = new SQLiteConnection(LocalDB);
                umprodutor = con.Get<produtor>(pro);
                return umprodutor;
            }
            catch (Exception e)
            {
                resultado = "Erro (UmProdutor): " + e.Message;
                return null;
            }
        }


        //------------- TABELA coleta  ------------//

        public static bool IncluirColeta(coleta_cab dd)
        {
            //inclui uma coleta

            try
            {
                // Inserts a collection header row. The collection's items are stored separately
                // through IncluirItem.
                LocalDB = System.IO.Path.Combine(folder, "jcoleta.db");
                con?.Dispose();
                con = new SQLiteConnection(LocalDB);
                con.Insert(dd);
                return true;
            }
            catch (Exception e)
            {
                resultado = "Erro (Coleta): " + e.Message;
                return false;
            }
        }


        /// <summary>
        /// Returns every collection header, ordered by the data column in descending order, so the
        /// largest date value comes first.
        /// </summary>
        public static List<coleta_cab> ListarColetas()
        {
            //Retorna uma lista de coleta de material

            string cq = "";

            try
            {
                LocalDB = System.IO.Path.Combine(folder, "jcoleta.db");
                con?.Dispose();
                con = new SQLiteConnection(LocalDB);

                cq = "SELECT * FROM coleta_cab ORDER BY data DESC;";

                return con.Query<coleta_cab>(cq).ToList();
            }
            catch (Exception e)
            {
                resultado = "Erro (ListarProdutor): " + e.Message;
                return null;
            }
        }




        /// <summary>
        /// Same ordering as ListarColetas, restricted to headers whose exportada column is false.
        /// sqlite-net stores bool properties as 0/1 integers.
        /// </summary>
        public static List<coleta_cab> ListarColetasNaoExportadas()
        {
            //Retorna uma lista de coleta de material 
            //que ainda não foram exportadas

            string cq = "";

            try
            {
                LocalDB = System.IO.Path.Combine(folder, "jcoleta.db");
                con?.Dispose();
                con = new SQLiteConnection(LocalDB);

                cq = "SELECT * FROM coleta_cab WHERE (exportada = false) ORDER BY data DESC;";

                return con.Query<coleta_cab>(cq).ToList();
            }
            catch (Exception e)
            {
                resultado = "Erro (ListarProdutor): " + e.Message;
                return null;
            }
        }


        /// <summary>
        /// Get throws when no header has this primary key, so an unknown number returns null.
        /// </summary>
        public static coleta_cab UmaColeta(long qual)
        {
            //retorna os dados de uma Ordem de Coleta

            coleta_cab coleta;


            try
            {
                LocalDB = System.IO.Path.Combine(folder, "jcoleta.db");

                con?.Dispose();
                con = new SQLiteConnection(LocalDB);
                coleta = con.Get<coleta_cab>(qual);


                return coleta;
            }
            catch (Exception e)
            {
                resultado = "Erro (UmaColeta): " + e.Message;
                return null;
            }
        }


        //------------- TABELA Item  ------------//


        public static bool IncluirItem(coleta_item dd)
        {
            //inclui um Item (na coleta)

            try
            {
                // Inserts one item row. The link to its header comes from the object's own coleta
                // value, which ListarItens filters on.
                LocalDB = System.IO.Path.Combine(folder, "jcoleta.db");
                con?.Dispose();
                con = new SQLiteConnection(LocalDB);
                con.Insert(dd);
                return true;
            }
            catch (Exception e)
            {
                resultado = "Erro (Item): " + e.Message;
                return false;
            }
        }


        /// <summary>
        /// Returns the items whose coleta column equals col, ordered by item. A collection with no
        /// items yields an empty list, while a query error yields null.
        /// </summary>
        public static List<coleta_item> ListarItens(long col)
        {
            //Retorna uma lista dos itens de uma determinada coleta

            string cq = "";

            try
            {
                LocalDB = System.IO.Path.Combine(folder, "jcoleta.db");
                con?.Dispose();
                con = new SQLiteConnection(LocalDB);

                cq = "SELECT * FROM coleta_item WHERE (coleta = " + col.ToString() + ") ORDER BY item;";
                return con.Query<coleta_item>(cq).ToList();
            }
            catch (Exception e)
            {
                resultado = "Erro (ListarItens): " + e.Message;
                return null;
            }
        }


        /// <summary>
        /// Primary-key lookup of a single item. A missing key throws inside Get and returns null.
        /// </summary>
        public static coleta_item UmItem(long qual)
        {
            //retorna os dados do item de uma coleta

            coleta_item item;


            try
            {
                LocalDB = System.IO.Path.Combine(folder, "jcoleta.db");

                con?.Dispose();
                con = new SQLiteConnection(LocalDB);
                item = con.Get<coleta_item>(qual);


                return item;
            }
            catch (Exception e)
            {
                resultado = "Erro (UmItem): " + e.Message;
                return null;
            }
        }


        //------------- TABELA grade  ------------//

        public static bool IncluirGrade(grade dd)
        {
            //inclui uma grade

            try
            {
                // Same insert pattern, for the grade table.
                LocalDB = System.IO.Path.Combine(folder, "jcoleta.db");
                con?.Dispose();
                con = new SQLiteConnection(LocalDB);
                con.Insert(dd);
                return true;
            }
            catch (Exception e)
            {
                resultado = "Erro (grade): " + e.Message;
                return false;
            }
        }


        /// <summary>
        /// Returns the grade rows of one product ordered by sigla. A product without grades gives
        /// an empty list.
        /// </summary>
        public static List<grade> ListarGrades(long pro)
        {
            //Retorna uma lista de grades de um determinado produto


            string cq = "";

            try
            {
                LocalDB = System.IO.Path.Combine(folder, "jcoleta.db");
                con?.Dispose();
                con = new SQLiteConnection(LocalDB);

                cq = "SELECT * FROM grade WHERE (produto = " + pro.ToString() + ") ORDER BY sigla;";
                return con.Query<grade>(cq).ToList();
            }
            catch (Exception e)
            {
                resultado = "Erro (grade): " + e.Message;
                return null;
            }
        }


        /// <summary>
        /// Finds the grade row of one product with a given sigla. The sigla is trimmed and bound to
        /// the ? placeholder, while the product number is written into the SQL text.
        /// </summary>
        public static grade UmaGrade(long pro, string sigla)
        {
            //retorna os dados de uma grade
            grade umagrade;
            string cq = "";

            try
            {
                LocalDB = System.IO.Path.Combine(folder, "jcoleta.db");
                con?.Dispose();
                con = new SQLiteConnection(LocalDB);
                cq = "SELECT * FROM grade WHERE ((produto = " + pro.ToString() + ") AND (sigla = ?));";
                // Indexing [0] throws when no row matches, which is caught and returned as null.
                // When several rows match, the first one SQLite returns is used.
                umagrade = con.Query<grade>(cq, sigla.Trim()).ToList()[0];

                return umagrade;
            }
            catch (Exception e)
            {
                resultado = "Erro (grade): " + e.Message;
                return null;
            }
        }


        /// <summary>
        /// Reports whether a product has any grade row. COUNT(sigla) counts only rows whose sigla
        /// is not NULL.
        /// </summary>
        public static bool HaGrade(long pro)
        {
            //verifica se De um determinado produto ha Grade

            bool oQue = false;
            int total = 0;
            string cq = "";

            try
            {
                LocalDB = System.IO.Path.Combine(folder, "jcoleta.db");
                con?.Dispose();
                con = new SQLiteConnection(LocalDB);

                cq = "SELECT COUNT(sigla) as Total FROM grade WHERE (produto = " + pro.ToString() + ");";
                total = con.ExecuteScalar<int>(cq);


                // A count of 3 gives true and 0 gives false. A failed query also returns false, so
                // only resultado separates "no grade" from an error.
                if (total > 0)
                {
                    oQue = true;
                }
                else

                {
                    oQue = false;
                }

                return oQue;

            }
            catch (Exception e)
            {
                resultado = "Erro (Ha grade): " + e.Message;
                return false;
            }
        }


        //Manifesto

        public static bool IncluirManifesto(manifesto mm)
        {
            //inclui um manifesto

            try
            {
                // Same insert pattern, for the manifesto table.
                LocalDB = System.IO.Path.Combine(folder, "jcoleta.db");
                con?.Dispose();
                con = new SQLiteConnection(LocalDB);
                con.Insert(mm);
                return true;
            }
            catch (Exception e)
            {
                resultado = "Erro (Manifesto): " + e.Message;
                return false;
            }
        }


        /// <summary>
        /// Returns every manifesto row in ascending id order. An empty table gives an empty list,
        /// and an error gives null.
        /// </summary>
        public static List<manifesto> ListarManifestos()
        {
            //Retorna uma lista de materiais em coleta

            string cq = "";

            try
            {
                LocalDB = System.IO.Path.Combine(folder, "jcoleta.db");
                con?.Dispose();
                con = new SQLiteConnection(LocalDB);

                cq = "SELECT * FROM manifesto ORDER BY id;";

                return con.Query<manifesto>(cq).ToList();
            }
            catch (Exception e)
            {
                resultado = "Erro (L.Manifesto): " + e.Message;
                return null;
            }
        }

        public static bool IncluirCQ(cq dados)
        {
            //Inclui um CQ

            try
            {
                // Same insert pattern, for the cq table.
                LocalDB = System.IO.Path.Combine(folder, "jcoleta.db");
                con?.Dispose();
                con = new SQLiteConnection(LocalDB);
                con.Insert(dados);
                return true;
            }
            catch (Exception e)
            {
                resultado = "Erro (CQ): " + e.Message;
                return false;
            }
        }

        /// <summary>
        /// Builds the query with the id written into the SQL text and takes the first row. No
        /// matching row makes [0] throw, so the method returns null.
        /// </summary>
        public static cq RetornaCQ(long id)
        {
            //Retorna um CQ passando o codigo

            string comando = "";

            try
            {
                LocalDB = System.IO.Path.Combine(folder, "jcoleta.db");
                con?.Dispose();
                con = new SQLiteConnection(LocalDB);
                comando = "SELECT * FROM cq WHERE (id = " + id.ToString() + ") ORDER BY id;";

                return con.Query<cq>(comando).ToList()[0];
            }
            catch (Exception e)
            {
                resultado = "Erro (L.CQ): " + e.Message;
                return null;
            }
        }


        /// <summary>
        /// With naot true, only rows whose transmitida column is false are returned. Otherwise the
        /// whole table is returned. Both lists are ordered by id.
        /// </summary>
        public static List<cq> ListarCQ(bool naot = false)
        {
            //Retorna uma lista de CQ

            string comando = "";


            try
            {
                LocalDB = System.IO.Path.Combine(folder, "jcoleta.db");
                con?.Dispose();
                con = new SQLiteConnection(LocalDB);

                if (naot)
                {
                    comando = "SELECT * FROM cq WHERE (transmitida = false) ORDER BY id;";
                }
                else

                {
                    comando = "SELECT * FROM cq ORDER BY id;";
                }

                return con.Query<cq>(comando).ToList();
            }
            catch (Exception e)
            {
                resultado = "Erro (L.CQ): " + e.Message;
                return null;
            }
        }


        //Itens do CQ

        public static bool IncluirCQItens(cqitens dados)
        {
            //Inclui um item do CQ

            try
            {
                // Same insert pattern, for the cqitens table. The parent link comes from the
                // object's cq column, which ListarCQItens filters on.
                LocalDB = System.IO.Path.Combine(folder, "jcoleta.db");
                con?.Dispose();
                con = new SQLiteConnection(LocalDB);
                con.Insert(dados);
                return true;
            }
            catch (Exception e)
            {
                resultado = "Erro (CQItens): " + e.Message;
                return false;
            }
        }


        /// <summary>
        /// Same pattern as RetornaCQ, for one cqitens row by id. A missing id returns null through
        /// the caught index exception.
        /// </summary>
        public static cqitens RetornaCQItens(long id)
        {
            //Retorna um CQItem passando o codigo

            string cq = "";

            try
            {
                LocalDB = System.IO.Path.Combine(folder, "jcoleta.db");
                con?.Dispose();
                con = new SQLiteConnection(LocalDB);
                cq = "SELECT * FROM cqitens WHERE (id = " + id.ToString() + ");";

                return con.Query<cqitens>(cq).ToList()[0];
            }
            catch (Exception e)
            {
                resultado = "Erro (R.CQItens): " + e.Message;
                return null;
            }
        }


        /// <summary>
        /// The long parameter cq holds the parent record's id, and its digits are written into the
        /// WHERE clause. A parent with no items yields an empty list ordered by id.
        /// </summary>
        public static List<cqitens> ListarCQItens(long cq)
        {
            //Retorna uma lista de itens de um determinado CQ

            string comando = "";

            try
            {
                LocalDB = System.IO.Path.Combine(folder, "jcoleta.db");
                con?.Dispose();
                con = new SQLiteConnection(LocalDB);

                comando = "SELECT * FROM cqitens WHERE (cq = " + cq.ToString() + ") ORDER BY id;";

                return con.Query<cqitens>(comando).ToList();
            }
            catch (Exception e)
            {
                resultado = "Erro (L.CQItens): " + e.Message;
                return null;
            }
        }



    }




}
