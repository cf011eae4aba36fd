/*
 * Defines the serializable payload classes for call, lamp, feature, device, display, park,
 * phone-key, phone-message and message-waiting events. Each class derives from CtiEventArgs,
 * stores its data in public fields set by its constructor, and declares its own EventType
 * property. That property returns one fixed DevEventType value per class, which tells a receiver
 * how to read the payload. DeviceChangeArgs instead exposes its data through properties that read
 * from a stored DeviceDescriptor. ParkChangeArgs and LampChangeArgs also build a readable text
 * form for logging.
 */
using System;

namespace ElriNia
{
   [Serializable]
   public class CallStateArgs : CtiEventArgs
   {
      public CallDescriptor Descriptor;

      public CallStateArgs(CallDescriptor desc)
      {
         Descriptor = desc;
      }

      public DevEventType EventType
      {
         get { return ElriNia.DevEventType.CallState; }
      }
   }

   /// <summary>
   /// Identifies a removed call only by its handle, with no descriptor.
   /// </summary>
   [Serializable]
    public class CallRemoveArgs : CtiEventArgs
   {
      public Int32 CallHandle;

      public CallRemoveArgs(Int32 handle)
      {
         CallHandle = handle;
      }

      public DevEventType EventType
      {
         get { return ElriNia.DevEventType.CallRemove; }
      }
   }

   [Serializable]
   public class CallInfoArgs : CtiEventArgs
   {
      public CallDescriptor Descriptor;
      public CallInfoStates States;

      public CallInfoArgs(CallDescriptor desc, CallInfoStates states)
      {
         Descriptor = desc;
         States = states;
      }

      public DevEventType EventType
      {
         get { return ElriNia.DevEventType.CallInfo; }
      }
   }

   /// <summary>
   /// Pairs a call handle with an integer status; the values of Status are not interpreted here.
   /// </summary>
   [Serializable]
    public class CallReplyArgs : CtiEventArgs
   {
      public Int32 CallHandle;
      public Int32 Status;

      public CallReplyArgs(Int32 handle, Int32 status)
      {
         CallHandle = handle;
         Status = status;
      }

      public DevEventType EventType
      {
         get { return ElriNia.DevEventType.CallReply; }
      }
   }

   /// <summary>
   /// Describes a lamp by key kind and number together with its new pattern and color; ToString
   /// lists all four.
   /// </summary>
   [Serializable]
    public class LampChangeArgs : CtiEventArgs
   {
      public DeviceTypes KeyKind;
      public Int32 Number;
      public LampPattern State;
      public LampColor Color;

      public LampChangeArgs(DeviceTypes type, int lampNumber, LampPattern newState, LampColor color)
      {
         KeyKind = type;
         Number = lampNumber;
         State = newState;
         Color = color;
      }

      public DevEventType EventType
      {
         get { return ElriNia.DevEventType.LampChange; }
      }

      public override string ToString()
      {
         return string.Format("Kind: {0} Number: {1} Pattern: {2} Color: {3}",
            KeyKind, Number, State, Color);
      }
   }

   [Serializable]
    public class FeatureChangeArgs : CtiEventArgs
   {
      public Int32 Number;
      public PhoneButtonModes ButtonMode;
      public PhoneButtonStates ButtonState;

      public FeatureChangeArgs(int button, PhoneButtonModes mode, PhoneButtonStates state)
      {
         Number = button;
         ButtonMode = mode;
         ButtonState = state;
      }

      public DevEventType EventType
      {
         get { return ElriNia.DevEventType.FeatureChange; }
      }
   }

   [Serializable]
   public class DeviceChangeArgs : CtiEventArgs
   {
      /// <summary>
      /// Stored descriptor that every property below reads through, so the class holds no separate
      /// copy of ID, number or state.
      /// </summary>
      internal DeviceDescriptor m_desc;
      public string Description;

      public DeviceChangeArgs(DeviceDescriptor desc, string comment)
      {
         m_desc = desc;
         Description = comment;
      }

      public DeviceDescriptor Device
      {
         get { return m_desc; }
      }

      /// <summary>
      /// Each of these properties dereferences m_desc and needs the constructor to have been given
      /// a non-null descriptor.
      /// </summary>
      public int ID
      {
         get { return m_desc.ID; }
      }

      public string Number
      {
         get { return m_desc.Number; }
      }

      public DeviceStates State
      {
         get { return m_desc.CurrentState; }
      }

      public CallDescriptor CurrentCall
      {
         get { return m_desc.CurrentCall; }
      }

