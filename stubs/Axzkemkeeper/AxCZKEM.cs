// Stand-in para o controle ActiveX AxCZKEM do SDK da ZKTeco (zkemkeeper), que não pode ser obtido aqui.
// Conecta-se a um terminal em memória (ZkDevice) e faz nele o que o terminal real faria; só tem os
// métodos e eventos que o driver usa.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Net;
using System.Windows.Forms;

namespace Axzkemkeeper
{
    /// <summary>
    /// Controle do SDK ZKTeco conectado a um terminal em memória.
    /// </summary>
    public class AxCZKEM : Control
    {
        private ZkDevice _device;
        private int _lastError;
        private int _commPassword;
        private string _cardNumber = "0";
        private IEnumerator<ZkUser> _userReader;
        private IEnumerator<ZkLogRecord> _logReader;

#pragma warning disable CS0067 // eventos que este terminal não gera
        public event _IZKEMEvents_OnHIDNumEventHandler OnHIDNum;
        public event _IZKEMEvents_OnWriteCardEventHandler OnWriteCard;
        public event _IZKEMEvents_OnEmptyCardEventHandler OnEmptyCard;
        public event _IZKEMEvents_OnDeleteTemplateEventHandler OnDeleteTemplate;
        public event EventHandler OnFinger;
        public event _IZKEMEvents_OnEMDataEventHandler OnEMData;
        public event _IZKEMEvents_OnDoorEventHandler OnDoor;
        public new event _IZKEMEvents_OnKeyPressEventHandler OnKeyPress;
        public event _IZKEMEvents_OnNewUserEventHandler OnNewUser;
        public event _IZKEMEvents_OnAttTransactionEventHandler OnAttTransaction;
        public event _IZKEMEvents_OnAlarmEventHandler OnAlarm;
        public event EventHandler OnConnected;
        public event EventHandler OnDisConnected;
        public event _IZKEMEvents_OnVerifyEventHandler OnVerify;
        public event _IZKEMEvents_OnEnrollFingerEventHandler OnEnrollFinger;
        public event _IZKEMEvents_OnFingerFeatureEventHandler OnFingerFeature;
#pragma warning restore CS0067

        #region Connection

        public bool SetCommPassword(int commKey)
        {
            this._commPassword = commKey;
            return true;
        }

        /// <summary>
        /// Any parseable IP address with a positive port connects here, to an in-memory terminal
        /// created on first use. The real SDK opens a network connection and fails when nothing
        /// answers at that address.
        /// </summary>
        public bool Connect_Net(string ipAddress, int port)
        {
            IPAddress address;
            ZkDevice device = IPAddress.TryParse(ipAddress, out address) && port > 0 ? ZkDevice.At(ipAddress, port) : null;

            if (device == null || device.CommKey != this._commPassword)
            {
                this._lastError = -1;
                return false;
            }

            this._device = device;
            return this.Done(true);
        }

        public void Disconnect()
        {
            if (this._device != null)
            {
                this._device = null;
                this.OnDisConnected?.Invoke(this, EventArgs.Empty);
            }
        }

        public bool GetLastError(ref int errorCode)
        {
            errorCode = this._lastError;
            return true;
        }

        /// <summary>
        /// The event mask is ignored. Every queued event is later raised by GetRTLog, whereas the
        /// real SDK registers only the events selected in the mask.
        /// </summary>
        public bool RegEvent(int machineNumber, int eventMask)
        {
            return this.Ready() && this.Done(true);
        }

        public bool ReadRTLog(int machineNumber)
        {
            return this.Ready() && this.Done(true);
        }

        /// <summary>
        /// Lê um evento em tempo real do terminal e o dispara; false quando não há mais eventos.
        /// </summary>
        public bool GetRTLog(int machineNumber)
        {
            if (!this.Ready())
            {
                return false;
            }

            if (this._device.Events.Count == 0)
            {
                return this.Done(false);
            }

            switch (this._device.Events.Dequeue())
            {
                case _IZKEMEvents_OnAttTransactionEvent attTransaction:
                    this.OnAttTransaction?.Invoke(this, attTransaction);
                    break;
                case _IZKEMEvents_OnVerifyEvent verify:
                    this.OnVerify?.Invoke(this, verify);
                    break;
                case _IZKEMEvents_OnHIDNumEvent hidNum:
                    this.OnHIDNum?.Invoke(this, hidNum);
                    break;
                case _IZKEMEvents_OnDoorEvent door:
                    this.OnDoor?.Invoke(this, door);
                    break;
                case _IZKEMEvents_OnFingerFeatureEvent fingerFeature:
                    this.OnFingerFeature?.Invoke(this, fingerFeature);
                    break;
                case _IZKEMEvents_OnEnrollFingerEvent enrollFinger:
                    this.OnEnrollFinger?.Invoke(this, enrollFinger);
                    break;
            }

            return this.Done(true);
        }

