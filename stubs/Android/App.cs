// Stand-in for Android.App (Mono.Android): Activity, its attribute, AlertDialog.
using System;
using System.Collections.Generic;
using Android.Content;
using Android.OS;
using Android.Views;

namespace Android.App
{
    public enum Result { Canceled = 0, Ok = -1 }

    [AttributeUsage(AttributeTargets.Class)]
    public class ActivityAttribute : Attribute
    {
        public string Label { get; set; }
        public bool MainLauncher { get; set; }
        public Android.Content.PM.ScreenOrientation ScreenOrientation { get; set; }
    }

    public class Activity : Context
    {
        internal Activity origem;
        internal int pedido;
        public View Conteudo { get; private set; }

        internal void Criar()
        {
            OnCreate(null);
        }

        protected virtual void OnCreate(Bundle savedInstanceState)
        {
        }

        protected virtual void OnActivityResult(int requestCode, Result resultCode, Intent data)
        {
        }

        public void SetContentView(int layoutResID)
        {
            Conteudo = LayoutInflater.FromContext(this).Inflate(layoutResID, null, false);
        }

        public T FindViewById<T>(int id) where T : View
        {
            return Conteudo.FindViewById<T>(id);
        }

        public void StartActivity(Type tipo)
        {
            Aparelho.Abrir(tipo, null, -1);
        }

        public void StartActivityForResult(Intent intent, int requestCode)
        {
            Aparelho.Abrir(intent.Tipo, this, requestCode);
        }

        public void Finish()
        {
            Aparelho.Telas.Remove(this);
            if (origem != null && pedido >= 0)
            {
                origem.OnActivityResult(pedido, Result.Canceled, null);
            }
        }
    }

    public class Dialog
    {
        public void Show()
        {
            Aparelho.Dialogo = (AlertDialog)this;
        }
    }

    public class AlertDialog : Dialog
    {
        public string Titulo, Mensagem;
        public Dictionary<string, EventHandler> Botoes = new Dictionary<string, EventHandler>();

        public class Builder
        {
            readonly AlertDialog dialogo = new AlertDialog();

            public Builder(Context context)
            {
            }

            /// <summary>
            /// Unlike Android's AlertDialog.Builder, whose setters return the builder for chaining,
            /// these return void. The positive and negative buttons also share one table keyed by
            /// their text, so two buttons with the same text keep only the last handler.
            /// </summary>
            public void SetTitle(string title)
            {
                dialogo.Titulo = title;
            }

            public void SetMessage(string message)
            {
                dialogo.Mensagem = message;
            }

            public void SetPositiveButton(string text, EventHandler handler)
            {
                dialogo.Botoes[text] = handler;
            }

            public void SetNegativeButton(string text, EventHandler handler)
            {
                dialogo.Botoes[text] = handler;
            }

            public AlertDialog Create()
            {
                return dialogo;
            }
        }
    }
}
