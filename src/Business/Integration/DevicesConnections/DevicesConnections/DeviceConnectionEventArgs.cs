/*
 * Argument classes for the DeviceConnection events. Each constructor copies its parameters into
 * get-only auto-properties, so a handler sees values that cannot change after the event is raised.
 * All seven carry IdDevice and Name, and all but DoorStatusEventArgs also carry Ip; the other
 * properties hold the event's own data as raw numbers or strings.
 */
using System;

namespace DeviceConnections
{
    /// <summary>
    /// Funcionário identificado no equipamento.
    /// </summary>
    public class DeviceConnVerifyEventArgs : EventArgs
    {
        /// <summary>
        /// Eleven positional parameters with runs of int and string, so swapped arguments of the
        /// same type still compile. CardNumber and WorkCode are strings here, while
        /// RFIDCardVerifyEventArgs.CardNumber is a uint.
        /// </summary>
        public DeviceConnVerifyEventArgs(string idDevice, string name, string ip, int enrollNumber, int verifyMethod, DateTime dateTime, int attState, string cardNumber, string workCode, int doorNumber, int eventType)
        {
            this.IdDevice = idDevice;
            this.Name = name;
            this.Ip = ip;
            this.EnrollNumber = enrollNumber;
            this.VerifyMethod = verifyMethod;
            this.DateTime = dateTime;
            this.AttState = attState;
            this.CardNumber = cardNumber;
            this.WorkCode = workCode;
            this.DoorNumber = doorNumber;
            this.EventType = eventType;
        }

        public string IdDevice { get; }

        public string Name { get; }

        public string Ip { get; }

        public int EnrollNumber { get; }

        /// <summary>
        /// VerifyMethod and AttState keep the device's raw codes. ZkDevice.Punch documents 1
        /// fingerprint, 3 password and 4 card for the method, and 0 entry and 1 exit for the state.
        /// </summary>
        public int VerifyMethod { get; }

        public DateTime DateTime { get; }

        public int AttState { get; }

        public string CardNumber { get; }

        public string WorkCode { get; }

        public int DoorNumber { get; }

        public int EventType { get; }
    }

    /// <summary>
    /// Funcionário não identificado no equipamento.
    /// </summary>
    public class DeviceConnNotVerifyEventArgs : EventArgs
    {
        /// <summary>
        /// Carries no enrollment number or card, only the time. ZkDevice.Punch queues a verify
        /// event with userID -1 for an unknown or disabled employee.
        /// </summary>
        public DeviceConnNotVerifyEventArgs(string idDevice, string name, string ip, DateTime dateTime)
        {
            this.IdDevice = idDevice;
            this.Name = name;
            this.Ip = ip;
            this.DateTime = dateTime;
        }

        public string IdDevice { get; }

        public string Name { get; }

        public string Ip { get; }

        public DateTime DateTime { get; }
    }

    /// <summary>
    /// Cartão apresentado no equipamento.
    /// </summary>
    public class RFIDCardVerifyEventArgs : EventArgs
    {
        public RFIDCardVerifyEventArgs(string idDevice, string name, string ip, uint cardNumber)
        {
            this.IdDevice = idDevice;
            this.Name = name;
            this.Ip = ip;
            this.CardNumber = cardNumber;
        }

        public string IdDevice { get; }

        public string Name { get; }

        public string Ip { get; }

        public uint CardNumber { get; }
    }

    /// <summary>
    /// Mudança de estado de uma porta do equipamento.
    /// </summary>
    public class DoorStatusEventArgs : EventArgs
    {
        /// <summary>
        /// The parameter order here is idDevice, doorNumber, name, unlike the other constructors
        /// where name follows idDevice. DoorNumber is a string here, while
        /// DeviceConnVerifyEventArgs.DoorNumber is an int.
        /// </summary>
        public DoorStatusEventArgs(string idDevice, string doorNumber, string name, DeviceConnection.DoorStatusType doorStatus)
        {
            this.IdDevice = idDevice;
            this.DoorNumber = doorNumber;
            this.Name = name;
            this.DoorStatus = doorStatus;
        }

        public string IdDevice { get; }

        public string DoorNumber { get; }

        public string Name { get; }

        public DeviceConnection.DoorStatusType DoorStatus { get; }
    }

    /// <summary>
    /// Resultado do cadastro de uma impressão digital no equipamento.
    /// </summary>
    public class EnrollFingerEventArgs : EventArgs
    {
        /// <summary>
        /// In ZkDevice.PlaceFinger the enroll event reports actionResult 0 and a templateLength
        /// equal to the Base64 length of 384 random bytes, that is 384 / 3 × 4 = 512 characters.
        /// </summary>
        public EnrollFingerEventArgs(string idDevice, string name, string ip, int enrollNumber, int fingerIndex, int templateLength, string message, DateTime dateTime, int actionResult, string template)
        {
            this.IdDevice = idDevice;
            this.Name = name;
            this.Ip = ip;
            this.EnrollNumber = enrollNumber;
            this.FingerIndex = fingerIndex;
            this.TemplateLength = templateLength;
            this.Message = message;
            this.DateTime = dateTime;
            this.ActionResult = actionResult;
            this.Template = template;
        }

        public string IdDevice { get; }

        public string Name { get; }

        public string Ip { get; }

        public int EnrollNumber { get; }

        public int FingerIndex { get; }

        public int TemplateLength { get; }

        public string Message { get; }

        public DateTime DateTime { get; }

        public int ActionResult { get; }

        public string Template { get; }
    }

    /// <summary>
    /// Dedo colocado no leitor do equipamento.
    /// </summary>
    public class FingerEventArgs : EventArgs
    {
        /// <summary>
        /// Score is the reading quality, as passed to ZkDevice.PlaceFinger.
        /// </summary>
        public FingerEventArgs(string idDevice, string name, string ip, int score)
        {
            this.IdDevice = idDevice;
            this.Name = name;
            this.Ip = ip;
            this.Score = score;
        }

        public string IdDevice { get; }

        public string Name { get; }

        public string Ip { get; }

        public int Score { get; }
    }

    /// <summary>
    /// Erro numa operação com o equipamento.
    /// </summary>
    public class DeviceConnErrorEventArgs : EventArgs
    {
        /// <summary>
        /// ErrorMessage is the text Program prints from its OnErrorConnectingDevice handler.
        /// </summary>
        public DeviceConnErrorEventArgs(string idDevice, string name, string ip, DateTime dateTime, string errorMessage)
        {
            this.IdDevice = idDevice;
            this.Name = name;
            this.Ip = ip;
            this.DateTime = dateTime;
            this.ErrorMessage = errorMessage;
        }

        public string IdDevice { get; }

        public string Name { get; }

        public string Ip { get; }

        public DateTime DateTime { get; }

        public string ErrorMessage { get; }
    }
}
