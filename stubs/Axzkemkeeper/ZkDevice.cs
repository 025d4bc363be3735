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

        private readonly Random _random = new Random();
        private ZkUser _enrollUser;
        private int _enrollFinger;
        private int _enrollPlacings;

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

        /// <summary>
        /// Um funcionário se identifica no terminal: se é conhecido e está habilitado, a marcação vai para
        /// o log; senão o terminal avisa que não o identificou.
        /// </summary>
        /// <param name="enrollNumber"></param>
        /// <param name="verifyMethod">Modo de verificação (1: digital, 3: senha, 4: cartão...).</param>
        /// <param name="attState">Estado da marcação (0: entrada, 1: saída...).</param>
        public void Punch(int enrollNumber, int verifyMethod, int attState)
        {
            ZkUser user = this.FindUser(enrollNumber);

            if (user == null || !user.Enabled)
            {
                this.Events.Enqueue(new _IZKEMEvents_OnVerifyEvent { userID = -1 });
                return;
            }

            DateTime time = this.Clock;
            this.Log.Add(new ZkLogRecord { EnrollNumber = enrollNumber, VerifyMode = verifyMethod, InOutMode = attState, DateTime = time });
            this.Events.Enqueue(new _IZKEMEvents_OnAttTransactionEvent
            {
                enrollNumber = enrollNumber, verifyMethod = verifyMethod, attState = attState, year = time.Year,
                month = time.Month, day = time.Day, hour = time.Hour, minute = time.Minute, second = time.Second
            });
        }

        /// <summary>
        /// Um cartão é apresentado ao leitor do terminal.
        /// </summary>
        /// <param name="cardNumber"></param>
        public void ShowCard(int cardNumber)
        {
            this.Events.Enqueue(new _IZKEMEvents_OnHIDNumEvent { cardNumber = cardNumber });
        }

        /// <summary>
        /// Um dedo é colocado no leitor; durante um cadastro (StartEnroll), a terceira leitura grava a
        /// impressão digital do funcionário.
        /// </summary>
        /// <param name="score">Qualidade da leitura.</param>
        public void PlaceFinger(int score)
        {
            this.Events.Enqueue(new _IZKEMEvents_OnFingerFeatureEvent { score = score });

            if (this._enrollUser == null || ++this._enrollPlacings < 3)
            {
                return;
            }

            byte[] template = new byte[384];
            this._random.NextBytes(template);
            string templateData = Convert.ToBase64String(template);
            this._enrollUser.Templates[this._enrollFinger] = templateData;
            this.Events.Enqueue(new _IZKEMEvents_OnEnrollFingerEvent
            {
                enrollNumber = this._enrollUser.EnrollNumber, fingerIndex = this._enrollFinger, actionResult = 0, templateLength = templateData.Length
            });
            this._enrollUser = null;
        }

        internal bool StartEnroll(int enrollNumber, int fingerIndex)
        {
            this._enrollUser = this.FindUser(enrollNumber);
            this._enrollFinger = fingerIndex;
            this._enrollPlacings = 0;
            return this._enrollUser != null;
        }

        internal void EndEnroll()
        {
            this._enrollUser = null;
        }

        /// <summary>
        /// Abre a porta, que depois se fecha.
        /// </summary>
        internal void Unlock()
        {
            this.Events.Enqueue(new _IZKEMEvents_OnDoorEvent { eventType = 1 });
            this.Events.Enqueue(new _IZKEMEvents_OnDoorEvent { eventType = 5 });
        }
    }
}
