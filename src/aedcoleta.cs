/*
 * Collection entry screen whose current header is the shared pub.coleta, where 0 means none has
 * been written yet. OnCreate shows the open header's producer and lists its items. Gravar writes a
 * header when needed, appends an item and recomputes the header total through Totalizar. Remover
 * deletes an item and recomputes the same total. Listar reads the items and the stored total back,
 * so the figure shown is the one saved in coleta_cab.
 */
using System;
using System.Collections.Generic;
using Android.App;
using Android.OS;
using Android.Widget;

namespace ValbeFen
{
    [Activity(Label = "Coleta", ScreenOrientation = Android.Content.PM.ScreenOrientation.Portrait)]
    public class aedcoleta : aedbase
    {
        TextView ttotal;
        /// <summary>
        /// Kept from the last Listar so Remover can turn a list position into an item id, so it
        /// must match the rows shown.
        /// </summary>
        List<coleta_item> litens;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            MontarTela(Resource.Layout.aedcoleta);
            ttotal = FindViewById<TextView>(Resource.Id.ttotal);
            try
            {
                if (pub.coleta > 0)
                {
                    MostrarProdutor(SQLBd.UmProdutor(SQLBd.UmaColeta(pub.coleta).produtor));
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
            long n;
            // A producer other than the header's starts a new collection: with collection 1 open
            // for producer 7, choosing producer 8 writes header 2.
            if (pub.coleta == 0 || SQLBd.UmaColeta(pub.coleta).produtor != oprodutor.id)
            {
                //primeiro item, ou outro artesao escolhido: grava o cabecalho da coleta
                n = SQLBd.RetornarLongo("SELECT MAX(coleta) FROM coleta_cab;");
                coleta_cab oc = new coleta_cab();
                oc.coleta = n + 1;
                oc.produtor = oprodutor.id;
                oc.data = DateTime.Now;
                // RetornarLongo gives -1 on a failed query and leaves the message in
                // SQLBd.resultado.
                if (n < 0 || !SQLBd.IncluirColeta(oc))
                {
                    Aviso(SQLBd.resultado);
                    return false;
                }
                pub.coleta = oc.coleta;
            }
            // Item ids are one past the largest in the whole table, not per collection.
            n = SQLBd.RetornarLongo("SELECT MAX(item) FROM coleta_item;");
            coleta_item oi = new coleta_item();
            oi.item = n + 1;
            oi.coleta = pub.coleta;
            oi.produto = oproduto.produto;
            oi.grade = ograde == null ? "" : ograde.sigla;
            oi.qtde = qt;
            oi.unit = oproduto.unitario;
            // Example: 3 × 25.5 = 76.5 and 2 × 10 = 20 give a header total of 96.5.
            oi.total = qt * oproduto.unitario;
            if (n < 0 || !SQLBd.IncluirItem(oi) || !Totalizar())
            {
                Aviso(SQLBd.resultado);
                return false;
            }
            return true;
        }

        bool Totalizar()
        {
            string col = pub.coleta.ToString();
            // IFNULL makes a collection with no items total 0 rather than NULL.
            return SQLBd.ExecutarCMD("UPDATE coleta_cab SET total = (SELECT IFNULL(SUM(total), 0) FROM coleta_item WHERE coleta = " + col + ") WHERE coleta = " + col + ";");
        }

        protected override void Listar()
        {
            litens = SQLBd.ListarItens(pub.coleta);
            lvitens.Adapter = new itensadapter(this, litens);
            ttotal.Text = "Total: " + SQLBd.RetornarDouble("SELECT total FROM coleta_cab WHERE coleta = " + pub.coleta.ToString() + ";").ToString("###,##0.00");
        }

        protected override void Remover(int posicao)
        {
            if (!SQLBd.ExecutarCMD("DELETE FROM coleta_item WHERE item = " + litens[posicao].item.ToString() + ";") || !Totalizar())
            {
                Aviso(SQLBd.resultado);
            }
        }
    }
}
