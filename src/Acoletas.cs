/*
 * An Android activity lists the collections that SQLBd reports as not yet exported and lets the
 * user add, edit, reprint or delete them. The Edit and Reprint buttons only set a mode flag, and
 * the next tap on a list row acts on that flag; a long press on a row offers deletion instead. The
 * chosen collection number travels through the shared pub.coleta field, which aedcoleta, the
 * delete handler and Reimprimir all read. Reimprimir builds a 32-column text slip and sends it to
 * the printer saved in pub.config, on a background task.
 */
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Widget;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace ValbeFen
{
    /// <summary>
    /// Locked to portrait orientation.
    /// </summary>
    [Activity(Label = "Coletas", ScreenOrientation = Android.Content.PM.ScreenOrientation.Portrait)]
    public class acoletas : Activity
    {
        Button bnovo;
        Button beditar;
        Button breimpr;
        /// <summary>
        /// Holds "" for no mode, "E" for edit or "I" for reprint, and is cleared by every row tap,
        /// so one button press arms exactly one tap.
        /// </summary>
        string modo = "";
        ListView lv;
        /// <summary>
        /// Rows of the current adapter, so list view positions index straight into it. Listar
        /// replaces it after each reload.
        /// </summary>
        List<coleta_cab> lista;
        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            SetContentView(Resource.Layout.acoletas);
            bnovo = FindViewById<Button>(Resource.Id.button1);
            bnovo.Click += delegate
            {
                // Sets the shared selection to 0 before opening aedcoleta, whereas the edit path
                // sets it to the tapped row's number.
                pub.coleta = 0;
                Intent it = new Intent(this, typeof(aedcoleta));
                // Request code 1 is the one OnActivityResult checks to reload the list.
                StartActivityForResult(it, 1);
            };
            beditar = FindViewById<Button>(Resource.Id.button2);
            beditar.Click += delegate
            {
                modo = "E";
            };
            breimpr = FindViewById<Button>(Resource.Id.button3);
            breimpr.Click += delegate
            {
                modo = "I";
            };
            lv = FindViewById<ListView>(Resource.Id.listView1);
            lv.ItemClick += delegate (object sender, Android.Widget.AdapterView.ItemClickEventArgs e) {
                ProcessarItemClicado(e.Position);
            };
            // Long press deletes whatever mode is set and leaves the mode flag untouched.
            lv.ItemLongClick += delegate (object sender, Android.Widget.AdapterView.ItemLongClickEventArgs e) {
                ExcluirColeta(e.Position);
            };
            Listar();
        }
        protected override void OnActivityResult(int requestCode, [GeneratedEnum] Result resultCode, Intent data)
        {
            // Reloads whatever resultCode comes back, so a cancelled edit screen also refreshes
            // the list.
            if (requestCode == 1)
            {
                Listar();
            }
        }

        private void Listar()
        {
            lista = SQLBd.ListarColetasNaoExportadas();
            lv.Adapter = new coletaadapter(this, lista);
        }

        private void ProcessarItemClicado(int posicao)
        {
            try
            {
                // The selection is stored before the mode is checked, so a tap with no mode armed
                // still changes pub.coleta.
                pub.coleta = lista[posicao].coleta;
                if (modo == "E")
                {
                    modo = "";
                    Intent it = new Intent(this, typeof(aedcoleta));
                    StartActivityForResult(it, 1);
                }
                else if (modo == "I")
                {
                    // Reimprimir is async void and returns at its first await, so the mode is
                    // cleared before printing finishes. Its failures are toasted by its own catch
                    // and never reach this one.
                    Reimprimir();
                    modo = "";
                }
                else
                {
                    modo = "";
                }
            }
            catch (Exception e)
            {
                // Two long toasts queued back to back keep the message on screen for about twice
                // as long. The same pattern is used throughout this class.
                Toast.MakeText(this, e.Message, ToastLength.Long).Show();
                Toast.MakeText(this, e.Message, ToastLength.Long).Show();
            }
        }

        private void ExcluirColeta(int posicao)
        {
            try
            {
                // The dialog's Apagar handler reads pub.coleta when it is clicked, not the value
                // captured here.
                pub.coleta = lista[posicao].coleta;
                AlertDialog.Builder alerta = new AlertDialog.Builder(this);
                alerta.SetTitle("Excluir Coleta Selecionada");
                alerta.SetMessage("ATENÇÃO: A coleta selecionada será apagada permanetemente." +
                    "\nDeseja continuar?");
                alerta.SetNegativeButton("Cancelar", (senderAlert, args) =>
                {
                    return;
                });
                alerta.SetPositiveButton("Apagar", (senderAlert, args) =>
                {
                    // Items go first, then the header. If the item delete fails nothing is removed
                    // from coleta_cab, but if only the header delete fails the items are already
                    // gone.
                    if (!SQLBd.ExecutarCMD("DELETE FROM coleta_item WHERE (coleta = " + pub.coleta.ToString() + ");"))
                    {
                        Toast.MakeText(this, SQLBd.resultado, ToastLength.Long).Show();
                        Toast.MakeText(this, SQLBd.resultado, ToastLength.Long).Show();
                        return;
                    }
                    if (!SQLBd.ExecutarCMD("DELETE FROM coleta_cab WHERE (coleta = " + pub.coleta.ToString() + ");"))
                    {
                        Toast.MakeText(this, SQLBd.resultado, ToastLength.Long).Show();
                        Toast.MakeText(this, SQLBd.resultado, ToastLength.Long).Show();
                        return;
                    }
                    // The list reloads only when both deletes succeed.
                    Listar();
                });
                Dialog diag = alerta.Create();
                diag.Show();
            }
            catch (Exception e)
            {
                Toast.MakeText(this, e.Message, ToastLength.Long).Show();
                Toast.MakeText(this, e.Message, ToastLength.Long).Show();
            }
        }
        /// <summary>
        /// Each check below shows a message and returns before any text is built, in this order:
        /// collection number above 0, printer name set, company 1 present, collection, producer,
        /// and a non-null, non-empty item list.
        /// </summary>
        private async void Reimprimir()
        {
            string saida = "";
            empresa oem;
            produtor opro;
            produtos opd;
            grade ogr;
            coleta_cab oc;
            List<coleta_item> lista;
            List<string> quebra;
            int cc = 0;
            int cs = 0;
            string sslin = "";
            string slin = "\n";
            double qt = 0;
            try
            {
                if (pub.coleta <= 0)
                {
                    Toast.MakeText(this, "Numero Coleta Invalido", ToastLength.Long).Show();
                    Toast.MakeText(this, "Numero Coleta Invalido", ToastLength.Long).Show();
                    return;
                }
                // A printer name made only of spaces counts as missing.
                if (pub.config.GetString("impressora", "").Trim() == "")
                {
                    Toast.MakeText(this, "Sem impressora definida", ToastLength.Long).Show();
                    Toast.MakeText(this, "Sem impressora definida", ToastLength.Long).Show();
                    return;
                }
                oem = SQLBd.RetornarEmpresa(1);
                if (oem == null)
                {
                    Toast.MakeText(this, "Empresa invalida", ToastLength.Long).Show();
                    Toast.MakeText(this, "Empresa invalida", ToastLength.Long).Show();
                    return;
                }
                oc = SQLBd.UmaColeta(pub.coleta);
                if (oc == null)
                {
                    Toast.MakeText(this, "Coleta invalida", ToastLength.Long).Show();
                    Toast.MakeText(this, "Coleta invalida", ToastLength.Long).Show();
                    return;
                }
                opro = SQLBd.UmProdutor(oc.produtor);
                if (opro == null)
                {
                    Toast.MakeText(this, "Artesão invalido", ToastLength.Long).Show();
                    Toast.MakeText(this, "Artesão invalido", ToastLength.Long).Show();
                    return;
                }
                lista = SQLBd.ListarItens(pub.coleta);
                if (lista == null)
                {
                    Toast.MakeText(this, "Itens invalidos", ToastLength.Long).Show();
                    Toast.MakeText(this, "Itens invalidos", ToastLength.Long).Show();
                    return;
                }
                if (lista.Count < 1)
                {
                    Toast.MakeText(this, "Itens nao localizados", ToastLength.Long).Show();
                    Toast.MakeText(this, "Itens nao localizados", ToastLength.Long).Show();
                    return;
                }
                // Every line is laid out for 32 columns. For example, collection 42 prints as
                // "COLETA: 00042".
                saida = pub.CentrarTxt("FICHA DE PREMIACAO", 32, this) + slin + slin;
                sslin = "COLETA: " + pub.coleta.ToString("00000");
                saida = saida + pub.EsquerdaTxt(sslin, 32, this) + slin;
                sslin = "DATA: " + oc.data.ToString("dd/MM/yyyy");
                saida = saida + pub.EsquerdaTxt(sslin, 32, this) + slin;
                // The producer id is padded to three digits, so 7 prints as "007".
                sslin = "ARTESAO/PRODUTOR: " + opro.id.ToString("000");
                saida = saida + pub.EsquerdaTxt(sslin, 32, this) + slin;
                sslin = "Cod./Descricao/Qtde";
                saida = saida + pub.EsquerdaTxt(sslin, 32, this) + slin;
                for (cc = 0; cc < lista.Count; cc++)
                {
                    // One product lookup is done per item. A missing product still prints its
                    // code, for example "0012-INDEFINIDO".
                    opd = SQLBd.UmProduto(lista[cc].produto);
                    if (opd != null)
                    {
                        sslin = lista[cc].produto.ToString("0000") + "-" + opd.descricao.Trim();
                    }
                    else
                    {
                        sslin = lista[cc].produto.ToString("0000") + "-INDEFINIDO";
                    }
                    // A grade description is appended only when the item has a non-blank grade and
                    // UmaGrade finds it.
                    if (lista[cc].grade.Trim() != "")
                    {
                        ogr = SQLBd.UmaGrade(lista[cc].produto, lista[cc].grade.Trim());
                        if (ogr != null)
                        {
                            sslin = sslin + " " + ogr.descricao.Trim();
                        }
                    }
                    // The joined text is split by pub.JustificaTxt for 32 columns, and blank
                    // pieces are skipped.
                    quebra = pub.JustificaTxt(sslin, 32, this);
                    for (cs = 0; cs < quebra.Count; cs++)
                    {
                        if (quebra[cs].Trim() != "")
                        {
                            saida = saida + pub.EsquerdaTxt(quebra[cs].Trim(), 32, this) + "\n";
                        }
                    }
                    // The "0" format rounds to a whole number, so 2.6 prints as "Qtde: 3", while
                    // the total below adds the unrounded values.
                    sslin = "Qtde: " + lista[cc].qtde.ToString("0");
                    saida = saida + pub.DireitaTxt(sslin, 32, this) + slin + slin;
                    qt = qt + lista[cc].qtde;
                }
                // The "###,##0" format groups thousands with the current culture's separator, so
                // 1234 may print as "1,234".
                sslin = "Qtde Total Items " + qt.ToString("###,##0");
                saida = saida + pub.DireitaTxt(sslin, 32, this) + slin + slin + slin;
                // Right-aligned signature line with its caption below it. The trailing blank lines
                // feed paper past the tear edge.
                sslin = "(a).........................";
                saida = saida + pub.DireitaTxt(sslin, 32, this) + slin;
                sslin = "      Artesao/Produtor";
                saida = saida + pub.DireitaTxt(sslin, 32, this) + slin + slin + slin + slin;
                // Printing runs on the thread pool so the UI thread stays free. The await resumes
                // on the UI context, so a PrintText exception reaches the catch below and is shown
                // as a toast.
                await Task.Run(() =>
                {
                    testeprint oimp = new testeprint();
                    oimp.PrintText(saida, pub.config.GetString("impressora", ""));
                });
            }
            catch (Exception e)
            {
                Toast.MakeText(this, e.Message, ToastLength.Long).Show();
                Toast.MakeText(this, e.Message, ToastLength.Long).Show();
            }
        }
    }

}
