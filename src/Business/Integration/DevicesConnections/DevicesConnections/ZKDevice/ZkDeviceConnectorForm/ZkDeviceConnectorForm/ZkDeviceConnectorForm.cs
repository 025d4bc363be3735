/*
 * Connects the application to a ZKTeco terminal through the AxCZKEM control and adapts it to the
 * DeviceConnection base, turning SDK events into the base's notifications and base overrides into
 * SDK calls. The control comes from a ZkDeviceConnectorFormObj built in the constructor, whose
 * EnableTimer is what StartRealTimeReads switches on. ConnectEthernet logs in, drains buffered
 * real-time records while _isReleasingMoviments is set, then registers events and attaches the
 * handlers that Disconnect detaches. Bulk reads pause real-time reads, retry once after a
 * reconnect, and pull records one at a time in a loop. Wrapped SDK calls generally record a
 * LastError on exception and report it through ErrorConnectingDevice.
 */
using AccessUtils;
using Axzkemkeeper;
using DeviceConnections;
using System;
using System.Collections;
using System.Data;
using System.Globalization;
using System.Threading;
using static AccessUtils.AccessUtils;
using static DeviceConnections.DeviceConnection;

namespace ZkDeviceConnectorForm
{
    /// <summary>
    /// Classe de conexão com o equipamento ZKTeco.
    /// </summary>
    public class ZkDeviceConnectorForm : DeviceConnection
    {
        /// <summary>
        /// Componento CZKEM do equipamento ZKTeco.
        /// </summary>
        private AxCZKEM _zkBioDevice;
        /// <summary>
        /// Form-side object built from this connector. It supplies the AxCZKEM instance stored in
        /// _zkBioDevice and exposes EnableTimer, which StartRealTimeReads calls. The two fields
        /// must stay paired: the SDK calls go through the control while real-time reading is driven
        /// through this object.
        /// </summary>
        private ZkDeviceConnectorFormObj _zKDeviceForm;
        /// <summary>
        /// Set only by ReleaseMovimentsOnBuffer for the length of the buffer drain. While it is
        /// true, CtrlBioComm_OnAttTransaction returns at once, so records released from the device
        /// buffer are not passed to UserVerify as if they were new verifications.
        /// </summary>
        private bool _isReleasingMoviments;

        /// <summary>
        /// Construtor da classe ZkDeviceConnectorForm com herança da classe DeviceConnection.
        /// </summary>
        /// <param name="idDevice"></param>
        /// <param name="name"></param>
        /// <param name="location"></param>
        /// <param name="password"></param>
        /// <param name="ip"></param>
        /// <param name="port"></param>
        /// <param name="enable"></param>
        /// <param name="machineNumber"></param>
        /// <param name="timeDevice"></param>
        /// <param name="accessDevice"></param>
        /// <param name="isAdms"></param>
        /// <param name="pushServer"></param>
        /// <param name="serialNumber"></param>
        /// <param name="deleteMovimentsAfterImport"></param>
        /// <param name="isIntegrated"></param>
        /// <param name="needCardConversion"></param>
        /// <param name="needSentTwoCards"></param>
        /// <param name="numberToAddTwoCards"></param>
        /// <param name="useGroups"></param>
        /// <param name="addHoursInDaylightSavings"></param>
        /// <param name="deviceTimeZone"></param>
        /// <param name="valueAddInSummerTime"></param>
        /// <param name="timeAndAccessMovementDefinedInDevice"></param>
        /// <param name="secondsToIgnoreMovementsFromIntegrationDevice"></param>
        /// <param name="exclusiveTaskDevice"></param>
        /// <param name="realTimeMovs"></param>
        public ZkDeviceConnectorForm(string idDevice, string name,
             string location, int password, string ip, int port, bool enable,
             int machineNumber, bool timeDevice, bool accessDevice, bool isAdms,
             PushServer.PushServer pushServer, string serialNumber,
             bool deleteMovimentsAfterImport, bool isIntegrated, bool needCardConversion, bool needSentTwoCards, 
             int numberToAddTwoCards, bool useGroups, int addHoursInDaylightSavings,
             int deviceTimeZone, int valueAddInSummerTime, bool timeAndAccessMovementDefinedInDevice, 
             bool exclusiveTaskDevice, int secondsToIgnoreMovementsFromIntegrationDevice, bool realTimeMovs)
            : base(idDevice, name, location, password, ip, port, enable,
                machineNumber, timeDevice, accessDevice, isAdms, pushServer, serialNumber,
                deleteMovimentsAfterImport, isIntegrated, needCardConversion, needSentTwoCards, 
                numberToAddTwoCards, useGroups, addHoursInDaylightSavings, deviceTimeZone, 
                valueAddInSummerTime, timeAndAccessMovementDefinedInDevice, exclusiveTaskDevice, 
                secondsToIgnoreMovementsFromIntegrationDevice, realTimeMovs)
        {
            // The connector hands itself to the form object and then takes that object's
            // ZkBioDevice. As a result, every SDK call in this class goes through the control held
            // by _zKDeviceForm rather than through a control created here.
            _zKDeviceForm = new ZkDeviceConnectorFormObj(this);
            _zkBioDevice = this._zKDeviceForm.ZkBioDevice;
            _isReleasingMoviments = false;
            // Device type, the buffer timer interval and the relation table are base-class fields
            // that the base constructor does not receive, so they are filled in here after it has
            // run.
            this._deviceType = DevicesType.ZKTecoDevice;
            this._timeTrackDeviceType = TimeTrackDevicesType.ZKTecoDevice;
            this._timerBufferInterval = 30000;
            this._kspIdDevRelations = new Hashtable();
        }

        #region Register events

        /// <summary>
        /// Empty handler. It is attached and detached together with the others in ConnectEthernet
        /// and Disconnect, so the event stays subscribed but nothing happens when it is raised.
        /// </summary>
        public void CtrlBioComm_OnAlarm(object sender, _IZKEMEvents_OnAlarmEvent e)
        {
        }

        public void CtrlBioComm_OnAttTransaction(object sender, _IZKEMEvents_OnAttTransactionEvent e)
        {
            // Transactions raised while ReleaseMovimentsOnBuffer drains the device buffer are
            // dropped here. Only transactions that arrive outside that window reach UserVerify.
            if (this._isReleasingMoviments)
            {
                return;
            }
            // The timestamp is built from the event's own year, month, day, hour, minute and
            // second fields, so it is the device's time and not the PC clock. Fields that do not
            // form a valid date make the DateTime constructor throw inside the handler.
            DateTime dateTimeLog = new DateTime(e.year, e.month, e.day, e.hour, e.minute, e.second);
            // enrollNumber goes through Convert.ToInt32, so a non-numeric enroll number throws
            // FormatException here. The verify method and attendance state are forwarded
            // unchanged, and the last four arguments are always "-1", "-1", -1 and -1.
            base.UserVerify(this, new DeviceConnVerifyEventArgs(this._idDevice, this._name, this._ip, Convert.ToInt32(e.enrollNumber), e.verifyMethod, dateTimeLog, e.attState, "-1", "-1", -1, -1));
        }

        public void CtrlBioComm_OnConnected(object sender, EventArgs e)
        {
            // The base is notified first and _connected is set afterwards;
            // CtrlBioComm_OnDisConnected uses the same order. ConnectEthernet and Disconnect also
            // set the flag directly, so it can change without these events being raised.
            base.ConnectedDevice(sender, this._idDevice);
            this._connected = true;
        }

        public void CtrlBioComm_OnDeleteTemplate(object sender, _IZKEMEvents_OnDeleteTemplateEvent e)
        {
        }

        public void CtrlBioComm_OnDisConnected(object sender, EventArgs e)
        {
            base.DisconnectedDevice(sender, this._idDevice);
            this._connected = false;
        }

        public void CtrlBioComm_OnDoor(object sender, _IZKEMEvents_OnDoorEvent e)
        {
            // Only eventType 1 or 4 is reported as DOOR_OPEN. Every other value, including ones
            // not listed anywhere, is reported as DOOR_CLOSE. The door identifier passed to
            // ChangeDoorStatus is always "0".
            if (e.eventType == 1 || e.eventType == 4)
            {
                base.ChangeDoorStatus(this, new DeviceConnections.DoorStatusEventArgs(this._idDevice, "0", this._name, DeviceConnection.DoorStatusType.DOOR_OPEN)); //Open
            }
            else
            {
                base.ChangeDoorStatus(this, new DeviceConnections.DoorStatusEventArgs(this._idDevice, "0", this._name, DeviceConnection.DoorStatusType.DOOR_CLOSE)); //Closed
            }
        }

        public void CtrlBioComm_OnEMData(object sender, _IZKEMEvents_OnEMDataEvent e)
        {
        }

        public void CtrlBioComm_OnEmptyCard(object sender, _IZKEMEvents_OnEmptyCardEvent e)
        {
        }

        public void CtrlBioComm_OnEnrollFinger(object sender, _IZKEMEvents_OnEnrollFingerEvent e)
        {
            // The variable holds the success text as well as the failure texts. EnrollFingerDevice
            // receives both this text and the raw actionResult, so a caller can branch on the
            // number instead of comparing message strings.
            string errorMessage = string.Empty;

            //ActionResults: 
            //  0 - ok
            //  4 - incoerent finger
            //  5 - repeated finger
            //  6 - operation canceled.
            //  Others - not expected.
            switch (e.actionResult)
            {
                case 0:
                    errorMessage = "Impressão digital adicionada com sucesso!";
                    break;
                case 4:
                    errorMessage = "Impressões digitais incoerentes!";
                    break;
                case 5:
                    errorMessage = "Impressão digital repetida!";
                    break;
                case 6:
                    errorMessage = "Operação cancelada no dispositivo.";
                    break;
                default:
                    // Any code other than 0, 4, 5 or 6 lands here. For example, actionResult 2
                    // produces the generic text with " -- 2" appended.
                    errorMessage = "Impossível identificar resultado -- " + e.actionResult.ToString();
                    break;
            }

            // The timestamp sent with the enrollment result is the PC's DateTime.Now at the moment
            // the event is handled, not a time taken from the device.
            base.EnrollFingerDevice(this, new EnrollFingerEventArgs(this._idDevice, this._name, this._ip, e.enrollNumber,
                e.fingerIndex, e.templateLength, errorMessage, DateTime.Now, e.actionResult, string.Empty));
        }

