using Axzkemkeeper;
using System;
using System.Windows.Forms;

namespace ZkDeviceConnectorForm
{
    /// <summary>
    /// Formulário que hospeda o componente CZKEM (controle ActiveX) do equipamento ZKTeco e
    /// lê periodicamente os eventos em tempo real do equipamento.
    /// </summary>
    public class ZkDeviceConnectorFormObj : Form
    {
        private readonly ZkDeviceConnectorForm _zkDeviceConnector;
        private readonly AxCZKEM _zkBioDevice;
        private readonly Timer _timer;

        public ZkDeviceConnectorFormObj(ZkDeviceConnectorForm zkDeviceConnector)
        {
            this._zkDeviceConnector = zkDeviceConnector;
            this._zkBioDevice = new AxCZKEM();
            this.Controls.Add(this._zkBioDevice);
            this._timer = new Timer();
            this._timer.Interval = 1000;
            this._timer.Tick += new EventHandler(this.Timer_Tick);
        }

        /// <summary>
        /// Componente CZKEM do equipamento ZKTeco.
        /// </summary>
        public AxCZKEM ZkBioDevice
        {
            get { return this._zkBioDevice; }
        }

        /// <summary>
        /// Inicia a leitura dos eventos em tempo real a cada segundo.
        /// </summary>
        public void EnableTimer()
        {
            this._timer.Start();
        }

        private void Timer_Tick(object sender, EventArgs e)
        {
            this._zkDeviceConnector.CheckConnect();
        }
    }
}
