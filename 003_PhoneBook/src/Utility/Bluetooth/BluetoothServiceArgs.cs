using System;

namespace Utility.Bluetooth
{
    /// <summary>
    /// Аргументы события передачи данных Bluetooth-сервиса (DataSendEventDelegate).
    /// </summary>
    public class DataEventArgs : EventArgs
    {
    }

    /// <summary>
    /// Аргументы события смены состояния Bluetooth-сервиса (StateChangedDelegate).
    /// </summary>
    public class StateChangedArgs : EventArgs
    {
    }
}