        public void CtrlBioComm_OnFinger(object sender, EventArgs e)
        {

        }

        public void CtrlBioComm_OnFingerFeature(object sender, _IZKEMEvents_OnFingerFeatureEvent e)
        {
            // Only the event's score is forwarded, together with this device's id, name and IP.
            base.FingerOnDevice(this, new DeviceConnections.FingerEventArgs(this._idDevice, this._name, this._ip, e.score));
        }

        /// <summary>
        /// Método para ler os cartões apresentados no equipamento.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public void CtrlBioComm_OnHIDNum(object sender, _IZKEMEvents_OnHIDNumEvent e)
        {
            // The SDK reports the card as a signed int. The unchecked cast keeps the bit pattern,
            // so -1 becomes 4294967295 and 305419896 stays 305419896. It also prevents an
            // OverflowException if the project is built with checked arithmetic.
            base.RFIDCardVerify(this, new RFIDCardVerifyEventArgs(_idDevice, _name, _ip, unchecked((uint)e.cardNumber)));
        }

        public void CtrlBioComm_OnKeyPress(object sender, _IZKEMEvents_OnKeyPressEvent e)
        {
        }

        public void CtrlBioComm_OnNewUser(object sender, _IZKEMEvents_OnNewUserEvent e)
        {
        }

        public void CtrlBioComm_OnVerify(object sender, _IZKEMEvents_OnVerifyEvent e)
        {
            // Only a failed identification, signalled by userID -1, is forwarded. The time sent is
            // the PC clock when the event is handled. Any other userID is ignored here; accepted
            // attendance arrives through CtrlBioComm_OnAttTransaction.
            if (e.userID == -1)
            {
                DateTime dtLogged = DateTime.Now;

                base.UserNotVerify(this, new DeviceConnNotVerifyEventArgs(this._idDevice, this._name, this._ip, dtLogged));
            }
        }

        public void CtrlBioComm_OnWriteCard(object sender, _IZKEMEvents_OnWriteCardEvent e)
        {
        }

        #endregion

        #region Methods

        /// <summary>
        /// Método que verifica se o equipamento está conectado.
        /// </summary>
        /// <returns></returns>
        public override bool CheckConnection()
        {
            // ReadRTLog is used as a probe: a true result means the device answered. Any exception
            // is swallowed and reported as false, without touching _lastError or raising
            // ErrorConnectingDevice as the wrapped SDK calls below do.
            bool retorno = false;

            try
            {
                //Executa leitura de registros em tempo real.  
                //Ligeiro aumento no consumo de memória. 
                if (this._zkBioDevice.ReadRTLog(this._machineNumber))
                {
                    retorno = true;
                }
            }
            catch
            {
            }
            
            return retorno;
        }

        /// <summary>
        /// Unlike CheckConnection there is no try block here, so SDK exceptions reach the caller.
        /// ReleaseMovimentsOnBuffer depends on this: its catch is what clears _isReleasingMoviments
        /// and reports the error.
        /// </summary>
        public bool CheckConnect()
        {
            bool retorno = false;

            //Executa leitura de registros em tempo real.  
            //Ligeiro aumento no consumo de memória. 
            if (this._zkBioDevice.ReadRTLog(this._machineNumber))
            {
                // The empty loop body is intentional. GetRTLog is called until it returns false,
                // which pulls every buffered real-time record and empties the buffer. Any
                // OnAttTransaction raised during the drain is ignored because
                // ReleaseMovimentsOnBuffer sets the flag first.
                do
                {
                } while (_zkBioDevice.GetRTLog(this._machineNumber));

                // True means the buffer was opened and drained. It does not say how many records
                // were discarded.
                retorno = true;
            }
            
            return retorno;
        }

        /// <summary>
        /// Método que realiza conexão com o equipamento via ethernet.
        /// </summary>
        /// <returns></returns>
        public override bool ConnectEthernet()
        {
            int error = -1000000;

            try
            {
                // A password of 0 means no communication password is set. Any other value is set
                // before Connect_Net so the connection attempt uses it.
                if (this._password != 0)
                {
                    _zkBioDevice.SetCommPassword(this._password);
                }

                // If Connect_Net returns false, the method returns false without raising
                // ErrorConnectingDevice or changing _lastError. Only exceptions take the catch
                // path.
                bool retorno = this._zkBioDevice.Connect_Net(this._ip, this._port);

                // On success, buffered records are drained before any handler is attached, so
                // records already stored on the device are not raised as live events. RegEvent and
                // the handler subscriptions follow the drain.
                if (!retorno)
                {
                    this._zkBioDevice.GetLastError(ref error);
                }
                else
                {
                    //Release All data in buffer.
                    ReleaseMovimentsOnBuffer();

                    //Escuta eventos de todos os equipamentos.  
                    if (_zkBioDevice.RegEvent(1, 65535))
                    {
                        // Handlers are attached only when RegEvent succeeds. If it fails, the
                        // connection still counts as made and _connected is set, but no events are
                        // forwarded. Each successful call adds one more subscription per event and
                        // Disconnect removes one, so connects and disconnects must be paired or
                        // every handler runs more than once.
                        base.LogMessage("Register events for device: " + base.Name);

                        this._zkBioDevice.OnHIDNum += new _IZKEMEvents_OnHIDNumEventHandler(CtrlBioComm_OnHIDNum);
                        this._zkBioDevice.OnWriteCard += new _IZKEMEvents_OnWriteCardEventHandler(CtrlBioComm_OnWriteCard);
                        this._zkBioDevice.OnEmptyCard += new _IZKEMEvents_OnEmptyCardEventHandler(CtrlBioComm_OnEmptyCard);
                        this._zkBioDevice.OnDeleteTemplate += new _IZKEMEvents_OnDeleteTemplateEventHandler(CtrlBioComm_OnDeleteTemplate);
                        this._zkBioDevice.OnFinger += new EventHandler(CtrlBioComm_OnFinger);
                        this._zkBioDevice.OnEMData += new _IZKEMEvents_OnEMDataEventHandler(CtrlBioComm_OnEMData);
                        this._zkBioDevice.OnDoor += new _IZKEMEvents_OnDoorEventHandler(CtrlBioComm_OnDoor);
                        this._zkBioDevice.OnKeyPress += new _IZKEMEvents_OnKeyPressEventHandler(CtrlBioComm_OnKeyPress);
                        this._zkBioDevice.OnNewUser += new _IZKEMEvents_OnNewUserEventHandler(CtrlBioComm_OnNewUser);
                        this._zkBioDevice.OnAttTransaction += new _IZKEMEvents_OnAttTransactionEventHandler(CtrlBioComm_OnAttTransaction);
                        this._zkBioDevice.OnAlarm += new _IZKEMEvents_OnAlarmEventHandler(CtrlBioComm_OnAlarm);
                        this._zkBioDevice.OnConnected += new EventHandler(CtrlBioComm_OnConnected);
                        this._zkBioDevice.OnDisConnected += new EventHandler(CtrlBioComm_OnDisConnected);
                        this._zkBioDevice.OnVerify += new _IZKEMEvents_OnVerifyEventHandler(CtrlBioComm_OnVerify);
                        this._zkBioDevice.OnEnrollFinger += new _IZKEMEvents_OnEnrollFingerEventHandler(this.CtrlBioComm_OnEnrollFinger);
                        this._zkBioDevice.OnFingerFeature += new _IZKEMEvents_OnFingerFeatureEventHandler(CtrlBioComm_OnFingerFeature);
                    }

                    // _connected is set whether or not RegEvent succeeded. CtrlBioComm_OnConnected
                    // sets the same flag if that event is raised.
                    this._connected = true;
                }

                return retorno;
            }
            catch (Exception)
            {
                // Exceptions from SetCommPassword, Connect_Net, the drain or the subscriptions all
                // land here. Handlers attached before the exception stay attached, and _connected
                // keeps its previous value.
                _lastError = LastError.ConnectingEthernet;
                _lastErrorString = base.GetStringFromLastError();
                base.ErrorConnectingDevice(this, new DeviceConnErrorEventArgs(this._idDevice, this._name, this._ip, DateTime.Now, this._lastErrorString));
                return false;
            }
        }

        /// <summary>
        /// Método que realiza a conexão com o equipamento via Serial/USB.
        /// </summary>
        /// <returns></returns>
        public override bool ConnectCOM()
        {
            try
            {
                throw new Exception();
            }
            catch
            {
                _lastError = LastError.MethodNotImplemented;
                _lastErrorString = base.GetStringFromLastError();
                base.ErrorConnectingDevice(this, new DeviceConnErrorEventArgs(this._idDevice, this._name, this._ip, DateTime.Now, this._lastErrorString));
                return false;
            }
        }

