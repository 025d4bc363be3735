/*
 * Abstract base for the access and time-clock drivers. The constructor copies 26 device settings
 * into protected fields, every device operation is declared abstract for each driver to implement,
 * and each event has a protected method through which a subclass raises it. GetStringFromLastError
 * turns _lastError and _name into the text of a failure message, and GetZKListFormatedString
 * builds the colon-separated lists used by ZKTeco calls.
 */
using System;
using System.Collections;
using System.Data;

namespace DeviceConnections
{
    /// <summary>
    /// Evento de um equipamento identificado pelo seu id.
    /// </summary>
    public delegate void DeviceEventHandler(object sender, string idDevice);

    /// <summary>
    /// Classe base de todos os drivers de equipamentos de acesso e ponto.
    /// </summary>
    public abstract class DeviceConnection
    {
        /// <summary>
        /// Both device-type enums have the single member ZKTecoDevice, which is also the value
        /// _deviceType and _timeTrackDeviceType hold until assigned, since the constructor sets
        /// neither.
        /// </summary>
        public enum DevicesType
        {
            ZKTecoDevice
        }

        public enum TimeTrackDevicesType
        {
            ZKTecoDevice
        }

        /// <summary>
        /// Carried by DoorStatusEventArgs.DoorStatus; DOOR_OPEN is 0 and DOOR_CLOSE is 1.
        /// </summary>
        public enum DoorStatusType
        {
            DOOR_OPEN,
            DOOR_CLOSE
        }

        /// <summary>
        /// Operação do equipamento que falhou por último.
        /// </summary>
        public enum LastError
        {
            /// <summary>
            /// GetStringFromLastError writes a member's name into the message through ToString, so
            /// renaming a member changes the message text. ConnectingEthernet, as member 0, is what
            /// _lastError holds before anything assigns it.
            /// </summary>
            ConnectingEthernet, Disconnecting, EnableDevice, Restart, ClearAdminstrators, ClearLog, ClearAllData,
            SetDeviceTime, CancelOperation, StartIndetify, StartEnroll, SetEnrollData, SetUserInformation, GetUserInfo,
            GetAllUserInfo, GetDeviceInfo, FirmwareVersion, ProductCode, Beep, PlaySound, ClearLCD, WriteLCD,
            GetDeviceStatus, GetGeneralLogData, DeleteEnrollData, GetEnrollDataStr, SetCardNumber,
            ReleaseMovomentOnBuffer, ReleaseOpenTheDoor, SetUserTZ, SetAccessPeriodOfTime, MethodNotImplemented
        }

        protected string _idDevice;
        protected string _name;
        protected string _location;
        protected int _password;
        protected string _ip;
        protected int _port;
        protected bool _enable;
        protected int _machineNumber;
        protected bool _timeDevice;
        protected bool _accessDevice;
        protected bool _isAdms;
        protected PushServer.PushServer _pushServer;
        protected string _serialNumber;
        protected bool _deleteMovimentsAfterImport;
        protected bool _isIntegrated;
        protected bool _needCardConversion;
        protected bool _needSentTwoCards;
        protected int _numberToAddTwoCards;
        protected bool _useGroups;
        protected int _addHoursInDaylightSavings;
        protected int _deviceTimeZone;
        protected int _valueAddInSummerTime;
        protected bool _timeAndAccessMovementDefinedInDevice;
        protected bool _exclusiveTaskDevice;
        protected int _secondsToIgnoreMovementsFromIntegrationDevice;
        protected bool _realTimeMovs;
        /// <summary>
        /// The fields from here down are not set by the constructor. _connected starts false,
        /// _timerBufferInterval starts at 0, _kspIdDevRelations and _lastErrorString start null,
        /// and the enums start at their first member until a subclass assigns them.
        /// </summary>
        protected bool _connected;
        protected DevicesType _deviceType;
        protected TimeTrackDevicesType _timeTrackDeviceType;
        protected int _timerBufferInterval;
        protected Hashtable _kspIdDevRelations;
        protected LastError _lastError;
        protected string _lastErrorString;

