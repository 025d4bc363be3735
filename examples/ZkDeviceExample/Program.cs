/*
 * Runs a demo of the ZKTeco driver against the in-memory terminal at the given address. It
 * connects, writes two employees, lists the users and has employee 1 punch on the terminal. It
 * then waits up to five seconds for the identification event and prints the log before
 * disconnecting. The punchArrived flag, set only by the OnUserVerify handler, links the events to
 * the main flow and picks the exit code.
 */
using Axzkemkeeper;
using System;
using System.Data;
using System.Diagnostics;
using System.Threading;
using System.Windows.Forms;
using Driver = ZkDeviceConnectorForm.ZkDeviceConnectorForm;

namespace ZkDeviceExample
{
    /// <summary>
    /// Exemplo: o sistema de acesso e ponto usando o driver ZKTeco com o terminal em memória do stand-in.
    /// Uso: ZkDeviceExample.exe [ip] [porta]
    /// </summary>
    internal static class Program
    {
        [STAThread]
        private static int Main(string[] args)
        {
            string ip = args.Length > 0 ? args[0] : "127.0.0.1";
            // A non-numeric second argument makes Convert.ToInt32 throw FormatException; with a
            // single argument the port stays 4370.
            int port = args.Length > 1 ? Convert.ToInt32(args[1]) : 4370;
            bool punchArrived = false;

            Driver driver = new Driver("1", "Portaria", "Entrada", 0, ip, port, true, 1, true, true, false,
                new PushServer.PushServer(), "SN1", false, false, false, false, 0, false, 0, 0, 0, false, false, 0, true);
            driver.OnUserVerify += (sender, e) =>
            {
                Console.WriteLine("Evento: funcionário {0} identificado (modo {1}, estado {2}) em {3}", e.EnrollNumber, e.VerifyMethod, e.AttState, e.DateTime);
                punchArrived = true;
            };
            driver.OnUserNotVerify += (sender, e) => Console.WriteLine("Evento: funcionário não identificado em {0}", e.DateTime);
            driver.OnRFIDCardVerify += (sender, e) => Console.WriteLine("Evento: cartão {0}", e.CardNumber);
            driver.OnChangeDoorStatus += (sender, e) => Console.WriteLine("Evento: porta {0}", e.DoorStatus);
            driver.OnErrorConnectingDevice += (sender, e) => Console.WriteLine("Evento: erro - {0}", e.ErrorMessage);
            driver.OnDisconnectedDevice += (sender, idDevice) => Console.WriteLine("Evento: equipamento {0} desconectado", idDevice);

            if (!driver.ConnectEthernet())
            {
                Console.WriteLine("Não foi possível conectar ao equipamento {0}:{1}.", ip, port);
                return 1;
            }

            driver.SetUserInfo(1, "Ana Souza", "", 0, true, "123456", "", "");
            // The 16 Guid bytes become a 24-character Base64 string that changes on every run,
            // giving random template data for employee 1, backup number 0.
            driver.SetEnrollData(1, 0, 0, Convert.ToBase64String(Guid.NewGuid().ToByteArray()), 0);
            driver.SetUserInfo(2, "Bruno Lima", "", 0, true, "0", "", "");

            foreach (DataRow user in driver.GetAllUserInfo().Rows)
            {
                Console.WriteLine("Funcionário {0}: {1}, cartão {2}, {3} digital(is)", user["EnrollNumber"], user["Name"], user["CardNumber"], ((DataTable)user["FingerPrints"]).Rows.Count);
            }

            // ZkDevice.At returns the one terminal kept for this ip:port, and Punch queues its
            // event there before real-time reads start; the event stays in that queue until
            // something reads it.
            ZkDevice.At(ip, port).Punch(1, 1, 0);
            driver.StartRealTimeReads();
            Stopwatch watch = Stopwatch.StartNew();

            // Application.DoEvents pumps this thread's Windows messages so Windows Forms timers
            // created on it can tick; the loop ends as soon as the handler sets punchArrived or
            // after 5 seconds.
            while (!punchArrived && watch.Elapsed.TotalSeconds < 5)
            {
                Application.DoEvents();
                Thread.Sleep(20);
            }

            foreach (DataRow log in driver.GetGeneralLogData(false, DateTime.Today, DateTime.Now).Rows)
            {
                Console.WriteLine("Log: funcionário {0}, modo {1}, estado {2}, {3}", log["EnrollNumber"], log["VerifyMode"], log["InOutMode"], log["DateTime"]);
            }

            driver.Disconnect();

            return punchArrived ? 0 : 1;
        }
    }
}
