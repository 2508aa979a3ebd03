/*
 * Sends text to a paired Bluetooth printer over a serial-port socket: it finds the bonded device
 * by exact name, connects, writes the text as ASCII bytes and closes the socket.
 */
using System;
using System.Linq;
using System.Text;
using Android.Bluetooth;
using Java.Util;

namespace ValbeFen
{
    public class testeprint
    {
        public void PrintText(string texto, string impressora)
        {
            //imprime na impressora bluetooth pareada com o nome dado (porta serial RFCOMM)
            BluetoothDevice disp = BluetoothAdapter.DefaultAdapter.BondedDevices.FirstOrDefault(d => d.Name == impressora);
            if (disp == null)
            {
                throw new Exception("Impressora " + impressora + " nao pareada");
            }
            BluetoothSocket soc = disp.CreateRfcommSocketToServiceRecord(UUID.FromString("00001101-0000-1000-8000-00805F9B34FB"));
            soc.Connect();
            // ASCII encoding turns every character outside 0–127, such as accented letters, into
            // '?'.
            byte[] dados = Encoding.ASCII.GetBytes(texto);
            soc.OutputStream.Write(dados, 0, dados.Length);
            soc.OutputStream.Flush();
            soc.Close();
        }
    }
}
