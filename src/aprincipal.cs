/*
 * Launcher screen. On start it creates the local database, then loads the printer name and the
 * server connection text from the "config" preferences into two fields. Salvar writes both back,
 * trimmed. Two buttons open the coleta and CQ screens.
 */
using Android.App;
using Android.Content;
using Android.OS;
using Android.Widget;

namespace ValbeFen
{
    [Activity(Label = "ValbeFen", MainLauncher = true, ScreenOrientation = Android.Content.PM.ScreenOrientation.Portrait)]
    public class aprincipal : Activity
    {
        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            SetContentView(Resource.Layout.aprincipal);
            // A failure only shows SQLBd.resultado, and the screen still opens.
            if (!SQLBd.CriarDB())
            {
                Toast.MakeText(this, SQLBd.resultado, ToastLength.Long).Show();
                Toast.MakeText(this, SQLBd.resultado, ToastLength.Long).Show();
            }
            // pub.LerDados and pub.TransacaoCMD read the server setting from pub.config, so it has
            // to be set here before they run.
            pub.config = GetSharedPreferences("config", FileCreationMode.Private);
            EditText eimpressora = FindViewById<EditText>(Resource.Id.eimpressora);
            EditText eservidor = FindViewById<EditText>(Resource.Id.eservidor);
            eimpressora.Text = pub.config.GetString("impressora", "");
            eservidor.Text = pub.config.GetString("servidor", "");
            FindViewById<Button>(Resource.Id.bsalvar).Click += delegate
            {
                pub.config.Edit().PutString("impressora", eimpressora.Text.Trim()).PutString("servidor", eservidor.Text.Trim()).Apply();
                Toast.MakeText(this, "Configuração salva", ToastLength.Long).Show();
            };
            FindViewById<Button>(Resource.Id.bcoletas).Click += delegate
            {
                StartActivity(typeof(acoletas));
            };
            FindViewById<Button>(Resource.Id.bcq).Click += delegate
            {
                StartActivity(typeof(acq));
            };
        }
    }
}