        #endregion

        #region Users

        public bool SetStrCardNumber(string cardNumber)
        {
            this._cardNumber = cardNumber;
            return this.Ready() && this.Done(true);
        }

        public bool GetStrCardNumber(out string cardNumber)
        {
            cardNumber = this._cardNumber;
            return this.Ready() && this.Done(true);
        }

        /// <summary>
        /// Cadastra ou altera um funcionário, com o cartão informado antes por SetStrCardNumber.
        /// </summary>
        public bool SetUserInfo(int machineNumber, int enrollNumber, string name, string password, int privilege, bool enabled)
        {
            if (!this.Ready())
            {
                return false;
            }

            ZkUser user = this._device.FindUser(enrollNumber) ?? new ZkUser { EnrollNumber = enrollNumber };
            user.Name = name;
            user.Password = password;
            user.Privilege = privilege;
            user.Enabled = enabled;
            user.CardNumber = this._cardNumber;
            this._cardNumber = "0";
            this._device.Users[enrollNumber] = user;
            return this.Done(true);
        }

        public bool GetUserInfo(int machineNumber, int enrollNumber, ref string name, ref string password, ref int privilege, ref bool enabled)
        {
            ZkUser user = this.User(enrollNumber);

            if (user == null)
            {
                return false;
            }

            this.Read(user, ref name, ref password, ref privilege, ref enabled);
            return this.Done(true);
        }

        public bool ReadAllUserID(int machineNumber)
        {
            if (!this.Ready())
            {
                return false;
            }

            this._userReader = new List<ZkUser>(this._device.Users.Values).GetEnumerator();
            return this.Done(true);
        }

        public bool GetAllUserInfo(int machineNumber, ref int enrollNumber, ref string name, ref string password, ref int privilege, ref bool enabled)
        {
            if (!this.Ready())
            {
                return false;
            }

            if (this._userReader == null || !this._userReader.MoveNext())
            {
                this._userReader = null;
                return this.Done(false);
            }

            enrollNumber = this._userReader.Current.EnrollNumber;
            this.Read(this._userReader.Current, ref name, ref password, ref privilege, ref enabled);
            return this.Done(true);
        }

        public bool EnableUser(int machineNumber, int enrollNumber, int eMachineNumber, int backupNumber, bool enable)
        {
            return this.UpdateUser(enrollNumber, user => user.Enabled = enable);
        }

        public bool SetUserGroup(int machineNumber, int enrollNumber, int group)
        {
            return this.UpdateUser(enrollNumber, user => user.Group = group);
        }

        public bool SetUserTZStr(int machineNumber, int enrollNumber, string timeZones)
        {
            return this.UpdateUser(enrollNumber, user => user.TimeZones = timeZones);
        }

        #endregion

        #region Templates

        /// <summary>
        /// Grava a impressão digital de um dedo, cadastrando o funcionário se ele ainda não existe.
        /// </summary>
        public bool SetEnrollDataStr(int machineNumber, int enrollNumber, int eMachineNumber, int backupNumber, int machinePrivilege, string enrollData, int password)
        {
            if (!this.Ready())
            {
                return false;
            }

            ZkUser user = this._device.FindUser(enrollNumber);

            if (user == null)
            {
                user = new ZkUser { EnrollNumber = enrollNumber, Privilege = machinePrivilege, Password = password == 0 ? string.Empty : password.ToString() };
                this._device.Users.Add(enrollNumber, user);
            }

            user.Templates[backupNumber] = enrollData;
            return this.Done(true);
        }

        public bool GetEnrollDataStr(int machineNumber, int enrollNumber, int eMachineNumber, int backupNumber, ref int machinePrivilege, ref string enrollData, ref int length)
        {
            ZkUser user = this.User(enrollNumber);
            string template;

            if (user == null)
            {
                return false;
            }

            if (!user.Templates.TryGetValue(backupNumber, out template))
            {
                return this.Done(false);
            }

            machinePrivilege = user.Privilege;
            enrollData = template;
            length = template.Length;
            return this.Done(true);
        }

        public bool GetUserTmpStr(int machineNumber, int enrollNumber, int fingerIndex, ref string templateData, ref int templateLength)
        {
            int privilege = 0;
            return this.GetEnrollDataStr(machineNumber, enrollNumber, machineNumber, fingerIndex, ref privilege, ref templateData, ref templateLength);
        }

