/*
 * Tests the driver's real-time event path. Each test subscribes to driver events, connects over
 * Ethernet and starts real-time reads, then makes the in-memory terminal punch, show a card, open
 * a door or take finger placings. It then processes WinForms messages until the expected events
 * arrive. The events come from the form's timer, so the handlers only run while window messages
 * are being processed. The _driver and _terminal fields are fresh for every test because the class
 * constructor builds them.
 */
using Axzkemkeeper;
using DeviceConnections;
using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.Threading;
using System.Windows.Forms;
using Xunit;

namespace ZkDeviceConnectorForm.Tests
{
    /// <summary>
    /// Eventos em tempo real do terminal, lidos pelo timer do formulário do driver.
    /// </summary>
    public partial class ZkDeviceConnectorFormTests
    {
        /// <summary>
        /// Processa as mensagens do WinForms até a condição ser atendida ou o tempo acabar.
        /// </summary>
        private static void PumpUntil(Func<bool> condition, double seconds)
        {
            // The condition is checked before the clock, so an already-true condition returns at
            // once. A timeout ends the loop without failing, which leaves the verdict to the
            // asserts that follow.
            Stopwatch watch = Stopwatch.StartNew();

            while (!condition() && watch.Elapsed.TotalSeconds < seconds)
            {
                // Lets the form's timer tick and raise its events on this thread.
                Application.DoEvents();
                // Short sleep so the loop polls about every 20 ms instead of spinning.
                Thread.Sleep(20);
            }
        }

        /// <summary>
        /// Both steps are asserted, so a failed connection fails here instead of surfacing later as
        /// a five-second timeout with no events.
        /// </summary>
        private void ConnectWithRealTimeReads()
        {
            Assert.True(this._driver.ConnectEthernet());
            Assert.True(this._driver.StartRealTimeReads());
        }

        [Fact]
        public void Punch_KnownUserIsVerifiedAndUnknownUserIsNot()
        {
            List<DeviceConnVerifyEventArgs> verified = new List<DeviceConnVerifyEventArgs>();
            List<DeviceConnNotVerifyEventArgs> notVerified = new List<DeviceConnNotVerifyEventArgs>();
            this._driver.OnUserVerify += (sender, e) => verified.Add(e);
            this._driver.OnUserNotVerify += (sender, e) => notVerified.Add(e);
            this.ConnectWithRealTimeReads();
            // Only user 1 is registered, which makes the punch by 99 below an unknown user.
            Assert.True(this._driver.SetUserInfo(1, "Ana", "", 0, true, "0", "", ""));

            this._terminal.Punch(1, 15, 1);
            this._terminal.Punch(99, 1, 0);
            // Waits until both events have arrived, up to 5 seconds.
            PumpUntil(() => verified.Count == 1 && notVerified.Count == 1, 5);

            // "7" is the device id given in CreateDriver. The expected time comes from the
            // terminal's first log entry, so the live event and the stored punch must carry the
            // same timestamp.
            Assert.Equal(new object[] { "7", 1, 15, 1, this._terminal.Log[0].DateTime },
                new object[] { verified[0].IdDevice, verified[0].EnrollNumber, verified[0].VerifyMethod, verified[0].AttState, verified[0].DateTime });
            Assert.Single(notVerified);
        }

        [Fact]
        public void Card_ReachesRFIDCardVerify()
        {
            List<uint> cards = new List<uint>();
            this._driver.OnRFIDCardVerify += (sender, e) => cards.Add(e.CardNumber);
            this.ConnectWithRealTimeReads();

            this._terminal.ShowCard(123456);
            // 3000000000 exceeds int.MaxValue, so the unchecked cast gives -1294967296. The event
            // must still report 3000000000 as a uint, proving the 32-bit pattern is read back
            // unsigned.
            this._terminal.ShowCard(unchecked((int)3000000000));
            PumpUntil(() => cards.Count == 2, 5);

            Assert.Equal(new uint[] { 123456, 3000000000 }, cards);
        }

        [Fact]
        public void UnlockDoor_OpensThenClosesTheDoor()
        {
            List<DeviceConnection.DoorStatusType> doors = new List<DeviceConnection.DoorStatusType>();
            this._driver.OnChangeDoorStatus += (sender, e) => doors.Add(e.DoorStatus);
            this.ConnectWithRealTimeReads();

            Assert.True(this._driver.UnlockDoor(3, 1));
            // One unlock must yield two status events.
            PumpUntil(() => doors.Count == 2, 5);

            Assert.Equal(new[] { DeviceConnection.DoorStatusType.DOOR_OPEN, DeviceConnection.DoorStatusType.DOOR_CLOSE }, doors.ToArray());
        }

        [Fact]
        public void Enroll_ThreePlacingsStoreTheTemplate()
        {
            List<int> scores = new List<int>();
            List<EnrollFingerEventArgs> enrolled = new List<EnrollFingerEventArgs>();
            this._driver.OnFingerOnDevice += (sender, e) => scores.Add(e.Score);
            this._driver.OnEnrollFingerDevice += (sender, e) => enrolled.Add(e);
            this.ConnectWithRealTimeReads();
            Assert.True(this._driver.SetUserInfo(1, "Ana", "", 0, true, "0", "", ""));

            // Starts enrolling finger index 6 for user 1. It succeeds only because user 1 was just
            // written.
            Assert.True(this._driver.StartEnroll(1, 6));
            this._terminal.PlaceFinger(70);
            this._terminal.PlaceFinger(80);
            this._terminal.PlaceFinger(90);
            // Enrollment completes after the third placing, and each placing first raises
            // OnFingerOnDevice with its score.
            PumpUntil(() => enrolled.Count == 1, 5);

            Assert.Equal(new[] { 70, 80, 90 }, scores);
            Assert.Equal(new object[] { 1, 6, 0, "Impressão digital adicionada com sucesso!" },
                new object[] { enrolled[0].EnrollNumber, enrolled[0].FingerIndex, enrolled[0].ActionResult, enrolled[0].Message });
            // Reads the user back to confirm that the template the terminal stored under index 6
            // also comes out through GetUserInfo.
            DataRow finger = ((DataTable)this._driver.GetUserInfo(1).Rows[0]["FingerPrints"]).Rows[0];
            Assert.Equal(new object[] { 6, this._terminal.Users[1].Templates[6] }, new[] { finger["FingerIndex"], finger["Template"] });
        }

        [Fact]
        public void PunchBeforeConnect_IsDrainedWithoutReportButStaysInTheLog()
        {
            List<DeviceConnVerifyEventArgs> verified = new List<DeviceConnVerifyEventArgs>();
            this._driver.OnUserVerify += (sender, e) => verified.Add(e);
            // The user and the punch are put on the terminal before the driver connects, so the
            // record already exists when real-time reads start.
            this._terminal.Users.Add(1, new ZkUser { EnrollNumber = 1 });
            this._terminal.Punch(1, 1, 0);

            this.ConnectWithRealTimeReads();
            // Because the expected result is no event, this loop runs its full 1.5 seconds.
            PumpUntil(() => verified.Count > 0, 1.5);

            Assert.Empty(verified);
            // The punch is not reported live, yet it is still returned by the full log read.
            Assert.Equal(1, this._driver.GetGeneralLogData(false, DateTime.Now, DateTime.Now).Rows.Count);
        }
    }
}
