/*
 * Console demo that prints the push button's state, reports each press for a number of seconds and
 * prints the state again. It then calls the SOAP hot-list service to add two start numbers, lists
 * the hot list and removes one number. Settings come from optional positional arguments, and each
 * argument is used only when all earlier ones are given.
 */
using System;
using System.Data;
using System.ServiceModel;
using System.Threading;
using RendaRel;
using RendaRel.SyriTraService;

namespace RendaRelExample
{
    /// <summary>
    /// Watches the Delcom push button for a few seconds, then keeps a SyriTra hot list.
    /// Usage: RendaRelExample.exe [seconds] [service address] [user] [password] [arrangement]
    /// </summary>
    public static class Program
    {
        public static void Main(string[] args)
        {
            // int.Parse throws on a non-numeric first argument; the wait is seconds times 1000 ms,
            // so the default 5 gives 5000 ms.
            int seconds = args.Length > 0 ? int.Parse(args[0]) : 5;
            string address = args.Length > 1 ? args[1] : "http://127.0.0.1:8088/SyriTraWeb/SyriTra";
            string user = args.Length > 2 ? args[2] : "timer";
            string password = args.Length > 3 ? args[3] : "secret";
            string arrangement = args.Length > 4 ? args[4] : "1";

            Knapp button = Knapp.Instance;
            Console.WriteLine(button.getCurrentStateValue());
            // The handler is hooked after the first state print, so a press before this line is
            // not reported.
            button.trykket += (sender, e) => Console.WriteLine("trykket (pressed): " + button.getRetVal());
            Thread.Sleep(seconds * 1000);
            Console.WriteLine(button.getCurrentStateValue());

            var client = new SyriTraSoapPortClient(new BasicHttpBinding(), new EndpointAddress(address));
            int sqlcode;
            foreach (string startNumber in new[] { "101", "102" })
            {
                client.addToHotList(user, password, arrangement, startNumber, out sqlcode);
                Console.WriteLine($"addToHotList {startNumber}: sqlcode {sqlcode}");
            }
            DataSet hotList = client.getHotList(user, password, arrangement, out sqlcode);
            // Only the first table of the returned DataSet is read, and each of its rows must have
            // a Startnummer column.
            foreach (DataRow row in hotList.Tables[0].Rows)
            {
                Console.WriteLine("hot list: " + row["Startnummer"]);
            }
            client.RemoveFromHotList(user, password, arrangement, "999", out sqlcode);
            Console.WriteLine($"RemoveFromHotList 999: sqlcode {sqlcode}");
        }
    }
}