        /// <summary>
        /// Método que realiza a desconexão com o equipamento.
        /// </summary>
        /// <returns></returns>
        public override bool Disconnect()
        {
            try
            {
                // The SDK connection is closed while the handlers are still attached. If
                // Disconnect throws, _connected is not changed and no handler is removed.
                _zkBioDevice.Disconnect();

                this._connected = false;

                // Removal with a freshly created delegate works because delegate equality compares
                // target and method. Removing a handler that was never attached does nothing, so
                // this is also safe to run after a connect whose RegEvent failed.
                this._zkBioDevice.OnHIDNum -= new _IZKEMEvents_OnHIDNumEventHandler(CtrlBioComm_OnHIDNum);
                this._zkBioDevice.OnWriteCard -= new _IZKEMEvents_OnWriteCardEventHandler(CtrlBioComm_OnWriteCard);
                this._zkBioDevice.OnEmptyCard -= new _IZKEMEvents_OnEmptyCardEventHandler(CtrlBioComm_OnEmptyCard);
                this._zkBioDevice.OnDeleteTemplate -= new _IZKEMEvents_OnDeleteTemplateEventHandler(CtrlBioComm_OnDeleteTemplate);
                this._zkBioDevice.OnFinger -= new EventHandler(CtrlBioComm_OnFinger);
                this._zkBioDevice.OnEMData -= new _IZKEMEvents_OnEMDataEventHandler(CtrlBioComm_OnEMData);
                this._zkBioDevice.OnDoor -= new _IZKEMEvents_OnDoorEventHandler(CtrlBioComm_OnDoor);
                this._zkBioDevice.OnKeyPress -= new _IZKEMEvents_OnKeyPressEventHandler(CtrlBioComm_OnKeyPress);
                this._zkBioDevice.OnNewUser -= new _IZKEMEvents_OnNewUserEventHandler(CtrlBioComm_OnNewUser);
                this._zkBioDevice.OnAttTransaction -= new _IZKEMEvents_OnAttTransactionEventHandler(CtrlBioComm_OnAttTransaction);
                this._zkBioDevice.OnAlarm -= new _IZKEMEvents_OnAlarmEventHandler(CtrlBioComm_OnAlarm);
                this._zkBioDevice.OnConnected -= new EventHandler(CtrlBioComm_OnConnected);
                this._zkBioDevice.OnDisConnected -= new EventHandler(CtrlBioComm_OnDisConnected);
                this._zkBioDevice.OnVerify -= new _IZKEMEvents_OnVerifyEventHandler(CtrlBioComm_OnVerify);
                this._zkBioDevice.OnEnrollFinger -= new _IZKEMEvents_OnEnrollFingerEventHandler(this.CtrlBioComm_OnEnrollFinger);
                this._zkBioDevice.OnFingerFeature -= new _IZKEMEvents_OnFingerFeatureEventHandler(CtrlBioComm_OnFingerFeature);

                return true;
            }
            catch (Exception)
            {
                _lastError = LastError.Disconnecting;
                _lastErrorString = base.GetStringFromLastError();
                base.ErrorConnectingDevice(this, new DeviceConnErrorEventArgs(this._idDevice, this._name, this._ip, DateTime.Now, this._lastErrorString));
                return false;
            }
        }

        /// <summary>
        /// Método que habilita ou desabilita o funcionamento do equipamento.
        /// </summary>
        /// <param name="enable"></param>
        /// <returns></returns>
        public override bool EnableDevice(bool enable)
        {
            try
            {
                // A false return from the SDK is passed back unchanged, without setting _lastError
                // or raising ErrorConnectingDevice; only an exception does that. The one-call
                // wrappers that follow handle failures the same way.
                return _zkBioDevice.EnableDevice(this._machineNumber, enable);
            }
            catch
            {
                _lastError = LastError.EnableDevice;
                _lastErrorString = base.GetStringFromLastError();
                base.ErrorConnectingDevice(this, new DeviceConnErrorEventArgs(this._idDevice, this._name, this._ip, DateTime.Now, this._lastErrorString));
                return false;
            }
        }

        /// <summary>
        /// Método que reinicia o code do equipamento.
        /// </summary>
        /// <returns></returns>
        public override bool Restart()
        {
            try
            {
                // The result of RestartDevice is returned directly. This method does not change
                // _connected, so the flag stays true until CtrlBioComm_OnDisConnected or
                // Disconnect clears it.
                return _zkBioDevice.RestartDevice(this._machineNumber);
            }
            catch
            {
                _lastError = LastError.Restart;
                _lastErrorString = base.GetStringFromLastError();
                base.ErrorConnectingDevice(this, new DeviceConnErrorEventArgs(this._idDevice, this._name, this._ip, DateTime.Now, this._lastErrorString));
                return false;
            }
        }

        /// <summary>
        /// Método para limpar o cadastro de operadores.
        /// </summary>
        /// <returns></returns>
        public override bool ClearAdministrators()
        {
            try
            {
                return _zkBioDevice.ClearAdministrators(this._machineNumber);
            }
            catch
            {
                _lastError = LastError.ClearAdminstrators;
                _lastErrorString = base.GetStringFromLastError();
                base.ErrorConnectingDevice(this, new DeviceConnErrorEventArgs(this._idDevice, this._name, this._ip, DateTime.Now, this._lastErrorString));
                return false;
            }
        }

        /// <summary>
        /// Método para limpar o log de marcações.
        /// </summary>
        /// <returns></returns>
        public override bool ClearLog(bool byPeriod, DateTime startDate, DateTime endDate)
        {
            bool result = true;

            // Real-time reads are paused before the delete and resumed on both the success path
            // and the exception path, so a failed clear leaves them in the same state as a
            // successful one.
            this.StopRealTimeReads();

            try
            {
                // With byPeriod, both bounds are sent as invariant-culture text in the form
                // yyyy-MM-dd HH:mm:ss, so the PC's culture cannot change the digits or separators.
                // The bounds are passed as given, with no daylight-saving shift like the one
                // GetGeneralLogData applies. Without byPeriod, the dates are ignored and ClearGLog
                // clears the whole attendance log.
                result = byPeriod
                    ? _zkBioDevice.DeleteAttlogBetweenTheDate(this._machineNumber, startDate.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture),
                        endDate.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture))
                    : _zkBioDevice.ClearGLog(this._machineNumber);
            }
            catch
            {
                this.StartRealTimeReads();

                _lastError = LastError.ClearLog;
                _lastErrorString = base.GetStringFromLastError();
                base.ErrorConnectingDevice(this, new DeviceConnErrorEventArgs(this._idDevice, this._name, this._ip, DateTime.Now, this._lastErrorString));
                return false;
            }

            this.StartRealTimeReads();            

