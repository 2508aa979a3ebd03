// Stand-in for Android.Bluetooth and Java.Util.UUID (Mono.Android): the paired printers are the files of
// the folder "bluetooth" in the app's data folder; what a socket writes is appended to its printer's file.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Android.App;

namespace Android.Bluetooth
{
    public class BluetoothAdapter
    {
        public static BluetoothAdapter DefaultAdapter => new BluetoothAdapter();

        public ICollection<BluetoothDevice> BondedDevices
        {
            get
            {
                string pasta = Path.Combine(Aparelho.Pasta(), "bluetooth");
                Directory.CreateDirectory(pasta);
                return Directory.GetFiles(pasta).Select(a => new BluetoothDevice { arquivo = a }).ToList();
            }
        }
    }

    public class BluetoothDevice
    {
        internal string arquivo;

        public string Name => Path.GetFileName(arquivo);

        public BluetoothSocket CreateRfcommSocketToServiceRecord(Java.Util.UUID uuid)
        {
            return new BluetoothSocket { arquivo = arquivo };
        }
    }

    public class BluetoothSocket
    {
        internal string arquivo;

        public Stream OutputStream { get; private set; }

        public void Connect()
        {
            OutputStream = new FileStream(arquivo, FileMode.Append);
        }

        public void Close()
        {
            OutputStream?.Dispose();
        }
    }
}

namespace Java.Util
{
    public class UUID
    {
        public Guid Valor;

        public static UUID FromString(string uuid)
        {
            return new UUID { Valor = Guid.Parse(uuid) };
        }
    }
}
