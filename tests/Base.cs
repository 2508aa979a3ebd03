using System;
using System.IO;
using System.Runtime.CompilerServices;
using ValbeFen;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Cada teste comeca com a pasta de dados vazia, abre o app pelo lancador e poe os cadastros que o app so le.
public abstract class Base
{
    /// <summary>
    /// This is static and HOME is process-wide, which is why the assembly turns off parallel tests.
    /// </summary>
    protected static string pasta;

    /// <summary>
    /// This runs before any test, so HOME is already set when the app first looks up its data
    /// folder.
    /// </summary>
    [ModuleInitializer]
    internal static void Casa()
    {
        string casa = Path.Combine(Path.GetTempPath(), "valbefen-testes");
        Environment.SetEnvironmentVariable("HOME", casa);
        // This must match where MyDocuments resolves under this HOME.
        pasta = Path.Combine(casa, "Documents");
    }

    protected Base()
    {
        // The folder is deleted before Runner.Iniciar, so every test starts with an empty
        // database.
        if (Directory.Exists(pasta))
        {
            Directory.Delete(pasta, true);
        }
        Runner.Iniciar();
        SQLBd.IncluirEmpresa(new empresa { id = 1, nome = "Valbe" });
        SQLBd.IncluirProdutor(new produtor { id = 7, nome = "Maria das Rendas" });
        SQLBd.IncluirProdutor(new produtor { id = 8, nome = "Jose Barro" });
        SQLBd.IncluirProduto(new produtos { produto = 12, descricao = "Tapete de sisal trancado grande", unitario = 25.5, codbarras = "7891000000012" });
        SQLBd.IncluirProduto(new produtos { produto = 13, descricao = "Vaso de barro", unitario = 10, codbarras = "7891000000013" });
        // Only product 12 has grades. In the search list, index 0 is Azul and 1 is Vermelho.
        SQLBd.IncluirGrade(new grade { produto = 12, sigla = "AZ", descricao = "Azul" });
        SQLBd.IncluirGrade(new grade { produto = 12, sigla = "VM", descricao = "Vermelho" });
    }

    // toca cada linha e devolve a ultima tela
    protected static string T(params string[] toques)
    {
        string tela = "";
        foreach (string t in toques)
        {
            tela = Runner.Executar(t);
        }
        return tela;
    }

    // na tela de coleta ou de CQ: escolhe o artesao, o produto (e a grade) e a quantidade, e inclui
    protected static string Item(string produto, int grade, string qtde)
    {
        T("type eproduto " + produto, "click bproduto", "item lvbusca 0");
        // A negative grade skips the grade pick; tests pass -1 for product 13.
        if (grade >= 0)
        {
            T("item lvbusca " + grade);
        }
        return T("type eqtde " + qtde, "click bincluir");
    }
}
