/*
 * Quality-control screen that records rejected products, each with a reason, for one artisan.
 * pub.icq holds the current CQ id, and pub.modo "A" marks an existing CQ, whose artisan OnCreate
 * shows before listing its items. Gravar needs a reason and writes a cq header when none matches
 * the chosen artisan. It then adds a cqitens row valued at quantity times unit price. Unlike the
 * collection screen, no total is kept on the header.
 */
using System;
using System.Collections.Generic;
using Android.App;
using Android.Content.PM;
using Android.OS;
using Android.Widget;

namespace ValbeFen
{
    [Activity(Label = "CQ", ScreenOrientation = ScreenOrientation.Landscape)]
    public class alcqedit : aedbase
    {
        EditText emotivo;
        List<cqitens> litens;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            MontarTela(Resource.Layout.alcqedit);
            emotivo = FindViewById<EditText>(Resource.Id.emotivo);
            try
            {
                if (pub.modo == "A")
                {
                    MostrarProdutor(SQLBd.UmProdutor(SQLBd.RetornaCQ(pub.icq).artesao));
                }
                Listar();
            }
            catch (Exception e)
            {
                Aviso(e.Message);
            }
        }

        protected override bool Gravar(double qt)
        {
            // Checked before anything is written, so a missing reason leaves no empty CQ behind.
            if (emotivo.Text.Trim() == "")
            {
                Aviso("Informe o motivo");
                return false;
            }
            if (pub.icq == 0 || SQLBd.RetornaCQ(pub.icq).artesao != oprodutor.id)
            {
                //primeiro item, ou outro artesao escolhido: grava o CQ
                cq oc = new cq();
                oc.artesao = oprodutor.id;
                oc.data = DateTime.Now;
                oc.transmitida = false;
                if (!SQLBd.IncluirCQ(oc))
                {
                    Aviso(SQLBd.resultado);
                    return false;
                }
                // oc.id is not set here, so this is the id IncluirCQ leaves in it, and modo "A"
                // marks the CQ as existing from now on.
                pub.icq = oc.id;
                pub.modo = "A";
            }
            cqitens oi = new cqitens();
            oi.cq = pub.icq;
            oi.produto = oproduto.produto;
            oi.grade = ograde == null ? "" : ograde.sigla;
            oi.qtde = qt;
            oi.motivo = emotivo.Text.Trim();
            oi.valor = qt * oproduto.unitario;
            if (!SQLBd.IncluirCQItens(oi))
            {
                Aviso(SQLBd.resultado);
                return false;
            }
            // Cleared only on success, so each item needs its reason typed again.
            emotivo.Text = "";
            return true;
        }

        protected override void Listar()
        {
            litens = SQLBd.ListarCQItens(pub.icq);
            lvitens.Adapter = new cqitensadapter(this, litens);
        }

        protected override void Remover(int posicao)
        {
            if (!SQLBd.ExecutarCMD("DELETE FROM cqitens WHERE id = " + litens[posicao].id.ToString() + ";"))
            {
                Aviso(SQLBd.resultado);
            }
        }
    }
}
