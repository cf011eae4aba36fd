/*
 * Carries an agent's extension number, state and group as a serializable event payload. Its
 * EventType always reports AcdState, and ToString gives a one-line text of all three values.
 */
using System;

namespace ElriNia
{
   [Serializable]
   public class AgentStateArgs : CtiEventArgs
   {
      public string Number;
      public AcdAgentStates State;
      public int Group;

      public AgentStateArgs(string num, AcdAgentStates state, int grp)
      {
         Number = num;
         State = state;
         Group = grp;
      }

      public DevEventType EventType
      {
         get { return ElriNia.DevEventType.AcdState; }
      }

      public override string ToString()
      {
         return string.Format("Ext {0} AcdState {1} Group {2}",
               Number, State, Group);
      }
   }
}
