// Host runner: does Android's part for ValbeFen. Starts the launcher activity, reads taps from standard
// input, one a line (click ID, type ID TEXT, item ID N, hold ID N, dialog TEXT, back), and after each
// prints the top screen: label, views, list rows as the adapters render them, an open dialog, the toasts.
using System;
using System.Collections.Concurrent;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Threading;
using Android.App;
using Android.Views;
using Android.Widget;

public static class Runner
{
    static readonly Assembly app = typeof(ValbeFen.Resource).Assembly;

    public static void Main()
    {
        Console.Write(Iniciar());
        string linha;
        while ((linha = Console.ReadLine()) != null)
        {
            Console.WriteLine("> " + linha);
            try
            {
                Console.Write(Executar(linha));
            }
            catch (ArgumentException e)
            {
                Console.WriteLine("erro: " + e.Message);
            }
        }
    }

    public static string Iniciar()
    {
        new Laco().Rodar(() => Aparelho.Iniciar(app));
        return Tela();
    }

    public static string Executar(string linha)
    {
        string[] p = linha.Trim().Split(' ', 3);
        new Laco().Rodar(() =>
        {
            Activity topo = Aparelho.Telas.LastOrDefault() ?? throw new ArgumentException("O app esta fechado");
            switch (p[0])
            {
                case "click": View(topo, p[1]).Tocar(); break;
                case "type": View(topo, p[1]).Text = p.Length > 2 ? p[2] : ""; break;
                case "item": View(topo, p[1]).Tocar(int.Parse(p[2])); break;
                case "hold": View(topo, p[1]).Segurar(int.Parse(p[2])); break;
                case "back": topo.Finish(); break;
                case "dialog":
                    AlertDialog d = Aparelho.Dialogo;
                    Aparelho.Dialogo = null;
                    d.Botoes[linha.Trim().Substring(7)](d, EventArgs.Empty);
                    break;
                default: throw new ArgumentException("Toque desconhecido: " + linha);
            }
        });
        return Tela();
    }

    static dynamic View(Activity a, string nome)
    {
        var id = Aparelho.Nomes(app, "Id").Where(x => x.Value == nome).Select(x => (int?)x.Key).FirstOrDefault();
        return (id == null ? null : a.FindViewById<View>(id.Value)) ?? throw new ArgumentException("Sem a view " + nome);
    }

    static string Tela()
    {
        StringBuilder s = new StringBuilder();
        var nomes = Aparelho.Nomes(app, "Id");
        if (Aparelho.Telas.Count > 0)
        {
            Activity a = Aparelho.Telas.Last();
            s.AppendLine("== " + a.GetType().GetCustomAttribute<ActivityAttribute>().Label);
            foreach (View v in a.Conteudo.Todas().Where(v => v.Id != 0))
            {
                if (v is TextView t)
                {
                    s.AppendLine(nomes[v.Id] + ": " + t.Text);
                }
                else if (v is ListView l)
                {
                    s.AppendLine(nomes[v.Id] + ":");
                    for (int i = 0; l.Adapter != null && i < l.Adapter.Count; i++)
                    {
                        View linha = l.Adapter.GetView(i, null, l);
                        s.AppendLine("  " + i + ": " + string.Join(" | ", linha.Todas().OfType<TextView>().Select(t => t.Text)));
                    }
                }
            }
        }
        if (Aparelho.Dialogo != null)
        {
            s.AppendLine("dialogo: " + Aparelho.Dialogo.Titulo + " / " + Aparelho.Dialogo.Mensagem.Replace("\n", " ") + " [" + string.Join("] [", Aparelho.Dialogo.Botoes.Keys) + "]");
        }
        foreach (string aviso in Aparelho.Avisos)
        {
            s.AppendLine("toast: " + aviso);
        }
        Aparelho.Avisos.Clear();
        return s.ToString();
    }

    // o laco da tela (thread de UI): roda o toque e as continuacoes dos metodos async ate acabarem
    class Laco : SynchronizationContext
    {
        readonly BlockingCollection<Action> fila = new BlockingCollection<Action>();
        int pendentes;

        /// <summary>
        /// Unlike the base SynchronizationContext, which runs a posted callback on the thread pool,
        /// this queues it for Rodar to run on the calling thread. Continuations after an await
        /// therefore return to one thread, as on Android's UI loop.
        /// </summary>
        public override void Post(SendOrPostCallback d, object state) => fila.Add(() => d(state));
        public override void OperationStarted() => Interlocked.Increment(ref pendentes);
        /// <summary>
        /// The base class does nothing here. This override counts finished async void operations,
        /// and the empty action wakes a Take blocked in Rodar so the loop sees the count drop.
        /// </summary>
        public override void OperationCompleted()
        {
            Interlocked.Decrement(ref pendentes);
            fila.Add(() => { });
        }

        public void Rodar(Action acao)
        {
            var anterior = Current;
            SetSynchronizationContext(this);
            try
            {
                acao();
                while (pendentes > 0 || fila.Count > 0)
                {
                    fila.Take()();
                }
            }
            finally
            {
                SetSynchronizationContext(anterior);
            }
        }
    }
}
