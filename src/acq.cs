/*
 * Shows the records returned by SQLBd.ListarCQ(true) in a ListView and lets the user add, edit,
 * delete or export them. The edit and delete buttons only set a mode, and the next list item click
 * acts on that mode. Export reads the highest Id in the remote coleta_refugo table through
 * pub.LerDados. It then sends each record with its items as one command script through
 * pub.TransacaoCMD and marks the record Transmitida locally. The list is rebuilt after the editor
 * returns, after a delete and after an export.
 */
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using System.Collections.Generic;
using System.Threading.Tasks;
using System;
using Android.Content.PM;
using System.Data;

namespace ValbeFen
{
    [Activity(Label = "Controle Qualidade", ScreenOrientation = ScreenOrientation.Landscape)]
    public class acq : Android.App.Activity
    {
        /// <summary>
        /// Click mode for list items: "X" deletes and "E" opens the editor. Any other value makes
        /// item clicks do nothing. It is cleared after a delete and after the editor returns.
        /// </summary>
        string modo = "i";
        Button bnovo, beditar, bexcluir, bexportar;
        ListView lista;
        /// <summary>
        /// Shared buffer for SQL text, reused by the click handler and by the export.
        /// </summary>
        string q = "";
        /// <summary>
        /// Backing list of the adapter. Item click positions index into it, so it must always be
        /// replaced together with the adapter, as MontarLista does.
        /// </summary>
        List<cq> cqlista;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            SetContentView(Resource.Layout.listaview_2botoes);

            bnovo = FindViewById<Button>(Resource.Id.bnovo);
            // Passes "I" and id 0 through pub to the editor. Request code 1 makes OnActivityResult
            // refresh the list afterwards.
            bnovo.Click += delegate
            {
                pub.modo = "I";
                pub.icq = 0;
                var activity2 = new Intent(this, typeof(alcqedit));
                StartActivityForResult(activity2, 1);
            };

            beditar = FindViewById<Button>(Resource.Id.beditar);
            // Only arms edit mode; the record is chosen by the next item click.
            beditar.Click += delegate
            {
                modo = "E";
            };

            bexcluir = FindViewById<Button>(Resource.Id.bexcluir);
            // Only arms delete mode; the deletion happens on the next item click.
            bexcluir.Click += delegate
            {
                modo = "X";
            };

            bexportar = FindViewById<Button>(Resource.Id.bexportar);
            bexportar.Click += async delegate
            {
                await ExportarCQ();
            };

            lista = FindViewById<ListView>(Resource.Id.listaview);
            lista.ItemClick += delegate (object s1, AdapterView.ItemClickEventArgs args1)
            {
                // Item rows are deleted before the header row. If the item delete fails, the
                // method returns and the header stays.
                if (modo == "X")
                {
                    q = "DELETE FROM cqitens WHERE cq = " + cqlista[args1.Position].id.ToString() + ";";
                    if (!SQLBd.ExecutarCMD(q))
                    {
                        Toast.MakeText(this, SQLBd.resultado, ToastLength.Long).Show();
                        Toast.MakeText(this, SQLBd.resultado, ToastLength.Long).Show();
                        return;
                    }
                    q = "DELETE FROM cq WHERE id = " + cqlista[args1.Position].id.ToString() + ";";
                    if (!SQLBd.ExecutarCMD(q))
                    {
                        Toast.MakeText(this, SQLBd.resultado, ToastLength.Long).Show();
                        Toast.MakeText(this, SQLBd.resultado, ToastLength.Long).Show();
                        return;
                    }
                    modo = "";
                    MontarLista();
                    return;
                }
                // Hands the selected record's id to the editor through pub.icq, with pub.modo "A".
                if (modo == "E")
                {
                    pub.modo = "A";
                    pub.icq = cqlista[args1.Position].id;
                    var activity2 = new Intent(this, typeof(alcqedit));
                    StartActivityForResult(activity2, 1);
                }
            };
            // First load of the list when the activity is created.
            try
            {
                MontarLista();
            }
            catch (Exception e)
            {
                Toast.MakeText(this, e.Message, ToastLength.Long).Show();
                Toast.MakeText(this, e.Message, ToastLength.Long).Show();
            }
        }

        /// <summary>
        /// Reloads all records and binds a new adapter. Failures are shown as a toast instead of
        /// being thrown.
        /// </summary>
        void MontarLista()
        {
            try
            {
                cqlista = SQLBd.ListarCQ(true);
                lista.Adapter = new cqadapter(this, cqlista);
            }
            catch (Exception e)
            {
                Toast.MakeText(this, e.Message, ToastLength.Long).Show();
                Toast.MakeText(this, e.Message, ToastLength.Long).Show();
            }
        }