      public UcClientStates UcState
      {
         get { return m_desc.UcState; }
      }

      public DevEventType EventType
      {
         get { return ElriNia.DevEventType.DevChange; }
      }
   }

   [Serializable]
   public class DisplayChangeArgs : CtiEventArgs
   {
      public String CurrentDisplay;

      public DisplayChangeArgs(string display)
      {
         CurrentDisplay = display;
      }

      public DevEventType EventType
      {
         get { return ElriNia.DevEventType.Display; }
      }
   }

   /// <summary>
   /// Describes a park orbit change. Only orbit, group and state come from the constructor.
   /// </summary>
   [Serializable]
    public class ParkChangeArgs : CtiEventArgs
   {
      public ParkOrbitState State;
      public Int32 Orbit;
      public Int32 Group;
      public String Parker;
      public String Parked;
      public String Unparker;
      public CallDescriptor CallDetails;

      /// <summary>
      /// Parker, Parked, Unparker and CallDetails stay null unless the caller assigns them after
      /// construction; ToString skips null or empty ones.
      /// </summary>
      public ParkChangeArgs(int orbit, int group, ParkOrbitState state)
      {
         Orbit = orbit;
         State = state;
         Group = group;
      }

      public DevEventType EventType
      {
         get { return ElriNia.DevEventType.ParkState; }
      }

      /// <summary>
      /// Builds text such as "Orbit=3; Group=1; State=Used; Parker=201". Parked is shown in any
      /// state when set. Parker is shown only for Used and Unparker only for Unhold.
      /// </summary>
      public override string ToString()
      {
         System.Text.StringBuilder s = new System.Text.StringBuilder();
         s.Append("Orbit=");
         s.Append(Orbit);
         s.Append("; Group=");
         s.Append(Group);
         s.Append("; State=");
         s.Append(this.State.ToString());
         if (!string.IsNullOrEmpty(Parked))
         {
            s.Append("; Parked=");
            s.Append(Parked);
         }
         if (State == ParkOrbitState.Used)
         {
            if (!string.IsNullOrEmpty(Parker))
            {
               s.Append("; Parker=");
               s.Append(Parker);
            }
         }
         else if (State == ParkOrbitState.Unhold)
         {
            if (!string.IsNullOrEmpty(Unparker))
            {
               s.Append("; Unparker=");
               s.Append(Unparker);
            }
         }
         // Call details are appended last, wrapped in brackets, using the descriptor's own
         // ToString.
         if (CallDetails != null)
         {
            s.Append("; CallDetails[");
            s.Append(CallDetails.ToString());
            s.Append("]");
         }
         return s.ToString();
      }
   }

   [Serializable]
   public class PhoneKeyEventArgs : CtiEventArgs
   {
      public string Extension;
      public ButtonIds Button;

      public PhoneKeyEventArgs(string ext, ButtonIds button)
      {
         Extension = ext;
         Button = button;
      }

      public DevEventType EventType
      {
         get { return ElriNia.DevEventType.PhoneMsgKey; }
      }
   }

   /// <summary>
   /// Records the message sent to an extension together with the response that came back.
   /// </summary>
   [Serializable]
    public class PhoneMsgResponse : CtiEventArgs
   {
      public string Extension;
      public string Message;
      public string Response;

      public PhoneMsgResponse(string ext, string msg, string resp)
      {
         Extension = ext;
         Message = msg;
         Response = resp;
      }

      public DevEventType EventType
      {
         get { return ElriNia.DevEventType.PhoneMsgResponse; }
      }
   }

   /// <summary>
   /// Reports a failed phone message by extension and integer error code; the codes are not decoded
   /// here.
   /// </summary>
   [Serializable]
   public class PhoneMsgError : CtiEventArgs
   {
      public string Extension;
      public int ErrorCode;

      public PhoneMsgError(string ext, int code)
      {
         Extension = ext;
         ErrorCode = code;
      }

      public DevEventType EventType
      {
         get { return ElriNia.DevEventType.PhoneMsgError; }
      }
   }

   [Serializable]
    public class MsgWaitingArgs : CtiEventArgs
   {
      public bool IsVoiceMail;
      public bool IsPending;
      
      /// <summary>
      /// The active flag is stored as IsPending; IsVoiceMail marks whether the waiting message is
      /// voice mail.
      /// </summary>
      public MsgWaitingArgs(bool isVM, bool active)
      {
         IsVoiceMail = isVM;
         IsPending = active;
      }

      public DevEventType EventType
      {
         get { return ElriNia.DevEventType.MsgWaiting; }
      }
   }
}
