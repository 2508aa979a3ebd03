/*
 * Row types and list adapters for CQ records. cq is a header with a produtor, a date and a sent
 * flag, and cqitens are its lines with product, grade, quantity, motivo and value. The sqlite-net
 * attributes make id an auto-incremented key. On every GetView call, each adapter looks up names
 * through SQLBd and writes them into the text columns of its row layout.
 */
using System;
using System.Collections.Generic;
using Android.Content;
using Android.Views;
using Android.Widget;
using SQLite;

namespace ValbeFen
{
    /// <summary>
    /// A CQ header. artesao holds a produtor id, which cqadapter resolves with SQLBd.UmProdutor.
    /// </summary>
    public class cq
    {
        [PrimaryKey]
        [AutoIncrement]
        public long id { get; set; }
        public long artesao { get; set; }
        public DateTime data { get; set; }
        public bool transmitida { get; set; }
    }

    public class cqadapter : BaseAdapter<cq>
    {
        private readonly IList<cq> _items;

        private readonly Context _context;
        public cqadapter(Context context, IList<cq> items)
        {
            _items = items;
            _context = context;
        }

        /// <summary>
        /// Returns the position rather than the record id, so ids passed to list events are row
        /// numbers.
        /// </summary>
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

            // Each rendered row costs one database lookup. When the produtor is not found, the
            // name column stays empty.
            var quem = SQLBd.UmProdutor(item.artesao);

            view.FindViewById<TextView>(Resource.Id.lsta).Text = item.id.ToString("0000");
            view.FindViewById<TextView>(Resource.Id.lstb).Text = item.data.ToString("dd/MM/yyyy");
            // lstc and lstd are blanked first because a reused view may still hold the previous
            // row's text.
            view.FindViewById<TextView>(Resource.Id.lstc).Text = "";
            view.FindViewById<TextView>(Resource.Id.lstd).Text = "";

            if (quem != null)
            {
                view.FindViewById<TextView>(Resource.Id.lstd).Text = quem.nome.Trim();
            }

            return view;
        }

        /// <summary>
        /// A null item list throws here. The exception is caught, the message goes to the console
        /// and the list shows zero rows.
        /// </summary>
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

        public override cq this[int position]
        {
            get { return _items[position]; }
        }
    }


    public class cqitens
    {
        [PrimaryKey]
        [AutoIncrement]
        public long id { get; set; }
        /// <summary>
        /// cq is the id of the header. grade is a text code that SQLBd.UmaGrade matches together
        /// with the product.
        /// </summary>
        public long cq { get; set; }
        public long produto { get; set; }
        public string grade { get; set; }
        public double qtde { get; set; }
        public string motivo { get; set; }
        public double valor { get; set; }
    }

    public class cqitensadapter : BaseAdapter<cqitens>
    {
        private readonly IList<cqitens> _items;

        private readonly Context _context;
        public cqitensadapter(Context context, IList<cqitens> items)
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

            // The description joins product and grade: a product "Vaso" with grade "Azul" shows
            // "Vaso Azul". An unknown grade leaves just the product description, and an unknown
            // product leaves it empty.
            var quem = SQLBd.UmProduto(item.produto);
            var gde = SQLBd.UmaGrade(item.produto, item.grade);
            string str = "";

            view.FindViewById<TextView>(Resource.Id.lsta).Text = item.produto.ToString("000");
            if (quem != null)
            {
                str = quem.descricao.Trim();
                if (gde != null)
                {
                    str = str + " " + gde.descricao.Trim();
                }
            }
            view.FindViewById<TextView>(Resource.Id.lstb).Text = str.Trim();
            // The quantity is shown rounded to a whole number, so 2.6 shows as "3".
            view.FindViewById<TextView>(Resource.Id.lstc).Text = item.qtde.ToString("0");
            // motivo must not be null, since Trim is called on it.
            view.FindViewById<TextView>(Resource.Id.lstd).Text = item.motivo.Trim();
            // The value gets thousands grouping and two decimals with the current culture's
            // separators, so 1234.5 gives "1,234.50" under English ones.
            view.FindViewById<TextView>(Resource.Id.lste).Text = item.valor.ToString("###,##0.00");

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

        public override cqitens this[int position]
        {
            get { return _items[position]; }
        }
    }
}