            return result;
        }

        /// <summary>
        /// Método para limpar todos os dados do equipamento (marcacões, funcionários e impressões digitais).
        /// </summary>
        /// <returns></returns>
        public override bool ClearAllData()
        {
            try
            {
                // Unlike ClearLog, this call does not pause real-time reads around the wipe.
                return _zkBioDevice.ClearKeeperData(this._machineNumber);
            }
            catch
            {
                _lastError = LastError.ClearAllData;
                _lastErrorString = base.GetStringFromLastError();
                base.ErrorConnectingDevice(this, new DeviceConnErrorEventArgs(this._idDevice, this._name, this._ip, DateTime.Now, this._lastErrorString));
                return false;
            }
        }

        /// <summary>
        /// Realiza o ajuste do horário do equipamento, considerando o fuso do mesmo.
        /// </summary>
        /// <param name="timeZoneGMT">Fuso do equipamento.</param>
        /// <returns></returns>
        public override bool SetDeviceTime(int timeZoneGMT)
        {
            try
            {
                // For a timeZoneGMT outside -12..12, no time is computed here. The SDK's
                // SetDeviceTime is called with only the machine number.
                if (timeZoneGMT > 12 || timeZoneGMT < -12)
                {
                    return _zkBioDevice.SetDeviceTime(this._machineNumber);
                }
                else
                {
                    // BaseUtcOffset is the PC's standard offset and excludes daylight saving. That
                    // is why summer time is handled by the separate ValueAddInSummerTime step
                    // below.
                    TimeSpan currentOffset = TimeZoneInfo.Local.BaseUtcOffset;
                    // Rebuilding the time from its parts drops fractions of a second. DateTime.Now
                    // is read six times, so at a second or day boundary the parts can come from
                    // different instants.
                    DateTime currentDateTime = new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day, DateTime.Now.Hour, DateTime.Now.Minute, DateTime.Now.Second);

                    // The summer-time hours are added only when ValueAddInSummerTime is nonzero
                    // and the PC is in daylight saving time at this moment.
                    if (this.ValueAddInSummerTime != 0 && TimeZoneInfo.Local.IsDaylightSavingTime(DateTime.Now))
                        currentDateTime = currentDateTime.AddHours(this.ValueAddInSummerTime);

                    // Moves PC time into the device's zone in whole hours, because .Hours drops
                    // any minutes in the PC offset. Example: with the PC at UTC-3 and timeZoneGMT
                    // -5, -5 - (-3) = -2 hours are added, so 14:30:00 becomes 12:30:00. When both
                    // offsets are equal, the time is unchanged.
                    currentDateTime = currentDateTime.AddHours(timeZoneGMT - (currentOffset.Hours));

                    return _zkBioDevice.SetDeviceTime2(this._machineNumber, currentDateTime.Year, currentDateTime.Month, currentDateTime.Day,
                        currentDateTime.Hour, currentDateTime.Minute, currentDateTime.Second);
                }
            }
            catch
            {
                _lastError = LastError.SetDeviceTime;
                _lastErrorString = base.GetStringFromLastError();
                base.ErrorConnectingDevice(this, new DeviceConnErrorEventArgs(this._idDevice, this._name, this._ip, DateTime.Now, this._lastErrorString));
                return false;
            }
        }

        public override bool CancelOperation()
        {
            try
            {
                return _zkBioDevice.CancelOperation();
            }
            catch
            {
                _lastError = LastError.CancelOperation;
                _lastErrorString = base.GetStringFromLastError();
                base.ErrorConnectingDevice(this, new DeviceConnErrorEventArgs(this._idDevice, this._name, this._ip, DateTime.Now, this._lastErrorString));
                return false;
            }
        }

        public override bool StartIdentifyMode()
        {
            try
            {
                return _zkBioDevice.StartIdentify();
            }
            catch
            {
                _lastError = LastError.StartIndetify;
                _lastErrorString = base.GetStringFromLastError();
                base.ErrorConnectingDevice(this, new DeviceConnErrorEventArgs(this._idDevice, this._name, this._ip, DateTime.Now, this._lastErrorString));
                return false;
            }
        }

        public override bool StartEnroll(int userId, int fingerID)
        {
            try
            {
                // The return value only reports whether the device accepted the enrollment
                // command. The outcome of the capture is reported later through
                // CtrlBioComm_OnEnrollFinger.
                return _zkBioDevice.StartEnroll(userId, fingerID);
            }
            catch
            {
                _lastError = LastError.StartEnroll;
                _lastErrorString = base.GetStringFromLastError();
                base.ErrorConnectingDevice(this, new DeviceConnErrorEventArgs(this._idDevice, this._name, this._ip, DateTime.Now, this._lastErrorString));
                return false;
            }
        }

        public override bool SetEnrollData(int dwEnrollNumber, int dwBackupNumber,
            int dwMachinePrivilege, string dwEnrollData, int dwPassword)
        {
            // Both of these SetEnrollData overloads end in PerformSetEnrollData. This one passes
            // an empty template array.
            return PerformSetEnrollData(dwEnrollNumber, dwBackupNumber, dwMachinePrivilege, dwEnrollData, dwPassword, new byte[0]);
        }

        public override bool SetEnrollData(int dwEnrollNumber, int dwBackupNumber,
            int dwMachinePrivilege, string dwEnrollData, int dwPassword, byte[] templateBytes)
        {
            return PerformSetEnrollData(dwEnrollNumber, dwBackupNumber, dwMachinePrivilege, dwEnrollData, dwPassword, templateBytes);
        }

        public override bool SetFace(int machineNumber, int dwEnrollNumber, int faceIndex, string strFaceData, int length)
        {
            try
            {
                throw new Exception();
            }
            catch
            {
                _lastError = LastError.MethodNotImplemented;
                _lastErrorString = base.GetStringFromLastError();
                base.ErrorConnectingDevice(this, new DeviceConnErrorEventArgs(this._idDevice, this._name, this._ip, DateTime.Now, this._lastErrorString));
                return false;
            }
        }

        public override bool SetUserInfo(int dwEnrollNumber, string name, string password, int privilege, bool enabled, string RFIDCardnumber, string startTime, string endTime)
        {
            // This overload supplies hasAccess true. The other overload passes its caller's
            // hasAccess instead, and both route through PerformSetUserInfo.
            return PerformSetUserInfo(dwEnrollNumber, name, password, privilege, enabled, RFIDCardnumber, true);
        }

        public override bool SetUserInfo(int dwEnrollNumber, string name, string password, int privilege, bool enabled, string RFIDCardnumber, bool hasAccess, string group, string startTime, string endTime)
        {
            return PerformSetUserInfo(dwEnrollNumber, name, password, privilege, enabled, RFIDCardnumber, hasAccess);
        }

        /// <summary>
        /// Método que obtém as informações de um determinado funcionário.
        /// </summary>
        /// <param name="dwEnrollNumber"></param>
        /// <returns></returns>
        public override DataTable GetUserInfo(int dwEnrollNumber)
        {
            try
            {
                // When the user does not exist on the device, an empty table is returned, not
                // null. Null comes back only after an exception.
                DataTable retorno = GenerateUserInformationTable();

                string name = string.Empty;
                string password = string.Empty;
                int privilage = -1;
                bool enable = false;
                String cardNumber = string.Empty;

                if (this._zkBioDevice.GetUserInfo(this._machineNumber, dwEnrollNumber, ref name, ref password, ref privilage, ref enable))
                {
                    DataTable fingerPrints = GenerateFingerTable();

                    #region Retrieve finger print templates

                    string templateData = string.Empty;
                    int tempLength = -1;

                    // Finger indexes 0 to 9 are probed one at a time. Only fingers for which
                    // GetUserTmpStr succeeds become rows of the nested table, so a user with no
                    // templates gets an empty fingerprint table.
                    for (int fingerNumber = 0; fingerNumber < 10; fingerNumber++)
                    {
                        if (_zkBioDevice.GetUserTmpStr(this._machineNumber, dwEnrollNumber, fingerNumber, ref templateData, ref tempLength))
                        {
                            fingerPrints.Rows.Add(
                                 fingerNumber,
                                 templateData,
                                 tempLength
                                );
                        }
                    }
                    #endregion

                    cardNumber = "0";
                    // GetStrCardNumber is called after GetUserInfo and the template reads, so the
                    // card number it returns is the one the SDK holds at that point.
                    this._zkBioDevice.GetStrCardNumber(out cardNumber);

                    // Row layout: enroll number as text, name, password, privilege, enabled flag,
                    // card number, the nested fingerprint table, then true, 0 and two empty tables
                    // for the remaining columns of GenerateUserInformationTable.
                    retorno.Rows.Add(dwEnrollNumber.ToString(), name, password, privilage, enable, cardNumber, fingerPrints, true, 0, new DataTable(), new DataTable());
                }

                return retorno;
            }
            catch
            {
                _lastError = LastError.GetUserInfo;
                _lastErrorString = base.GetStringFromLastError();
                base.ErrorConnectingDevice(this, new DeviceConnErrorEventArgs(this._idDevice, this._name, this._ip, DateTime.Now, this._lastErrorString));
                return null;
            }
        }

        /// <summary>
        /// Método que obtém as informações de todos os funcionários cadastrados no equipamento.
        /// </summary>
        /// <returns></returns>
        public override DataTable GetAllUserInfo()
        {
            // This overload always reads fingerprints.
            return this.BuildAllUserInfoTable(true);
        }

        /// <summary>
        /// Método que obtém as informações de todos os funcionários cadastrados no equipamento.
        /// </summary>
        /// <returns></returns>
        public override DataTable GetAllUserInfo(bool getFingerPrints, bool getFaces, bool getPalm)
        {
            // Only getFingerPrints is passed on to the builder, so it alone decides whether
            // templates are read.
            return this.BuildAllUserInfoTable(getFingerPrints);
        }

        /// <summary>
        /// Método que obtém informações sobre o equipamento.
        /// </summary>
        /// <param name="dwInfo"></param>
        /// <returns>
        /// dwInfo:
        /// 1-Get the administrators: 
        ///     return the number of administrators, the value is between 0-3 
        /// 2-Get the device user information user: 
        ///     Return the number of users 
        /// 3-Get the number of fingerprints: 
        ///     Return the number of fingerprint which equipment has been stored, FPCount is between 0-9 * (the number of user - 1) 
        /// 4-Get the number of records: 
        ///     Return records stored in equipment. If the timetec uses TFT facial recognition device, the number of photos equal record number plus number of users. 
        /// 6-Get the maximum number of fingerprints: 
        ///     The maximum number of fingerprints is 10 times as many as the users allow. 
        /// 7-Get the number of the methods:
        ///     Return the number of methods. Avaliable methods: 
        ///             ‘finger, 
        ///             ‘Password, 
        ///             ‘RFCard, 
        ///             ‘CARD+FP, 
        ///             ‘PW+FP, 
        ///             ‘RF+FP,
        ///             ‘CARD+PW, 
        ///             ‘finger & verification time,
        ///             ‘password compared record,
        ///             ‘RFCard time,
        ///             ‘card and password comparison record 
        /// 8-Get the fake finger recognition level. Its value range is between 0 and 5. It is tuned to low level with value 1, low with value 2, medium with value 3, high with value 4, and highest with value 5. 
        /// 9-Get the fake face recognition threshold. Value range: 0-100. More proper the value is, higher the face veification is. 
        /// 10-Get the key information feature. 
        /// 11-Get attendance status requiring mandatory selection 
        /// 12-Get Door-Open Time. The values range from 0 to 255, in seconds. 
        /// 13-Get whether to enable 12-hour clock mode: 
        ///     Returned value 0 indicates no and value 1 indicates yes. 
        /// 14-Get the Mask Detection enable status: 
        ///     Returned value 0 indicates no and value 1 indicates yes. 
        /// 15-Get whether to enable face recognition without mask: 
        ///     Returned value 1 indicates no and value 0 indicates yes. 
        /// 16-Get the manual door-closing settings: 
        ///    Returned value 0 indicates manual door closing and value 1 indicates automatic door closing. 
        /// 17-Get the secondary verification settings: 
        ///     Returned value 1 indicates yes and value 0 indicates no. 
        /// 18-Get the in-out records settings: 
        ///     Returned value 1 indicates yes and value 0 indicates no.
        /// 19-Get whether the newly added face template needs to be modified manually by the administrator. 
        ///     Returned value 1 indicates yes and value 0 indicates no. 
        /// 20-Get the exit button settings: 
        ///     Returned value 1 indicates yes and value 0 indicates no. 
        /// 21-Get whether to detect whether the door-open alarm conforms to the settings of door sensor: 
        ///     Returned value 1 indicates yes and value 0 indicates no.
        /// 22-Get the 1:N face verification threshold. Value range: 65-120. The higher the value is, the higher the face verification is. 
        /// 23-Get the interval between the exit buttons continuously opening the door. Its value is 0-255, in seconds. 
        /// 24-Get serial number. 
        /// 63-Obtain the current value of DeviceLockPower (facial recognition equipment). 
        /// 64-Whether the device has a keyboard. Returned value 1 indicates yes and value 0 indicates no.
        /// 65-In-doors only has the out status. Returned value 1 indicates yes and value 0 indicates no. 
        /// 66-Out-doors only has the out status. Returned value 1 indicates yes and 0 indicates no. 
        /// 67-Firmware language. Returned value 0 indicates Traditional Chinese locale; value 1 indicates Simplified Chinese locale; value 2 indicates English locale. 
        /// 68-Display settings, values is from 1 to 15: 
        ///     1-Name 
        ///     2-Work number 
        ///     3-Position 
        ///     4-Department 
        ///     5-Photo
        ///     6-User ID 
        ///     7-Alias 
        ///     8-Punch time 
        ///     9-Punch status 
        ///     10-Birthday 
        ///     11-Mobile phone 
        ///     12-UDK 
        ///     13-O code 
        ///     14-Username
        ///     15-Registration date
        /// 69-Display style: 
        ///     0-Only font 
        ///     1-Font icon 
        ///     2-Font + Pic
        /// 1001-Get the normal punch state setting. If value 0 is set in ZoneID parameter, the current normal punch state will be regarded as Null. 
        /// 1002-Get the timeout seconds for time restriction. Value range: 1-255. If value 0 is set in ZoneID parameter, the timeout will be set as 30 seconds by default. 
        /// 1003-Get the scheduled bell number. Value range: 1-50. 
        /// 1004-Get wiegand card ID recognizing mode: big-endian, small, custom. Returned value 1 indicates big-endian; value 0 indicates small-endian; value 2 indicates custom. 
        /// 1005-Enable mobile facial recognition or not: returned value 1 indicates yes, value 0 indicates no. 
        /// 1006-Comparison photo open mode. Returned value: 0-normal, 1-unlock, 2-security. 
        /// 1007-Get whether to show the comparison photo after verification. Returned value 1 indicates yes and value 0 indicates no. 
        /// 1008-After this device is registered, if this device is offline, whether to show offline message on local device page. Returned value 1 indicates yes and value 0 indicates no. 
        /// 1009-Admin's Comparison photo opening mode:
        ///     0-normal; 1-unlock; 2-secure. When "AdminUnlock" parameter is 1 (yes), this parameter is valid. 
        /// 1010-Unlock combination key. 0 (Null) is not applicable to admin unlocking as Multiple Persons combination verification, otherwise the Multiple Persons combination verification is applicable. 
        /// 1011-Whether the admin needs to verify the identity: returned value 1 indicates yes and value 0 indicates no. When "AdminUnlock" parameter is 1 (yes), this parameter is valid.
        ///  </returns>
        public override int GetDeviceInfo(int dwInfo)
        {
            try
            {
                // The SDK call's bool result is not checked. A failed query returns -1, or
                // whatever the SDK left in nValue, rather than raising an error. An exception also
                // returns -1.
                int nValue = -1;

                this._zkBioDevice.GetDeviceInfo(this._machineNumber, dwInfo, ref nValue);

                return nValue;
            }
            catch
            {
                _lastError = LastError.GetDeviceInfo;
                _lastErrorString = base.GetStringFromLastError();
                base.ErrorConnectingDevice(this, new DeviceConnErrorEventArgs(this._idDevice, this._name, this._ip, DateTime.Now, this._lastErrorString));
                return -1;
            }
        }

        /// <summary>
        /// Método que obtém a versão de firmware do equipamento.
        /// </summary>
        /// <returns></returns>
        public override string FirmwareVersion()
        {
            try
            {
                // An empty string comes back after an exception, and also when the SDK leaves the
                // ref unwritten.
                String retorno = string.Empty;
                this._zkBioDevice.GetFirmwareVersion(this._machineNumber, ref retorno);
                return retorno;
            }
            catch
            {
                _lastError = LastError.FirmwareVersion;
                _lastErrorString = base.GetStringFromLastError();
                base.ErrorConnectingDevice(this, new DeviceConnErrorEventArgs(this._idDevice, this._name, this._ip, DateTime.Now, this._lastErrorString));
                return string.Empty;
            }
        }

        /// <summary>
        /// Método que obtém o modelo do equipamento.
        /// </summary>
        /// <returns></returns>
        public override String ProductCode()
        {
            try
            {
                String productCode = string.Empty;
                // An empty string is returned after an exception. The bool result of
                // GetProductCode is not checked.
                _zkBioDevice.GetProductCode(this._machineNumber, out productCode);
                return productCode;
            }
            catch
            {
                _lastError = LastError.ProductCode;
                _lastErrorString = base.GetStringFromLastError();
                base.ErrorConnectingDevice(this, new DeviceConnErrorEventArgs(this._idDevice, this._name, this._ip, DateTime.Now, this._lastErrorString));
                return string.Empty;
            }
        }

        /// <summary>
        /// Método que faz o equipamento emitir som
        /// </summary>
        /// <param name="delayMS">Tempo em milisegundos</param>
        /// <returns></returns>
        public override bool Beep(int delayMS)
        {
            try
            {
                // delayMS is passed straight to the SDK, with no range check here.
                return _zkBioDevice.Beep(delayMS);
            }
            catch
            {
                _lastError = LastError.Beep;
                _lastErrorString = base.GetStringFromLastError();
                base.ErrorConnectingDevice(this, new DeviceConnErrorEventArgs(this._idDevice, this._name, this._ip, DateTime.Now, this._lastErrorString));
                return false;
            }
        }

        /// <summary>
        /// Método para fazer o equipamento execultar um som específico.
        /// </summary>
        /// <param name="index"></param>
        /// <returns></returns>
        public override bool PlaySound(int index)
        {
            try
            {
                // index is passed unchanged to PlayVoiceByIndex, with no range check here.
                return _zkBioDevice.PlayVoiceByIndex(index);
            }
            catch
            {
                _lastError = LastError.PlaySound;
                _lastErrorString = base.GetStringFromLastError();
                base.ErrorConnectingDevice(this, new DeviceConnErrorEventArgs(this._idDevice, this._name, this._ip, DateTime.Now, this._lastErrorString));
                return false;
            }
        }

        /// <summary>
        /// Método que limpa um LCD opcional do equipamento.
        /// </summary>
        /// <returns></returns>
        public override bool ClearLCD()
        {
            try
            {
                return _zkBioDevice.ClearLCD();
            }
            catch
            {
                _lastError = LastError.ClearLCD;
                _lastErrorString = base.GetStringFromLastError();
                base.ErrorConnectingDevice(this, new DeviceConnErrorEventArgs(this._idDevice, this._name, this._ip, DateTime.Now, this._lastErrorString));
                return false;
            }
        }

        /// <summary>
        /// Método que imprime uma string em um LCD opcional do equipamento.
        /// </summary>
        /// <param name="row"></param>
        /// <param name="col"></param>
        /// <param name="text"></param>
        /// <returns></returns>
        public override bool WriteToLCD(int row, int col, string text)
        {
            try
            {
                // row, col and text go to WriteLCD unchanged. The text is not trimmed or split to
                // fit a display width here.
                return _zkBioDevice.WriteLCD(row, col, text);
            }
            catch
            {
                _lastError = LastError.WriteLCD;
                _lastErrorString = base.GetStringFromLastError();
                base.ErrorConnectingDevice(this, new DeviceConnErrorEventArgs(this._idDevice, this._name, this._ip, DateTime.Now, this._lastErrorString));
                return false;
            }
        }

        /// <summary>
        /// Método que obtém informações sobre o status do equipamento.
        /// </summary>
        /// <param name="dwInfo"></param>
        /// <returns>
        /// 1-Returns administrators equipment. It is between 0 - 3. 
        /// 2-Number of users who registered in equipment.  
        /// 3-Number of fingerprints in the equipment. FPCount is within 0 - 9*(the number of users registered -1). 
        /// 4-Number of records in the equipment. When the Facial Recognition TFT equipment is used, it is the sum of records and numbers of users.
        /// 6-Maximum number of fingerprints. It equals to 10 times as many as the time of users (Max).
        /// 7-Return the number of users records: 
        ///      a. DToc-96 D1 ambient light has been added. 
        ///      b. When IIPKeeper is D1 equipment, it indicates the number of users. 
        /// 8-Return the number of fingerprints in users: 
        ///      a. TO-90/TO90bio/TO92C removed 16 and added D1. 
        ///      b. When IIPKeeper is D1 equipment, it indicates the number of fingers in users. 
        /// 63-Returns the time state of TimeStatus enumeration. 
        /// </returns>
        public override int GetDeviceStatus(int dwInfo)
        {
            // nValue is declared before the try so the catch can return it as well. It is -1
            // unless the SDK wrote a value before throwing.
            int nValue = -1;

            try
            {
                _zkBioDevice.GetDeviceStatus(this._machineNumber, dwInfo, ref nValue);

                return nValue;
            }
            catch
            {
                _lastError = LastError.GetDeviceStatus;
                _lastErrorString = base.GetStringFromLastError();
                base.ErrorConnectingDevice(this, new DeviceConnErrorEventArgs(this._idDevice, this._name, this._ip, DateTime.Now, this._lastErrorString));
                return nValue;
            }
        }

        /// <summary>
        /// Método que obtém o LOG de marcações
        /// </summary>
        /// <returns></returns>
        public override DataTable GetGeneralLogData(bool byPeriod, DateTime startDate, DateTime endDate)
        {
            try
            {
                // Real-time reads are paused for the duration of the log download and resumed once
                // the table has been filled.
                this.StopRealTimeReads();

                int idwErrorCode = -1;
                DataTable retorno = GenerateGeneralLogTable();

                bool ret = _zkBioDevice.ReadGeneralLogData(this._machineNumber);

                // A failed first read triggers one reconnect: Disconnect, a 2 s pause,
                // ConnectEthernet (which also drains the buffer and reattaches handlers), another
                // 2 s pause, then a single retry. If the retry also fails, an empty table is
                // returned.
                if (!ret)
                {
                    Disconnect();
                    Thread.Sleep(2000);
                    ConnectEthernet();
                    Thread.Sleep(2000);
                    ret = _zkBioDevice.ReadGeneralLogData(this._machineNumber);
                }

                if (ret)
                {
                    // One record is pulled per GetGeneralExtLogData call, and GetLastError is read
                    // after each call. The loop ends when it reports 0. Each pass declares fresh
                    // locals set to -1, so values from the previous record are never carried over.
                    _zkBioDevice.GetLastError(ref idwErrorCode);

                    while (idwErrorCode != 0)
                    {
                        int dwReserved = -1;
                        int dwEnrollNumber = -1;
                        int dwVerifyMode = -1;
                        int dwYear = -1;
                        int dwMonth = -1;
                        int dwDay = -1;
                        int dwHour = -1;
                        int dwMinute = -1;
                        int dwSecond = -1;
                        int dwWorkCode = -1;
                        int dwInOutMode = -1;

                        if (_zkBioDevice.GetGeneralExtLogData(this._machineNumber, ref dwEnrollNumber, ref dwVerifyMode, ref dwInOutMode, ref dwYear,
                            ref dwMonth, ref dwDay, ref dwHour, ref dwMinute, ref dwSecond, ref dwWorkCode, ref dwReserved))
                        {
                            DateTime dateTimeLog = DateTime.MinValue;

                            try
                            {
                                // A record whose fields do not form a valid date keeps
                                // DateTime.MinValue instead of aborting the download. With
                                // byPeriod, such a row fails the range test unless startDate is
                                // MinValue.
                                dateTimeLog = new DateTime(dwYear, dwMonth, dwDay, dwHour, dwMinute, dwSecond);
                            }
                            catch (Exception)
                            {
                            }

                            // The extra hours are applied per record, only when that record's time
                            // falls in the PC's daylight-saving period. Example: with value 1, a
                            // record at 10:00 inside summer time is stored as 11:00.
                            if (this.AddHoursInDaylightSavings != 0 && TimeZoneInfo.Local.IsDaylightSavingTime(dateTimeLog))
                            {
                                dateTimeLog = dateTimeLog.AddHours(this.AddHoursInDaylightSavings);
                            }

                            // Filtering happens after the daylight-saving shift and includes both
                            // ends. Without byPeriod, every record is kept and both dates are
                            // ignored.
                            if (!byPeriod || (dateTimeLog >= startDate && dateTimeLog <= endDate))
                            {
                                // Columns: enroll number as text, verify mode, in/out mode, work
                                // code and timestamp, then "-1" and -1 for the last two columns of
                                // GenerateGeneralLogTable.
                                retorno.Rows.Add(
                                        dwEnrollNumber.ToString(),
                                        dwVerifyMode,
                                        dwInOutMode,
                                        dwWorkCode,
                                        dateTimeLog,
                                        "-1",
                                        -1);
                            }
                        }

                        // The error code is reread whether or not the record call succeeded. A
                        // failed record is skipped without adding a row, and the loop keeps going
                        // until the code reads 0.
                        _zkBioDevice.GetLastError(ref idwErrorCode);
                    }
                }

                this.StartRealTimeReads();

                return retorno;
            }
            catch
            {
                _lastError = LastError.GetGeneralLogData;
                _lastErrorString = base.GetStringFromLastError();
                base.ErrorConnectingDevice(this, new DeviceConnErrorEventArgs(this._idDevice, this._name, this._ip, DateTime.Now, this._lastErrorString));
                return null;
            }
        }

        /// <summary>
        /// Método que apaga a impressão digital do funcionário informado.
        /// </summary>
        /// <param name="dwEnrollnumber"></param>
        /// <param name="dwBackupNumber"></param>
        /// <returns></returns>
        public override bool DeleteEnrollData(int dwEnrollnumber, int dwBackupNumber)
        {
            try
            {
                // _machineNumber is passed twice: as the machine to talk to and as the
                // enrolled-machine argument.
                return _zkBioDevice.DeleteEnrollData(this._machineNumber, dwEnrollnumber, this._machineNumber, dwBackupNumber);
            }
            catch
            {
                _lastError = LastError.DeleteEnrollData;
                _lastErrorString = base.GetStringFromLastError();
                base.ErrorConnectingDevice(this, new DeviceConnErrorEventArgs(this._idDevice, this._name, this._ip, DateTime.Now, this._lastErrorString));
                return false;
            }
        }

        /// <summary>
        /// Método que obtém a impressão digital de um usuário específico em string.
        /// </summary>
        /// <param name="dwEnrollNumber"></param>
        /// <param name="dwEMachineNumber"></param>
        /// <param name="dwBackupNumber"></param>
        /// <returns></returns>
        public override DataTable GetEnrollDataStr(int dwEnrollNumber, int dwEMachineNumber,
            int dwBackupNumber)
        {
            try
            {
                DataTable retorno = GenerateFingerStrTable();
                int iFlag = -1;
                String enrollData = string.Empty;
                int iLength = -1;

                // The SDK's bool result is not checked. When no exception occurs, exactly one row
                // is added; it holds -1, an empty string and -1 if the SDK wrote nothing.
                this._zkBioDevice.GetEnrollDataStr(this._machineNumber, dwEnrollNumber, dwEMachineNumber, dwBackupNumber,
                   ref iFlag, ref enrollData, ref iLength);

                retorno.Rows.Add(iFlag, enrollData, iLength);

                return retorno;
            }
            catch
            {
                _lastError = LastError.GetEnrollDataStr;
                _lastErrorString = base.GetStringFromLastError();
                base.ErrorConnectingDevice(this, new DeviceConnErrorEventArgs(this._idDevice, this._name, this._ip, DateTime.Now, this._lastErrorString));
                return null;
            }
        }

        /// <summary>
        /// Método para setar o número do cartão em uma coleção. 
        /// </summary>
        /// <param name="index">Número de index da coleção que irá salvar o número do cartão.</param>
        /// <param name="cardNumber">Número do cartão.</param>
        public override void SetCardNumber(int index, uint cardNumber)
        {
            try
            {
                // The card is staged in the SDK as decimal text, with no padding. For example,
                // 305419896u becomes "305419896".
                _zkBioDevice.SetStrCardNumber(cardNumber.ToString());
            }
            catch
            {
                _lastError = LastError.SetCardNumber;
                _lastErrorString = base.GetStringFromLastError();
                base.ErrorConnectingDevice(this, new DeviceConnErrorEventArgs(this._idDevice, this._name, this._ip, DateTime.Now, this._lastErrorString));
            }
        }

        /// <summary>
        /// Método que sincroniza os dados com o equipamento.
        /// </summary>
        /// <returns></returns>
        public override bool RefreshData()
        {
            try
            {
                // An exception here returns false without recording _lastError or raising
                // ErrorConnectingDevice.
                return _zkBioDevice.RefreshData(this._machineNumber);
            }
            catch
            {
                return false;
            }
        }

        public override bool ReleaseMovimentsOnBuffer()
        {
            try
            {
                // The flag brackets the drain so that CtrlBioComm_OnAttTransaction ignores records
                // released from the buffer. Both the normal path and the exception path clear it
                // again; a flag left true would silence every later attendance event.
                this._isReleasingMoviments = true;

                bool ret = CheckConnect();

                this._isReleasingMoviments = false;

                return ret;
            }
            catch (Exception)
            {
                this._isReleasingMoviments = false;

                _lastError = LastError.ReleaseMovomentOnBuffer;
                _lastErrorString = base.GetStringFromLastError();
                base.ErrorConnectingDevice(this, new DeviceConnErrorEventArgs(this._idDevice, this._name, this._ip, DateTime.Now, this._lastErrorString));
                return false;
            }
        }

        public override bool StartRealTimeReads()
        {
            // With RealTimeMovs off, both start and stop do nothing and return true. Otherwise,
            // start turns on the form object's timer. The result is true in every case.
            if (!this.RealTimeMovs)
            {
                return true;
            }

            this._zKDeviceForm.EnableTimer();

            return true;
        }

        public override bool StopRealTimeReads()
        {
            if (!this.RealTimeMovs)
            {
                return true;
            }

            // Stopping consists only of this 500 ms wait before returning. The form object's timer
            // is not switched here.
            Thread.Sleep(500);

            return true;
        }

        public override bool RemoveIDFromHashTable(string key)
        {
            try
            {
                throw new Exception();
            }
            catch
            {
                _lastError = LastError.MethodNotImplemented;
                _lastErrorString = base.GetStringFromLastError();
                base.ErrorConnectingDevice(this, new DeviceConnErrorEventArgs(this._idDevice, this._name, this._ip, DateTime.Now, this._lastErrorString));
                return false;
            }

        }

        public override bool UnlockDoor(int delay, int doorNumber)
        {
            try
            {
                // delay is passed to ACUnlock as given, and the call addresses the device through
                // _machineNumber.
                return _zkBioDevice.ACUnlock(this._machineNumber, delay);
            }
            catch
            {
                _lastError = LastError.ReleaseOpenTheDoor;
                _lastErrorString = base.GetStringFromLastError();
                base.ErrorConnectingDevice(this, new DeviceConnErrorEventArgs(this._idDevice, this._name, this._ip, DateTime.Now, this._lastErrorString));
                return false;
            }
        }

        public override bool SetUserTZ(int enrollNumber, ArrayList timeZoneIds)
        {
            // Each time-zone id expands to three consecutive device slots, id*3-2 to id*3,
            // matching the three blocks SetTZInfo writes per zone. Example: ids 1 and 2 give 1, 2,
            // 3, 4, 5, 6.
            ArrayList list = new ArrayList();

            for (int i = 0; i < timeZoneIds.Count; i++)
            {
                for (int j = 0; j < 3; j++)
                {
                    // Convert.ToInt32 runs before the try, so an id that cannot be converted
                    // throws to the caller instead of being reported through
                    // ErrorConnectingDevice.
                    list.Add(Convert.ToInt32(timeZoneIds[i]) * 3 - 2 + j);
                }
            }

            try
            {
                // The slot list is formatted by base.GetZKListFormatedString before being sent. A
                // false result returns false without setting _lastError.
                if (!_zkBioDevice.SetUserTZStr(this._machineNumber, enrollNumber, base.GetZKListFormatedString(list)))
                {
                    return false;
                }
            }
            catch
            {
                _lastError = LastError.SetUserTZ;
                _lastErrorString = base.GetStringFromLastError();
                base.ErrorConnectingDevice(this, new DeviceConnErrorEventArgs(this._idDevice, this._name, this._ip, DateTime.Now, this._lastErrorString));
                return false;
            }

            return true;
        }

        public override bool EnableUser(int enrollNumber, bool enable)
        {
            try
            {
                return _zkBioDevice.EnableUser(this._machineNumber, enrollNumber, this._machineNumber, 0, enable);
            }
            catch
            {
                _lastError = LastError.SetUserTZ;
                _lastErrorString = base.GetStringFromLastError();
                base.ErrorConnectingDevice(this, new DeviceConnErrorEventArgs(this._idDevice, this._name, this._ip, DateTime.Now, this._lastErrorString));
                return false;
            }
        }

        public override bool SetUserGroup(int enrollNumber, string idGroup, int userGroup)
        {
            try
            {
                // The device receives the numeric userGroup for this enroll number.
                return _zkBioDevice.SetUserGroup(this._machineNumber, enrollNumber, userGroup);
            }
            catch
            {
                _lastError = LastError.SetUserTZ;
                _lastErrorString = base.GetStringFromLastError();
                base.ErrorConnectingDevice(this, new DeviceConnErrorEventArgs(this._idDevice, this._name, this._ip, DateTime.Now, this._lastErrorString));
                return false;
            }
        }

        public override bool SetGroupTZ(int groupId, ArrayList timeZoneIds)
        {
            // Same id-to-slot expansion as SetUserTZ; for example, id 3 becomes 7, 8 and 9. It
            // also runs before the try, so a bad id throws to the caller.
            ArrayList list = new ArrayList();

            for (int i = 0; i < timeZoneIds.Count; i++)
            {
                for (int j = 0; j < 3; j++)
                {
                    list.Add(Convert.ToInt32(timeZoneIds[i]) * 3 - 2 + j);
                }
            }
            try
            {
                return _zkBioDevice.SetGroupTZStr(this._machineNumber, groupId, base.GetZKListFormatedString(list));
            }
            catch
            {
                _lastError = LastError.SetUserTZ;
                _lastErrorString = base.GetStringFromLastError();
                base.ErrorConnectingDevice(this, new DeviceConnErrorEventArgs(this._idDevice, this._name, this._ip, DateTime.Now, this._lastErrorString));
                return false;
            }
        }

        public override bool SetTZInfo(int timeZoneNumber, Hashtable weekTimeZone)
        {
            // Maps the zone number to the first of its three slots: 2 gives 4. Blocks 1 to 3 from
            // GetTZStringZK then go to slots 4, 5 and 6, the same slots SetUserTZ assigns for id
            // 2.
            int timeZone = timeZoneNumber * 3 - 2;

            string[] data = new string[3];

            DayScheduleBlock dayScheduleBlock = new DayScheduleBlock();

            data[0] = dayScheduleBlock.GetTZStringZK(weekTimeZone, 1);
            data[1] = dayScheduleBlock.GetTZStringZK(weekTimeZone, 2);
            data[2] = dayScheduleBlock.GetTZStringZK(weekTimeZone, 3);

            try
            {
                // Slots are written in order and the loop stops at the first false. Slots already
                // written keep their new data, while later ones keep their old contents.
                for (int i = 0; i < data.Length; i++)
                {
                    if (!_zkBioDevice.SetTZInfo(this._machineNumber, timeZone + i, data[i]))
                    {
                        return false;
                    }
                }
            }
            catch
            {
                _lastError = LastError.SetUserTZ;
                _lastErrorString = base.GetStringFromLastError();
                base.ErrorConnectingDevice(this, new DeviceConnErrorEventArgs(this._idDevice, this._name, this._ip, DateTime.Now, this._lastErrorString));
                return false;
            }

            return true;
        }

        private bool PerformSetEnrollData(int dwEnrollNumber, int dwBackupNumber,
            int dwMachinePrivilege, string dwEnrollData, int dwPassword, byte[] templateBytes)
        {
            try
            {
                // The string template goes to SetEnrollDataStr with _machineNumber passed twice:
                // once for the device spoken to and once for the enrolled-machine argument.
                return _zkBioDevice.SetEnrollDataStr(this._machineNumber, dwEnrollNumber, this._machineNumber, dwBackupNumber,
                    dwMachinePrivilege, dwEnrollData, dwPassword);
            }
            catch
            {
                _lastError = LastError.SetEnrollData;
                _lastErrorString = base.GetStringFromLastError();
                base.ErrorConnectingDevice(this, new DeviceConnErrorEventArgs(this._idDevice, this._name, this._ip, DateTime.Now, this._lastErrorString));
                return false;
            }
        }

        private bool PerformSetUserInfo(int dwEnrollNumber, string name, string password, int privilege, bool enabled, string RFIDCardnumber, bool hasAccess)
        {
            try
            {
                // The card is staged only when RFIDCardnumber is neither "0" nor empty; those two
                // values leave the SDK's current card number in place. Staging happens before
                // SetUserInfo because that call takes no card argument.
                if (RFIDCardnumber != "0" && (RFIDCardnumber != string.Empty))
                {
                    this._zkBioDevice.SetStrCardNumber(RFIDCardnumber);
                }

                return _zkBioDevice.SetUserInfo(this._machineNumber, dwEnrollNumber, name, password, privilege, enabled);
            }
            catch
            {
                _lastError = LastError.SetUserInformation;
                _lastErrorString = base.GetStringFromLastError();
                base.ErrorConnectingDevice(this, new DeviceConnErrorEventArgs(this._idDevice, this._name, this._ip, DateTime.Now, this._lastErrorString));
                return false;
            }
        }

        /// <summary>
        /// Performs the same login steps as ConnectEthernet, but without the buffer drain, RegEvent
        /// or handlers. A false connect is turned into an exception so it shares the catch. Failure
        /// sets _lastError and its text but raises no ErrorConnectingDevice event.
        /// </summary>
        private bool ConnectEthernetWithoutRelease()
        {
            try
            {
                if (this._password != 0)
                {
                    _zkBioDevice.SetCommPassword(this._password);
                }

                bool retorno = this._zkBioDevice.Connect_Net(this._ip, this._port);

                if (!retorno)
                {
                    throw new Exception();
                }

                this._connected = true;

                return retorno;
            }
            catch (Exception)
            {
                _lastError = LastError.ConnectingEthernet;
                _lastErrorString = base.GetStringFromLastError();
                return false;
            }
        }

        /// <summary>
        /// Reads every user on the device into one table, with each user's fingerprint templates
        /// read only when getFingerPrints is true. Real-time reads are paused first.
        /// </summary>
        private DataTable BuildAllUserInfoTable(bool getFingerPrints)
        {
            try
            {
                this.StopRealTimeReads();

                DataTable retorno = GenerateUserInformationTable();
                int idwErrorCode = -1;
                bool ret = _zkBioDevice.ReadAllUserID(this._machineNumber);

                // Same single reconnect-and-retry as GetGeneralLogData, with 2 s pauses around
                // Disconnect and ConnectEthernet.
                if (!ret)
                {
                    Disconnect();
                    Thread.Sleep(2000);
                    ConnectEthernet();
                    Thread.Sleep(2000);
                    ret = _zkBioDevice.ReadAllUserID(this._machineNumber);
                }

                if (ret)
                {
                    _zkBioDevice.GetLastError(ref idwErrorCode);

                    // The loop ends only when GetAllUserInfo returns false and the GetLastError
                    // that follows reports 0. While GetAllUserInfo returns true, users keep being
                    // added without rereading the error code.
                    while (idwErrorCode != 0)
                    {
                        int enrollNumber = -1;
                        string name = string.Empty;
                        string password = string.Empty;
                        int privilege = -1;
                        bool enabled = false;
                        string RFIDCardnumber = string.Empty;

                        if (_zkBioDevice.GetAllUserInfo(this._machineNumber, ref enrollNumber, ref name, ref password, ref privilege, ref enabled))
                        {
                            #region Retrieve finger print templates
                            DataTable fingerPrints = GenerateFingerTable();
                            
                            if (getFingerPrints)
                            {
                                string templateData = string.Empty;
                                int tempLength = -1;

                                for (int fingerNumber = 0; fingerNumber < 10; fingerNumber++)
                                {
                                    // A template is kept only when the SDK also reports a positive
                                    // length. Each row carries a fourth column holding an empty
                                    // byte array.
                                    if (_zkBioDevice.GetUserTmpStr(this._machineNumber, enrollNumber, fingerNumber, ref templateData, ref tempLength)
                                       && tempLength > 0)
                                    {
                                        fingerPrints.Rows.Add(
                                             fingerNumber,
                                             templateData,
                                             tempLength,
                                             new byte[0]
                                            );
                                    }
                                }
                            }
                            #endregion

                            // The card number comes from GetStrCardNumber after the user is read,
                            // because GetAllUserInfo returns no card.
                            this._zkBioDevice.GetStrCardNumber(out RFIDCardnumber);
                            // Uses the same row layout as GetUserInfo: enroll number as text
                            // through the two trailing empty tables.
                            retorno.Rows.Add(enrollNumber.ToString(), name, password, privilege, enabled, RFIDCardnumber, fingerPrints, true, 0, new DataTable(), new DataTable());
                        }
                        else
                        {
                            _zkBioDevice.GetLastError(ref idwErrorCode);
                        }
                    }
                }

                return retorno;
            }
            catch
            {
                // On an exception, real-time reads are resumed and null is returned.
                this.StartRealTimeReads();

                _lastError = LastError.GetAllUserInfo;
                _lastErrorString = base.GetStringFromLastError();
                base.ErrorConnectingDevice(this, new DeviceConnErrorEventArgs(this._idDevice, this._name, this._ip, DateTime.Now, this._lastErrorString));
                return null;
            }
        }

        public override bool SwitchRelay(string idDevices, int doorNumber, bool activate)
        {
            try
            {
                return true;
            }
            catch
            {
                _lastError = LastError.MethodNotImplemented;
                _lastErrorString = base.GetStringFromLastError();
                base.ErrorConnectingDevice(this, new DeviceConnErrorEventArgs(this._idDevice, this._name, this._ip, DateTime.Now, this._lastErrorString));
                return false;
            }
        }

        public override bool InitSDK()
        {
            try
            {
                throw new Exception();
            }
            catch
            {
                _lastError = LastError.MethodNotImplemented;
                _lastErrorString = base.GetStringFromLastError();
                base.ErrorConnectingDevice(this, new DeviceConnErrorEventArgs(this._idDevice, this._name, this._ip, DateTime.Now, this._lastErrorString));
                return false;
            }
        }

        public override bool SetAccessPeriodOfTime(DateTime startTime1, DateTime stopTime1, DateTime startTime2, DateTime stopTime2, DateTime startTime3, DateTime stopTime3)
        {
            try
            {
                throw new Exception();
            }
            catch
            {
                _lastError = LastError.SetAccessPeriodOfTime;
                _lastErrorString = base.GetStringFromLastError();
                base.ErrorConnectingDevice(this, new DeviceConnErrorEventArgs(this._idDevice, this._name, this._ip, DateTime.Now, this._lastErrorString));
                return true;
            }
        }

        public override bool SetCompleteUserInfo(int enrollNumber, string name, int password, bool enabled, int privilege, uint RFIDCardnumber, int numberOfFingers, byte[] templates, int rfidCustomID, byte[] faceTemplates)
        {
            try
            {
                return true;
            }
            catch
            {
                _lastError = LastError.MethodNotImplemented;
                _lastErrorString = base.GetStringFromLastError();
                base.ErrorConnectingDevice(this, new DeviceConnErrorEventArgs(this._idDevice, this._name, this._ip, DateTime.Now, this._lastErrorString));
                return true;
            }
        }

        public override bool SetCompleteUserInfo(int enrollNumber, string name, int password, bool enabled, int privilege, uint RFIDCardnumber, int numberOfFingers, byte[] templates, int rfidCustomID, int scheduleGroup, byte[] faceTemplates)
        {
            try
            {
                return true;
            }
            catch
            {
                _lastError = LastError.MethodNotImplemented;
                _lastErrorString = base.GetStringFromLastError();
                base.ErrorConnectingDevice(this, new DeviceConnErrorEventArgs(this._idDevice, this._name, this._ip, DateTime.Now, this._lastErrorString));
                return true;
            }
        }

        public override bool SetCompleteUserInfo(int enrollNumber, string name, int password, bool enabled, int privilege, string RFIDCardnumber, int numberOfFingers, byte[] templates, int cardCustomID, int scheduleGroup, byte[] faceTemplates)
        {
            return true;
        }

        public override DataTable GetNewRecords()
        {
            try
            {
                throw new Exception();
            }
            catch
            {
                _lastError = LastError.MethodNotImplemented;
                _lastErrorString = base.GetStringFromLastError();
                base.ErrorConnectingDevice(this, new DeviceConnErrorEventArgs(this._idDevice, this._name, this._ip, DateTime.Now, this._lastErrorString));
                // After MethodNotImplemented is reported, the full attendance log is returned
                // instead; byPeriod false makes GetGeneralLogData ignore both dates.
                return GetGeneralLogData(false, DateTime.Now, DateTime.Now);
            }
        }

        public override bool Restart(string idDevice)
        {
            try
            {
                throw new Exception();
            }
            catch (Exception)
            {
                _lastError = LastError.MethodNotImplemented;
                _lastErrorString = base.GetStringFromLastError();
                base.ErrorConnectingDevice(this, new DeviceConnErrorEventArgs(this._idDevice, this._name, this._ip, DateTime.Now, this._lastErrorString));
                return true;
            }
        }

        public override bool UnlockDoor(string idDevice, int delay, int doorNumber, bool manualClosing)
        {
            try
            {
                throw new Exception();
            }
            catch (Exception)
            {
                _lastError = LastError.MethodNotImplemented;
                _lastErrorString = base.GetStringFromLastError();
                base.ErrorConnectingDevice(this, new DeviceConnErrorEventArgs(this._idDevice, this._name, this._ip, DateTime.Now, this._lastErrorString));
                return true;
            }
        }

        public override bool ReadCard()
        {
            try
            {
                throw new Exception();
            }
            catch
            {
                _lastError = LastError.MethodNotImplemented;
                _lastErrorString = base.GetStringFromLastError();
                base.ErrorConnectingDevice(this, new DeviceConnErrorEventArgs(this._idDevice, this._name, this._ip, DateTime.Now, this._lastErrorString));
                return false;
            }
        }

        public override DataTable ReadFingerPrintZKUSBv10()
        {
            try
            {
                throw new Exception();
            }
            catch
            {
                _lastError = LastError.ConnectingEthernet;
                _lastErrorString = base.GetStringFromLastError();
                base.ErrorConnectingDevice(this, new DeviceConnErrorEventArgs(this._idDevice, this._name, this._ip, DateTime.Now, this._lastErrorString));
                return new DataTable();
            }
        }

        public override bool SetEnrollData(int dwEnrollNumber, int dwBackupNumber, int dwMachinePrivilege, string dwEnrollData, int dwPassword, byte[] templateBytes, int versionFingerPrint)
        {
            try
            {
                throw new Exception();
            }
            catch
            {
                _lastError = LastError.ConnectingEthernet;
                _lastErrorString = base.GetStringFromLastError();
                base.ErrorConnectingDevice(this, new DeviceConnErrorEventArgs(this._idDevice, this._name, this._ip, DateTime.Now, this._lastErrorString));
                return false;
            }
        }

        public override string ReadTag()
        {
            try
            {
                throw new Exception();
            }
            catch
            {
                _lastError = LastError.MethodNotImplemented;
                _lastErrorString = base.GetStringFromLastError();
                base.ErrorConnectingDevice(this, new DeviceConnErrorEventArgs(this._idDevice, this._name, this._ip, DateTime.Now, this._lastErrorString));
                return "";
            }
        }

        public override bool WriteTag(string tagNumber)
        {
            try
            {
                throw new Exception();
            }
            catch
            {
                _lastError = LastError.MethodNotImplemented;
                _lastErrorString = base.GetStringFromLastError();
                base.ErrorConnectingDevice(this, new DeviceConnErrorEventArgs(this._idDevice, this._name, this._ip, DateTime.Now, this._lastErrorString));
                return false;
            }
        }

        public override byte[] StartEnrollWithReturn(int userId, int fingerID)
        {
            try
            {
                throw new Exception();
            }
            catch
            {
                _lastError = LastError.MethodNotImplemented;
                _lastErrorString = base.GetStringFromLastError();
                base.ErrorConnectingDevice(this, new DeviceConnErrorEventArgs(this._idDevice, this._name, this._ip, DateTime.Now, this._lastErrorString));
                return null;
            }
        }

        public override String ReadCardWithReturn()
        {
            try
            {
                throw new Exception();
            }
            catch
            {
                _lastError = LastError.MethodNotImplemented;
                _lastErrorString = base.GetStringFromLastError();
                base.ErrorConnectingDevice(this, new DeviceConnErrorEventArgs(this._idDevice, this._name, this._ip, DateTime.Now, this._lastErrorString));
                return "";
            }
        }

        public override String ReadSystemInfo()
        {
            try
            {
                throw new Exception();
            }
            catch
            {
                _lastError = LastError.MethodNotImplemented;
                _lastErrorString = base.GetStringFromLastError();
                base.ErrorConnectingDevice(this, new DeviceConnErrorEventArgs(this._idDevice, this._name, this._ip, DateTime.Now, this._lastErrorString));
                return "";
            }
        }

        public override String ReadConfig()
        {
            try
            {
                throw new Exception();
            }
            catch
            {
                _lastError = LastError.MethodNotImplemented;
                _lastErrorString = base.GetStringFromLastError();
                base.ErrorConnectingDevice(this, new DeviceConnErrorEventArgs(this._idDevice, this._name, this._ip, DateTime.Now, this._lastErrorString));
                return "";
            }
        }

        public override bool SetConfigurations(bool dhcp, bool useServer,
             bool syncTime, String ipAddress, String gateway, String subnetMask,
             String serverIP, String port)
        {
            try
            {
                throw new Exception();
            }
            catch
            {
                _lastError = LastError.MethodNotImplemented;
                _lastErrorString = base.GetStringFromLastError();
                base.ErrorConnectingDevice(this, new DeviceConnErrorEventArgs(this._idDevice, this._name, this._ip, DateTime.Now, this._lastErrorString));
                return true;
            }
        }

        public override bool setInbioMultiCard(string index, string doorId,
            string group1, string group2, string group3, string group4, string group5)
        {
            try
            {
                throw new Exception();
            }
            catch
            {
                _lastError = LastError.MethodNotImplemented;
                _lastErrorString = base.GetStringFromLastError();
                base.ErrorConnectingDevice(this, new DeviceConnErrorEventArgs(this._idDevice, this._name, this._ip, DateTime.Now, this._lastErrorString));
                return true;
            }
        }

        public override bool deleteInbioMultiCard(string index, string group)
        {
            try
            {
                throw new Exception();
            }
            catch
            {
                _lastError = LastError.MethodNotImplemented;
                _lastErrorString = base.GetStringFromLastError();
                base.ErrorConnectingDevice(this, new DeviceConnErrorEventArgs(this._idDevice, this._name, this._ip, DateTime.Now, this._lastErrorString));
                return true;
            }
        }

        public override bool SetPalm(int machineNumber, int dwEnrollNumber, int index, string template)
        {
            try
            {
                throw new Exception();
            }
            catch
            {
                _lastError = LastError.MethodNotImplemented;
                _lastErrorString = base.GetStringFromLastError();
                base.ErrorConnectingDevice(this, new DeviceConnErrorEventArgs(this._idDevice, this._name, this._ip, DateTime.Now, this._lastErrorString));
                return false;
            }
        }

        public override bool InbioData(int type, String tableName,
            String data, String filter, String options, out String strResult)
        {
            strResult = "";
            try
            {
                throw new Exception();
            }
            catch
            {
                _lastError = LastError.MethodNotImplemented;
                _lastErrorString = base.GetStringFromLastError();
                base.ErrorConnectingDevice(this, new DeviceConnErrorEventArgs(this._idDevice, this._name, this._ip, DateTime.Now, this._lastErrorString));
                return false;
            }
        }

        public override bool SendInbioInformation()
        {
            return true;
        }

        public override String ScreenShot(String path)
        {
            return "";
        }

        public override bool SendTextLedPanel(int window, string text,
          string color, int font)
        {
            return true;
        }

        public override bool SendStaticTextLedPanel(int window, string text,
           string color, int font, int width, int height)
        {
            return true;
        }

        public override bool SendPictureLedPanel(int window,
            int width, int height, String picture)
        {
            return true;
        }

        public override bool SupremaRemoveDoor()
        {
            return true;
        }

        public override bool SupremaAddDoor(String doorName, int timeout, int relay,
            int doorPort, int doorSwitchType)
        {
            return true;
        }

        public override bool SupremaAuthConfig(String authMode,
            bool useServerMatching, bool useFullAccess, int authTimeout)
        {
            return true;
        }
        #endregion
    }
}
