// Stand-in for Android.Content, Android.Content.PM, Android.OS, Android.Runtime and Android.Util (Mono.Android).
// The shared preferences are kept in a file NAME.prefs in the app's data folder, so they outlast a restart.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Android.App;

namespace Android.Content
{
    public enum FileCreationMode { Private = 0 }

    public class Context
    {
        public ISharedPreferences GetSharedPreferences(string name, FileCreationMode mode)
        {
            return new Preferencias(Path.Combine(Aparelho.Pasta(), name + ".prefs"));
        }
    }

    public class Intent
    {
        internal Type Tipo;

        public Intent(Context packageContext, Type type)
        {
            Tipo = type;
        }
    }

    public interface ISharedPreferences
    {
        string GetString(string key, string defValue);
        ISharedPreferencesEditor Edit();
    }

    public interface ISharedPreferencesEditor
    {
        ISharedPreferencesEditor PutString(string key, string value);
        void Apply();
    }

    class Preferencias : ISharedPreferences
    {
        readonly string arquivo;

        internal Preferencias(string arquivo)
        {
            this.arquivo = arquivo;
        }

        internal Dictionary<string, string> Ler()
        {
            if (!File.Exists(arquivo))
            {
                return new Dictionary<string, string>();
            }
            return File.ReadAllLines(arquivo).Select(l => l.Split('=', 2)).ToDictionary(p => p[0], p => p[1]);
        }

        public string GetString(string key, string defValue)
        {
            return Ler().TryGetValue(key, out string v) ? v : defValue;
        }

        public ISharedPreferencesEditor Edit()
        {
            return new Editor(this, arquivo);
        }
    }

    class Editor : ISharedPreferencesEditor
    {
        readonly Dictionary<string, string> valores;
        readonly string arquivo;

        internal Editor(Preferencias prefs, string arquivo)
        {
            valores = prefs.Ler();
            this.arquivo = arquivo;
        }

        public ISharedPreferencesEditor PutString(string key, string value)
        {
            valores[key] = value;
            return this;
        }

        public void Apply()
        {
            // Apply writes the file at once here, while Android's apply updates memory at once and
            // writes to disk in the background. A value that holds a line break would not read
            // back as written.
            File.WriteAllLines(arquivo, valores.Select(p => p.Key + "=" + p.Value));
        }
    }
}

namespace Android.Content.PM
{
    public enum ScreenOrientation { Unspecified = -1, Landscape = 0, Portrait = 1 }
}

namespace Android.OS
{
    public class Bundle
    {
    }
}

namespace Android.Runtime
{
    [AttributeUsage(AttributeTargets.Parameter | AttributeTargets.ReturnValue)]
    public class GeneratedEnumAttribute : Attribute
    {
    }

    public static class ResourceIdManager
    {
        // on a phone this renumbers the ids of library resources; the app here has none
        public static void UpdateIdValues()
        {
        }
    }
}

namespace Android.Util
{
    public static class Log
    {
        // logcat: standard error, beside the screens that the runner prints
        public static int Info(string tag, string msg)
        {
            Console.Error.WriteLine("I/" + tag + ": " + msg);
            return 0;
        }
    }
}