        /// <summary>
        /// Apaga a impressão digital de um dedo (0 a 9) ou, com 12, o funcionário.
        /// </summary>
        public bool DeleteEnrollData(int machineNumber, int enrollNumber, int eMachineNumber, int backupNumber)
        {
            ZkUser user = this.User(enrollNumber);

            if (user == null)
            {
                return false;
            }

            return this.Done(backupNumber == 12 ? this._device.Users.Remove(enrollNumber) : user.Templates.Remove(backupNumber));
        }

        public bool StartEnroll(int userId, int fingerId)
        {
            return this.Ready() && this.Done(this._device.StartEnroll(userId, fingerId));
        }

        public bool StartIdentify()
        {
            return this.CancelOperation();
        }

        public bool CancelOperation()
        {
            if (!this.Ready())
            {
                return false;
            }

            this._device.EndEnroll();
            return this.Done(true);
        }

        #endregion

        #region Attendance log

        public bool ReadGeneralLogData(int machineNumber)
        {
            if (!this.Ready())
            {
                return false;
            }

            this._logReader = new List<ZkLogRecord>(this._device.Log).GetEnumerator();
            this.Done(this._device.Log.Count > 0);
            return true;
        }

        public bool GetGeneralExtLogData(int machineNumber, ref int enrollNumber, ref int verifyMode, ref int inOutMode, ref int year, ref int month, ref int day,
            ref int hour, ref int minute, ref int second, ref int workCode, ref int reserved)
        {
            if (!this.Ready())
            {
                return false;
            }

            if (this._logReader == null || !this._logReader.MoveNext())
            {
                this._logReader = null;
                return this.Done(false);
            }

            ZkLogRecord record = this._logReader.Current;
            enrollNumber = record.EnrollNumber;
            verifyMode = record.VerifyMode;
            inOutMode = record.InOutMode;
            workCode = record.WorkCode;
            year = record.DateTime.Year;
            month = record.DateTime.Month;
            day = record.DateTime.Day;
            hour = record.DateTime.Hour;
            minute = record.DateTime.Minute;
            second = record.DateTime.Second;
            return this.Done(true);
        }

        public bool ClearGLog(int machineNumber)
        {
            if (!this.Ready())
            {
                return false;
            }

            this._device.Log.Clear();
            return this.Done(true);
        }

