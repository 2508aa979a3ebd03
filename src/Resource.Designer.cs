#pragma warning disable 1591
namespace ValbeFen {
	[System.CodeDom.Compiler.GeneratedCodeAttribute("Xamarin.Android.Build.Tasks", "12.3.0.26")]
	public partial class Resource {

		public partial class Id {

			public const int bcoletas = 0x7f080000;
			public const int bcq = 0x7f080001;
			public const int beditar = 0x7f080002;
			public const int bexcluir = 0x7f080003;
			public const int bexportar = 0x7f080004;
			public const int bfechar = 0x7f080005;
			public const int bincluir = 0x7f080006;
			public const int bnovo = 0x7f080007;
			public const int bproduto = 0x7f080008;
			public const int bprodutor = 0x7f080009;
			public const int bsalvar = 0x7f08000a;
			public const int button1 = 0x7f08000b;
			public const int button2 = 0x7f08000c;
			public const int button3 = 0x7f08000d;
			public const int eimpressora = 0x7f08000e;
			public const int emotivo = 0x7f08000f;
			public const int eproduto = 0x7f080010;
			public const int eprodutor = 0x7f080011;
			public const int eqtde = 0x7f080012;
			public const int eservidor = 0x7f080013;
			public const int listaview = 0x7f080014;
			public const int listView1 = 0x7f080015;
			public const int lsta = 0x7f080016;
			public const int lstb = 0x7f080017;
			public const int lstc = 0x7f080018;
			public const int lstd = 0x7f080019;
			public const int lste = 0x7f08001a;
			public const int lvbusca = 0x7f08001b;
			public const int lvitens = 0x7f08001c;
			public const int tproduto = 0x7f08001d;
			public const int tprodutor = 0x7f08001e;
			public const int ttotal = 0x7f08001f;
		}

		public partial class Layout {

			public const int acoletas = 0x7f0b0000;
			public const int aedcoleta = 0x7f0b0001;
			public const int alcqedit = 0x7f0b0002;
			public const int aprincipal = 0x7f0b0003;
			public const int linhalst = 0x7f0b0004;
			public const int linhalst2 = 0x7f0b0005;
			public const int linhalst3 = 0x7f0b0006;
			public const int linhalst4 = 0x7f0b0007;
			public const int linhalst5 = 0x7f0b0008;
			public const int listaview_2botoes = 0x7f0b0009;
		}

		public partial class Style {

			static Style() {
				Android.Runtime.ResourceIdManager.UpdateIdValues();
			}

			private Style() {
			}
		}
	}
}
#pragma warning restore 1591
