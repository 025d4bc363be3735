// Stand-in para o SDK da ZKTeco (zkemkeeper), que não pode ser obtido aqui: os argumentos e delegates
// dos eventos do controle AxCZKEM, com os campos que o driver lê.
namespace Axzkemkeeper
{
    /// <summary>
    /// Each class with an empty body here, this one included, carries none of the values the SDK's
    /// event passes; a real alarm event, for example, gives the alarm type, the user number and
    /// whether verification succeeded.
    /// </summary>
    public class _IZKEMEvents_OnAlarmEvent
    {
    }

    public delegate void _IZKEMEvents_OnAlarmEventHandler(object sender, _IZKEMEvents_OnAlarmEvent e);

    public class _IZKEMEvents_OnAttTransactionEvent
    {
        public int enrollNumber;
        public int attState;
        public int verifyMethod;
        public int year;
        public int month;
        public int day;
        public int hour;
        public int minute;
        public int second;
    }

    public delegate void _IZKEMEvents_OnAttTransactionEventHandler(object sender, _IZKEMEvents_OnAttTransactionEvent e);

    public class _IZKEMEvents_OnDeleteTemplateEvent
    {
    }

    public delegate void _IZKEMEvents_OnDeleteTemplateEventHandler(object sender, _IZKEMEvents_OnDeleteTemplateEvent e);

    public class _IZKEMEvents_OnDoorEvent
    {
        public int eventType;
    }

    public delegate void _IZKEMEvents_OnDoorEventHandler(object sender, _IZKEMEvents_OnDoorEvent e);

    public class _IZKEMEvents_OnEMDataEvent
    {
    }

    public delegate void _IZKEMEvents_OnEMDataEventHandler(object sender, _IZKEMEvents_OnEMDataEvent e);

    public class _IZKEMEvents_OnEmptyCardEvent
    {
    }

    public delegate void _IZKEMEvents_OnEmptyCardEventHandler(object sender, _IZKEMEvents_OnEmptyCardEvent e);

    public class _IZKEMEvents_OnEnrollFingerEvent
    {
        public int enrollNumber;
        public int fingerIndex;
        public int actionResult;
        public int templateLength;
    }

    public delegate void _IZKEMEvents_OnEnrollFingerEventHandler(object sender, _IZKEMEvents_OnEnrollFingerEvent e);

    public class _IZKEMEvents_OnFingerFeatureEvent
    {
        public int score;
    }

    public delegate void _IZKEMEvents_OnFingerFeatureEventHandler(object sender, _IZKEMEvents_OnFingerFeatureEvent e);

    public class _IZKEMEvents_OnHIDNumEvent
    {
        public int cardNumber;
    }

    public delegate void _IZKEMEvents_OnHIDNumEventHandler(object sender, _IZKEMEvents_OnHIDNumEvent e);

    public class _IZKEMEvents_OnKeyPressEvent
    {
    }

    public delegate void _IZKEMEvents_OnKeyPressEventHandler(object sender, _IZKEMEvents_OnKeyPressEvent e);

    public class _IZKEMEvents_OnNewUserEvent
    {
    }

    public delegate void _IZKEMEvents_OnNewUserEventHandler(object sender, _IZKEMEvents_OnNewUserEvent e);

    public class _IZKEMEvents_OnVerifyEvent
    {
        public int userID;
    }

    public delegate void _IZKEMEvents_OnVerifyEventHandler(object sender, _IZKEMEvents_OnVerifyEvent e);

    public class _IZKEMEvents_OnWriteCardEvent
    {
    }

    public delegate void _IZKEMEvents_OnWriteCardEventHandler(object sender, _IZKEMEvents_OnWriteCardEvent e);
}
