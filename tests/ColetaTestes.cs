/*
 * Covers the launcher settings, the SQLBd search and scalar helpers, the collection screen and the
 * reprint of a collection slip. Each test starts from Base's empty data folder and seed data. The
 * reprint tests pair a printer by creating a file of its name under the bluetooth folder, then
 * read back what was written to it.
 */
using System;
using System.IO;
using System.Linq;
using ValbeFen;
using Xunit;

public class InicioTestes : Base
{
    [Fact]
    public void Lancador_AbreAsDuasTelas_EGuardaOsAjustes()
    {
        Assert.Contains("== Coletas", T("click bcoletas"));
        Assert.Contains("== ValbeFen", T("back"));
        Assert.Contains("== Controle Qualidade", T("click bcq"));
        Assert.Contains("toast: Configuração salva", T("back", "type eimpressora MPT-II", "type eservidor Server=localhost", "click bsalvar"));
        // Restarting keeps the data folder, so the saved settings come back in the launcher
        // fields.
        string tela = Runner.Iniciar();
        Assert.Contains("eimpressora: MPT-II", tela);
        Assert.Contains("eservidor: Server=localhost", tela);
    }
}

public class SQLBdTestes : Base
{
    [Fact]
    public void ListarProdutos_PorCodigoDeBarrasCodigoEPalavras()
    {
        Assert.Equal(13, SQLBd.ListarProdutos("7891000000013").Single().produto);
        Assert.Equal(12, SQLBd.ListarProdutos("12").Single().produto);
        // A partial barcode matches nothing, while "sisal grande" matches the words wherever they
        // fall in the description, and a blank search returns both products.
        Assert.Empty(SQLBd.ListarProdutos("7891000"));
        Assert.Equal(12, SQLBd.ListarProdutos("sisal grande").Single().produto);
        Assert.Equal(2, SQLBd.ListarProdutos(" ").Count);
    }

    [Fact]
    public void ListarProdutor_PorIdENome()
    {
        Assert.Equal("Jose Barro", SQLBd.ListarProdutor("8").Single().nome);
        Assert.Equal(7, SQLBd.ListarProdutor("maria rendas").Single().id);
    }

    [Fact]
    public void LocalArquivo_CopiaOBanco_OuDevolveOErro()
    {
        // The backup name carries the current month as two digits.
        string copia = Path.Combine(pasta, "jcoletabck" + DateTime.Now.ToString("MM") + ".db");
        Assert.Equal(pasta, SQLBd.LocalArquivo());
        Assert.Equal(File.ReadAllBytes(Path.Combine(pasta, "jcoleta.db")), File.ReadAllBytes(copia));
        Assert.True(SQLBd.ApagarDB());
        // After the database is deleted, LocalArquivo returns text naming jcoleta.db instead of
        // the folder.
        Assert.False(SQLBd.ChecarDB());
        Assert.Contains("jcoleta.db", SQLBd.LocalArquivo());
    }

    [Fact]
    public void Escalares_DevolvemOValor_OuMenosUmComOErro()
    {
        Assert.Equal(2, SQLBd.RetornarInteiro("SELECT COUNT(*) FROM produtos;"));
        // A failing query yields -1 and leaves the error in SQLBd.resultado.
        Assert.Equal(-1, SQLBd.RetornarLongo("SELECT x FROM naoexiste;"));
        Assert.StartsWith("Erro (RetornarLongo)", SQLBd.resultado);
        // cada chamada fecha a conexao anterior: so uma fica aberta
        Assert.Single(Directory.GetFiles("/proc/self/fd"), f => new FileInfo(f).LinkTarget?.EndsWith("jcoleta.db") == true);
    }
}

public class ColetaTestes : Base
{
    [Fact]
    public void NovaColeta_EhListada_EEditada()
    {
        T("click bcoletas", "click button1", "type eprodutor maria", "click bprodutor", "item lvbusca 0");
        // Grade 1 is the second grade of product 12, so 3 × 25.5 = 76.5, and the next 2 × 10 = 20
        // makes 96.50.
        Item("tapete", 1, "3");
        string tela = Item("13", -1, "2");
        Assert.Contains("ttotal: Total: 96.50", tela);
        Assert.Contains("  0: 0001 | " + DateTime.Now.ToString("dd/MM/yyyy") + " |  | Maria das Rendas", T("click bfechar"));
        Assert.Equal(new[] { "VM", "" }, SQLBd.ListarItens(1).Select(i => i.grade));

        // button2 opens a collection for editing, and its producer is shown so new items join
        // collection 1.
        Assert.Contains("tprodutor: 007 - Maria das Rendas", T("click button2", "item listView1 0"));
        Item("13", -1, "1");
        // Adding 1 × 10 made 106.5, and holding row 0 removes the 76.5 item, leaving 20 + 10 = 30.
        tela = T("hold lvitens 0");
        Assert.Contains("ttotal: Total: 30.00", tela);
        Assert.Equal(new[] { 2.0, 1.0 }, SQLBd.ListarItens(1).Select(i => i.qtde));
        Assert.Equal(30, SQLBd.UmaColeta(1).total);

        // outro artesao na mesma tela: os itens dele vao para uma coleta dele
        T("type eprodutor 8", "click bprodutor", "item lvbusca 0");
        // The new collection holds only this item, and collection 1 keeps its 30.
        Assert.Contains("ttotal: Total: 10.00", Item("13", -1, "1"));
        Assert.Equal(8, SQLBd.UmaColeta(2).produtor);
        Assert.Equal(30, SQLBd.UmaColeta(1).total);
    }

