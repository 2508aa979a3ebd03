/*
 * Drives the CQ screens through Base's tapping helper and checks the results both on screen and
 * through SQLBd, using the products and producers Base seeds. The export tests first save a server
 * connection string in the launcher. They then send the local CQs to a database server through pub
 * and read the server tables back with Linhas.
 */
using System;
using System.Data;
using System.Linq;
using ValbeFen;
using Xunit;

public class CQTestes : Base
{
    [Fact]
    public void NovoCQ_EhListado_Editado_EExcluido()
    {
        T("click bcq", "click bnovo", "type eprodutor 8", "click bprodutor", "item lvbusca 0", "type emotivo Trincado");
        // Grade -1 skips the grade choice, so the item is stored with an empty grade.
        Item("13", -1, "2");
        T("type emotivo Cor errada");
        // Grade 0 is the first listed grade, and the reason typed above goes with this second
        // item, valued at 1 × 25.50.
        Assert.Contains("1: 012 | Tapete de sisal trancado grande Azul | 1 | Cor errada | 25.50", Item("12", 0, "1"));
        Assert.Contains("0: 0001 | " + DateTime.Now.ToString("dd/MM/yyyy") + " |  | Jose Barro", T("click bfechar"));

        // Editing reopens CQ 1 and shows its artisan, so the next item joins it.
        Assert.Contains("tprodutor: 008 - Jose Barro", T("click beditar", "item listaview 0", "type emotivo Mancha"));
        Item("13", -1, "1");
        // outro artesao na mesma tela: o item dele vai para um CQ dele
        T("type eprodutor 7", "click bprodutor", "item lvbusca 0", "type emotivo Sujo");
        Assert.Contains("0: 013 | Vaso de barro | 1 | Sujo", Item("13", -1, "1"));
        T("click bfechar");
        Assert.Equal(new[] { "Trincado", "Cor errada", "Mancha" }, SQLBd.ListarCQItens(1).Select(i => i.motivo));
        Assert.Equal(7, SQLBd.RetornaCQ(2).artesao);

        // Deleting CQ 1 from the list also removes its items, leaving only CQ 2.
        Assert.DoesNotContain("0: 0001", T("click bexcluir", "item listaview 0"));
        Assert.Empty(SQLBd.ListarCQItens(1));
        Assert.Equal(2, SQLBd.ListarCQ().Single().id);
    }

    [Fact]
    public void SemMotivo_NaoGravaNada()
    {
        T("click bcq", "click bnovo", "type eprodutor 8", "click bprodutor", "item lvbusca 0");
        Assert.Contains("toast: Informe o motivo", Item("13", -1, "2"));
        Assert.Empty(SQLBd.ListarCQ());
    }
}

// precisa do MariaDB local (src/servidor/iniciar.sh)
public class ExportacaoTestes : Base
{
    const string servidor = "Server=localhost;Database=valbefen;User ID=valbefen;Password=valbefen";

    public ExportacaoTestes()
    {
        // Two pending CQs, one per artisan, which the export is expected to pick up.
        SQLBd.IncluirCQ(new cq { artesao = 7, data = new DateTime(2026, 12, 2) });
        SQLBd.IncluirCQItens(new cqitens { cq = 1, produto = 12, grade = "VM", qtde = 2, motivo = "Rasgado", valor = 51 });
        SQLBd.IncluirCQ(new cq { artesao = 8, data = new DateTime(2026, 12, 3) });
        SQLBd.IncluirCQItens(new cqitens { cq = 2, produto = 13, grade = "", qtde = 1.5, motivo = "Trinca d'agua", valor = 15 });
    }

    static string Linhas(string query)
    {
        DataTable dt = pub.LerDados(query).Result;
        // Columns are joined with commas and rows with semicolons, e.g. "41,7,7;42,8,8".
        return string.Join(";", dt.Rows.Cast<DataRow>().Select(r => string.Join(",", r.ItemArray)));
    }

    [Fact]
    public void Exportar_Manda_OsCQsAoServidor()
    {
        T("type eservidor " + servidor, "click bsalvar");
        // Empties the server tables and seeds Id 40, so the exported rows are expected at Ids 41
        // and 42.
        Assert.True(pub.TransacaoCMD("DELETE FROM coleta_refugo_item; DELETE FROM coleta_refugo; INSERT INTO coleta_refugo VALUES (40, 1, '2026-01-01', 1);").Result);
        string tela = T("click bcq", "click bexportar");
        Assert.Contains("toast: Transmitidos...", tela);
        Assert.DoesNotContain("0: 0001", tela);
        Assert.Empty(SQLBd.ListarCQ(true));
        Assert.Equal("41,7,7;42,8,8", Linhas("SELECT Id, Coleta, Artesao FROM coleta_refugo WHERE Id > 40 ORDER BY Id;"));
        Assert.Equal("41,12,VM,2.000,Rasgado,51.00;42,13,,1.500,Trinca d'agua,15.00",
            Linhas("SELECT Refugo, Produto, Grade, Qtde, Motivo, Valor FROM coleta_refugo_item ORDER BY Id;"));
    }

    [Fact]
    public void Exportar_SemServidor_MostraOErro_ENaoMarca()
    {
        // Port 9 makes the server unreachable, so the error shows and both CQs stay pending.
        T("type eservidor Server=localhost;Port=9;Database=valbefen", "click bsalvar");
        Assert.Contains("toast: Erro (LerDados)", T("click bcq", "click bexportar"));
        Assert.Equal(2, SQLBd.ListarCQ(true).Count);
    }

    [Fact]
    public void TransacaoCMD_DesfazTudoQuandoUmComandoFalha()
    {
        T("type eservidor " + servidor, "click bsalvar");
        // The third command fails on a missing table, so the delete and the insert of Id 90 are
        // undone as well.
        Assert.False(pub.TransacaoCMD("DELETE FROM coleta_refugo WHERE Id = 90;\nINSERT INTO coleta_refugo VALUES (90, 1, '2026-01-01', 1);\nINSERT INTO naoexiste VALUES (1);").Result);
        Assert.StartsWith("Erro (TransacaoCMD)", pub.result);
        Assert.Equal("", Linhas("SELECT Id FROM coleta_refugo WHERE Id = 90;"));
    }
}
