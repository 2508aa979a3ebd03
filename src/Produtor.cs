/*
 * SQLite-mapped record classes paired with Android list adapters that show them in list views.
 * Each adapter keeps the list it was given and the context. When the list view asks for a row, the
 * adapter reads the record at that position, inflates a row layout if no recycled view is offered,
 * and writes formatted fields into TextViews. The collection and collection-item adapters also
 * call SQLBd for every row they draw, to show a producer name or a product description with its
 * grade. The record classes hold plain properties, with sqlite-net attributes marking key columns.
 */
using System;
using System.Collections.Generic;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using ValbeFen;
using SQLite;

namespace ValbeFen
{
    public class produtor
    {
        /// <summary>
        /// The key has no AutoIncrement, so an id must be set before insert; coletaadapter matches
        /// coleta_cab.produtor against this key.
        /// </summary>
        [PrimaryKey]
        public long id { get; set; }
        public string nome { get; set; }
        public string endereco { get; set; }
        public string telefone { get; set; }
        public string email { get; set; }
    }

    public class produtoradapter : BaseAdapter<produtor>
    {
        /// <summary>
        /// Held by reference rather than copied, so changes to the caller's list show up once the
        /// view is redrawn.
        /// </summary>
        private readonly IList<produtor> _items;

        private readonly Context _context;
        public produtoradapter(Context context, IList<produtor> items)
        {
            _items = items;
            _context = context;
        }

        /// <summary>
        /// Returns the row position, not the record's id, so the list view's item ids follow list
        /// order and do not identify records.
        /// </summary>
        public override long GetItemId(int position)
        {
            return position;
        }

        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            var item = _items[position];
            View view = convertView;
            // The list view passes back a row it no longer shows; reusing it skips inflation, but
            // it keeps the old row's text until it is overwritten below.
            if (view == null) // no view to re-use, create new
                view = LayoutInflater.FromContext(_context).Inflate(Resource.Layout.linhalst5, parent, false);
            // Pads to at least three digits (7 becomes "007") but never truncates, so 1234 stays
            // "1234".
            view.FindViewById<TextView>(Resource.Id.lsta).Text = item.id.ToString("000");
            // Requires nome to be non-null, since Trim is called on it directly.
            view.FindViewById<TextView>(Resource.Id.lstb).Text = item.nome.Trim();

            return view;
        }

        public override int Count
        {
            get
            {
                // If _items is null, the NullReferenceException is caught here, so the list shows
                // zero rows and the message goes to the console instead of a crash.
                try
                {
                    return _items.Count;
                }
                catch (Exception e)
                {
                    System.Console.WriteLine(e.Message);
                    return 0;
                }
            }
        }