    [Fact]
    public void QuantidadeVazia_NaoGravaNada()
    {
        T("click bcoletas", "click button1", "type eprodutor 7", "click bprodutor", "item lvbusca 0");
        // An empty quantity is refused before any header is written.
        Assert.Contains("toast: Quantidade inválida", Item("13", -1, ""));
        Assert.Equal(0, SQLBd.RetornarInteiro("SELECT COUNT(*) FROM coleta_cab;"));
    }

    [Fact]
    public void ApagarColeta_SoComApagar()
    {
        SQLBd.IncluirColeta(new coleta_cab { coleta = 4, produtor = 8, data = DateTime.Now });
        SQLBd.IncluirItem(new coleta_item { item = 1, coleta = 4, produto = 13, qtde = 1, grade = "" });
        // Holding a row asks for confirmation: Cancelar keeps the collection, and Apagar deletes
        // it together with its items.
        Assert.Contains("[Cancelar] [Apagar]", T("click bcoletas", "hold listView1 0"));
        Assert.Contains("0: 0004", T("dialog Cancelar"));
        Assert.DoesNotContain("0: 0004", T("hold listView1 0", "dialog Apagar"));
        Assert.Empty(SQLBd.ListarItens(4));
    }
}

public class ReimpressaoTestes : Base
{
    [Fact]
    public void Reimprimir_PoeAFichaNaImpressora()
    {
        Directory.CreateDirectory(Path.Combine(pasta, "bluetooth"));
        string impressora = Path.Combine(pasta, "bluetooth", "MPT-II");
        File.WriteAllText(impressora, "");
        SQLBd.IncluirColeta(new coleta_cab { coleta = 5, produtor = 7, data = new DateTime(2026, 12, 1) });
        SQLBd.IncluirItem(new coleta_item { item = 1, coleta = 5, produto = 12, qtde = 3, grade = "VM" });
        SQLBd.IncluirItem(new coleta_item { item = 2, coleta = 5, produto = 13, qtde = 2, grade = "" });
        T("type eimpressora MPT-II", "click bsalvar", "click bcoletas", "click button3", "item listView1 0");
        string[] ficha = File.ReadAllLines(impressora).Select(l => l.Trim()).ToArray();
        // The description wraps onto a second line, and the slip ends with the sum of quantities,
        // 3 + 2 = 5.
        Assert.Equal(new[] { "FICHA DE PREMIACAO", "", "COLETA: 00005", "DATA: 01/12/2026", "ARTESAO/PRODUTOR: 007", "Cod./Descricao/Qtde",
            "0012-Tapete de sisal trancado", "grande Vermelho", "Qtde: 3", "", "0013-Vaso de barro", "Qtde: 2", "", "Qtde Total Items 5" }, ficha.Take(14));
    }

    [Fact]
    public void Reimprimir_SemImpressora_OuNaoPareada()
    {
        SQLBd.IncluirColeta(new coleta_cab { coleta = 5, produtor = 7, data = DateTime.Now });
        SQLBd.IncluirItem(new coleta_item { item = 1, coleta = 5, produto = 13, qtde = 2, grade = "" });
        // Without a printer set, the reprint stops with a toast, and a named printer with no file
        // under bluetooth counts as not paired.
        Assert.Contains("toast: Sem impressora definida", T("click bcoletas", "click button3", "item listView1 0"));
        Assert.Contains("Impressora XP-58 nao pareada", T("back", "type eimpressora XP-58", "click bsalvar", "click bcoletas", "click button3", "item listView1 0"));
    }

    [Fact]
    public void TextoDaImpressora_CortaEQuebra()
    {
        // Padding example: "ABC" centred in 8 gets two spaces before and three after.
        Assert.Equal("  ABC   ", pub.CentrarTxt("ABC", 8, null));
        Assert.Equal("ABCDE", pub.EsquerdaTxt("ABCDEFG", 5, null));
        Assert.Equal("   AB", pub.DireitaTxt("AB", 5, null));
        Assert.Equal(new[] { "aaa bbb", "ccc" }, pub.JustificaTxt("aaa bbb ccc", 7, null));
        // A word longer than the width is cut into pieces of that width: "abcdefghij" at 4 gives
        // abcd, efgh, ij.
        Assert.Equal(new[] { "ab", "abcd", "efgh", "ij" }, pub.JustificaTxt("ab abcdefghij", 4, null));
    }
}
