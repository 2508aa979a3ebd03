// Stand-in for the Android device: the screens open on it, the toasts and the open dialog.
// The host runner (stubs/runner) reads and taps them.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace Android.App
{
    public static class Aparelho
    {
        public static List<Activity> Telas = new List<Activity>();
        public static List<string> Avisos = new List<string>();
        public static AlertDialog Dialogo;

        // pasta de dados do app (SpecialFolder.MyDocuments, como o SQLBd usa)
        public static string Pasta()
        {
            string pasta = Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments, Environment.SpecialFolderOption.DoNotVerify);
            Directory.CreateDirectory(pasta);
            return pasta;
        }

        public static void Iniciar(Assembly app)
        {
            Pasta();
            Telas.Clear();
            Avisos.Clear();
            Dialogo = null;
            Type lancador = app.GetTypes().First(t => t.GetCustomAttribute<ActivityAttribute>()?.MainLauncher == true);
            Abrir(lancador, null, -1);
        }

        internal static void Abrir(Type tipo, Activity origem, int pedido)
        {
            Activity a = (Activity)Activator.CreateInstance(tipo);
            a.origem = origem;
            a.pedido = pedido;
            Telas.Add(a);
            a.Criar();
        }

        // constantes de Resource.Id ou Resource.Layout do app
        public static Dictionary<int, string> Nomes(Assembly app, string classe)
        {
            Type t = app.GetTypes().First(x => x.FullName.EndsWith("Resource+" + classe));
            return t.GetFields().ToDictionary(f => (int)f.GetRawConstantValue(), f => f.Name);
        }
    }
}