        /// <summary>
        /// Copies each argument into the field of the same name without validation, so nulls and
        /// any numbers are stored as passed. The arguments are positional and many neighbours share
        /// a type (runs of bool and int), so a swapped pair still compiles.
        /// </summary>
        protected DeviceConnection(string idDevice, string name, string location, int password,
            string ip, int port, bool enable, int machineNumber,
            bool timeDevice, bool accessDevice, bool isAdms, PushServer.PushServer pushServer,
            string serialNumber, bool deleteMovimentsAfterImport, bool isIntegrated, bool needCardConversion,
            bool needSentTwoCards, int numberToAddTwoCards, bool useGroups, int addHoursInDaylightSavings,
            int deviceTimeZone, int valueAddInSummerTime, bool timeAndAccessMovementDefinedInDevice, bool exclusiveTaskDevice,
            int secondsToIgnoreMovementsFromIntegrationDevice, bool realTimeMovs)
        {
            this._idDevice = idDevice;
            this._name = name;
            this._location = location;
            this._password = password;
            this._ip = ip;
            this._port = port;
            this._enable = enable;
            this._machineNumber = machineNumber;
            this._timeDevice = timeDevice;
            this._accessDevice = accessDevice;
            this._isAdms = isAdms;
            this._pushServer = pushServer;
            this._serialNumber = serialNumber;
            this._deleteMovimentsAfterImport = deleteMovimentsAfterImport;
            this._isIntegrated = isIntegrated;
            this._needCardConversion = needCardConversion;
            this._needSentTwoCards = needSentTwoCards;
            this._numberToAddTwoCards = numberToAddTwoCards;
            this._useGroups = useGroups;
            this._addHoursInDaylightSavings = addHoursInDaylightSavings;
            this._deviceTimeZone = deviceTimeZone;
            this._valueAddInSummerTime = valueAddInSummerTime;
            this._timeAndAccessMovementDefinedInDevice = timeAndAccessMovementDefinedInDevice;
            this._exclusiveTaskDevice = exclusiveTaskDevice;
            this._secondsToIgnoreMovementsFromIntegrationDevice = secondsToIgnoreMovementsFromIntegrationDevice;
            this._realTimeMovs = realTimeMovs;
        }

        public string Name
        {
            get { return this._name; }
        }

        /// <summary>
        /// Horas somadas à hora do equipamento no horário de verão.
        /// </summary>
        public int ValueAddInSummerTime
        {
            get { return this._valueAddInSummerTime; }
        }

        /// <summary>
        /// Horas somadas às marcações feitas no horário de verão.
        /// </summary>
        public int AddHoursInDaylightSavings
        {
            get { return this._addHoursInDaylightSavings; }
        }

        /// <summary>
        /// Indica se as marcações são lidas em tempo real.
        /// </summary>
        public bool RealTimeMovs
        {
            get { return this._realTimeMovs; }
        }

        #region Events

        /// <summary>
        /// Funcionário identificado no equipamento.
        /// </summary>
        public event EventHandler<DeviceConnVerifyEventArgs> OnUserVerify;

        /// <summary>
        /// Each raiser uses the null-conditional call, which reads the delegate once: with no
        /// subscribers nothing happens, and a handler unsubscribing at the same moment cannot cause
        /// a NullReferenceException. Handlers run synchronously on the raising thread, and an
        /// exception from one skips the rest and returns to the subclass. The sender is passed
        /// through as the subclass gives it.
        /// </summary>
        protected void UserVerify(object sender, DeviceConnVerifyEventArgs e)
        {
            this.OnUserVerify?.Invoke(sender, e);
        }

        /// <summary>
        /// Funcionário não identificado no equipamento.
        /// </summary>
        public event EventHandler<DeviceConnNotVerifyEventArgs> OnUserNotVerify;

        protected void UserNotVerify(object sender, DeviceConnNotVerifyEventArgs e)
        {
            this.OnUserNotVerify?.Invoke(sender, e);
        }

        /// <summary>
        /// Cartão apresentado no equipamento.
        /// </summary>
        public event EventHandler<RFIDCardVerifyEventArgs> OnRFIDCardVerify;

        protected void RFIDCardVerify(object sender, RFIDCardVerifyEventArgs e)
        {
            this.OnRFIDCardVerify?.Invoke(sender, e);
        }

