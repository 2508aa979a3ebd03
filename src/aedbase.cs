/*
 * Base for the editing screens that pick a produtor, a product and, when the product has them, a
 * grade, then hand a typed quantity to the subclass to store. MontarTela must run first with a
 * layout: it fetches the views and wires the buttons, the search list and the item list. One
 * search list serves all three lookups, and the busca field tells Escolher whether a tap picks a
 * produtor ("A"), a product ("P") or a grade ("G"). Subclasses supply Gravar, Listar and Remover.
 * Incluir checks the choices and the quantity before calling Gravar, and a long press on an item
 * calls Remover and then Listar.
 */
using System;
using System.Collections.Generic;
using Android.App;
using Android.Widget;

namespace ValbeFen
{
    //Base das telas de edicao (coleta e CQ): escolhe o artesao, o produto e a grade, e inclui o item
    public abstract class aedbase : Activity
    {
        /// <summary>
        /// Current choices: oprodutor stays set after an item is stored, while Incluir clears
        /// oproduto and ograde.
        /// </summary>
        protected produtor oprodutor;
        protected produtos oproduto;
        protected grade ograde;
        protected ListView lvitens;
        TextView tprodutor, tproduto;
        EditText eqtde;
        ListView lvbusca;
        List<produtor> lprodutor;
        List<produtos> lprodutos;
        List<grade> lgrade;
        /// <summary>
        /// Which lookup the search list holds: "A" for produtores, "P" for products, "G" for grades
        /// of oproduto, or empty when nothing is listed. Escolher reads it to decide what a tap
        /// picks.
        /// </summary>
        string busca = "";

        /// <summary>
        /// Stores one item from the current choices and qt, which Incluir has already checked is
        /// above zero. Returning false leaves the choices and the typed quantity on screen.
        /// </summary>
        protected abstract bool Gravar(double qt);
        protected abstract void Listar();
        /// <summary>
        /// Receives the long-pressed position in lvitens, and Listar then refreshes that list. An
        /// exception thrown here is shown as a toast.
        /// </summary>
        protected abstract void Remover(int posicao);

        protected void MontarTela(int layout)
        {
            SetContentView(layout);
            tprodutor = FindViewById<TextView>(Resource.Id.tprodutor);
            tproduto = FindViewById<TextView>(Resource.Id.tproduto);
            eqtde = FindViewById<EditText>(Resource.Id.eqtde);
            lvbusca = FindViewById<ListView>(Resource.Id.lvbusca);
            lvitens = FindViewById<ListView>(Resource.Id.lvitens);
            EditText eprodutor = FindViewById<EditText>(Resource.Id.eprodutor);
            EditText eproduto = FindViewById<EditText>(Resource.Id.eproduto);
            // The search text is read when the button is tapped. When SQLBd returns null,
            // SQLBd.resultado is shown as a toast.
            FindViewById<Button>(Resource.Id.bprodutor).Click += delegate
            {
                busca = "A";
                lprodutor = SQLBd.ListarProdutor(eprodutor.Text);
                if (lprodutor == null)
                {
                    Aviso(SQLBd.resultado);
                }
                lvbusca.Adapter = new produtoradapter(this, lprodutor);
            };
            FindViewById<Button>(Resource.Id.bproduto).Click += delegate
            {
                busca = "P";
                lprodutos = SQLBd.ListarProdutos(eproduto.Text);
                if (lprodutos == null)
                {
                    Aviso(SQLBd.resultado);
                }
                lvbusca.Adapter = new produtosadapter(this, lprodutos);
            };
            lvbusca.ItemClick += delegate (object sender, AdapterView.ItemClickEventArgs e)
            {
                Escolher(e.Position);
            };
            lvitens.ItemLongClick += delegate (object sender, AdapterView.ItemLongClickEventArgs e)
            {
                try
                {
                    Remover(e.Position);
                    Listar();
                }
                catch (Exception ex)
                {
                    Aviso(ex.Message);
                }
            };
            FindViewById<Button>(Resource.Id.bincluir).Click += delegate
            {
                Incluir();
            };
            FindViewById<Button>(Resource.Id.bfechar).Click += delegate
            {
                Finish();
            };
        }

        protected void MostrarProdutor(produtor quem)
        {
            oprodutor = quem;
            // The id is padded to three digits, so a produtor with id 7 shows as "007 - " followed
            // by the trimmed name.
            tprodutor.Text = quem.id.ToString("000") + " - " + quem.nome.Trim();
        }

        /// <summary>
        /// The position indexes the list loaded for the current busca, so busca must not change
        /// between loading the list and the tap. Picking a product resets the grade. If the product
        /// has grades, the search list is refilled with them and busca stays "G" until one is
        /// picked. Otherwise the search list is cleared.
        /// </summary>
        void Escolher(int posicao)
        {
            if (busca == "A")
            {
                MostrarProdutor(lprodutor[posicao]);
            }
            else if (busca == "P")
            {
                oproduto = lprodutos[posicao];
                ograde = null;
                // The code is padded to four digits, so product 42 shows as "0042 - " followed by
                // its description.
                tproduto.Text = oproduto.produto.ToString("0000") + " - " + oproduto.descricao.Trim();
                if (SQLBd.HaGrade(oproduto.produto))
                {
                    //o produto tem grade: escolher uma
                    busca = "G";
                    lgrade = SQLBd.ListarGrades(oproduto.produto);
                    lvbusca.Adapter = new gradeadapter(this, lgrade);
                    return;
                }
            }
            else if (busca == "G")
            {
                ograde = lgrade[posicao];
                tproduto.Text = oproduto.produto.ToString("0000") + " - " + oproduto.descricao.Trim() + " " + ograde.descricao.Trim();
            }
            busca = "";
            lvbusca.Adapter = null;
        }

        void Incluir()
        {
            // Checks run in this order: produtor, product, grade (asked for only when the product
            // has grades), then a quantity above zero. Only the first failure is shown.
            double qt = 0;
            try
            {
                if (oprodutor == null)
                {
                    Aviso("Escolha o artesão");
                    return;
                }
                if (oproduto == null)
                {
                    Aviso("Escolha o produto");
                    return;
                }
                if (ograde == null && SQLBd.HaGrade(oproduto.produto))
                {
                    Aviso("Escolha a grade");
                    return;
                }
                // TryParse uses the current culture, so the decimal separator follows the device
                // settings. Text, "0" and negative values are refused.
                if (!double.TryParse(eqtde.Text.Trim(), out qt) || qt <= 0)
                {
                    Aviso("Quantidade inválida");
                    return;
                }
                if (!Gravar(qt))
                {
                    return;
                }
                // After a successful store only the product side is cleared, so several items can
                // be added for the same produtor in a row.
                oproduto = null;
                ograde = null;
                tproduto.Text = "";
                eqtde.Text = "";
                Listar();
            }
            catch (Exception e)
            {
                Aviso(e.Message);
            }
        }

        /// <summary>
        /// Two identical long toasts are queued, so the message stays up for about twice the time
        /// of one long toast.
        /// </summary>
        protected void Aviso(string texto)
        {
            Toast.MakeText(this, texto, ToastLength.Long).Show();
            Toast.MakeText(this, texto, ToastLength.Long).Show();
        }
    }
}