        /// <summary>
        /// Refreshes for request code 1 whatever the result code, so a cancelled edit also rebuilds
        /// the list.
        /// </summary>
        protected override void OnActivityResult(int requestCode, Result resultCode, Intent data)
        {
            try
            {
                if (requestCode == 1)
                {
                    modo = "";
                    MontarLista();
                }
            }
            catch (Exception e)
            {
                Toast.MakeText(this, e.Message, ToastLength.Long).Show();
                Toast.MakeText(this, e.Message, ToastLength.Long).Show();
            }
        }

        async Task ExportarCQ()
        {
            long pk = 0;
            DataTable dt = null;
            List<cq> lc;
            List<cqitens> li;
            int i, j; 
            string allcmd = "";

            try
            {

                lc = SQLBd.ListarCQ(true);
                if (lc == null)
                {
                    Toast.MakeText(this, "Sem registros para transmitir...", ToastLength.Long).Show();
                    Toast.MakeText(this, "Sem registros para transmitir...", ToastLength.Long).Show();
                    return;
                }
                // Descending order with LIMIT 0,1 returns only the highest Id. The next free key
                // is derived from it.
                q = "SELECT Id FROM coleta_refugo ORDER BY Id DESC LIMIT 0,1;";
                dt = await pub.LerDados(q);
                if (dt == null)
                {
                    Toast.MakeText(this, pub.result, ToastLength.Long).Show();
                    Toast.MakeText(this, pub.result, ToastLength.Long).Show();
                    return;
                }
                // An empty table starts at 1. Otherwise, if the highest Id is 41, the first
                // exported record gets 42 and the next 43.
                if (dt.Rows.Count < 1) pk = 1;
                else
                {
                    pk = long.Parse(dt.Rows[0][0].ToString());
                    pk++;
                }
                dt.Dispose();
                // Each record is its own transaction. A failure stops the loop, so earlier records
                // stay sent and marked, and later ones stay pending.
                for (i=0; i < lc.Count; i++)
                {
                    allcmd = "";

                    q = "INSERT INTO coleta_refugo (Id, Coleta, Data, Artesao) VALUES (";
                    q += pk.ToString() + ", " + lc[i].artesao.ToString() + ", '" + lc[i].data.ToString("yyyy-MM-dd") + "', " + lc[i].artesao.ToString() + ");";
                    allcmd += q + "\n";

                    li = SQLBd.ListarCQItens(lc[i].id);
                    if (li != null)
                    {
                        for (j=0; j < li.Count; j++)
                        {
                            q = "INSERT INTO coleta_refugo_item (Id, Refugo, Produto, Grade, Qtde, Motivo, Valor) VALUES (";
                            // Item Id is sent as 0, and Refugo carries pk to link the item to its
                            // header. Text is trimmed, with backslashes and single quotes doubled,
                            // so O'B becomes 'O''B'.
                            q += "0, " + pk.ToString() + ", " + li[j].produto.ToString() + ", '" + li[j].grade.Trim().Replace("\\", "\\\\").Replace("'", "''");
                            // The comma is replaced so a comma-decimal culture still gives a dot.
                            // For example, 2.5 becomes "2.500".
                            q += "', " + li[j].qtde.ToString("0.000").Replace(",", ".");
                            q += ", '" + li[j].motivo.Trim().Replace("\\", "\\\\").Replace("'", "''") + "', " + li[j].valor.ToString("0.00").Replace(",", ".") + ");";
                            allcmd += q + "\n";
                        }
                    }
                    if (!await pub.TransacaoCMD(allcmd))
                    {
                        Toast.MakeText(this, pub.result, ToastLength.Long).Show();
                        Toast.MakeText(this, pub.result, ToastLength.Long).Show();
                        return;
                    }
                    // The local record is marked only after the remote transaction succeeded.
                    q = "UPDATE cq SET Transmitida = True WHERE (id = " + lc[i].id.ToString() + ");";
                    if (!SQLBd.ExecutarCMD(q))
                    {
                        Toast.MakeText(this, SQLBd.resultado, ToastLength.Long).Show();
                        Toast.MakeText(this, SQLBd.resultado, ToastLength.Long).Show();
                        return;
                    }
                    // Advances the key for the next record's header.
                    pk++;
                }
                Toast.MakeText(this, "Transmitidos...", ToastLength.Long).Show();
                Toast.MakeText(this, "Transmitidos...", ToastLength.Long).Show();
                // Rebuilds the list after all records were sent.
                MontarLista();
            }
            catch (Exception e)
            {
                Toast.MakeText(this, e.Message, ToastLength.Long).Show();
                Toast.MakeText(this, e.Message, ToastLength.Long).Show();
            }
        }
    }
}