        /// <summary>
        /// Porta aberta ou fechada.
        /// </summary>
        public event EventHandler<DoorStatusEventArgs> OnChangeDoorStatus;

        protected void ChangeDoorStatus(object sender, DoorStatusEventArgs e)
        {
            this.OnChangeDoorStatus?.Invoke(sender, e);
        }

        /// <summary>
        /// Resultado do cadastro de uma impressão digital no equipamento.
        /// </summary>
        public event EventHandler<EnrollFingerEventArgs> OnEnrollFingerDevice;

        protected void EnrollFingerDevice(object sender, EnrollFingerEventArgs e)
        {
            this.OnEnrollFingerDevice?.Invoke(sender, e);
        }

        /// <summary>
        /// Dedo colocado no leitor do equipamento.
        /// </summary>
        public event EventHandler<FingerEventArgs> OnFingerOnDevice;

        protected void FingerOnDevice(object sender, FingerEventArgs e)
        {
            this.OnFingerOnDevice?.Invoke(sender, e);
        }

        /// <summary>
        /// Erro numa operação com o equipamento.
        /// </summary>
        public event EventHandler<DeviceConnErrorEventArgs> OnErrorConnectingDevice;

        protected void ErrorConnectingDevice(object sender, DeviceConnErrorEventArgs e)
        {
            this.OnErrorConnectingDevice?.Invoke(sender, e);
        }

        /// <summary>
        /// Equipamento conectado.
        /// </summary>
        public event DeviceEventHandler OnConnectedDevice;

        /// <summary>
        /// OnConnectedDevice and OnDisconnectedDevice use DeviceEventHandler, so handlers get only
        /// the device id string and no EventArgs object, as in Program's disconnect handler.
        /// </summary>
        protected void ConnectedDevice(object sender, string idDevice)
        {
            this.OnConnectedDevice?.Invoke(sender, idDevice);
        }

        /// <summary>
        /// Equipamento desconectado.
        /// </summary>
        public event DeviceEventHandler OnDisconnectedDevice;

        protected void DisconnectedDevice(object sender, string idDevice)
        {
            this.OnDisconnectedDevice?.Invoke(sender, idDevice);
        }

        #endregion

        /// <summary>
        /// Escreve uma mensagem no console.
        /// </summary>
        /// <param name="message"></param>
        protected void LogMessage(string message)
        {
            // Writes to standard output only; nothing is kept or timestamped.
            Console.WriteLine(message);
        }

        /// <summary>
        /// Obtém a mensagem do último erro do equipamento.
        /// </summary>
        /// <returns></returns>
        protected string GetStringFromLastError()
        {
            // MethodNotImplemented gets a fixed text without the device name, and every other
            // value names the operation and the device. Example: _lastError GetUserInfo with _name
            // "Portaria" gives "Erro na operação GetUserInfo do equipamento Portaria.".
            if (this._lastError == LastError.MethodNotImplemented)
            {
                return "Método não implementado para este equipamento.";
            }

            return "Erro na operação " + this._lastError.ToString() + " do equipamento " + this._name + ".";
        }

        /// <summary>
        /// Obtém a lista no formato do SDK ZKTeco: os itens separados por ':' (ex.: 1:2:3).
        /// </summary>
        /// <param name="list"></param>
        /// <returns></returns>
        protected string GetZKListFormatedString(ArrayList list)
        {
            // string.Join calls ToString on each element, so an ArrayList holding 1, 2 and 3 gives
            // "1:2:3" and a single item comes back alone with no separator. A null list throws
            // NullReferenceException at ToArray.
            return string.Join(":", list.ToArray());
        }

        #region Device operations

