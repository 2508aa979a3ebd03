// Stand-in for Android.Views and Android.Widget (Mono.Android): views built from the app's layout XML
// (src/Resources/layout/NAME.xml, ids through the app's Resource.Id), lists with adapters, toasts.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Android.App;
using Android.Content;
using Android.Widget;

namespace Android.Views
{
    public class View
    {
        public int Id { get; set; }
        public List<View> Filhos = new List<View>();

        public T FindViewById<T>(int id) where T : View
        {
            if (Id == id)
            {
                return (T)this;
            }
            return Filhos.Select(f => f.FindViewById<T>(id)).FirstOrDefault(v => v != null);
        }

        public IEnumerable<View> Todas()
        {
            return new[] { this }.Concat(Filhos.SelectMany(f => f.Todas()));
        }
    }

    public class ViewGroup : View
    {
    }

    public class LayoutInflater
    {
        Context contexto;

        public static LayoutInflater FromContext(Context context)
        {
            return new LayoutInflater { contexto = context };
        }

        /// <summary>
        /// root and attachToRoot are ignored here, so the view is never attached to a parent the
        /// way Android attaches it when attachToRoot is true. Each call rereads the layout XML.
        /// </summary>
        public View Inflate(int resource, ViewGroup root, bool attachToRoot)
        {
            var app = contexto.GetType().Assembly;
            string nome = Aparelho.Nomes(app, "Layout")[resource];
            string arquivo = Path.Combine(AppContext.BaseDirectory, "Resources", "layout", nome + ".xml");
            var ids = Aparelho.Nomes(app, "Id").ToDictionary(p => p.Value, p => p.Key);
            return Montar(XDocument.Load(arquivo).Root, ids);
        }

        static View Montar(XElement e, Dictionary<string, int> ids)
        {
            XNamespace android = "http://schemas.android.com/apk/res/android";
            // Only these five tags are known and any other element throws, where Android inflates
            // any view class named in the layout.
            View v = e.Name.LocalName switch
            {
                "Button" => new Button(),
                "EditText" => new EditText(),
                "TextView" => new TextView(),
                "ListView" => new ListView(),
                "LinearLayout" => new ViewGroup(),
                _ => throw new InvalidOperationException("View desconhecida: " + e.Name.LocalName)
            };
            string id = (string)e.Attribute(android + "id");
            if (id != null)
            {
                v.Id = ids[id.Substring(id.IndexOf('/') + 1)];
            }
            if (v is TextView t)
            {
                t.Text = (string)e.Attribute(android + "text") ?? "";
            }
            v.Filhos = e.Elements().Select(f => Montar(f, ids)).ToList();
            return v;
        }
    }
}

namespace Android.Widget
{
    using Android.Views;

    public class TextView : View
    {
        public string Text { get; set; }
    }

    public class EditText : TextView
    {
    }

    public class Button : TextView
    {
        public event EventHandler Click;

        public void Tocar()
        {
            Click?.Invoke(this, EventArgs.Empty);
        }
    }

    public class AdapterView : ViewGroup
    {
        public class ItemClickEventArgs : EventArgs
        {
            public int Position { get; set; }
        }

        public class ItemLongClickEventArgs : EventArgs
        {
            public int Position { get; set; }
        }
    }

    public class ListView : AdapterView
    {
        public BaseAdapter Adapter { get; set; }
        public event EventHandler<ItemClickEventArgs> ItemClick;
        public event EventHandler<ItemLongClickEventArgs> ItemLongClick;

        public void Tocar(int posicao)
        {
            ItemClick?.Invoke(this, new ItemClickEventArgs { Position = posicao });
        }

        public void Segurar(int posicao)
        {
            ItemLongClick?.Invoke(this, new ItemLongClickEventArgs { Position = posicao });
        }
    }

    public abstract class BaseAdapter
    {
        public abstract int Count { get; }
        public abstract long GetItemId(int position);
        public abstract View GetView(int position, View convertView, ViewGroup parent);
    }

    public abstract class BaseAdapter<T> : BaseAdapter
    {
        public abstract T this[int position] { get; }
    }

    public enum ToastLength { Short = 0, Long = 1 }

    public class Toast
    {
        string texto;

        public static Toast MakeText(Context context, string text, ToastLength duration)
        {
            return new Toast { texto = text };
        }

        public void Show()
        {
            // Instead of appearing on screen, the text is queued for the runner to print with the
            // next screen.
            Aparelho.Avisos.Add(texto);
        }
    }
}
