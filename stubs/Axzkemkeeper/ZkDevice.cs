// Stand-in para o terminal ZKTeco: um equipamento em memória, um por ip:porta, sobre o qual o stand-in
// do SDK (AxCZKEM) age como o SDK agiria sobre o terminal real. Um exemplo ou um teste age no terminal
// por ZkDevice.At(ip, porta).
using System;
using System.Collections.Generic;

namespace Axzkemkeeper
{
    /// <summary>
    /// Funcionário cadastrado no terminal.
    /// </summary>
    public class ZkUser
    {
        public int EnrollNumber;
        public string Name = string.Empty;
        public string Password = string.Empty;
        public int Privilege;
        public bool Enabled = true;
        public string CardNumber = "0";
        public int Group;
        public string TimeZones = string.Empty;

        /// <summary>
        /// Impressões digitais por dedo (0 a 9).
        /// </summary>
        public Dictionary<int, string> Templates = new Dictionary<int, string>();
    }

    /// <summary>
    /// Marcação do log do terminal.
    /// </summary>
    public class ZkLogRecord
    {
        public int EnrollNumber;
        public int VerifyMode;
        public int InOutMode;
        public int WorkCode;
        public DateTime DateTime;
    }

    /// <summary>
    /// Terminal ZKTeco em memória.
    /// </summary>
    public class ZkDevice
    {
        public const string FirmwareVersion = "Ver 6.60 (stand-in)";
        public const string ProductCode = "ZK-STANDIN";

        private static readonly Dictionary<string, ZkDevice> _devices = new Dictionary<string, ZkDevice>();

        public readonly SortedDictionary<int, ZkUser> Users = new SortedDictionary<int, ZkUser>();
        public readonly List<ZkLogRecord> Log = new List<ZkLogRecord>();
        public readonly Dictionary<int, string> TimeZones = new Dictionary<int, string>();
        public readonly Dictionary<int, string> GroupTimeZones = new Dictionary<int, string>();
        public readonly SortedDictionary<int, string> LcdLines = new SortedDictionary<int, string>();

        /// <summary>
        /// Eventos em tempo real ainda não lidos pelo SDK (GetRTLog).
        /// </summary>
        public readonly Queue<object> Events = new Queue<object>();

        /// <summary>
        /// Diferença entre o relógio do terminal e o do PC.
        /// </summary>
        public TimeSpan ClockOffset;
        public bool Enabled = true;

        /// <summary>
        /// Senha de comunicação exigida na conexão (0: nenhuma).
        /// </summary>
        public int CommKey;

        /// <summary>
        /// Obtém o terminal de um endereço, criando-o na primeira vez.
        /// </summary>
        /// <param name="ip"></param>
        /// <param name="port"></param>
        /// <returns></returns>
        public static ZkDevice At(string ip, int port)
        {
            lock (_devices)
            {
                string key = ip + ":" + port;
                ZkDevice device;

                if (!_devices.TryGetValue(key, out device))
                {
                    device = new ZkDevice();
                    _devices.Add(key, device);
                }

                return device;
            }
        }

        /// <summary>
        /// Hora atual no relógio do terminal.
        /// </summary>
        public DateTime Clock
        {
            get
            {
                DateTime now = DateTime.Now + this.ClockOffset;
                return new DateTime(now.Year, now.Month, now.Day, now.Hour, now.Minute, now.Second);
            }
        }

        public ZkUser FindUser(int enrollNumber)
        {
            ZkUser user;
            this.Users.TryGetValue(enrollNumber, out user);
            return user;
        }
    }
}