        /// <summary>
        /// Every operation is abstract, so each subclass must give all of them a body even when its
        /// device lacks the feature; LastError.MethodNotImplemented and its fixed message in
        /// GetStringFromLastError are available for that case.
        /// </summary>
        public abstract bool CheckConnection();
        public abstract bool ConnectEthernet();
        public abstract bool ConnectCOM();
        public abstract bool Disconnect();
        public abstract bool EnableDevice(bool enable);
        public abstract bool Restart();
        public abstract bool ClearAdministrators();
        public abstract bool ClearLog(bool byPeriod, DateTime startDate, DateTime endDate);
        public abstract bool ClearAllData();
        public abstract bool SetDeviceTime(int timeZoneGMT);
        public abstract bool CancelOperation();
        public abstract bool StartIdentifyMode();
        public abstract bool StartEnroll(int userId, int fingerID);
        /// <summary>
        /// This overload and the two others below (one adding templateBytes, one adding
        /// templateBytes and versionFingerPrint) share the first five parameters. Program calls
        /// this five-argument form with a Base64 string as dwEnrollData.
        /// </summary>
        public abstract bool SetEnrollData(int dwEnrollNumber, int dwBackupNumber, int dwMachinePrivilege, string dwEnrollData, int dwPassword);
        public abstract bool SetEnrollData(int dwEnrollNumber, int dwBackupNumber, int dwMachinePrivilege, string dwEnrollData, int dwPassword, byte[] templateBytes);
        public abstract bool SetFace(int machineNumber, int dwEnrollNumber, int faceIndex, string strFaceData, int length);
        /// <summary>
        /// Program uses this eight-argument form. The ten-argument overload adds hasAccess and a
        /// string group, which correspond to the HasAccess and Group columns of
        /// AccessUtils.GenerateUserInformationTable.
        /// </summary>
        public abstract bool SetUserInfo(int dwEnrollNumber, string name, string password, int privilege, bool enabled, string RFIDCardnumber, string startTime, string endTime);
        public abstract bool SetUserInfo(int dwEnrollNumber, string name, string password, int privilege, bool enabled, string RFIDCardnumber, bool hasAccess, string group, string startTime, string endTime);
        public abstract DataTable GetUserInfo(int dwEnrollNumber);
        public abstract DataTable GetAllUserInfo();
        /// <summary>
        /// The parameterless overload is the one Program calls. This one chooses which biometric
        /// data to read, in line with the FingerPrints, Faces and Palms columns of the user table.
        /// </summary>
        public abstract DataTable GetAllUserInfo(bool getFingerPrints, bool getFaces, bool getPalm);
        public abstract int GetDeviceInfo(int dwInfo);
        public abstract string FirmwareVersion();
        public abstract String ProductCode();
        public abstract bool Beep(int delayMS);
        public abstract bool PlaySound(int index);
        public abstract bool ClearLCD();
        public abstract bool WriteToLCD(int row, int col, string text);
        public abstract int GetDeviceStatus(int dwInfo);
        /// <summary>
        /// Program reads the returned rows by the EnrollNumber, VerifyMode, InOutMode and DateTime
        /// column names, which are columns of AccessUtils.GenerateGeneralLogTable.
        /// </summary>
        public abstract DataTable GetGeneralLogData(bool byPeriod, DateTime startDate, DateTime endDate);
        public abstract bool DeleteEnrollData(int dwEnrollnumber, int dwBackupNumber);
        public abstract DataTable GetEnrollDataStr(int dwEnrollNumber, int dwEMachineNumber, int dwBackupNumber);
        /// <summary>
        /// Takes the card as uint, while SetUserInfo takes the card number as a string and
        /// RFIDCardVerifyEventArgs reports a uint.
        /// </summary>
        public abstract void SetCardNumber(int index, uint cardNumber);
        public abstract bool RefreshData();
        public abstract bool ReleaseMovimentsOnBuffer();
        public abstract bool StartRealTimeReads();
        public abstract bool StopRealTimeReads();
        public abstract bool RemoveIDFromHashTable(string key);
        public abstract bool UnlockDoor(int delay, int doorNumber);
        /// <summary>
        /// timeZoneIds is an ArrayList of the kind GetZKListFormatedString joins, so ids 1 and 2
        /// can be turned into "1:2".
        /// </summary>
        public abstract bool SetUserTZ(int enrollNumber, ArrayList timeZoneIds);
        public abstract bool EnableUser(int enrollNumber, bool enable);
        public abstract bool SetUserGroup(int enrollNumber, string idGroup, int userGroup);
        public abstract bool SetGroupTZ(int groupId, ArrayList timeZoneIds);
        /// <summary>
        /// weekTimeZone maps DayOfWeek to DayScheduleBlock, the layout
        /// DayScheduleBlock.GetTZStringZK reads. It emits 8 digits per day, Sunday first, so one
        /// block is 56 characters. For example, a Monday block of 08:00 to 12:00 gives "08001200"
        /// and a missing day gives "00000000".
        /// </summary>
        public abstract bool SetTZInfo(int timeZoneNumber, Hashtable weekTimeZone);
        public abstract bool SwitchRelay(string idDevices, int doorNumber, bool activate);
        public abstract bool InitSDK();
        public abstract bool SetAccessPeriodOfTime(DateTime startTime1, DateTime stopTime1, DateTime startTime2, DateTime stopTime2, DateTime startTime3, DateTime stopTime3);
        /// <summary>
        /// The three SetCompleteUserInfo overloads differ in the card type (uint or string) and in
        /// whether a scheduleGroup is passed. A uint card with no group selects this ten-argument
        /// form.
        /// </summary>
        public abstract bool SetCompleteUserInfo(int enrollNumber, string name, int password, bool enabled, int privilege, uint RFIDCardnumber, int numberOfFingers, byte[] templates, int rfidCustomID, byte[] faceTemplates);
        public abstract bool SetCompleteUserInfo(int enrollNumber, string name, int password, bool enabled, int privilege, uint RFIDCardnumber, int numberOfFingers, byte[] templates, int rfidCustomID, int scheduleGroup, byte[] faceTemplates);
        public abstract bool SetCompleteUserInfo(int enrollNumber, string name, int password, bool enabled, int privilege, string RFIDCardnumber, int numberOfFingers, byte[] templates, int cardCustomID, int scheduleGroup, byte[] faceTemplates);
        public abstract DataTable GetNewRecords();
        /// <summary>
        /// Restart and UnlockDoor each have an overload that takes an idDevice string, besides the
        /// one without it.
        /// </summary>
        public abstract bool Restart(string idDevice);
        public abstract bool UnlockDoor(string idDevice, int delay, int doorNumber, bool manualClosing);
        public abstract bool ReadCard();
        public abstract DataTable ReadFingerPrintZKUSBv10();
        public abstract bool SetEnrollData(int dwEnrollNumber, int dwBackupNumber, int dwMachinePrivilege, string dwEnrollData, int dwPassword, byte[] templateBytes, int versionFingerPrint);
        public abstract string ReadTag();
        public abstract bool WriteTag(string tagNumber);
        public abstract byte[] StartEnrollWithReturn(int userId, int fingerID);
        public abstract String ReadCardWithReturn();
        public abstract String ReadSystemInfo();
        public abstract String ReadConfig();
        public abstract bool SetConfigurations(bool dhcp, bool useServer, bool syncTime, String ipAddress, String gateway, String subnetMask, String serverIP, String port);
        public abstract bool setInbioMultiCard(string index, string doorId, string group1, string group2, string group3, string group4, string group5);
        public abstract bool deleteInbioMultiCard(string index, string group);
        public abstract bool SetPalm(int machineNumber, int dwEnrollNumber, int index, string template);
        /// <summary>
        /// Returns success as bool and hands the data back through strResult, which every
        /// implementation must assign before returning, as C# requires for out parameters.
        /// </summary>
        public abstract bool InbioData(int type, String tableName, String data, String filter, String options, out String strResult);
        public abstract bool SendInbioInformation();
        public abstract String ScreenShot(String path);
        public abstract bool SendTextLedPanel(int window, string text, string color, int font);
        public abstract bool SendStaticTextLedPanel(int window, string text, string color, int font, int width, int height);
        public abstract bool SendPictureLedPanel(int window, int width, int height, String picture);
        public abstract bool SupremaRemoveDoor();
        public abstract bool SupremaAddDoor(String doorName, int timeout, int relay, int doorPort, int doorSwitchType);
        public abstract bool SupremaAuthConfig(String authMode, bool useServerMatching, bool useFullAccess, int authTimeout);

        #endregion
    }
}
