/*
 * Integration tests of the ZKTeco driver form against the in-memory ZkDevice terminal on the
 * loopback address. Each test instance takes a new port, gets the terminal for that address
 * through ZkDevice.At and builds a driver aimed at it. Every OnErrorConnectingDevice message is
 * collected into _errors, so tests can assert exactly which calls reported errors. Dispose
 * disconnects the driver after every test. Parallel execution is disabled for the assembly, which
 * keeps the static port counter and the process-wide TZ change from being used by two tests at
 * once.
 */
using AccessUtils;
using Axzkemkeeper;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Xunit;
using Driver = ZkDeviceConnectorForm.ZkDeviceConnectorForm;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace ZkDeviceConnectorForm.Tests
{
    /// <summary>
    /// Testes do driver ZKTeco conectado ao terminal em memória do stand-in do SDK.
    /// </summary>
    public partial class ZkDeviceConnectorFormTests : IDisposable
    {
        private const string Ip = "127.0.0.1";
        /// <summary>
        /// Message the driver reports through OnErrorConnectingDevice for operations it does not
        /// support. Tests compare _errors against it.
        /// </summary>
        private const string NotImplemented = "Método não implementado para este equipamento.";

        /// <summary>
        /// Shared across instances. The pre-increment in the constructor gives the first test port
        /// 5001, the next 5002, and so on.
        /// </summary>
        private static int _nextPort = 5000;

        private readonly int _port;
        private readonly ZkDevice _terminal;
        private readonly Driver _driver;
        /// <summary>
        /// Filled only by the default _driver. A test that builds its own driver must subscribe it
        /// separately.
        /// </summary>
        private readonly List<string> _errors = new List<string>();

        public ZkDeviceConnectorFormTests()
        {
            this._port = ++_nextPort;
            this._terminal = ZkDevice.At(Ip, this._port);
            // The default driver uses no password and adds no daylight-saving hours.
            this._driver = this.CreateDriver(Ip, 0, 0);
            this._driver.OnErrorConnectingDevice += (sender, e) => this._errors.Add(e.ErrorMessage);
        }

        public void Dispose()
        {
            // Runs after every test, including those that never connected.
            this._driver.Disconnect();
        }

        private Driver CreateDriver(string ip, int password, int addHoursInDaylightSavings)
        {
            // "7" is the device id that events and Disconnect report back. Every driver built here
            // uses this._port, so all drivers in one test reach the same terminal.
            return new Driver("7", "Portaria", "Entrada", password, ip, this._port, true, 1, true, true, false,
                new PushServer.PushServer(), "SN1", false, false, false, false, 0, false, addHoursInDaylightSavings,
                0, 0, false, false, 0, true);
        }

        [Fact]
        public void ConnectEthernet_WithPassword_ConnectsAndDisconnectRaisesEvent()
        {
            // The terminal requires key 1234, and the driver below is built with the same
            // password.
            this._terminal.CommKey = 1234;
            Driver driver = this.CreateDriver(Ip, 1234, 0);
            string disconnected = null;
            driver.OnDisconnectedDevice += (sender, idDevice) => disconnected = idDevice;

            Assert.True(driver.ConnectEthernet());
            Assert.True(driver.CheckConnection());
            Assert.True(driver.Disconnect());
            // Disconnect raises OnDisconnectedDevice with the device id.
            Assert.Equal("7", disconnected);
            Assert.False(driver.CheckConnection());
        }

        [Fact]
        public void ConnectEthernet_BadAddressOrPassword_Fails()
        {
            this._terminal.CommKey = 1234;

            // "terminal" is not an IP address, so the connection fails. The next driver fails on
            // the wrong password.
            Assert.False(this.CreateDriver("terminal", 1234, 0).ConnectEthernet());
            Assert.False(this.CreateDriver(Ip, 4321, 0).ConnectEthernet());
            // The default driver was never connected, so its connection check is false.
            Assert.False(this._driver.CheckConnection());
        }

        [Fact]
        public void Users_AreWrittenAndReadWithCardsGroupsAndTemplates()
        {
            Assert.True(this._driver.ConnectEthernet());
            Assert.True(this._driver.SetUserInfo(1, "Ana", "11", 3, true, "123456", "", ""));
            // Uses the overload that also takes a flag and the group name "G".
            Assert.True(this._driver.SetUserInfo(2, "Bruno", "", 0, true, "0", true, "G", "", ""));
            // User 3 is written with card "0" but reads back with 777, so the card number set here
            // is taken by the next user written.
            this._driver.SetCardNumber(0, 777);
            Assert.True(this._driver.SetUserInfo(3, "Carla", "", 0, true, "0", "", ""));
            Assert.True(this._driver.SetEnrollData(1, 4, 3, "TPL4", 0));
            Assert.True(this._driver.SetEnrollData(1, 9, 3, "TPL9", 0));
            Assert.True(this._driver.EnableUser(2, false));
            Assert.True(this._driver.SetUserGroup(2, "G", 5));

            DataRow ana = this._driver.GetUserInfo(1).Rows[0];
            // The first six columns hold the enroll number as a string, then name, password,
            // privilege, enabled flag and card.
            Assert.Equal(new object[] { "1", "Ana", "11", 3, true, "123456" }, new[] { ana[0], ana[1], ana[2], ana[3], ana[4], ana[5] });
            Assert.Equal(new object[] { "TPL4", "TPL9" }, new[] { ((DataTable)ana["FingerPrints"]).Rows[0]["Template"], ((DataTable)ana["FingerPrints"]).Rows[1]["Template"] });

            DataTable all = this._driver.GetAllUserInfo();
            Assert.Equal(new[] { "1", "2", "3" }, new[] { all.Rows[0]["EnrollNumber"], all.Rows[1]["EnrollNumber"], all.Rows[2]["EnrollNumber"] });
            Assert.Equal(new object[] { "123456", "0", "777" }, new[] { all.Rows[0]["CardNumber"], all.Rows[1]["CardNumber"], all.Rows[2]["CardNumber"] });
            Assert.False((bool)all.Rows[1]["Enabled"]);
            Assert.Equal(2, ((DataTable)all.Rows[0]["FingerPrints"]).Rows.Count);
            // With all three flags false, no fingerprints are returned.
            Assert.Equal(0, ((DataTable)this._driver.GetAllUserInfo(false, false, false).Rows[0]["FingerPrints"]).Rows.Count);
            Assert.Equal(5, this._terminal.Users[2].Group);

            // An unknown user yields an empty table, not an exception.
            Assert.Equal(0, this._driver.GetUserInfo(99).Rows.Count);
        }

        [Fact]
        public void Templates_AreWrittenReadAndDeleted()
        {
            Assert.True(this._driver.ConnectEthernet());
            Assert.True(this._driver.SetEnrollData(1, 0, 3, "TPL0", 0));
            Assert.True(this._driver.SetEnrollData(1, 1, 3, "TPL1", 0, new byte[0]));

            DataRow template = this._driver.GetEnrollDataStr(1, 1, 1).Rows[0];
            // Length 4 is the character count of "TPL1".
            Assert.Equal(new object[] { 3, "TPL1", 4 }, new[] { template["Flag"], template["EnrollData"], template["Length"] });

            Assert.True(this._driver.DeleteEnrollData(1, 0));
            // Deleting index 0 leaves only the template at index 1.
            Assert.Equal(new[] { 1 }, this._terminal.Users[1].Templates.Keys);
            // Fails because user 2 does not exist on the terminal.
            Assert.False(this._driver.StartEnroll(2, 0));
            Assert.True(this._driver.StartEnroll(1, 2));
            Assert.True(this._driver.StartIdentifyMode());
            Assert.True(this._driver.CancelOperation());
            // Index 12 removes user 1 itself, not just one template, as the empty user list shows.
            Assert.True(this._driver.DeleteEnrollData(1, 12));
            Assert.Empty(this._terminal.Users);
        }

        [Fact]
        public void GeneralLog_IsReadWithDaylightSavingHoursAndCleared()
        {
            // Saved so the finally block can restore the process's TZ variable.
            string zone = Environment.GetEnvironmentVariable("TZ");
            // Lisbon is on standard time in January and on summer time in July, which gives one
            // record of each.
            Environment.SetEnvironmentVariable("TZ", "Europe/Lisbon");
            // Clears cached zone data so the local zone is re-read under the new TZ.
            TimeZoneInfo.ClearCachedData();

            try
            {
                // This driver adds 1 hour to records that fall in daylight saving time.
                Driver driver = this.CreateDriver(Ip, 0, 1);
                driver.OnErrorConnectingDevice += (sender, e) => this._errors.Add(e.ErrorMessage);
                this._terminal.Log.Add(new ZkLogRecord { EnrollNumber = 1, VerifyMode = 1, InOutMode = 0, DateTime = new DateTime(2026, 1, 10, 8, 0, 0) });
                this._terminal.Log.Add(new ZkLogRecord { EnrollNumber = 2, VerifyMode = 15, InOutMode = 1, DateTime = new DateTime(2026, 7, 10, 8, 0, 0) });
                Assert.True(driver.ConnectEthernet());

                DataTable log = driver.GetGeneralLogData(false, DateTime.Now, DateTime.Now);
                Assert.Equal(new object[] { "1", 1, 0, new DateTime(2026, 1, 10, 8, 0, 0) }, new[] { log.Rows[0][0], log.Rows[0][1], log.Rows[0][2], log.Rows[0][4] });
                // The July record stored at 08:00 reads back as 09:00, while the January record
                // above is unchanged.
                Assert.Equal(new object[] { "2", 15, 1, new DateTime(2026, 7, 10, 9, 0, 0) }, new[] { log.Rows[1][0], log.Rows[1][1], log.Rows[1][2], log.Rows[1][4] });

                Assert.Equal(2, driver.GetNewRecords().Rows.Count);
                // GetNewRecords returns both records but reports the not-implemented message once.
                Assert.Equal(new[] { NotImplemented }, this._errors);

                DateTime january = new DateTime(2026, 1, 1);
                // The filtered read over January returns only enroll number 1.
                Assert.Equal("1", driver.GetGeneralLogData(true, january, january.AddMonths(1)).Rows.Cast<DataRow>().Single()[0]);
                // Clearing the January range leaves only the July record on the terminal.
                Assert.True(driver.ClearLog(true, january, january.AddMonths(1)));
                Assert.Equal(2, this._terminal.Log.Single().EnrollNumber);
                Assert.True(driver.ClearLog(false, DateTime.Now, DateTime.Now));
                Assert.Equal(0, driver.GetGeneralLogData(false, DateTime.Now, DateTime.Now).Rows.Count);
                driver.Disconnect();
            }
            finally
            {
                // Restores TZ and clears the cache again so later tests see the original local
                // zone.
                Environment.SetEnvironmentVariable("TZ", zone);
                TimeZoneInfo.ClearCachedData();
            }
        }

        [Fact]
        public void TerminalAdmin_ChangesTheTerminal()
        {
            Assert.True(this._driver.ConnectEthernet());
            Assert.True(this._driver.SetUserInfo(1, "Ana", "", 3, true, "0", "", ""));
            this._terminal.Log.Add(new ZkLogRecord { EnrollNumber = 1, DateTime = DateTime.Now });

            Assert.True(this._driver.EnableDevice(false));
            Assert.False(this._terminal.Enabled);
            Assert.True(this._driver.Restart());
            Assert.True(this._driver.RefreshData());
            Assert.True(this._driver.ClearAdministrators());
            // ClearAdministrators drops user 1's privilege from 3 to 0 but keeps the user.
            Assert.Equal(0, this._terminal.Users[1].Privilege);
            Assert.True(this._driver.ClearAllData());
            Assert.Empty(this._terminal.Users);
            Assert.Empty(this._terminal.Log);

            Assert.True(this._driver.SetDeviceTime(-3));
            // -3 sets the terminal clock to UTC minus 3 hours, within 2 seconds.
            Assert.InRange((this._terminal.Clock - DateTime.UtcNow.AddHours(-3)).TotalSeconds, -2, 2);
            Assert.True(this._driver.SetDeviceTime(13));
            // 13 sets the terminal clock to the machine's local time.
            Assert.InRange((this._terminal.Clock - DateTime.Now).TotalSeconds, -2, 2);
        }

        [Fact]
        public void TerminalInfo_CountsWhatTheTerminalHolds()
        {
            Assert.True(this._driver.ConnectEthernet());
            Assert.True(this._driver.SetUserInfo(1, "Ana", "", 3, true, "0", "", ""));
            Assert.True(this._driver.SetUserInfo(2, "Bruno", "", 0, true, "0", "", ""));
            Assert.True(this._driver.SetEnrollData(2, 0, 0, "TPL", 0));
            this._terminal.Log.Add(new ZkLogRecord { EnrollNumber = 1, DateTime = DateTime.Now });

            // The expected values 1, 2, 1, 1 follow from the setup: one user with privilege 3, two
            // users, one template and one log record.
            Assert.Equal(new[] { 1, 2, 1, 1 }, new[] { this._driver.GetDeviceInfo(1), this._driver.GetDeviceInfo(2), this._driver.GetDeviceInfo(3), this._driver.GetDeviceInfo(4) });
            Assert.Equal(2, this._driver.GetDeviceStatus(2));
            // An unknown status number answers -1.
            Assert.Equal(-1, this._driver.GetDeviceStatus(99));
            Assert.Equal(ZkDevice.FirmwareVersion, this._driver.FirmwareVersion());
            Assert.Equal(ZkDevice.ProductCode, this._driver.ProductCode());
        }

        [Fact]
        public void Feedback_BeepsAndWritesTheLcd()
        {
            Assert.True(this._driver.ConnectEthernet());
            Assert.True(this._driver.Beep(100));
            Assert.True(this._driver.PlaySound(1));
            Assert.True(this._driver.WriteToLCD(1, 2, "Bem-vindo"));
            Assert.Equal("  Bem-vindo", this._terminal.LcdLines[1]);
            Assert.True(this._driver.ClearLCD());
            Assert.Empty(this._terminal.LcdLines);
        }

        [Fact]
        public void AccessControl_WritesTimeZonesAndUnlocks()
        {
            Assert.True(this._driver.ConnectEthernet());
            Assert.True(this._driver.SetUserInfo(1, "Ana", "", 0, true, "0", "", ""));
            Hashtable week = new Hashtable();
            // Monday gets two intervals: 08:00 to 12:00 and 13:30 to 18:00.
            week[DayOfWeek.Monday] = new DayScheduleBlock
            {
                StartTime1 = DateTime.Today.AddHours(8), StopTime1 = DateTime.Today.AddHours(12),
                StartTime2 = DateTime.Today.AddHours(13.5), StopTime2 = DateTime.Today.AddHours(18)
            };

            Assert.True(this._driver.SetTZInfo(2, week));
            // Time-zone set 2 is written to terminal zones 4, 5 and 6. Each zone is 56 digits:
            // seven days of eight HHmmHHmm digits, with Monday second. So Monday's first interval
            // becomes 08001200, and 13.5 hours becomes 1330.
            Assert.Equal("00000000" + "08001200" + new string('0', 40), this._terminal.TimeZones[4]);
            Assert.Equal("00000000" + "13301800" + new string('0', 40), this._terminal.TimeZones[5]);
            // The third zone carries no interval, so it stays all zeros.
            Assert.Equal(new string('0', 56), this._terminal.TimeZones[6]);
            Assert.True(this._driver.SetUserTZ(1, new ArrayList { 1, 2 }));
            // An unknown user is refused.
            Assert.False(this._driver.SetUserTZ(99, new ArrayList { 1 }));
            // Sets 1 and 2 expand to terminal zones 1 through 6.
            Assert.Equal("1:2:3:4:5:6", this._terminal.Users[1].TimeZones);
            Assert.True(this._driver.SetGroupTZ(3, new ArrayList { 2 }));
            // Group 3 with set 2 gets zones 4, 5 and 6.
            Assert.Equal("4:5:6", this._terminal.GroupTimeZones[3]);
            Assert.True(this._driver.UnlockDoor(5, 1));
        }

        [Fact]
        public void OperationsThisTerminalDoesNotHave_ReportNotImplemented()
        {
            Assert.False(this._driver.ConnectCOM());
            Assert.False(this._driver.SetFace(1, 1, 0, "", 0));
            Assert.False(this._driver.InitSDK());
            Assert.False(this._driver.ReadCard());
            Assert.True(this._driver.Restart("7"));
            Assert.Equal("", this._driver.ReadTag());
            Assert.True(this._driver.SwitchRelay("7", 1, true));

            // The seven calls above must leave exactly six not-implemented messages.
            Assert.Equal(new[] { NotImplemented, NotImplemented, NotImplemented, NotImplemented, NotImplemented, NotImplemented }, this._errors);
        }

        [Fact]
        public void CallsWhileNotConnected_AnswerFalseOrEmpty()
        {
            // Without a connection, calls answer false, empty, -1 or "". They neither touch the
            // terminal nor report errors.
            Assert.False(this._driver.EnableDevice(true));
            Assert.False(this._driver.SetTZInfo(1, new Hashtable()));
            Assert.False(this._driver.SetUserInfo(1, "Ana", "", 0, true, "123", "", ""));
            Assert.Equal(0, this._driver.GetUserInfo(1).Rows.Count);
            Assert.Equal(-1, this._driver.GetDeviceStatus(2));
            Assert.Equal("", this._driver.FirmwareVersion());
            Assert.Empty(this._terminal.Users);
            Assert.Empty(this._errors);
        }
    }
}