        public override produtor this[int position]
        {
            // Goes straight to the list with no bounds check, so an out-of-range position throws
            // from the list itself.
            get { return _items[position]; }
        }
    }


    public class produtos
    {
        /// <summary>
        /// Product code the row displays and the key itensadapter passes to SQLBd.UmProduto.
        /// </summary>
        [PrimaryKey]
        public long produto { get; set; }
        public string descricao { get; set; }
        public double unitario { get; set; }
        public string codbarras { get; set; }
    }

    public class produtosadapter : BaseAdapter<produtos>
    {
        private readonly IList<produtos> _items;

        private readonly Context _context;
        public produtosadapter(Context context, IList<produtos> items)
        {
            _items = items;
            _context = context;
        }

        public override long GetItemId(int position)
        {
            return position;
        }

        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            var item = _items[position];
            View view = convertView;
            if (view == null) // no view to re-use, create new
                view = LayoutInflater.FromContext(_context).Inflate(Resource.Layout.linhalst4, parent, false);
            view.FindViewById<TextView>(Resource.Id.lsta).Text = item.produto.ToString("0000");
            view.FindViewById<TextView>(Resource.Id.lstb).Text = item.descricao.Trim();
            // Grouping and decimal separators come from the current culture; 1234.5 becomes
            // "1,234.50" in an invariant-style culture and always shows two decimals, while 0.5
            // gives "0.50".
            view.FindViewById<TextView>(Resource.Id.lstc).Text = item.unitario.ToString("###,##0.00");

            return view;
        }

        public override int Count
        {
            get
            {
                try
                {
                    return _items.Count;
                }
                catch (Exception e)
                {
                    System.Console.WriteLine(e.Message);
                    return 0;
                }
            }
        }

        public override produtos this[int position]
        {
            get { return _items[position]; }
        }
    }


    /// <summary>
    /// No key attribute, so rows can repeat; itensadapter looks one up with a product code and a
    /// grade string.
    /// </summary>
    public class grade
    {
        public long produto { get; set; }
        public string sigla { get; set; }
        public string descricao { get; set; }
    }

    public class gradeadapter : BaseAdapter<grade>
    {
        private readonly IList<grade> _items;

        private readonly Context _context;
        public gradeadapter(Context context, IList<grade> items)
        {
            _items = items;
            _context = context;
        }

        public override long GetItemId(int position)
        {
            return position;
        }

        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            var item = _items[position];
            View view = convertView;
            if (view == null) // no view to re-use, create new
                view = LayoutInflater.FromContext(_context).Inflate(Resource.Layout.linhalst2, parent, false);
            // Only sigla and descricao are shown; produto is not displayed, and both strings must
            // be non-null for Trim.
            view.FindViewById<TextView>(Resource.Id.lsta).Text = item.sigla.Trim();
            view.FindViewById<TextView>(Resource.Id.lstb).Text = item.descricao.Trim();

            return view;
        }

        public override int Count
        {
            get
            {
                try
                {
                    return _items.Count;
                }
                catch (Exception e)
                {
                    System.Console.WriteLine(e.Message);
                    return 0;
                }
            }
        }

        public override grade this[int position]
        {
            get { return _items[position]; }
        }
    }


    public class coleta_cab
    {
        [PrimaryKey]
        public long coleta { get; set; }
        /// <summary>
        /// Holds the producer key that coletaadapter passes to SQLBd.UmProdutor to show the name.
        /// </summary>
        public long produtor { get; set; }
        public DateTime data { get; set; }
        public double total { get; set; }
        public bool exportada { get; set; }
        public bool faturada { get; set; }
        public DateTime datafat { get; set; }
        public long fatura { get; set; }
    }


    public class coletaadapter : BaseAdapter<coleta_cab>
    {
        private readonly IList<coleta_cab> _items;

        private readonly Context _context;
        public coletaadapter(Context context, IList<coleta_cab> items)
        {
            _items = items;
            _context = context;
        }

        public override long GetItemId(int position)
        {
            return position;
        }

        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            var item = _items[position];
            View view = convertView;
            if (view == null) // no view to re-use, create new
                view = LayoutInflater.FromContext(_context).Inflate(Resource.Layout.linhalst, parent, false);

            // One lookup per row drawn, repeated each time a row scrolls back into view.
            var quem = SQLBd.UmProdutor(item.produtor);
                                                         
            view.FindViewById<TextView>(Resource.Id.lsta).Text = item.coleta.ToString("0000");
            // Day, month and four-digit year with slashes, zero-padded, so single-digit days and
            // months get a leading zero.
            view.FindViewById<TextView>(Resource.Id.lstb).Text = item.data.ToString("dd/MM/yyyy");
            // Both fields are cleared first so a recycled row never keeps the previous producer's
            // name when this lookup finds nothing.
            view.FindViewById<TextView>(Resource.Id.lstc).Text = "";
            view.FindViewById<TextView>(Resource.Id.lstd).Text = "";

            // With no matching producer the name cell stays empty instead of throwing.
            if (quem != null)
            {
                view.FindViewById<TextView>(Resource.Id.lstd).Text = quem.nome.Trim();
            }

            return view;
        }

        public override int Count
        {
            get
            {
                try
                {
                    return _items.Count;
                }
                catch (Exception e)
                {
                    System.Console.WriteLine(e.Message);
                    return 0;
                }
            }
        }

        public override coleta_cab this[int position]
        {
            get { return _items[position]; }
        }
    }





    public class coleta_item
    {
        /// <summary>
        /// Key for the item row itself; coleta ties it to a collection header and produto to a
        /// product.
        /// </summary>
        [PrimaryKey]
        public long item { get; set; }
        public long coleta { get; set; }
        public long produto { get; set; }
        public double qtde { get; set; }
        public double unit { get; set; }
        public double total { get; set; }
        public string grade { get; set; }
    }


    public class itensadapter : BaseAdapter<coleta_item>
    {
        private readonly IList<coleta_item> _items;

        private readonly Context _context;
        public itensadapter(Context context, IList<coleta_item> items)
        {
            _items = items;
            _context = context;
        }

        public override long GetItemId(int position)
        {
            return position;
        }

        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            var item = _items[position];
            View view = convertView;
            if (view == null) // no view to re-use, create new
                view = LayoutInflater.FromContext(_context).Inflate(Resource.Layout.linhalst3, parent, false);

            // Two lookups per row: the product by code, and the grade by product code and the
            // item's grade string together.
            var quem = SQLBd.UmProduto(item.produto);
            var gde = SQLBd.UmaGrade(item.produto, item.grade);
            string str = "";



            view.FindViewById<TextView>(Resource.Id.lsta).Text = item.produto.ToString("000");

            str = "";
            view.FindViewById<TextView>(Resource.Id.lstb).Text = "";
            // The grade text is added only when the product is found, so a grade with no product
            // shows an empty description.
            if (quem != null)
            {
                str = quem.descricao.Trim();
                if (gde != null)
                {
                    // Joined with one space, so a product "X" with grade "Y" reads "X Y"; the
                    // final Trim removes edge spaces when either part is blank.
                    str = str + " " + gde.descricao.Trim();
                }
            }
            view.FindViewById<TextView>(Resource.Id.lstb).Text = str.Trim();
            // Shows quantity with no decimals, so 2.6 displays as "3" even though the stored value
            // keeps its fraction.
            view.FindViewById<TextView>(Resource.Id.lstc).Text = item.qtde.ToString("0");
            // The last two cells are cleared on every bind so recycled rows never show stale
            // values there.
            view.FindViewById<TextView>(Resource.Id.lstd).Text = "";
            view.FindViewById<TextView>(Resource.Id.lste).Text = "";

            return view;
        }

        public override int Count
        {
            get
            {
                try
                {
                    return _items.Count;
                }
                catch (Exception e)
                {
                    System.Console.WriteLine(e.Message);
                    return 0;
                }
            }
        }

        public override coleta_item this[int position]
        {
            get { return _items[position]; }
        }
    }




    public class empresa
    {
        [PrimaryKey]
        public long id { get; set; }
        public string nome { get; set; }
        public string cnpj { get; set; }
        public long cep { get; set; }
        public string logra { get; set; }
        public string numero { get; set; }
        public string compl { get; set; }
        public string bairro { get; set; }
        public string cidade { get; set; }
        public string uf { get; set; }
        public string telefones { get; set; }
    }



    public class manifesto
    {
        /// <summary>
        /// AutoIncrement lets SQLite assign the id on insert, unlike the other keyed records in
        /// this file, whose keys must be given.
        /// </summary>
        [PrimaryKey]
        [AutoIncrement]
        public long id { get; set; }
        public long produto { get; set; }
        public string grade { get; set; }
        public double qtde { get; set; }
        public DateTime data { get; set; }
        public long coleta { get; set; }

    }
}