        /// <summary>
        /// Apaga as marcações entre as duas datas (yyyy-MM-dd HH:mm:ss), inclusive.
        /// </summary>
        public bool DeleteAttlogBetweenTheDate(int machineNumber, string startTime, string endTime)
        {
            if (!this.Ready())
            {
                return false;
            }

            DateTime start = DateTime.ParseExact(startTime, "yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture);
            DateTime end = DateTime.ParseExact(endTime, "yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture);
            this._device.Log.RemoveAll(record => record.DateTime >= start && record.DateTime <= end);
            return this.Done(true);
        }

        #endregion

        #region Terminal

        public bool ClearKeeperData(int machineNumber)
        {
            if (!this.Ready())
            {
                return false;
            }

            this._device.Users.Clear();
            this._device.Log.Clear();
            return this.Done(true);
        }

        public bool ClearAdministrators(int machineNumber)
        {
            if (!this.Ready())
            {
                return false;
            }

            foreach (ZkUser user in this._device.Users.Values)
            {
                user.Privilege = 0;
            }

            return this.Done(true);
        }

        public bool EnableDevice(int machineNumber, bool enable)
        {
            if (!this.Ready())
            {
                return false;
            }

            this._device.Enabled = enable;
            return this.Done(true);
        }

        /// <summary>
        /// Nothing happens to the terminal here, and the connection stays open. The real SDK
        /// reboots the device, which drops the connection.
        /// </summary>
        public bool RestartDevice(int machineNumber)
        {
            return this.Ready() && this.Done(true);
        }

        /// <summary>
        /// No data is reloaded here. The call only checks the connection and reports success.
        /// </summary>
        public bool RefreshData(int machineNumber)
        {
            return this.Ready() && this.Done(true);
        }

        public bool SetDeviceTime(int machineNumber)
        {
            return this.SetClock(DateTime.Now);
        }

        public bool SetDeviceTime2(int machineNumber, int year, int month, int day, int hour, int minute, int second)
        {
            return this.SetClock(new DateTime(year, month, day, hour, minute, second));
        }

        /// <summary>
        /// Obtém o número de administradores (1), funcionários (2), impressões digitais (3) ou marcações (4).
        /// </summary>
        public bool GetDeviceStatus(int machineNumber, int status, ref int value)
        {
            if (!this.Ready())
            {
                return false;
            }

            switch (status)
            {
                case 1:
                    value = this._device.Users.Values.Count(user => user.Privilege == 3);
                    break;
                case 2:
                    value = this._device.Users.Count;
                    break;
                case 3:
                    value = this._device.Users.Values.Sum(user => user.Templates.Count);
                    break;
                case 4:
                    value = this._device.Log.Count;
                    break;
                default:
                    return this.Done(false);
            }

            return this.Done(true);
        }

        /// <summary>
        /// This stub answers GetDeviceInfo with the same counts as GetDeviceStatus. The real SDK's
        /// GetDeviceInfo reads device settings, not counts.
        /// </summary>
        public bool GetDeviceInfo(int machineNumber, int info, ref int value)
        {
            return this.GetDeviceStatus(machineNumber, info, ref value);
        }

        public bool GetFirmwareVersion(int machineNumber, ref string version)
        {
            if (!this.Ready())
            {
                return false;
            }

            version = ZkDevice.FirmwareVersion;
            return this.Done(true);
        }

        public bool GetProductCode(int machineNumber, out string productCode)
        {
            productCode = string.Empty;

            if (!this.Ready())
            {
                return false;
            }

            productCode = ZkDevice.ProductCode;
            return this.Done(true);
        }

        /// <summary>
        /// No sound is produced, and the delay is ignored. Only the connection check and the
        /// success result remain.
        /// </summary>
        public bool Beep(int delayMS)
        {
            return this.Ready() && this.Done(true);
        }

        /// <summary>
        /// No voice prompt is played, and the index is ignored.
        /// </summary>
        public bool PlayVoiceByIndex(int index)
        {
            return this.Ready() && this.Done(true);
        }

        public bool WriteLCD(int row, int column, string text)
        {
            if (!this.Ready())
            {
                return false;
            }

            this._device.LcdLines[row] = new string(' ', column) + text;
            return this.Done(true);
        }

        public bool ClearLCD()
        {
            if (!this.Ready())
            {
                return false;
            }

            this._device.LcdLines.Clear();
            return this.Done(true);
        }

        #endregion

        #region Access control

        public bool SetTZInfo(int machineNumber, int timeZoneIndex, string timeZone)
        {
            if (!this.Ready())
            {
                return false;
            }

            this._device.TimeZones[timeZoneIndex] = timeZone;
            return this.Done(true);
        }

        public bool SetGroupTZStr(int machineNumber, int group, string timeZones)
        {
            if (!this.Ready())
            {
                return false;
            }

            this._device.GroupTimeZones[group] = timeZones;
            return this.Done(true);
        }

        /// <summary>
        /// The delay argument is ignored. The door always opens and then closes at once, as two
        /// queued door events, with no timed hold.
        /// </summary>
        public bool ACUnlock(int machineNumber, int delay)
        {
            if (!this.Ready())
            {
                return false;
            }

            this._device.Unlock();
            return this.Done(true);
        }

        #endregion

        /// <summary>
        /// Verifica a conexão; sem ela o último erro fica negativo.
        /// </summary>
        private bool Ready()
        {
            if (this._device == null)
            {
                this._lastError = -1;
                return false;
            }

            return true;
        }

        /// <summary>
        /// Registra o resultado de uma chamada conectada: 1 se deu certo, 0 se não achou nada.
        /// </summary>
        private bool Done(bool result)
        {
            this._lastError = result ? 1 : 0;
            return result;
        }

        /// <summary>
        /// Obtém o funcionário do terminal conectado; null (último erro 0) se não existe.
        /// </summary>
        private ZkUser User(int enrollNumber)
        {
            if (!this.Ready())
            {
                return null;
            }

            ZkUser user = this._device.FindUser(enrollNumber);
            this.Done(user != null);
            return user;
        }

        /// <summary>
        /// Altera um funcionário do terminal conectado; false se ele não existe.
        /// </summary>
        private bool UpdateUser(int enrollNumber, Action<ZkUser> update)
        {
            ZkUser user = this.User(enrollNumber);

            if (user == null)
            {
                return false;
            }

            update(user);
            return this.Done(true);
        }

        private void Read(ZkUser user, ref string name, ref string password, ref int privilege, ref bool enabled)
        {
            name = user.Name;
            password = user.Password;
            privilege = user.Privilege;
            enabled = user.Enabled;
            this._cardNumber = user.CardNumber;
        }

        private bool SetClock(DateTime time)
        {
            if (!this.Ready())
            {
                return false;
            }

            this._device.ClockOffset = time - DateTime.Now;
            return this.Done(true);
        }
    }
}
