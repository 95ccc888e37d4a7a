using System;
using System.Linq;
using System.Windows.Forms;

namespace ctecka
{
    /// <summary>
    /// Members take implicit values 0 to 4 in declaration order. Inserting or reordering one
    /// changes the number any int cast sees.
    /// </summary>
    public enum MessageType : int
    {
        Incoming,
        Outgoing,
        Normal,
        Warning,
        Error
    } //MessageType

    /// <summary>
    /// Delegate called when a whole packet is recieved from serial port
    /// </summary>
    /// <param name="aPacket">Recieved packet</param>
    public delegate void MyDelegateDataRecieved(MyPacket aPacket);

    /// <summary>
    /// Delegate called when port is opened or when opening/writing times out
    /// </summary>
    /// <param name="aPortName">Port name</param>
    /// <param name="aPortIsOpenedWrited">true if port was opened</param>
    /// <param name="aWriting">true if writing to port timed out</param>
    public delegate void MyDelegatePortOpenedWrited(string aPortName, bool aPortIsOpenedWrited, bool aWriting);

    //Connection to RP-02 states
    public enum MyState : int
    {
        /// <summary>
        /// Values follow declaration order from 0. Adding a state in the middle shifts the number
        /// of every later state.
        /// </summary>
        idle,
        disconected,
        Q_info,
        Q_loop_state,
        Q_setting,
        Q_PIT_return,
        Q_History_return,
        W_PIT_write,
        W_PIT_delete,
        W_PIT_waiting,
        W_setting,
        W_password_set,
        W_password_auth,
        W_delete_all,
        reader_simulation
    }

    /// <summary>
    /// RP-02 state change (FROM -> TO). Response type.     
    /// </summary>
    public enum MyStateRP02Change : int
    {
        /// <summary>
        /// The same implicit numbering from 0 applies, so the order of members fixes their int
        /// values.
        /// </summary>
        Password_needed,
        Password_accepted,
        RP02_not_found,
        RP02_connected,
        RP02_disconnected,
        RP02_no_response,
        RP02_deleted,
        PIT_from_reader_waiting, //RP-02 is in history screen or in single PIT screen and actual descarted (No PIT or Not-Authenticated PIT) PIT in reader is shown (recieved from RP02, or from reader)        
        PIT_from_reader,
        PITs_reading,
        PITs_readed,
        PITs_writing,
        PIT_writed,
        PITs_deleting,
        PIT_deleted,
        History_reading,
        Histroy_readed,
        Setup_readed,
        Setup_writed,
        DisableButtons
    }

    /// <summary>
    /// Subscribers receive one change value per call.
    /// </summary>
    public delegate void MyDelegateStateRP02Changed(MyStateRP02Change aStateChange);

    
}
